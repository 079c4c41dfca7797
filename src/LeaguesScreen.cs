/*
 * Builds the tournament progress screen on wake and handles its buttons. It shows one of three
 * panels, chosen from the WorldCup stage and tournament type: the user's league fixtures, the
 * knockout bracket, or the World T20 bracket. The PLAY row charges matchFee coins through
 * StoreManager. Without enough coins, a popup offers a video ad, and the ad callback renames the
 * result popup's button. Because OnClick switches on button names, that renamed name decides
 * whether the next press advances to the match center or only closes the popup. The escape handler
 * registered in OnEnable follows the same popup rules.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.GameConsts.Enums;
using Privador.UI;
using Privador;
using UnityEngine.Events;
using PluginManager;

public class LeaguesScreen : UIScreen
{
	public GameObject leaguesTemplate;
	/// <summary>
	/// Panels looked up by child name in Awake; the two "_bottom" panels may be absent, so every
	/// use of them is null-checked.
	/// </summary>
	GameObject leaguesScreen;
	GameObject leaguesScreen_bottom;
	GameObject finalsScreen;
	GameObject finalsScreen_bottom;
	GameObject worldT20Screen;
	private ScrollRect scroll;
	private RectTransform scrollTransform;
	public Color wonColor;
	public Color lostColor;
	public Color playColor;
	public Color lockedColor;

	GameObject notEnoughCoinsPopup;
	GameObject wacthVideoResultPopup;

	/// <summary>
	/// Coins deducted per PLAY press, also shown on the PLAY row's fee label.
	/// </summary>
	private int matchFee = 100;

    /// <summary>
    /// All child lookups must run before the stage branch, because the Update methods use every
    /// panel and popup reference. Any stage other than Leauges, Quarters, SemiFinals or Finals
    /// leaves every panel as authored in the scene.
    /// </summary>
    public override void Awake() {
        base.Awake();

        leaguesScreen = GlobalHelper.FindChildGameObject(transform, "LeaguesUI");
        leaguesScreen_bottom = GlobalHelper.FindChildGameObject(transform, "LeaguesUI_bottom");
        finalsScreen = GlobalHelper.FindChildGameObject(transform, "FinalsUI");
        finalsScreen_bottom = GlobalHelper.FindChildGameObject(transform, "FinalsUI_bottom");
        worldT20Screen = GlobalHelper.FindChildGameObject(transform, "WorldT20UI");
        scroll = leaguesScreen.GetComponent<ScrollRect>();
        scrollTransform = leaguesScreen.GetComponent<RectTransform>();

        notEnoughCoinsPopup = GlobalHelper.FindChildGameObject(transform, "NotEnoughMatchFee");
        wacthVideoResultPopup = GlobalHelper.FindChildGameObject(transform, "WatchVideoResultPopup");

        if (WorldCup.Instance.CurrentState == WorldCup.Stage.Leauges) 
        {   
            UpdateLeaguesList();
        }
        else if (WorldCup.Instance.CurrentState == WorldCup.Stage.Quarters || WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals || WorldCup.Instance.CurrentState == WorldCup.Stage.Finals)
        {
            if(WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup) {
                UpdateWorldT20Screen();
            }
            else {
                UpdateFinalsScreen();
            }
        }
    }
	
    /// <summary>
    /// Every case is keyed on the GameObject name of the pressed button, so renaming a button, as
    /// OnWatchingVideoAd does, changes which case it reaches.
    /// </summary>
    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch(button.name)
        {
            case "PLAY":
                // Coins are deducted only when StoreManager exists and reports enough; otherwise
                // the fee popup opens instead of starting the match.
                if(StoreManager.Instance != null && StoreManager.Instance.HasEnoughCoins(matchFee)) {
                    StoreManager.Instance.AddCoins(-matchFee);
                    GoToNextScreen();
                }
                else {
                    notEnoughCoinsPopup.SetActive(true);
                    // The watch-video button is enabled only while an ad is reported available, so
                    // the popup never offers an ad that cannot play.
                    bool videoReady = AdManager.Instance.IsVideoAdAvailable();
                    var watchVideo = GlobalHelper.FindChildGameObject(notEnoughCoinsPopup.transform, "WatchVideo").GetComponent<Button>();
                    watchVideo.interactable = videoReady; 
                }
            break;

            case "PointsTable":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PointTable);
            break;

            case "Next_Final":
                GoToNextScreen();                
            break;

            case"BackMainMenu":
                  GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu); 
                break; 

            case "BackEnoughPopup":
                    notEnoughCoinsPopup.SetActive(false);
                break;

            case "WatchVideo":
                    // Clearing the delegate before subscribing leaves exactly one
                    // OnWatchingVideoAd handler, even after repeated presses of WatchVideo.
                    AdManager.Instance.OnVideoComplete = null;
                    AdManager.Instance.OnVideoComplete += OnWatchingVideoAd;
                    AdManager.Instance.ShowVideoAd();
                break;  

            // Reached only after a successful ad, when OnWatchingVideoAd has named the result
            // button "VideoOk"; this advances without charging coins.
            case "VideoOk":
                    GoToNextScreen();
                    wacthVideoResultPopup.SetActive(false);
                break;

            // Restores the result button's name to "VideoOk", because OnWatchingVideoAd looks the
            // button up by that name the next time an ad finishes.
            case "VideoFailOk":
                    wacthVideoResultPopup.SetActive(false);
                    if(GlobalHelper.FindChildGameObject(wacthVideoResultPopup.transform, "VideoFailOk") != null) {
                        var videoFailOkObj = GlobalHelper.FindChildGameObject(wacthVideoResultPopup.transform, "VideoFailOk").GetComponent<Button>();
                        videoFailOkObj.name = "VideoOk";
                    }
                break;

            case "T20Next":
                GoToNextScreen(); 
                break;             
        }       
    }

    /// <summary>
    /// Ad-completion callback. It hides the fee popup, writes the outcome message and renames the
    /// result popup's button to "VideoOk" or "VideoFailOk". That name later routes the button press
    /// in OnClick and the escape handler.
    /// </summary>
    private void OnWatchingVideoAd(bool isVideoSuccess)
	{
        notEnoughCoinsPopup.SetActive(false);

        string message = string.Empty;
        string buttonName = string.Empty;

        if(isVideoSuccess) {
            message = "THANKS FOR WATCHING! \n YOU HAVE SUCCESSFULLY PAID THE MATCH FEE";
            buttonName = "VideoOk";
        }
        else {
            message = "WATCHING VIDEO IS UNSUCCESSFULL";
            buttonName = "VideoFailOk";
        }
        
        GlobalHelper.FindChildGameObject(wacthVideoResultPopup.transform, "Message_Txt").GetComponent<Text>().text = message;
        // This lookup finds the button only while it is named "VideoOk", which is why both failure
        // paths rename it back after use.
        var videoOkObj = GlobalHelper.FindChildGameObject(wacthVideoResultPopup.transform, "VideoOk").GetComponent<Button>();
        videoOkObj.name = buttonName;
        wacthVideoResultPopup.SetActive(true);
    }

    private void GoToNextScreen() {
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter);
    }
    
    /// <summary>
    /// Sets the two flag images inside the finals-panel child named groupName; a null sprite leaves
    /// that flag's current image unchanged.
    /// </summary>
    private void UpdateMatchData(string groupName, Sprite teamA, Sprite teamB)
    {
        var containerObj = GlobalHelper.FindChildGameObject(finalsScreen.transform, groupName); 

        if(teamA != null){
            var Flag1 = GlobalHelper.FindChildGameObject(containerObj.transform, "Flag1").GetComponent<Image>();
            Flag1.sprite = teamA;
        }
        if(teamB != null){
            var Flag2 = GlobalHelper.FindChildGameObject(containerObj.transform, "Flag2").GetComponent<Image>();
            Flag2.sprite = teamB;
        }
    }

    /// <summary>
    /// Fills one World T20 bracket slot. Flags come from TeamImages_Edge at index nation value
    /// minus one; for example, a nation whose enum value is 5 uses element 4. A flag and its name
    /// label are shown only when that flag sprite is non-null.
    /// </summary>
    private void UpdateWorldT20MatchData(ResourceItems _resourceItems, string groupName, Nation nationA, Nation nationB) {
        var containerObj = GlobalHelper.FindChildGameObject(worldT20Screen.transform, groupName);

        var flagA = _resourceItems.TeamImages_Edge[(int)nationA - 1];
        var flagB = _resourceItems.TeamImages_Edge[(int)nationB - 1];

        string displayName_a = GameManager.Instance.GetTeamDisplayName(nationA);
        string displayName_b = GameManager.Instance.GetTeamDisplayName(nationB);

        if(flagA != null){
            var Flag1Obj = GlobalHelper.FindChildGameObject(containerObj.transform, "Flag1");
            var Flag1TextObj = GlobalHelper.FindChildGameObject(containerObj.transform, "Flag1Text");
            var Flag1 = Flag1Obj.GetComponent<Image>();
            var Flag1Text = Flag1TextObj.GetComponent<Text>();

            Flag1.sprite = flagA;
            Flag1Text.text = displayName_a;

            // The flag and its text are activated explicitly, so slots that are never filled stay
            // hidden.
            Flag1Obj.SetActive(true);
            Flag1TextObj.SetActive(true);
        }
        if(flagB != null){
            var Flag2Obj = GlobalHelper.FindChildGameObject(containerObj.transform, "Flag2");
            var Flag2TextObj = GlobalHelper.FindChildGameObject(containerObj.transform, "Flag2Text");
            var Flag2 = Flag2Obj.GetComponent<Image>();
            var Flag2Text = Flag2TextObj.GetComponent<Text>();

            Flag2.sprite = flagB;
            Flag2Text.text = displayName_b;

            Flag2Obj.SetActive(true);
            Flag2TextObj.SetActive(true);
        }
    }

    /// <summary>
    /// Scrolls horizontally to the item's share of the content list. Example: sibling index 3 of 10
    /// children gives 0.3, and the result is clamped to the 0..1 range.
    /// </summary>
    public void CenterToItem(RectTransform obj)
    {
        float row = (float)obj.transform.GetSiblingIndex()/scroll.content.transform.childCount;
        scroll.horizontalNormalizedPosition = Mathf.Clamp01(row);
    }

    /// <summary>
    /// Knockout bracket for non-T20 tournaments. The "Left" and "Down" slots always show Quarters 0
    /// v 1 and 2 v 3. What fills the "mid" and "Finals" slots depends on the current stage.
    /// </summary>
    private void UpdateFinalsScreen()
    {
        leaguesScreen.SetActive(false);
        if(leaguesScreen_bottom != null)
            leaguesScreen_bottom.SetActive(false);

        finalsScreen.SetActive(true);    
        if(finalsScreen_bottom != null)
            finalsScreen_bottom.SetActive(true);

        ResourceItems resourceItems = Object.FindObjectOfType<ResourceItems>();

        // Every sprite lookup subtracts one from the enum value, so the first nation maps to index
        // 0 of TeamImages_Edge.
        UpdateMatchData("Left", resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Quarters[0] - 1], resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Quarters[1] - 1]);
        UpdateMatchData("Down", resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Quarters[2] - 1], resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Quarters[3] - 1]);

        if(WorldCup.Instance.CurrentState == WorldCup.Stage.Quarters) {
            // During quarters, once one result exists, its winner is placed in "Finals" and its
            // loser in "mid".
            if(WorldCup.Instance.Results.Count > 0)
            {
                UpdateMatchData("Finals", resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Results[0].WinnerTeam.team - 1], null);
                UpdateMatchData("mid", resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Results[0].LooserTeam.team - 1], null);
            }
        }
        else if(WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals) {
            // In semifinals, "mid" shows the first scheduled fixture in Leauges.
            UpdateMatchData("mid", resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Leauges[0].teamA - 1], resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Leauges[0].teamB - 1]);
            
            var winningTeam = Nation.None;
            // Picks the first entry of WinningTeams that plays in neither side of that fixture,
            // and places it alone in "Finals". Nation.None stays when every winner is in that
            // fixture.
            for(int i = 0; i < WorldCup.Instance.WinningTeams.Count; i++) 
            {
                if(WorldCup.Instance.Leauges[0].teamA != WorldCup.Instance.WinningTeams[i] && WorldCup.Instance.Leauges[0].teamB != WorldCup.Instance.WinningTeams[i])
                {
                    winningTeam = WorldCup.Instance.WinningTeams[i];
                    break;
                }
            }
            UpdateMatchData("Finals", resourceItems.TeamImages_Edge[(int)winningTeam - 1], null);
        }
        else if(WorldCup.Instance.CurrentState == WorldCup.Stage.Finals) {
            // In the finals stage, "mid" shows Semifinals 0 v 1 and "Finals" shows the fixture at
            // Leauges[0].
            UpdateMatchData("mid", resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Semifinals[0] - 1], resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Semifinals[1] - 1]);
            UpdateMatchData("Finals", resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Leauges[0].teamA - 1], resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Leauges[0].teamB - 1]);
        }
    }

    /// <summary>
    /// Creates one row from leaguesTemplate for each fixture involving the user's nation. Results
    /// is read by the same index as Leauges: a fixture counts as played when its index is below
    /// Results.Count. The first unplayed user fixture becomes the clickable PLAY row and the later
    /// ones show as locked. Afterwards the scroll view is centred on the PLAY row.
    /// </summary>
    private void UpdateLeaguesList() {
        leaguesScreen.SetActive(true);
        if(leaguesScreen_bottom != null)
            leaguesScreen_bottom.SetActive(true);
        
        finalsScreen.SetActive(false);
        if(finalsScreen_bottom != null)
            finalsScreen_bottom.SetActive(false);

        ResourceItems resourceItems = Object.FindObjectOfType<ResourceItems>();

        GameObject content = GlobalHelper.FindChildGameObject(leaguesScreen.transform, "Content");

        int totalLeaguesNum = 0;
        int completedNum = 0;
        bool playSelected = false;
        RectTransform playSelectRect = null;

        for(int i = 0; i < WorldCup.Instance.Leauges.Count; i++)
        {
            // Fixtures not involving UserNation produce no row, yet they still advance i, so a
            // later user fixture can be played when Results has grown past it.
            if(WorldCup.Instance.Leauges[i].teamA == WorldCup.Instance.UserNation || WorldCup.Instance.Leauges[i].teamB == WorldCup.Instance.UserNation)
            {
                totalLeaguesNum++;

                GameObject item = Object.Instantiate(leaguesTemplate);
                if(item != null) {
                    item.transform.SetParent(content.transform);
                    
                    if(i < WorldCup.Instance.Results.Count) {
                        GlobalHelper.FindChildGameObject(item.transform, "t1").GetComponent<Image>().sprite = resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Results[i].WinnerTeam.team - 1];
                        GlobalHelper.FindChildGameObject(item.transform, "t2").GetComponent<Image>().sprite = resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Results[i].LooserTeam.team - 1];
                        GlobalHelper.FindChildGameObject(item.transform, "resultTxt").GetComponent<Text>().text = GameManager.Instance.GetTeamDisplayName(WorldCup.Instance.Results[i].WinnerTeam.team) + "\nWon\n" + GameManager.Instance.GetTeamDisplayName(WorldCup.Instance.Results[i].LooserTeam.team);
                        string WON = "WON";
                        string status = "LOST";
                        // Equal scores give DRAW. Otherwise the row shows WON only when the
                        // recorded winner is the user's nation, and LOST in every other case.
                        if (WorldCup.Instance.Results[i].WinnerTeam.score == WorldCup.Instance.Results[i].LooserTeam.score)
                        {
                            status = "DRAW";
                        }
                        else if (WorldCup.Instance.Results[i].WinnerTeam.team == WorldCup.Instance.UserNation)
                        {
                            status = WON;
                        }
                        // Only WON gets wonColor; both DRAW and LOST get lostColor.
                        GlobalHelper.FindChildGameObject(item.transform, "Status").GetComponent<Image>().color = status.Equals(WON) ? wonColor : lostColor;
                        GlobalHelper.FindChildGameObject(item.transform, "statusTxt").GetComponent<Text>().text = status;
                        GlobalHelper.FindChildGameObject(item.transform, "tick").SetActive(true) ; 
                        completedNum++;
                        // Played rows are named after their status, so no OnClick case matches
                        // them.
                        item.name = status;
                    }
                    else {
                        GlobalHelper.FindChildGameObject(item.transform, "t1").GetComponent<Image>().sprite = resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Leauges[i].teamA - 1];
                        GlobalHelper.FindChildGameObject(item.transform, "t2").GetComponent<Image>().sprite = resourceItems.TeamImages_Edge[(int)WorldCup.Instance.Leauges[i].teamB - 1];
                        GlobalHelper.FindChildGameObject(item.transform, "resultTxt").GetComponent<Text>().text = GameManager.Instance.GetTeamDisplayName(WorldCup.Instance.Leauges[i].teamA) + "\nVS\n" + GameManager.Instance.GetTeamDisplayName(WorldCup.Instance.Leauges[i].teamB);
                        string PLAY = "LOCKED";
                        // playSelected ensures that only the first unplayed fixture in list order
                        // gets a Button and the fee panel.
                        if(!playSelected) {
                            playSelected = true;
                            PLAY = "PLAY";

                            GlobalHelper.FindChildGameObject(item.transform, "MatchFeePanel").SetActive(true);
                            GlobalHelper.FindChildGameObject(item.transform, "MatchFeeCoins").GetComponent<Text>().text = matchFee.ToString();
                            GlobalHelper.FindChildGameObject(item.transform, "statusTxt").SetActive(false);

                            // The template has no Button, so one is added here. Naming the row
                            // "PLAY" below makes OnClick take its fee branch.
                            item.AddComponent<Button>();
                            item.GetComponent<Button>().onClick.AddListener(() => OnClick(item.GetComponent<Button>()));
                            // Saved so the scroll view can be centred on this row after every row
                            // has been built.
                            playSelectRect = item.GetComponent<RectTransform>();
                        }
                        else {
                            GlobalHelper.FindChildGameObject(item.transform, "Locked").SetActive(true);
                        }
                        GlobalHelper.FindChildGameObject(item.transform, "Status").GetComponent<Image>().color = PLAY.Equals("PLAY") ? playColor : lockedColor;
                        GlobalHelper.FindChildGameObject(item.transform, "statusTxt").GetComponent<Text>().text = TextUtils.Get(PLAY);
                        item.name = PLAY;
                    }

                    // The scale is reset after reparenting so rows under a scaled Content keep the
                    // template's size.
                    item.transform.localScale = Vector3.one;
                }
            }

            // This runs once for every fixture, including ones without a row, so the text shows
            // the totals after the last loop pass. It combines played/total counts for the user
            // with the user's pool position.
            string matchCountText = TextUtils.Get(Locale.MATCHES) + " : " + completedNum + "/" + totalLeaguesNum + "    " + TextUtils.Get(Locale.POSITION) + " :" + WorldCup.Instance.GetUserPositionInPool();
            GlobalHelper.FindChildGameObject(leaguesScreen.transform, "matchCount").GetComponent<Text>().text = matchCountText;
        }

        if (playSelectRect != null)
            CenterToItem(playSelectRect);
    }

    /// <summary>
    /// World T20 bracket. The quarterfinals pair Quarters entries i and i+4 (0 v 4, 1 v 5, 2 v 6, 3
    /// v 7). From semifinals on, the semis pair Semifinals 0 v 1 and 2 v 3. The final pairs
    /// WinningTeams 0 v 1. Quarters and Semifinals must therefore hold at least 8 and 4 entries.
    /// </summary>
    private void UpdateWorldT20Screen()
    {
        leaguesScreen.SetActive(false);
        if(leaguesScreen_bottom != null)
            leaguesScreen_bottom.SetActive(false);

        finalsScreen.SetActive(false);    
        if(finalsScreen_bottom != null)
            finalsScreen_bottom.SetActive(true);

        worldT20Screen.SetActive(true);

        ResourceItems resourceItems = Object.FindObjectOfType<ResourceItems>();

        UpdateWorldT20MatchData(resourceItems, "Quarters1", WorldCup.Instance.Quarters[0], WorldCup.Instance.Quarters[4]);
        UpdateWorldT20MatchData(resourceItems, "Quarters2", WorldCup.Instance.Quarters[1], WorldCup.Instance.Quarters[5]);
        UpdateWorldT20MatchData(resourceItems, "Quarters3", WorldCup.Instance.Quarters[2], WorldCup.Instance.Quarters[6]);
        UpdateWorldT20MatchData(resourceItems, "Quarters4", WorldCup.Instance.Quarters[3], WorldCup.Instance.Quarters[7]);
        
        if(WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals || WorldCup.Instance.CurrentState == WorldCup.Stage.Finals) 
        {
            UpdateWorldT20MatchData(resourceItems, "Semis1", WorldCup.Instance.Semifinals[0], WorldCup.Instance.Semifinals[1]);
            UpdateWorldT20MatchData(resourceItems, "Semis2", WorldCup.Instance.Semifinals[2], WorldCup.Instance.Semifinals[3]);

            if(WorldCup.Instance.CurrentState == WorldCup.Stage.Finals)
            {
                UpdateWorldT20MatchData(resourceItems, "Finals1", WorldCup.Instance.WinningTeams[0], WorldCup.Instance.WinningTeams[1]);
            }
        }
    }

    /// <summary>
    /// Replaces the base escape action while the screen is active. An open fee popup closes first.
    /// An open result popup closes next: it continues to the match center only when its button is
    /// named "VideoOk", and a "VideoFailOk" button is renamed back. With no popup open, the exit
    /// popup is toggled.
    /// </summary>
    void OnEnable()
    {
        onEscape = () => {

            if(notEnoughCoinsPopup.activeInHierarchy) {
                notEnoughCoinsPopup.SetActive(false);
            }
            else if(wacthVideoResultPopup.activeInHierarchy) {
                wacthVideoResultPopup.SetActive(false);
                if(GlobalHelper.FindChildGameObject(wacthVideoResultPopup.transform, "VideoOk") != null) {
                    GoToNextScreen();
                }
                if(GlobalHelper.FindChildGameObject(wacthVideoResultPopup.transform, "VideoFailOk") != null) {
                    var videoFailOkObj = GlobalHelper.FindChildGameObject(wacthVideoResultPopup.transform, "VideoFailOk").GetComponent<Button>();
                    videoFailOkObj.name = "VideoOk";
                }
            }
            else {
                DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
            }
        };
    }
    /// <summary>
    /// Clears the handler so escape presses no longer reach this screen after it is disabled.
    /// </summary>
    void OnDisable()
    {
        onEscape = null;
    }

    /// <summary>
    /// Adds nothing to the base screen's per-frame behaviour.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
