/*
 * Shows a two-level picker: a grid of categories read from JSON held by DataManager, and, once a
 * category is pressed, a list of that category's players, each matched by name to a challenge from
 * DominatorModeManager. Start loads the asset bundle named in saved data, then fetches default
 * sprites from it, then reads and draws the categories. A sprite lookup made before
 * LoadAssetBundle falls back to the default. Pressing a category fills listOfChampionModePlayers
 * and switches to the Task view, where each player button is renamed to its challenge ID so
 * OnClick can start that challenge. A profile picture and an FB login button are shown, and the
 * button is visible only when no downloaded or shared picture exists.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using Privador;
using Privador.UI;

public class DominatorScreen : UIScreen
{
    /// <summary>
    /// Which of the two views is showing; OnClick and onClosePopUp branch on it, ShowView is the
    /// only place it is set, and it starts as Category.
    /// </summary>
    private SubState currentState;
    private GameObject categoryGO;
    private GameObject taskGO;
    /// <summary>
    /// Player names of the last category pressed, handed to the Task view by OnClickEvent.
    /// </summary>
    [HideInInspector]
    public string[] listOfChampionModePlayers;
    /// <summary>
    /// Category entries keyed by category name, or by a NUL character plus the row index when the
    /// name is empty; rebuilt by ReadDominatorModeCategory.
    /// </summary>
    private Dictionary<string, DominatorCategory> dominatorCategory { get; set; }
    private Transform flagsParent;
    private MatchMaker matchMaker;
    private RawImage FBImg;
    private Texture defaultProfilePic;
    private int categoryIndex;
    private bool isAssetBundleLoaded;
    private AssetBundle _assetBundle;
    private GameObject _fbBtn;
    /// <summary>
    /// Set by OnFBLogin just before DownloadProfilePic starts, which reads it.
    /// </summary>
    private string _fbPRofilePicURL;
    

    public GameObject categoryPrefab;
    public GameObject playerTaskPrefab;
    public Sprite defaultPlayerImg;
    public Sprite defaultCategoryImg;

    /// <summary>
    /// Finds the two view roots and the profile image; the image's starting texture is kept as the
    /// fallback that RefreshFBProfilePicture restores when no other picture exists.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        taskGO = GlobalHelper.FindChildGameObject(transform, "PlayerView", true);
        categoryGO = GlobalHelper.FindChildGameObject(transform, "CategoryView", true);

        FBImg = GlobalHelper.FindChildGameObject(transform, "FBImg", true).GetComponent<RawImage>();
        defaultProfilePic = FBImg.texture;
        _fbBtn = GlobalHelper.FindChildGameObject(transform, "RegisterFB", true);
    }

    // Use this for initialization
    private void Start()
    {
        // The bundle must be loaded before the two default sprites are fetched, otherwise
        // GetImageFromAssetBundle finds no bundle and returns the inspector's defaultPlayerImg.
        LoadAssetBundle();
        // defaultPlayerImg is replaced first, so if defaultCategoryImg is missing from the bundle,
        // the next line falls back to the sprite just loaded here.
        defaultPlayerImg = GetImageFromAssetBundle("defaultPlayerImg", false, screen: SubState.Category);
        defaultCategoryImg = GetImageFromAssetBundle("defaultCategoryImg", false, screen: SubState.Category);
               
        // Hooks every Toggle under the screen, inactive ones included; each lambda captures its
        // own toggle so OnValueChange knows which one fired.
        var toggle = GetComponentsInChildren<Toggle>(true);
        foreach(var t in toggle)
        {
            t.onValueChanged.AddListener((val)=>{
                OnValueChange(t,val);
            });
        }
        
        flagsParent = GlobalHelper.FindChildGameObject(transform, "FlagsHolder", true).transform;
        // Categories are read and drawn once here; later returns to the Category view clear and
        // redraw them from the same dictionary through ShowView.
        ReadDominatorModeCategory();
        RefreshDominatorModeCategory();
    }

    /// <summary>
    /// Handles the category buttons wired in RefreshDominatorModeCategory. The key is read from the
    /// button's parent name, so the button must sit directly under the instantiated category
    /// object, which carries its key as its name; a name not in the dictionary makes the indexer
    /// throw KeyNotFoundException.
    /// </summary>
    public void OnClickEvent(Button button)
    {
        Debug.Log("OnClickEvent - " + button.name);
        switch (button.name)
        {
            case "categoryBtn":
                listOfChampionModePlayers = dominatorCategory[button.transform.parent.name].categoryPlayers;
                ShowView(SubState.Task, listOfChampionModePlayers);
                break;
        }        
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        // DailyBack is checked before the state switch, so it works the same in both views.
        if (button.name.Equals("DailyBack")) {
            onClosePopUp();
            return ;
        }
        Debug.Log("OnClick - " + button.transform.name);
        switch(currentState){
            // Button names are compared with challenge IDs, which works because RefreshStarList
            // renames each player button to its challenge ID; a match hands that Challenge to
            // DominatorModeManager.
            case SubState.Task:
                foreach (var item in currentChallenges)
                {
                    if (item.challengeID.ToString().Equals(button.name))
                    {
                        Debug.Log("launch " +item.challengeID+" challenge" );
                        SingleTon<DominatorModeManager>.Instance.StartDominatorMode(item);
                    }
                }

                break;
            case SubState.Category:
                switch (button.name){
                    case "Profile":
                        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PlayerProfile);
                        break;
                    case "RegisterFB":
                        Debug.Log("Login to FB");
                        // The login result arrives later through OnFBLogin; the refresh on the
                        // next line runs at once with whatever picture is already stored.
                        MeldeLia.PrivadorFb.GetInstance().CallFBLogin(OnFBLogin);
                        RefreshFBProfilePicture();
                    break;
                }
                break;
        }
    }

    void OnValueChange(Toggle t,bool val)
    {
        // Only the on event is handled, so a toggle turning off leaves battingStyle unchanged; the
        // numbers are stored as given.
        if(val)
        {
            switch(t.name){
                case "leftHanded":
                    Debug.Log("leftHandedleftHandedleftHandedleftHandedleftHanded");
                    SingleTon<DominatorModeManager>.Instance.battingStyle = 0xe2;
                    break;
                case "rightHanded":
                    // set the handedness here.
                    Debug.Log("rightHandedrightHandedrightHandedrightHandedrightHanded");
                    SingleTon<DominatorModeManager>.Instance.battingStyle = 7;
                    break;
            }
        }
    }

    /// <summary>
    /// Rebuilds dominatorCategory from DataManager's JSON array, one entry per element with
    /// CATEGORYNAME, PRICE, PLAYERNAMES and ID fields. A null or empty array logs an error and
    /// leaves any earlier dictionary as it was.
    /// </summary>
    void ReadDominatorModeCategory()
    {
        JSONNode jsonDominatorModeCategory = SingleTon<DataManager>.Instance.dominatorModeCategory;
        if (jsonDominatorModeCategory == null || jsonDominatorModeCategory.Count == 0)
        {
            Debug.LogError("Dominator CATEGORY CANNOT BE READ AS PASSED JSON Node IS EITHER EMPTY OR NULL");
            return;
        }
        if (dominatorCategory == null)
            dominatorCategory = new Dictionary<string, DominatorCategory>();
        else
            dominatorCategory.Clear();


        for (int i = 0; i < jsonDominatorModeCategory.Count; i++)
        {
            var node = jsonDominatorModeCategory[i];
            string categoryName = node["CATEGORYNAME"];
            int categoryPrice = node["PRICE"].AsInt;
            // PLAYERNAMES is comma-separated, so "A,B" gives two players with any spaces kept; an
            // empty value leaves categoryPlayers null, and RefreshStarList then draws no players.
            string categoryplayername = node["PLAYERNAMES"];
            string[] categoryPlayers = null;
            if (!string.IsNullOrEmpty(categoryplayername))
                categoryPlayers = categoryplayername.Split(',');

            int categoryId = node["ID"].AsInt;
            // An empty name is keyed by a NUL character plus the index, so row 3 becomes "\0"
            // followed by "3" and several unnamed rows stay distinct; two rows with the same
            // non-empty name make Dictionary.Add throw ArgumentException.
            dominatorCategory.Add(string.IsNullOrEmpty(categoryName) ? "\0" + i : categoryName, new DominatorCategory(categoryName, categoryPrice, categoryPlayers, categoryId));
            
        }
    }

    /// <summary>
    /// Instantiates one categoryPrefab under flagsParent per dictionary entry and names it with the
    /// key, which OnClickEvent later reads back. Does nothing before ReadDominatorModeCategory has
    /// built the dictionary or when FlagsHolder was not found.
    /// </summary>
    void RefreshDominatorModeCategory()
    {
        if (dominatorCategory == null)
            return;

        if (flagsParent == null)
        {
            return;
        }

        foreach (var scnene in dominatorCategory)
        {
            GameObject go = Instantiate(categoryPrefab, flagsParent);
            string gameSceneName = scnene.Key.ToString();

            go.name = gameSceneName;
            var confirmbtn = go.GetComponentInChildren<Button>();

            // The listener captures confirmbtn, so each press passes its own button to
            // OnClickEvent.
            confirmbtn.onClick.AddListener(() =>
            {
                OnClickEvent(confirmbtn);
            });

            // Unnamed entries show as UPCOMING with the default category sprite and a disabled
            // button, so their NUL-based key is never looked up.
            if (string.IsNullOrEmpty(scnene.Value.categoryName))
            {
                GlobalHelper.FindChildGameObject(go.transform, "categoryImage", true).GetComponent<Image>().sprite = defaultCategoryImg;
                GlobalHelper.FindChildGameObject(go.transform, "categoryName", true).GetComponent<Text>().text = TextUtils.Get("UPCOMING");
                confirmbtn.interactable = false;
            }
            else
            {
                // Named entries use the key itself as the sprite name inside the category sprite
                // sheet.
                GlobalHelper.FindChildGameObject(go.transform, "categoryImage", true).GetComponent<Image>().sprite = GetImageFromAssetBundle(imgName: gameSceneName, screen: SubState.Category);
                GlobalHelper.FindChildGameObject(go.transform, "categoryName", true).GetComponent<Text>().text = gameSceneName;
                Debug.Log("categoryName-" + gameSceneName+",Price-"+scnene.Value.categoryPrice);
            }
        }
    }

    /// <summary>
    /// Fills the Task view with one playerTaskPrefab per name in starList and matches each name to
    /// a challenge by Challenge.name. The challenge list is fetched on each call and kept in
    /// currentChallenges for OnClick. A null or empty starList draws nothing.
    /// </summary>
    void RefreshStarList(string[] starList)
    {
        GameObject starParent = GlobalHelper.FindChildGameObject(transform, "starPlayerHolder", true);
        currentChallenges = SingleTon<DominatorModeManager>.Instance.GetDominatorChallenges();
        List<int> DominatedChallenges = CustomChallengeSaveSystem.Instance.GetDominatedChallengeIndex();
        if (starParent == null)
            return;

        if (starList != null && starList.Length > 0)
        {
            for (int i = 0; i < starList.Length; i++)
            {
                var playerno = starList[i].ToString();

                GameObject go = (GameObject)Instantiate(playerTaskPrefab, starParent.transform);
                go.name = playerno;
                GlobalHelper.FindChildGameObject(go.transform, "PlayerImg", true).GetComponent<Image>().sprite = GetImageFromAssetBundle(imgName: playerno.ToString(), screen: SubState.Task);
                var btn = go.GetComponent<Button>();
                // A match renames the button, and with it the player object, to the challenge ID
                // that OnClick looks for, and shows the reward on TaskPlay.
                foreach(var item in currentChallenges){
                    if (item.name.Equals(starList[i]))
                    {
                        btn.name = item.challengeID.ToString();
                        GlobalHelper.FindChildGameObject(go.transform, "TaskPlay", true).GetComponentInChildren<Text>().text = item.rewardItem.ToString();
                        // Dominated challenges are marked and disabled, and challengeIndex moves
                        // past them. For example, with 1 and 2 dominated and challenges 1 to 4
                        // listed in order, the index reaches 3, so 3 is playable and 4 stays
                        // locked unless UnLockChallenges is set.
                        if (DominatedChallenges.Contains(item.challengeID))
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "DominatedImg", true).SetActive(true);
                            GlobalHelper.FindChildGameObject(go.transform, "lock", true).SetActive(false);
                            btn.interactable = false;
                            challengeIndex = item.challengeID+1;
                        }
                        else if(!DominatedChallenges.Contains(item.challengeID) && challengeIndex != item.challengeID){
                            GlobalHelper.FindChildGameObject(go.transform, "DominatedImg", true).SetActive(false);
                            if (UnLockChallenges)
                            {
                                GlobalHelper.FindChildGameObject(go.transform, "lock", true).SetActive(false);
                                btn.interactable = true;
                            }
                            else
                            {
                                GlobalHelper.FindChildGameObject(go.transform, "lock", true).SetActive(true);
                                btn.interactable = false;
                            }
                            
                        }
                        else if (!DominatedChallenges.Contains(item.challengeID) && challengeIndex == item.challengeID)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "DominatedImg", true).SetActive(false);
                            btn.interactable = true;
                        }
                    }
                }
            
                // A player with no matching challenge keeps its player name, which matches no
                // challenge ID in OnClick.
                btn.onClick.AddListener(() =>
                {
                    OnClick(btn);
                });
            }
        }
    }

    /// <summary>
    /// Destroys each category object under flagsParent before ShowView redraws the list; Unity's
    /// Destroy takes effect at the end of the frame, so old and new objects coexist until then.
    /// </summary>
    void ClearCategoryList()
    {
        GameObject starParent = flagsParent.gameObject;
        if (starParent == null)
            return;
        foreach (Transform child in starParent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void ClearStarList()
    {
        // Same clearing for the player list under starPlayerHolder, run before RefreshStarList.
        GameObject starParent = GlobalHelper.FindChildGameObject(transform, "starPlayerHolder", true);
        if (starParent == null)
            return;
        foreach (Transform child in starParent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Hides both views, records the state, then shows and rebuilds the chosen one. A switch to
    /// Category returns early when the category view is missing, leaving currentState unchanged.
    /// </summary>
    void ShowView(SubState state,string[] starplayeList = null)
    {
        if (state == SubState.Category && categoryGO == null)
            return;
        taskGO.SetActive(false);
        if (categoryGO != null)
            categoryGO.SetActive(false);

        currentState = state;
        switch (state)
        {
            case SubState.Category:
                if (categoryGO == null)
                    return;
                categoryGO.SetActive(true);
                ClearCategoryList();
                RefreshDominatorModeCategory();

                taskGO.SetActive(false);
            break;
            case SubState.Task:
                taskGO.SetActive(true);
                ClearStarList();
                RefreshStarList(starplayeList);
            break;
        }
    }

    /// <summary>
    /// Reads the saved bundle descriptor in the form name_version and fetches the bundle from
    /// AssetBundleManager. For example "icons_12" gives name "icons" and version 12; only the first
    /// two pieces are used, and a non-numeric or out-of-range version makes Convert.ToInt16 throw.
    /// Without the saved key _assetBundle stays null and every lookup returns the default sprite.
    /// </summary>
    void LoadAssetBundle()
    {
        if (!SaveManager.HasKey("d0min@t0rM0d3Pl@yers_Ic0ns"))
        {
            Debug.LogError("World DominatorMode - PrefKey not found so returning");
            return;
        }

        string AssetInfo = SaveManager.GetString("d0min@t0rM0d3Pl@yers_Ic0ns", string.Empty);
        var arr = AssetInfo.Split('_');
        var AssetBundleName = arr[0];
        var AssetBundleVersion = Convert.ToInt16(arr[1]);

        _assetBundle = AssetBundleManager.getAssetBundle(AssetBundleName, AssetBundleVersion);
        isAssetBundleLoaded = _assetBundle == null ? false : true;
    }

    /// <summary>
    /// Loads all sprites in the named sheet and returns the one whose name matches exactly, or null
    /// when none does.
    /// </summary>
    Sprite GetSpriteFromSpriteSheet(string sheetName, string imgName)
    {
        var sprites = _assetBundle.LoadAssetWithSubAssets<Sprite>(sheetName);

        if (sprites != null)
        {
            foreach (var s in sprites)
            {
                if (s.name.Equals(imgName))
                {
                    return s;
                }
            }
        }

        Debug.Log("DominatorMode - Player");
        return null;
    }

    /// <summary>
    /// Picks the picture in priority order: the one downloaded after FB login, then MatchMaker's
    /// picture, then the texture captured in Awake; the register button shows only in the last
    /// case. matchMaker is assigned in OnEnable before this is first called there.
    /// </summary>
    void RefreshFBProfilePicture()
    {
        if (SingleTon<DominatorModeManager>.Instance.FbProfilePic != null)
        {
            FBImg.texture = SingleTon<DominatorModeManager>.Instance.FbProfilePic;
            _fbBtn.SetActive(false);
        }
        else if (matchMaker.profilePic != null)
        {
            FBImg.texture = matchMaker.profilePic;
            _fbBtn.SetActive(false);
        }
        else
        {
            FBImg.texture = defaultProfilePic;
            _fbBtn.SetActive(true);
        }

    }

    void OnFBLogin(bool success)
    {
        // A failed login leaves the button and picture as they were.
        if (success)
        {
            _fbBtn.SetActive(false);
            _fbPRofilePicURL = MeldeLia.PrivadorFb.GetInstance().GetImageURl();

            StartCoroutine(DownloadProfilePic());
        }
    }

    /// <summary>
    /// Downloads the picture at _fbPRofilePicURL and copies it into a new texture without mipmaps.
    /// Storing it on DominatorModeManager makes RefreshFBProfilePicture prefer it on later calls;
    /// an error leaves the current picture in place.
    /// </summary>
    IEnumerator DownloadProfilePic()
    {
        WWW www = new WWW(_fbPRofilePicURL);
        yield return www;
        if (www.error != null && www.error.Length > 0)
        {
            Debug.Log("Cannot download FB profile pic -- networkError");
        }
        else if (www.texture)
        {
            Texture2D playerProfile = new Texture2D(www.texture.width, www.texture.height, www.texture.format, false);

            www.LoadImageIntoTexture(playerProfile);

            SingleTon<DominatorModeManager>.Instance.FbProfilePic = playerProfile;

            FBImg.texture = playerProfile;
        }
    }
    /// <summary>
    /// From Task it returns to the Category view; from Category it leaves the screen through
    /// UIScreenManager.GoBack.
    /// </summary>
    void onClosePopUp(){
        switch(currentState){
            case SubState.Category:
                ClosePopoUp();
            break;
            case SubState.Task:
	            ShowView(SubState.Category);
            break;
        }
    }

    /// <summary>
    /// The escape callback is bound only while enabled and cleared in OnDisable; LoadDominatorMode
    /// runs on each enable, before any Task view reads GetDominatedChallengeIndex.
    /// </summary>
    private void OnEnable()
    {
        matchMaker = MatchMaker.Instance;
        RefreshFBProfilePicture();
        CustomChallengeSaveSystem.Instance.LoadDominatorMode();
        onEscape = () => {
            onClosePopUp();
        };
    }

    private void OnDisable()
    {
        onEscape = null;
    }

    void ClosePopoUp()
    {        
        UIScreenManager.Instance.GoBack();
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Chooses the sprite sheet by screen, then either loads imgName directly or searches sheets
    /// whose file name contains that sheet name. Asset names in a Unity bundle are lowercase, so
    /// the sheet name is lowercased before comparing. Any miss, category images included, returns
    /// defaultPlayerImg.
    /// </summary>
    private Sprite GetImageFromAssetBundle(string imgName,bool isFromSpriteSheet = true, SubState screen = SubState.Category)
    {
        string categoryOrTaskSheetName = string.Empty;
        switch(screen){
            case SubState.Category:
                categoryOrTaskSheetName = "DominatorCategorySpriteSheet";
            break;
            case SubState.Task:
                categoryOrTaskSheetName = "DominatorChallengeSpriteSheet";
            break;
        }
        Sprite playerImg = null;
        if (_assetBundle != null)
        {
            if (!isFromSpriteSheet)
                playerImg = _assetBundle.LoadAsset(imgName, typeof(Sprite)) as Sprite;
            else
            {
                var allAssetNames = _assetBundle.GetAllAssetNames();
                for (int i = 0; i < allAssetNames.Length; i++)
                {
                    // The substring from the last '/' keeps only the file name, so a folder
                    // containing the sheet name does not match; each asset name is expected to
                    // hold a '/'.
                    if (allAssetNames[i].Substring(allAssetNames[i].LastIndexOf('/')).Contains(categoryOrTaskSheetName.ToString().ToLower()))
                    {
                        Sprite s = GetSpriteFromSpriteSheet(sheetName: allAssetNames[i], imgName: imgName);
                        if (s != null)
                        {
                            playerImg = s;
                            // The first sheet holding the sprite wins.
                            break;
                        }
                    }
                }
            }

            if (playerImg == null)
            {
                Debug.Log("ChallengeModePlayers - Image not found for, " + imgName + ". Assigning default image");
                playerImg = defaultPlayerImg;
            }
        }
        else
        {
            Debug.Log("ChallengeModePlayers - AssetBundle not found. Assigning default image");
            playerImg = defaultPlayerImg;
        }

        return playerImg;
    }

    /// <summary>
    /// Plain data for one category row; categoryPlayers is null when the JSON held no player names.
    /// </summary>
    public class DominatorCategory
    {
        public string categoryName;
        public int categoryPrice;
        public string[] categoryPlayers;
        public int categoryId;

        public DominatorCategory(string _categoryName, int _categoryPrice,string[] _categoryplayer, int _categoryId )
        {
            categoryName = _categoryName;
            categoryPrice = _categoryPrice;
            categoryPlayers = _categoryplayer;
            categoryId = _categoryId;
        }
    }
    /// <summary>
    /// Challenges from the last RefreshStarList, searched by OnClick in the Task view.
    /// </summary>
    private List<Challenge> currentChallenges = new List<Challenge>();
    /// <summary>
    /// ID of the challenge that is playable next; starts at 1, is kept between RefreshStarList
    /// calls and is only raised there when a dominated challenge is found.
    /// </summary>
    private int challengeIndex = 1;
    /// <summary>
    /// When set, every challenge not yet dominated is unlocked, not only the next in line.
    /// </summary>
    public bool UnLockChallenges;
    /// <summary>
    /// The two views of this screen; Category is the default value.
    /// </summary>
    enum SubState
    {
        Category,
        Task
    }
}
