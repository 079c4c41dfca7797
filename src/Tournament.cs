/*
 * Runs the tournament menu as one Unity UI screen whose panels (mode choice, tournament selection,
 * description, per-tournament team selection, league list and over selection) are child objects
 * switched by EnableScreen, which hides all of them and then shows one. Button presses reach
 * OnClick and are dispatched on the button's name; code paths that need a button's behaviour
 * rename a hidden dummy button and call OnClick with it. State is shared through the static
 * WorldCup.currentTournament and the GameManager singleton, whose PreviousStateParamaeter codes
 * and whatToShowOnTournamentScreen string are read in OnEnable to choose the panel shown on
 * arrival. Team buttons are filled in two phases: CreateTeam registers toggle prefabs with a
 * CircularScroll, and Update polls until buttons exist under "UserTeamSelection" and fills them
 * once. ShowLeagues starts the WorldCup tournament and then lays its pool lists out as flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;


/// <summary>
/// Derives from UIScreen: it calls the base Awake, Update and OnClick, and uses the inherited
/// onEscape event and canGoBack flag.
/// </summary>
public class Tournament : UIScreen
{
    // For Selection Screens
    public GameObject modeSelection;
    public GameObject TournamentSelection;
    public GameObject overSelection;
    /// <summary>
    /// One team selection panel per tournament type, indexed by (int)WorldCup.currentTournament, so
    /// entry k is the panel used when the current tournament casts to k; the array must follow the
    /// TournamentType enum's order and cover every value used.
    /// </summary>
    public GameObject[] TeamSelection;
    public GameObject TeamSelectionRewardsScreen;
    public GameObject LeagueList;
    /// <summary>
    /// EnableScreen shows this panel for ScreenType.DescriptionScreen for every tournament type,
    /// filling its texts per tournament.
    /// </summary>
    public GameObject iplScreen;

    /// <summary>
    /// Team buttons recorded by UpdateTeamToggle; CreateTeam clears the list before each rebuild.
    /// </summary>
    public List<GameObject> userTeam;
    public List<GameObject> overs = new List<GameObject>();
    public GameObject teamTogglePrefab;
    public GameObject overTogglePrefab;
    /// <summary>
    /// Nation the player chose; Update enables the play button only while this isn't Nation.None,
    /// CreateMyTeam sets it to Nation.Custom, and ShowLeagues passes it to
    /// WorldCup.StartTournament.
    /// </summary>
    public Nation Userteam;
    /// <summary>
    /// Keyed by nation, so CreateTeam adds each nation at most once per rebuild.
    /// </summary>
    Dictionary<Nation, Button> _UserTeams = new Dictionary<Nation, Button>();
    /// <summary>
    /// Object named "Resources", found in Start; its ResourceItems.TeamImages_Edge array supplies
    /// flag sprites at index (int)nation - 1.
    /// </summary>
    GameObject _ResourceItem;
    /// <summary>
    /// Set true by CreateMyTeam and false by ChooseIPLTeam; ShowScreenBasedOnParamater reads it to
    /// choose between the description panel and team selection when the player returns.
    /// </summary>
    bool isCustomStyle;
    /// <summary>
    /// Cached in Start from the child "TeamSelection_Next"; Update null-checks it before use.
    /// </summary>
    Button _playButton;
    public GameObject ScrollObj;
    bool isMyTeam;
    bool isThreeOvers;
    [Tooltip("Parent Prefab for each Pool in League/Group Stage")]
    public GameObject poolParent;
    [Tooltip("Prefab for Team info/flag in League/Group Stage")]
    public GameObject teamInfo;
    /// <summary>
    /// Hidden button whose name is rewritten and passed to OnClick so code can run a button's
    /// branch without a real press.
    /// </summary>
    Button dummyBtn;
    /// <summary>
    /// True while the screen was opened straight onto one tournament from outside; it makes ctBack
    /// and iplBack leave for the main menu instead of the mode panel, and OnDisable clears it.
    /// </summary>
    bool isDirectlyGoingToRequiredTournament;
    /// <summary>
    /// False means the team buttons still need filling; CreateTeam clears it and Update sets it
    /// once it has filled them.
    /// </summary>
    bool CheckTeamObj;
    public int basicovers = 3;
    Dictionary<Enums.Overs, GameObject> _Overs = new Dictionary<Enums.Overs, GameObject>();
    List<Transform> poolParents = new List<Transform>();

    /// <summary>
    /// Each value names the panel EnableScreen shows: DescriptionScreen maps to iplScreen, Modes to
    /// modeSelection, OverSelection to overSelection.
    /// </summary>
    enum ScreenType { TournamentSelection, TeamSelection, TeamSelectionRewardsScreen, LeagueList, Modes, DescriptionScreen, OverSelection }

    /// <summary>
    /// Leaves exactly one panel active: every team panel and the other panels are switched off
    /// first, then the one for type is switched on, so callers never have to hide the previous
    /// panel themselves.
    /// </summary>
    void EnableScreen(ScreenType type)
    {
        // overSelection may be unassigned in the Inspector; it is then found once under
        // UIScreenManager by the name "OverSelectionTournament" and cached, and it must be found
        // before the SetActive calls below use it.
        if (overSelection == null)
            overSelection = GlobalHelper.FindChildGameObject(UIScreenManager.Instance.transform, "OverSelectionTournament", true);

        for (int i = 0; i < TeamSelection.Length; i++)
            TeamSelection[i].SetActive(false);
        TournamentSelection.SetActive(false);
        TeamSelectionRewardsScreen.SetActive(false);
        LeagueList.SetActive(false);
        overSelection.SetActive(false);
        modeSelection.SetActive(false);
        iplScreen.SetActive(false);

        switch (type)
        {
            case ScreenType.Modes:
                modeSelection.SetActive(true);
                break;
            case ScreenType.TournamentSelection:
                {
                    // The header names the current tournament; a tournament type with no case
                    // keeps whatever header text was there before.
                    Text t = GlobalHelper.FindChildGameObject(TournamentSelection.transform, "Header", true).GetComponent<Text>();
                    switch (WorldCup.currentTournament)
                    {
                        case WorldCup.TournamentType.BigBash:
                            TextUtils.Set(t, Locale.TOURN_BASH);
                            break;
                        case WorldCup.TournamentType.IPL:
                            TextUtils.Set(t, Locale.TOURN_PL);
                            break;
                        case WorldCup.TournamentType.WorldCup:
                            TextUtils.Set(t, Locale.TOURN_WC);
                            break;
                        case WorldCup.TournamentType.WorldT20Cup:
                            TextUtils.Set(t, Locale.TOURN_WC_T20);
                            break;
                        case WorldCup.TournamentType.AsiaCup:
                            TextUtils.Set(t, Locale.TOURN_ASIA_CUP);
                            break;
                        default:
                            break;
                    }
                }
                TournamentSelection.SetActive(true);
                break;
            case ScreenType.TeamSelection:
                // Picks the team panel by enum value, so TeamSelection needs an entry at that
                // index.
                int index = (int)(WorldCup.currentTournament);
                TeamSelection[index].SetActive(true);
                break;
            case ScreenType.TeamSelectionRewardsScreen:
                TeamSelectionRewardsScreen.SetActive(true);
                break;
            case ScreenType.LeagueList:
                LeagueList.SetActive(true);
                // Only WorldCup and WorldT20Cup show the "PoolAtxt" and "PoolBtxt" labels; for
                // IPL, BigBash and AsiaCup both slot rows hold one list (see ApplyTeamFlags), so
                // the pool labels are hidden.
                switch (WorldCup.currentTournament)
                {
                    case WorldCup.TournamentType.WorldCup:
                    case WorldCup.TournamentType.WorldT20Cup:
                        GlobalHelper.FindChildGameObject(LeagueList.transform, "PoolAtxt", true).SetActive(true);
                        GlobalHelper.FindChildGameObject(LeagueList.transform, "PoolBtxt", true).SetActive(true);
                        break;
                    case WorldCup.TournamentType.IPL:
                    case WorldCup.TournamentType.BigBash:
                    case WorldCup.TournamentType.AsiaCup:
                        GlobalHelper.FindChildGameObject(LeagueList.transform, "PoolAtxt", true).SetActive(false);
                        GlobalHelper.FindChildGameObject(LeagueList.transform, "PoolBtxt", true).SetActive(false);
                        break;
                }
                break;
            case ScreenType.DescriptionScreen:
                {
                    iplScreen.SetActive(true);

                    // All texts start empty, so a tournament type without a case writes empty
                    // strings into every field, and the second content line is empty for every
                    // listed tournament.
                    string title = string.Empty;
                    string contenttxt1 = string.Empty;
                    string contenttxt2 = string.Empty;
                    string contenttxt3 = string.Empty;
                    string btnTxt = string.Empty;

                    switch (WorldCup.currentTournament)
                    {
                        case WorldCup.TournamentType.WorldCup:
                            title = TextUtils.Get(Locale.TOURN_WC_TITLE);
                            contenttxt1 = TextUtils.Get(Locale.TOURN_WC_DESC_ONE);
                            contenttxt2 = string.Empty;
                            contenttxt3 = TextUtils.Get(Locale.TOURN_WC_DESC_TWO);
                            btnTxt = TextUtils.Get(Locale.CHOOSE_YOUR_TEAM);
                            break;
                        case WorldCup.TournamentType.IPL:
                            title = TextUtils.Get(Locale.TOURN_IPL_TITLE);
                            contenttxt1 = TextUtils.Get(Locale.TOURN_IPL_DESC_ONE);
                            contenttxt2 = string.Empty;
                            contenttxt3 = TextUtils.Get(Locale.TOURN_IPL_DESC_TWO);
                            btnTxt = TextUtils.Get(Locale.CHOOSE_YOUR_TEAM);
                            break;
                        case WorldCup.TournamentType.BigBash:
                            title = TextUtils.Get(Locale.TOURN_BASH_TITLE);
                            contenttxt1 = TextUtils.Get(Locale.TOURN_BASH_DESC_ONE);
                            contenttxt2 = string.Empty;
                            contenttxt3 = TextUtils.Get(Locale.TOURN_BASH_DESC_TWO);
                            btnTxt = TextUtils.Get(Locale.CHOOSE_YOUR_TEAM);
                            break;
                        case WorldCup.TournamentType.WorldT20Cup:
                            title = TextUtils.Get(Locale.TOURN_W_T20_TITLE);
                            contenttxt1 = TextUtils.Get(Locale.TOURN_W_T20_DESC_ONE);
                            contenttxt2 = string.Empty;
                            contenttxt3 = TextUtils.Get(Locale.TOURN_W_T20_DESC_TWO);
                            btnTxt = TextUtils.Get(Locale.CHOOSE_YOUR_TEAM);
                            break;
                        case WorldCup.TournamentType.AsiaCup:
                            title = TextUtils.Get(Locale.TOURN_ASIA_CUP_TITLE);
                            contenttxt1 = TextUtils.Get(Locale.TOURN_ASIA_CUP_DESC_ONE);
                            contenttxt2 = string.Empty;
                            contenttxt3 = TextUtils.Get(Locale.TOURN_ASIA_CUP_DESC_TWO);
                            btnTxt = TextUtils.Get(Locale.CHOOSE_YOUR_TEAM);
                            break;
                        default:
                            break;
                    }

                    // Texts are written into iplScreen children found by name; the last goes into
                    // the Text under "ChooseIPLTeam", the button whose click runs ShowTeams.
                    GlobalHelper.FindChildGameObject(iplScreen.transform, "titleTxt", true).GetComponent<Text>().text = title;
                    GlobalHelper.FindChildGameObject(iplScreen.transform, "contentTxt", true).GetComponent<Text>().text = contenttxt1;
                    GlobalHelper.FindChildGameObject(iplScreen.transform, "contentTxt2", true).GetComponent<Text>().text = contenttxt2;
                    GlobalHelper.FindChildGameObject(iplScreen.transform, "contentTxt3", true).GetComponent<Text>().text = contenttxt3;
                    GlobalHelper.FindChildGameObject(iplScreen.transform, "ChooseIPLTeam", true).GetComponentInChildren<Text>().text = btnTxt;
                    break;
                }
            case ScreenType.OverSelection:
                LeagueList.SetActive(false);
                overSelection.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The panel is shown before the toggles are rebuilt; CreateTeam clears CheckTeamObj, so Update
    /// fills the new buttons in a later frame.
    /// </summary>
    void ShowTeams()
    {
        EnableScreen(ScreenType.TeamSelection);
        CreateTeam();
    }

    /// <summary>
    /// When WorldCup's state isn't None, a tournament exists, so the tournament selection panel is
    /// shown; otherwise the description panel leads into choosing a team for a new one.
    /// </summary>
    void OnTournamentSeleceted()
    {
        if (WorldCup.Instance.CurrentState != WorldCup.TournamentState.None)
            EnableScreen(ScreenType.TournamentSelection);
        else
            EnableScreen(ScreenType.DescriptionScreen);
    }

    /// <summary>
    /// Checks every per-tournament team panel, not only the current tournament's.
    /// </summary>
    bool IsAnySelectionScreen()
    {
        bool result = false;
        foreach (var item in TeamSelection)
        {
            if (item.activeInHierarchy)
                result = true;
        }
        return result;
    }

    /// <summary>
    /// The stored panel is restored first and Escape is hooked, and the direct jump runs last so
    /// its simulated click can replace whatever panel was just shown.
    /// </summary>
    private void OnEnable()
    {
        ShowScreenBasedOnParamater();
        onEscape += OnEscape;

        DirectlyGoToRequiredTournamentScreen();
    }

    /// <summary>
    /// Acts on a code another screen left in GameManager.PreviousStateParamaeter (101, 120 or 128);
    /// the first matching branch wins and each code branch resets it to 0 so it acts once. Example:
    /// WT20's Next stores 120 while its team panel is active, so the second branch is skipped and
    /// the third shows the leagues.
    /// </summary>
    private void ShowScreenBasedOnParamater()
    {
        // Returning from the custom team flow with the description panel still active: code 101
        // goes on to the leagues, any other value shows the description panel again.
        if (isCustomStyle && iplScreen.activeInHierarchy)
        {
            if (SingleTon<GameManager>.Instance.PreviousStateParamaeter == 101)
            {
                ShowLeagues();
            }
            else
            {
                EnableScreen(ScreenType.DescriptionScreen);
            }
            SingleTon<GameManager>.Instance.PreviousStateParamaeter = 0;
        }
        else if (!IsAnySelectionScreen() && !LeagueList.activeInHierarchy && !TournamentSelection.activeInHierarchy)
        {
            // No team, league or tournament selection panel is active, as on a first open, so the
            // mode panel is shown.
            EnableScreen(ScreenType.Modes);
        }
        else if (SingleTon<GameManager>.Instance.PreviousStateParamaeter == 120)
        {
            ShowLeagues();
            SingleTon<GameManager>.Instance.PreviousStateParamaeter = 0;
        }
        else if (SingleTon<GameManager>.Instance.PreviousStateParamaeter == 128)
        {
            if (isCustomStyle)
            {
                EnableScreen(ScreenType.DescriptionScreen);
            }
            else
            {
                ShowTeams();
            }
            SingleTon<GameManager>.Instance.PreviousStateParamaeter = 0;
        }
    }

    /// <summary>
    /// Resetting the code here keeps a stale value from redirecting the next open; Instance is
    /// checked because it can be null at this point.
    /// </summary>
    private void OnDisable()
    {
        onEscape -= OnEscape;
        if (SingleTon<GameManager>.Instance != null)
            SingleTon<GameManager>.Instance.PreviousStateParamaeter = 0;

        // Direct-entry state is dropped so the next ordinary open uses the normal back behaviour.
        if (isDirectlyGoingToRequiredTournament)
        {
            canGoBack = isDirectlyGoingToRequiredTournament = false;
        }
    }

    /// <summary>
    /// Steps back one panel; the branches are tested in order and the first active panel decides,
    /// and nothing happens while any popup is open.
    /// </summary>
    private void OnEscape()
    {
        if (UIPopUpManager.Instance.IsAnyPopupCurrentlyActive)
            return;

        if (overSelection.activeInHierarchy)
            EnableScreen(ScreenType.OverSelection);
        else if (TournamentSelection.activeInHierarchy)
            EnableScreen(ScreenType.Modes);
        else if (TeamSelectionRewardsScreen.activeInHierarchy && LeagueList.activeInHierarchy == false)
            BackToTeamSelection();
        else if (TeamSelectionRewardsScreen.activeInHierarchy == false && LeagueList.activeInHierarchy)
            BackToReward();
        else if (iplScreen.activeInHierarchy)
            EnableScreen(ScreenType.Modes);
        else if (modeSelection.activeInHierarchy)
        {
            // From the mode panel Escape leaves this screen for the main menu.
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true);
        }
        else if (IsAnySelectionScreen())
            EnableScreen(ScreenType.DescriptionScreen);
    }

    /// <summary>
    /// Both lookups are by name; _ResourceItem must be found before any flag is set, as
    /// ChangeTeamData and UpdateTeamToggle read it without a null check.
    /// </summary>
    void Start()
    {
        _ResourceItem = GameObject.Find("Resources");
        _playButton = GlobalHelper.FindChildGameObject(transform, "TeamSelection_Next", true).GetComponent<Button>();
    }
    /// <summary>
    /// Activates the slot object named objectname anywhere under this screen and shows nation's
    /// label and flag in it.
    /// </summary>
    public void ChangeTeamData(string objectname,Nation nation)
    {
        GameObject gameObject = GlobalHelper.FindChildGameObject(transform, objectname, true);
        gameObject.SetActive(true);
        if (nation != Nation.Custom)
            GlobalHelper.FindChildGameObject(gameObject.transform, "Label", true).GetComponentInChildren<Text>().text = SingleTon<GameManager>.Instance.ConvertTeamName(nation.ToString());
        else
        {
            // Custom teams show the name saved under "TeamNamePanel", cut to its first three
            // letters in upper case: "Strikers" shows "STR", "ab" shows "AB", and an empty save
            // falls back to the converted enum name.
            string name = SaveManager.GetString("TeamNamePanel", string.Empty);
            if (string.IsNullOrEmpty(name))
                GlobalHelper.FindChildGameObject(gameObject.transform, "Label", true).GetComponentInChildren<Text>().text = SingleTon<GameManager>.Instance.ConvertTeamName(nation.ToString());
            else
                GlobalHelper.FindChildGameObject(gameObject.transform, "Label", true).GetComponentInChildren<Text>().text = (name.Length > 3 ? name.Substring(0, 3) : name).ToUpper();
        }

        // Flags are skipped for Nation.None and when no sprites are loaded; otherwise nation value
        // 3 reads TeamImages_Edge[2].
        if (nation != Nation.None && _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
            GlobalHelper.FindChildGameObject(gameObject.transform, "Flag", true).GetComponentInChildren<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)nation - 1];
    }

    #region Mode Unity Callbacks
    /// <summary>
    /// Awake runs before OnEnable, so dummyBtn is ready when DirectlyGoToRequiredTournamentScreen
    /// clicks it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        dummyBtn = GlobalHelper.FindChildGameObject(transform, "DummyButton(DontDelete)", true).GetComponent<Button>();


    }

    /// <summary>
    /// Every frame the play button follows whether a team is chosen, and until CheckTeamObj is set
    /// the current tournament's "UserTeamSelection" is polled for buttons.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (_playButton)
            _playButton.interactable = Userteam != Nation.None;

        if (!CheckTeamObj)
        {
            // GetComponentsInChildren without includeInactive counts only active buttons, so
            // polling goes on while none are active.
            Button[] userTeamObj = GlobalHelper.FindChildGameObject(TeamSelection[(int)WorldCup.currentTournament].transform, "UserTeamSelection", true).GetComponentsInChildren<Button>();
            if (userTeamObj.Length > 0)
            {
                UpdatePlayerTeam(userTeamObj);
                CheckTeamObj = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// Fills the league list's fixed slots, six per row named "Leauges_A1".."Leauges_A6" and
    /// "Leauges_B1".."Leauges_B6", from WorldCup's pool lists.
    /// </summary>
    void ApplyTeamFlags()
    {
        int limit = 6;
        // Searched under the whole screen, this label shows only for the two-pool tournaments.
        GlobalHelper.FindChildGameObject(transform, "PoolBtxt", true).SetActive(WorldCup.currentTournament == WorldCup.TournamentType.WorldCup || WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup);
        if (WorldCup.currentTournament == WorldCup.TournamentType.WorldCup || WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup)
        {
            // Two pools: slot i of a row shows team i of that pool and slots past the pool's size
            // are hidden; teams beyond six are not shown.
            for (int i = 0; i < limit; i++)
            {
                string objectname = "Leauges_A" + (i + 1).ToString();
                if (i < WorldCup.Instance.PoolATeamList.Count)
                {
                    ChangeTeamData(objectname, WorldCup.Instance.PoolATeamList[i]);
                }
                else
                {
                    GameObject obj = GlobalHelper.FindChildGameObject(transform, objectname, true);
                    obj.SetActive(false);
                }

            }
            for (int i = 0; i < limit; i++)
            {
                string objectname = "Leauges_B" + (i + 1).ToString();
                if (i < WorldCup.Instance.PoolBTeamList.Count)
                {
                    ChangeTeamData("Leauges_B" + (i + 1).ToString(), WorldCup.Instance.PoolBTeamList[i]);
                }
                else
                {
                    GameObject obj = GlobalHelper.FindChildGameObject(transform, objectname, true);

                    obj.SetActive(false);
                }
            }
        }
        else
        {
            // One list: all twelve slots are hidden first, then PoolATeamList is spread across
            // both rows.
            for (int i = 0; i < limit; i++)
            {
                string objectname = "Leauges_A" + (i + 1).ToString();
                GameObject obj = GlobalHelper.FindChildGameObject(transform, objectname, true);
                obj.SetActive(false);
                objectname = "Leauges_B" + (i + 1).ToString();
                obj = GlobalHelper.FindChildGameObject(transform, objectname, true);
                obj.SetActive(false);
            }

            for (int i = 0; i < WorldCup.Instance.PoolATeamList.Count; i++)
            {
                if (i < 5)
                {
                    string objectname = "Leauges_A" + (i + 1).ToString();
                    GameObject obj = GlobalHelper.FindChildGameObject(transform, objectname, true);
                    if (obj)
                    {
                        obj.SetActive(true);

                    }
                    ChangeTeamData(objectname, WorldCup.Instance.PoolATeamList[i]);
                }
                else
                {
                    // Teams from index 5 continue on row B: index 5 goes to "Leauges_B1", index 9
                    // to "Leauges_B5".
                    string objectname = "Leauges_B" + (i - 4).ToString();
                    GameObject obj = GlobalHelper.FindChildGameObject(transform, objectname, true);
                    if (obj)
                    {
                        obj.SetActive(true);
                    }
                    ChangeTeamData(objectname, WorldCup.Instance.PoolATeamList[i]);
                }

            }
        }
    }

    void ApplyTeamFlagsLimitless()
    {
        int poolCount = 4; // max possible pools
        Transform groupParent = GlobalHelper.FindChildGameObject(LeagueList.transform, "Groups", true).transform;
        for (int i = 0; i < poolCount; i++)
        {
            List<Nation> poolTeams;
            string poolParentName, poolName;
            switch (i)
            {
                case 0:
                    {
                        poolTeams = WorldCup.Instance.PoolATeamList;
                        poolParentName = "poolParentA";
                        poolName = "POOL A";
                    }
                    break;
                case 1:
                    {
                        poolTeams = WorldCup.Instance.PoolBTeamList;
                        poolParentName = "poolParentB";
                        poolName = "POOL B";
                    }
                    break;
                default:
                    {
                        poolTeams = null;
                        poolParentName = "poolParent";
                        poolName = "POOL";
                    }
                    break;
            }
            if (WorldCup.Instance.PoolBTeamList == null || WorldCup.Instance.PoolBTeamList.Count < 1)
                poolName = string.Empty;

            if (poolTeams != null && poolTeams.Count > 1)
            {
                if (poolParents.Count < (i + 1))
                {
                    Transform tPool = Instantiate(poolParent, groupParent).transform;
                    tPool.name = poolParentName;
                    GlobalHelper.FindChildGameObject(tPool, "PoolText", true).GetComponent<Text>().text = poolName;
                    poolParents.Add(tPool);
                }

                Transform teamGroup = GlobalHelper.FindChildGameObject(poolParents[i], "TeamsPanel", true).transform;
                for (int j = 0; j < poolTeams.Count; j++)
                {

                    Transform teamObj;
                    if (teamGroup.childCount > j)
                        teamObj = teamGroup.GetChild(j);
                    else
                        teamObj = Instantiate(teamInfo, teamGroup).transform;

                    teamObj.Find("Flag").GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)poolTeams[j] - 1];
                    teamObj.gameObject.SetActive(true);

                }

                for (int j = poolTeams.Count; j < teamGroup.childCount; j++)
                    teamGroup.GetChild(j).gameObject.SetActive(false);
            }
            else
            {
                if (poolParents.Count > i)
                    poolParents[i].gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// StartTournament reads GameManager.numberOfOvers, so the overs must be set before this runs,
    /// and the flags are read from the pool lists only after it has run.
    /// </summary>
    private void ShowLeagues()
    {
        EnableScreen(ScreenType.LeagueList);
        WorldCup.Instance.StartTournament(Userteam, SingleTon<GameManager>.Instance.numberOfOvers);
        ApplyTeamFlags();
    }

    /// <summary>
    /// Dispatches on button.name, so renaming dummyBtn routes a call to any case below.
    /// </summary>
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Coins":
                // Flags the store request in GameManager and asks MainMenu, found even when
                // inactive, to act on it.
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Coins";
                SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen = true;
                UIScreenManager.Instance.GetComponentInChildren<MainMenu>(true).CheckForStore();
                break;
            case "Continue":
                // The tournament is continued before the stadium level loads, and the mode is set
                // to Tournament.
                WorldCup.Instance.ContinueTournament();
                SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
                SingleTon<GameManager>.Instance.GameMode = GameMode.Tournament;
                break;
            case "StartTournament":
                // Saved tournament data is deleted before the description panel leads into a new
                // start.
                ClearTournamentData();
                EnableScreen(ScreenType.DescriptionScreen);
                break;
            case "TeamSelection_Next":
                // WT20 skips the over screen: overs are fixed at 20 and code 120 makes
                // ShowScreenBasedOnParamater open the leagues at once, after which Tournaments is
                // requested.
                if (WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup)
                {
                    SingleTon<GameManager>.Instance.numberOfOvers = 20;
                    // An existing code is kept rather than overwritten with 120.
                    if (SingleTon<GameManager>.Instance.PreviousStateParamaeter == 0)
                        SingleTon<GameManager>.Instance.PreviousStateParamaeter = 120;
                    ShowScreenBasedOnParamater();
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments, true);
                }
                else
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.TournamentOverScreen, true);
                break;
            case "Tournament_Rewards_next":
                break;
            case "LeagueSelection_next":
                SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
                SingleTon<GameManager>.Instance.GameMode = GameMode.Tournament;
                break;
            case "PointsTable":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PointTable, true);
                break;
            case "PrevTeam":
                GetComponent<ScrollViewCanvas>().MoveRight();
                break;
            case "NextTeam":
                GetComponent<ScrollViewCanvas>().MoveLeft();
                break;
            case "BackToTeamSelection":
                BackToTeamSelection();
                break;
            case "BackToReward":
                BackToReward();
                break;
            case "worldCupBtn":
                // Each tournament button sets the static type first because EnableScreen reads it
                // to pick texts and panels.
                WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
                OnTournamentSeleceted();
                break;
            case "bigBashBtn":
                WorldCup.currentTournament = WorldCup.TournamentType.BigBash;
                OnTournamentSeleceted();
                break;
            case "iplBtn":
                WorldCup.currentTournament = WorldCup.TournamentType.IPL;
                OnTournamentSeleceted();
                break;
            case "wT20Btn":
                WorldCup.currentTournament = WorldCup.TournamentType.WorldT20Cup;
                OnTournamentSeleceted();
                break;
            case "asiaCupBtn":
                WorldCup.currentTournament = WorldCup.TournamentType.AsiaCup;
                OnTournamentSeleceted();
                break;
            case "Back":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true);
                break;
            case "tsBack":
                EnableScreen(ScreenType.DescriptionScreen);
                break;
            case "ctBack":
            case "iplBack":
                // After a direct entry, back goes to the main menu by re-running the "Back" case
                // through the renamed dummyBtn; the dummy keeps that name until it is renamed
                // again.
                if (isDirectlyGoingToRequiredTournament)
                {
                    dummyBtn.name = "Back";
                    OnClick(dummyBtn);
                }
                else
                {
                    EnableScreen(ScreenType.Modes);
                }
                break;
            case "CreateMyTeam":
                // Custom team: the choice is marked before leaving for the custom team screen, so
                // on return ShowScreenBasedOnParamater takes its custom branch.
                isCustomStyle = true;
                Userteam = Nation.Custom;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.CustomTeam, true);
                break;
            case "ChooseIPLTeam":
                // Picking an existing team clears the custom mark before the team panel opens.
                isCustomStyle = false;
                ShowTeams();
                break;
            case "NextToOverSelection":
                break;
        }

    }

    private void BackToTeamSelection()
    {
        EnableScreen(ScreenType.TeamSelection);
    }

    private void BackToReward()
    {
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.TournamentOverScreen, true);
    }



    private void CreateIPLTeams()
    {

    }

    /// <summary>
    /// Rebuilds the team choices for the current tournament: the dictionary and button list are
    /// emptied, and one toggle prefab is registered per distinct nation that isn't Nation.None.
    /// </summary>
    private void CreateTeam()
    {
        List<Nation> nations = SingleTon<GameManager>.Instance.GetCurrentTournamentTeams(false);

        if (_UserTeams != null)
        {
            _UserTeams.Clear();
            userTeam.Clear();
        }

        foreach (var nation in nations)
        {
            if (nation != Nation.None && !_UserTeams.ContainsKey(nation))
                _UserTeams.Add(nation, CreateTeamToggle(nation,
                                                    GlobalHelper.FindChildGameObject(transform, "UserTeamSelection", true).transform)
                                                    );
        }

        // Clearing this makes Update fill the buttons once they appear.
        CheckTeamObj = false;
    }

    /// <summary>
    /// Walks the same nation list as CreateTeam and gives the k-th non-None nation to button k: for
    /// [None, X, Y], X goes to button 0 and Y to button 1. It assumes at least one button per
    /// non-None nation.
    /// </summary>
    private void UpdatePlayerTeam(Button[] userTeamObj)
    {
        int index = 0;
        List<Nation> nations = SingleTon<GameManager>.Instance.GetCurrentTournamentTeams(false);
        foreach (var nation in nations)
        {
            if (nation != Nation.None)
            {
                UpdateTeamToggle(nation, userTeamObj[index]);
                index++;
            }
        }
    }
    public void SetTournamentTeam(int index)
    {
        Dictionary<Nation, Button> TeamsCopy = _UserTeams;
        string check = string.Empty;
        Button teamCopy = null;
        int i = 0;
        foreach (var item in TeamsCopy)
        {
            if (i == index)
            {
                teamCopy = item.Value;
                // The key is the nation, matching the name part of the "Player_<nation>" toggles.
                check = item.Key.ToString();
                break;
            }
            i++;
        }
    }

    /// <summary>
    /// Adds teamTogglePrefab once to the CircularScroll item list on the current tournament's
    /// "TeamSelectionPanel"; team and parent aren't read, no button is made here, and the return
    /// value is always null.
    /// </summary>
    private Button CreateTeamToggle(Nation team, Transform parent)
    {
        if (teamTogglePrefab != null)
        {
            GameObject obj = GlobalHelper.FindChildGameObject(TeamSelection[(int)WorldCup.currentTournament].transform, "TeamSelectionPanel", true);
            obj.GetComponent<CircularScroll>().itemPrefabs.Add(teamTogglePrefab);
        }
        return null;
    }

    /// <summary>
    /// Binds one existing button to a team: it is recorded in userTeam, its CheckNation is tagged
    /// with the nation, and it gets the "Player_" name, display label and flag.
    /// </summary>
    private Button UpdateTeamToggle(Nation team, Button teamObj)
    {
        userTeam.Add(teamObj.gameObject);
        teamObj.GetComponent<CheckNation>().Objectnation = team;
        // Scale is reset to one before the label and flag are set.
        teamObj.GetComponent<RectTransform>().localScale = Vector3.one;
        teamObj.name = "Player_" + team.ToString();
        Button button = teamObj.GetComponent<Button>();
        button.GetComponentInChildren<Text>().text = SingleTon<GameManager>.Instance.GetTeamDisplayName(team);
        // Same flag rule as ChangeTeamData: nation value n uses TeamImages_Edge[n - 1], skipped
        // for None or an empty array.
        if (team != Nation.None && _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
            GlobalHelper.FindChildGameObject(button.transform, "Flag", true).GetComponentInChildren<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)team - 1];
        return button;
    }

    void ClearTournamentData()
    {
        // Only saved tournament data is removed; panels and team buttons are left as they are.
        WorldCup.Instance.DeleteTournamentData();
    }

    void ClearData()
    {
        if (userTeam != null)
            userTeam.ForEach((child) =>
            {
                Destroy(child);
            });

        if (overs != null)
            overs.ForEach((child) =>
            {
                Destroy(child);
            });

        if (_UserTeams != null)
        {
            _UserTeams.Clear();
            userTeam.Clear();
        }
    }
    private GameObject CreateOverToggle(Enums.Overs overs, GameObject parent)
    {
        if (teamTogglePrefab != null)
        {
            parent.GetComponent<CircularScroll>().itemPrefabs.Add(overTogglePrefab);
        }
        return null;
    }
    private void UpdateOverToggle(Enums.Overs overs, GameObject teamobj)
    {
        if (teamobj != null)
        {
            teamobj.GetComponent<RectTransform>().localScale = Vector3.one;
            teamobj.GetComponent<overCheck>().Overs = overs;
            teamobj.name = overs.ToString();
            Button button = teamobj.GetComponent<Button>();
            button.GetComponentInChildren<Text>().text = ChangeOverNameintoNo(overs).ToString().ToUpper();
            button.interactable = false;
            bool checkObj = GlobalHelper.FindChildGameObject(teamobj.gameObject.transform, "HighLight", true).activeInHierarchy;
            if (checkObj)
            {
                ChangeOver(teamobj.GetComponent<overCheck>().Overs);
            }

            if (_playButton)
                _playButton.interactable = SingleTon<GameManager>.Instance.TeamA != Nation.None && SingleTon<GameManager>.Instance.TeamB != Nation.None && SingleTon<GameManager>.Instance.TeamA != SingleTon<GameManager>.Instance.TeamB;
        }
    }
    /// <summary>
    /// Maps an overs value to its count, e.g. Thirty gives 30; a value with no case gives 0.
    /// </summary>
    public int ChangeOverNameintoNo(Enums.Overs overs)
    {
        switch (overs)
        {
            case Enums.Overs.Three:
                return 3;
            case Enums.Overs.Ten:
                return 10;
            case Enums.Overs.Twenty:
                return 20;
            case Enums.Overs.Thirty:
                return 30;
            case Enums.Overs.Fifty:
                return 50;
            default:
                return 0;
        }
    }

    private void ChangeOver(Enums.Overs noovers)
    {
        switch (noovers)
        {
            case Enums.Overs.Three:
                GetComponent<Button_Click>().NoOfOvers(3);
                break;
            case Enums.Overs.Ten:
                GetComponent<Button_Click>().NoOfOvers(10);
                break;
            case Enums.Overs.Twenty:
                GetComponent<Button_Click>().NoOfOvers(20);
                break;
            case Enums.Overs.Thirty:
                GetComponent<Button_Click>().NoOfOvers(30);
                break;
            case Enums.Overs.Fifty:
                GetComponent<Button_Click>().NoOfOvers(50);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens one tournament directly when GameManager.whatToShowOnTournamentScreen is set, by
    /// simulating its tournament button; an empty request returns without side effects.
    /// </summary>
    private void DirectlyGoToRequiredTournamentScreen()
    {
        if (!string.IsNullOrEmpty(SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen))
        {
            // canGoBack and the direct-entry flag are set before matching, so they stay set even
            // when no name below matches.
            canGoBack = isDirectlyGoingToRequiredTournament = true;
        }
        else
            return;

        // Substrings are tested in this order and the first match wins, so a request containing
        // both "WorldCup" and "WT20" opens WorldCup.
        if (SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen.Contains("IPL"))
        {
            // The request is cleared before the click so a later open doesn't repeat the jump.
            SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
            dummyBtn.name = "iplBtn";
            OnClick(dummyBtn);
        }
        else if (SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen.Contains("WorldCup"))
        {
            SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
            dummyBtn.name = "worldCupBtn";
            OnClick(dummyBtn);
        }
        else if (SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen.Contains("BigBash"))
        {
            SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
            dummyBtn.name = "bigBashBtn";
            OnClick(dummyBtn);
        }
        else if (SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen.Contains("AsiaCup"))
        {
            SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
            dummyBtn.name = "asiaCupBtn";
            OnClick(dummyBtn);
        }
        else if (SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen.Contains("WT20"))
        {
            SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
            dummyBtn.name = "wT20Btn";
            OnClick(dummyBtn);
        }
    }
}
