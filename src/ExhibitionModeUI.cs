/*
 * Drives a selection screen with three setups chosen by the OverSelection and
 * TournamentOverSelection flags: picking two teams, picking overs and stadium for an exhibition
 * match, or picking overs for a tournament. Awake registers one item prefab per team or overs
 * value with the CircularScroll on the matching panel, shuffles the opponent order outside beach
 * mode, and routes every child button's click to OnClick. As soon as both team panels contain
 * buttons, Update fills them once in the same order Awake used. That pass records the item with a
 * fully opaque highlight as teamA or teamB, and Update copies those fields into GameManager every
 * frame until Next is pressed. OnClick uses the clicked button's name to store the overs count,
 * load a stadium scene or open the next screen, with GameManager.Instance as the shared state
 * throughout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;

/// <summary>
/// Exhibition mode UI.
/// </summary>
public class ExhibitionModeUI : MonoBehaviour
{
    public GameObject teamTogglePrefab;
    /// <summary>
    /// Prefab appended once per listed overs value to the Overs_Block_Panel scroll in the two
    /// over-selection setups.
    /// </summary>
    public GameObject overTogglePrefab;

    /// <summary>
    /// Keyed by nation for each player-side item registered in Awake; Dictionary.Add throws if
    /// GetCurrentTeams ever yields the same nation twice.
    /// </summary>
    private Dictionary<Nation, GameObject> _playerTeams = new Dictionary<Nation, GameObject>();
    private Dictionary<Nation, GameObject> _opponentTeams = new Dictionary<Nation, GameObject>();
    private Dictionary<Enums.Overs, GameObject> _Overs = new Dictionary<Enums.Overs, GameObject>();
    /// <summary>
    /// Working pool for the opponent shuffle: filled with every nation's integer value, then
    /// emptied one random pick at a time into finishedList.
    /// </summary>
    public List<int> uniqueNumbers = new List<int>();
    /// <summary>
    /// Shuffled opponent order; UpdatePlayerTeam walks it again later, so both passes must apply
    /// the same skip rule to keep buttons and nations aligned.
    /// </summary>
    public List<int> finishedList = new List<int>();

    /// <summary>
    /// Exhibition overs count, stepped by 10 with the PrevOver/NextOver arrows; Update clamps it to
    /// 10..50 and shows or hides the arrows at the ends.
    /// </summary>
    public int oversCount = 10;
    /// <summary>
    /// In team selection Update copies teamA/teamB into GameManager.TeamA/TeamB every frame; in
    /// over selection it copies them the other way.
    /// </summary>
    public Nation teamA;
    public Nation teamB;
    /// <summary>
    /// With both this flag and TournamentOverSelection false, the component runs team selection.
    /// </summary>
    public bool OverSelection = false;
    public bool TournamentOverSelection = false;
    private Button _playButton;
    public int num = 0;
    public GameObject exhibitionWindow;
    public GameObject batsmanlist;
    public GameObject ExhibitionObject;
    public GameObject PrevOver;
    public GameObject NextOver;
    /// <summary>
    /// Set once the first team of each list has been written to GameManager in Awake, so only that
    /// first team becomes the initial pick.
    /// </summary>
    private bool teama = false;
    private bool teamb = false;
    public GameObject overchangeObject;
    public Text ModeTitle;
    private GameObject _ResourceItem;

    public GameObject Team1ScrollObj;
    public GameObject Team2ScrollObj;
    private Text UserTxt;
    private Text OppTxt;

    /// <summary>
    /// Filled by UpdateOvers with two consecutive runs of overs values, so it needs at least twice
    /// as many entries as values listed.
    /// </summary>
    public CircularItem[] overslist;
    public CircularItem[] stadiumlist;
    public Toggle _dayStadium;
    public Toggle _nightStadium;
    public bool IsBeach;
    bool isThreeOvers;

    /// <summary>
    /// Guards the one-time button fill in Update; it stays false and the fill is retried each frame
    /// until both team panels contain buttons.
    /// </summary>
    bool CheckTeamObj = false;
    /// <summary>
    /// One-time guard for filling overslist in the over-selection setups.
    /// </summary>
    bool checkovers = false;
    /// <summary>
    /// Set when Next is pressed in team selection so Update stops overwriting GameManager's teams;
    /// OnEnable clears it again.
    /// </summary>
    bool _isNextPressed = false;
    /// <summary>
    /// Both the item registration in Awake and the button fill in UpdatePlayerTeam call this, so
    /// they rely on it returning the same order each time.
    /// </summary>
    private List<Nation> GetCurrentTeams()
    {
        List<Nation> nations = new List<Nation>();
        if (IsBeach)
        {
            nations = DataManager.Instance.GetBeachNations();
        }
        else
        {
            nations = DataManager.Instance.GetAvailableTeams(true);
        }
        return nations;
    }
    /// <summary>
    /// Builds the item lists for whichever setup the flags select; it must run before Update's
    /// button fill, which assumes the same order and skip rules.
    /// </summary>
    void Awake()
    {
        // Both toggles must be assigned; the screen then starts on the day stadium, which is
        // stadiumType 0.
        if (_dayStadium != null && _nightStadium != null)
        {
            _dayStadium.isOn = true;
            _nightStadium.isOn = false;
            GameManager.Instance.stadiumType = 0;
        }
        // Looked up once by name; UpdateTeamToggle reads the team flag sprites from its
        // ResourceItems component.
        _ResourceItem = GameObject.Find("Resources");

        // TEAM SELECTION
        if (OverSelection == false && TournamentOverSelection == false)
        {
            // The panels and labels are looked up only in team selection, and Update reads them
            // only in that setup.
            Team1ScrollObj = transform.FindChildGameObject("UserTeamPanel").gameObject;

            Team2ScrollObj = transform.FindChildGameObject("OppTeamPanel").gameObject;

            UserTxt = transform.FindChildGameObject("UserTxt").GetComponent<Text>();
            OppTxt = transform.FindChildGameObject("OppTxt").GetComponent<Text>();
        }
        GameObject modetitle = transform.FindChildGameObject("ExhitionTitle");
        if (modetitle != null)
        {
            this.ModeTitle = modetitle.GetComponentInChildren<Text>();
        }
        // A NextScreen child must exist, since GetComponent is called on the search result without
        // a null check.
        _playButton = transform.FindChildGameObject("NextScreen").GetComponent<Button>();
        if (batsmanlist != null)
        {
            batsmanlist.SetActive(false);
        }
        if (exhibitionWindow != null)
        {
            exhibitionWindow.SetActive(true);
        }
        if (OverSelection || TournamentOverSelection)
        {
            foreach (Enums.Overs overs in Enum.GetValues(typeof(Enums.Overs)))
            {
                // Three overs is left out only when isThreeOvers is set in a test match;
                // UpdateOvers and UpdateOversDup apply the same test, so the registered count and
                // the filled count agree.
                if (isThreeOvers && GameManager.Instance.GameMode == GameMode.TestMatch && overs == Enums.Overs.Three)
                {
                    continue;
                }
                else
                {
                    // The panel is searched again for every value; if it is missing, no overs
                    // items are registered.
                    GameObject overBlockPanel = transform.FindChildGameObject("Overs_Block_Panel");
                    if (overBlockPanel != null)
                    {
                        _Overs.Add(overs, CreateOverToggle(overs, overBlockPanel));
                    }
                }
            }
        }
        else
        {
            List<Nation> teams = GetCurrentTeams();

            foreach (Nation team in teams)
            {
                // Nation.None is not offered; UpdatePlayerTeam skips it in the same way, so button
                // index and nation stay matched.
                if (team == Nation.None)
                {
                    continue;
                }

                _playerTeams.Add(team, CreateTeamToggle(team, Team1ScrollObj));
                // The first listed team becomes GameManager.TeamA until Update starts copying
                // teamA over it.
                if (teama == false)
                {
                    GameManager.Instance.TeamA = team;
                    teama = true;
                }
            }

            if (_playButton)
            {
                // Play is enabled only when both teams are set and differ; the same test is
                // repeated in Update and in both fill methods.
                _playButton.interactable = (GameManager.Instance.TeamA != Nation.None && GameManager.Instance.TeamB != Nation.None && GameManager.Instance.TeamA != GameManager.Instance.TeamB);
            }
            if (IsBeach)
            {
                List<Nation> teamsOne = GetCurrentTeams();

                foreach (Nation team in teamsOne)
                {
                    // In beach mode the opponent list leaves out Nation.Custom instead of None.
                    if (team == Nation.Custom)
                        continue;

                    _opponentTeams.Add(team, CreateTeamToggle(team, Team2ScrollObj));
                    if (teamb == false)
                    {
                        GameManager.Instance.TeamB = team;
                        teamb = true;
                    }
                }
            }
            else
            {
                // Shuffles the opponent order by drawing without replacement: each pass picks a
                // random remaining value, appends it to finishedList and removes it from the pool.
                // For values [1,2,3], a first draw of 2 leaves [1,3], a second draw of 3 leaves
                // [1], giving [2,3,1].
                List<Nation> teamsOne = GetCurrentTeams();
                for (int i = 0; i < teamsOne.Count; i++)
                {
                    uniqueNumbers.Add((int)teamsOne[i]);
                }
                for (int i = 0; i < teamsOne.Count; i++)
                {
                    // Random.Range with int arguments excludes its upper bound, so the index
                    // always falls inside the remaining pool.
                    int ran = uniqueNumbers[UnityEngine.Random.Range(0, uniqueNumbers.Count)];
                    finishedList.Add(ran);
                    uniqueNumbers.Remove(ran);
                }
                for (int i = 0; i < finishedList.Count; i++)
                {
                    int test = finishedList[i];
                    // Values 0 and 11 are not offered as opponents; UpdatePlayerTeam skips the
                    // same two values.
                    if (test == 0 || test == 11)
                        continue;
                    _opponentTeams.Add((Nation)test, CreateTeamToggle((Nation)test, Team2ScrollObj));
                    if (teamb == false)
                    {
                        GameManager.Instance.TeamB = (Nation)test;
                        teamb = true;
                    }
                }
            }
        }

        // Every child button, inactive ones included, sends its click to OnClick; each listener
        // passes its own button, and the button's name selects the action.
        foreach (Button b in this.GetComponentsInChildren<Button>(true))
        {
            Button bF = b;
            b.onClick.AddListener(delegate()
            {
                this.OnClick(bF);
            });
        }
    }

    /// <summary>
    /// Sets the title for the current game mode and setup each time the screen is shown; nothing is
    /// set when Awake found no ExhitionTitle child.
    /// </summary>
    void OnEnable()
    {
        if (GameManager.Instance.GameMode == GameMode.TestMatch)
        {
            if (ModeTitle != null)
            {
                if (OverSelection)
                {
                    TextUtils.Set(ModeTitle, Locale.TEST_MATCH_OVER_SELECTION);
                }
                else
                {
                    TextUtils.Set(ModeTitle, Locale.TEST_MATCH_TEAM_SELECTION);
                }
            }
        }
        else
        {
            if (ModeTitle != null)
            {
                if (OverSelection)
                {
                    // Outside test matches, exhibition over selection also shows the stadium
                    // picker and its divider.
                    transform.FindChildGameObject("Exhibition_Stadium").SetActive(true);
                    transform.FindChildGameObject("Divider").SetActive(true);

                    if (GameManager.Instance.IsBeachMode)
                    {
                        ModeTitle.text = TextUtils.Get(Locale.BEACH_MODE_OVER_SELECTION);
                    }
                    else
                    {
                        ModeTitle.text = TextUtils.Get(Locale.EXHIBIT_SELECTION);
                    }
                }
                else if (TournamentOverSelection)
                {
                    TextUtils.Set(ModeTitle, Locale.OVER_SELECTION);

                }
                else
                {
                    if (GameManager.Instance.IsBeachMode)
                    {
                        ModeTitle.text = TextUtils.Get(Locale.BEACH_TEAM_SELECTION);
                    }
                    else
                    {
                        ModeTitle.text = TextUtils.Get(Locale.EXHIBIT_TEAM_SELECTION);
                    }
                }
            }
        }

        // Coming back to team selection turns Update's per-frame team sync on again.
        if (!OverSelection)
        {
            _isNextPressed = false;
        }
    }
    /// <summary>
    /// In team selection, keeps GameManager's teams and the labels in step with teamA/teamB and
    /// does the one-time button fill; in over selection, copies the teams back and fills the overs
    /// items once. Both setups then refresh the overs arrows.
    /// </summary>
    void Update()
    {
        if (OverSelection == false && TournamentOverSelection == false)
        {
            if (_isNextPressed)
            {
                return;
            }
            if (_playButton)
            {
                // This check reads GameManager's values before the two lines below overwrite them,
                // so it reflects the previous frame's pair.
                _playButton.interactable = (GameManager.Instance.TeamA != Nation.None && GameManager.Instance.TeamB != Nation.None && GameManager.Instance.TeamA != GameManager.Instance.TeamB);
            }
            GameManager.Instance.TeamA = teamA;
            GameManager.Instance.TeamB = teamB;
            if (TournamentOverSelection == false)
            {
                UserTxt.text = GameManager.Instance.GetTeamDisplayName(teamA);
                OppTxt.text = GameManager.Instance.GetTeamDisplayName(teamB);
            }
            if (CheckTeamObj == false && TournamentOverSelection == false)
            {
                // The fill waits until both panels have buttons, then gives nations to them in
                // registration order and realigns both scrolls.
                Button[] TeamObj = transform.FindChildGameObject("UserTeamPanel").GetComponentsInChildren<Button>();
                Button[] TeamObjOpp = transform.FindChildGameObject("OppTeamPanel").GetComponentsInChildren<Button>();
                if (TeamObj.Length > 0 && TeamObjOpp.Length > 0)
                {
                    UpdatePlayerTeam(TeamObj, true);
                    UpdatePlayerTeam(TeamObjOpp, false);
                    CheckTeamObj = true;
                    Team1ScrollObj.GetComponent<CircularScroll>().AllignItems();
                    Team2ScrollObj.GetComponent<CircularScroll>().AllignItems();
                }
            }
        }
        else  //Overs selection
        {
            teamA = GameManager.Instance.TeamA;
            teamB = GameManager.Instance.TeamB;
            // overno and dupoverno are never reset, so this guard is what stops UpdateOvers from
            // running on later frames.
            if (checkovers == false && overslist.Length > 0)
            {
                UpdateOvers(overslist);
                checkovers = true;
            }
        }

        // Arrow visibility follows oversCount: at 10 only Next shows, at 50 only Prev, and between
        // them both. For example, pressing Next at 10 gives 20, and the next frame shows both
        // arrows. Values out of range are clamped here, one frame after the click.
        if (PrevOver != null && NextOver != null)
        {
            if (oversCount == 10)
            {
                PrevOver.SetActive(false);
                NextOver.SetActive(true);
            }
            if (oversCount == 50)
            {
                PrevOver.SetActive(true);
                NextOver.SetActive(false);
            }
            if (oversCount < 10)
            {
                oversCount = 10;
            }
            if (oversCount > 50)
            {
                oversCount = 50;
            }
            if (oversCount > 10 && oversCount < 50)
            {
                PrevOver.SetActive(true);
                NextOver.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Running write positions into overslist for the first and second run of overs values.
    /// </summary>
    int overno = 0;
    int dupoverno = 0;

    /// <summary>
    /// Gives nations to existing buttons by position, using the same lists and skip rules as Awake,
    /// so button i gets the nation whose item was registered i-th; TeamObj must hold at least that
    /// many buttons.
    /// </summary>
    void UpdatePlayerTeam(Button[] TeamObj, bool IsPlayerTeam)
    {
        int count = 0, count2 = 0;
        if (IsPlayerTeam == true)
        {
            List<Nation> teams = GetCurrentTeams();
            foreach (Nation team in teams)
            {
                if (team == Nation.None)
                {
                    continue;
                }
                UpdateTeamToggle(team, TeamObj[count++], true);
            }
        }
        else
        {
            if (IsBeach)
            {
                List<Nation> teamsTwo = GetCurrentTeams();
                foreach (Nation team in teamsTwo)
                {
                    if (team == Nation.Custom)
                        continue;
                    // count2 advances only for teams that are used, so skipped Custom entries
                    // leave no gap.
                    UpdateTeamToggle(team, TeamObj[count2], false);
                    count2++;
                }

            }
            else
            {
                for (int i = 0; i < finishedList.Count; i++)
                {
                    int test = finishedList[i];
                    if (test == 0 || test == 11)
                        continue;
                    UpdateTeamToggle((Nation)test, TeamObj[count2++], false);
                }
            }
        }
    }

    /// <summary>
    /// Fills overslist from index 0 with the listed overs values, then UpdateOversDup fills the
    /// following slots with a second identical run. With four values listed, the first run fills
    /// items 0–3 and the second fills 4–7.
    /// </summary>
    void UpdateOvers(CircularItem[] OverObj)
    {
        foreach (Enums.Overs overs in Enum.GetValues(typeof(Enums.Overs)))
        {
            if (isThreeOvers && GameManager.Instance.GameMode == GameMode.TestMatch && overs == Enums.Overs.Three)
            {
                continue;
            }
            UpdateOverToggle(overs, OverObj[overno].gameObject);
            overno++;
        }
        dupoverno = overno;
        UpdateOversDup(OverObj);
    }
    void UpdateOversDup(CircularItem[] OversObj)
    {
        foreach (Enums.Overs overs in Enum.GetValues(typeof(Enums.Overs)))
        {
            if (isThreeOvers && GameManager.Instance.GameMode == GameMode.TestMatch && overs == Enums.Overs.Three)
            {
                continue;
            }
            UpdateOverToggle(overs, OversObj[dupoverno].gameObject);
            dupoverno++;
        }
    }

    /// <summary>
    /// Appends one more reference to the team prefab to the parent CircularScroll's item list on
    /// each call, so the list grows by one for every team registered.
    /// </summary>
    GameObject CreateTeamToggle(Nation team, GameObject parent)
    {
        if (teamTogglePrefab != null)
        {
            parent.GetComponent<CircularScroll>().itemPrefabs.Add(teamTogglePrefab);
        }
        return null;
    }
    /// <summary>
    /// Writes a nation into a button: its Exi_Team_Obj data, a Player_ or Opp_ name that
    /// OnValueChanged later splits on '_', the localized label and the flag sprite. The button is
    /// made non-interactable, and if its HighLight image is fully opaque the nation becomes teamA
    /// or teamB.
    /// </summary>
    void UpdateTeamToggle(Nation team, Button teamobj, bool IsPlayer)
    {
        if (teamobj != null)
        {
            teamobj.GetComponent<RectTransform>().localScale = Vector3.one;
            teamobj.GetComponent<Exi_Team_Obj>().Team = team;
            teamobj.GetComponent<Exi_Team_Obj>().IsPlayer = IsPlayer;
            teamobj.name = (IsPlayer) ? "Player_" + team.ToString() : "Opp_" + team.ToString();
            Button teamtoogle = teamobj.GetComponent<Button>();
            teamtoogle.GetComponentInChildren<Text>().text = TextUtils.Get(team.ToString());
            if (team != Nation.None)
            {
                // Flag sprites are indexed by the nation value minus one, so a nation with value 1
                // uses element 0.
                if (_ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
                    teamtoogle.transform.FindChildGameObject("Flag").GetComponentInChildren<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)team - 1];
            }
            teamtoogle.interactable = false;
            Color a = teamobj.gameObject.transform.FindChildGameObject("HighLight").GetComponent<Image>().color;
            // Only an alpha of exactly 1 counts as selected; any partial fade leaves teamA/teamB
            // unchanged.
            if (a.a == 1)
            {
                if (IsPlayer)
                {
                    teamA = teamobj.GetComponent<Exi_Team_Obj>().Team;
                }
                else
                {
                    teamB = teamobj.GetComponent<Exi_Team_Obj>().Team;
                }
            }
            if (_playButton)
            {
                _playButton.interactable = (GameManager.Instance.TeamA != Nation.None && GameManager.Instance.TeamB != Nation.None && GameManager.Instance.TeamA != GameManager.Instance.TeamB);
            }
        }
    }

    /// <summary>
    /// Appends the over prefab to the parent scroll's item list once per listed overs value.
    /// </summary>
    GameObject CreateOverToggle(Enums.Overs overs, GameObject parent)
    {
        if (teamTogglePrefab != null)
        {
            parent.GetComponent<CircularScroll>().itemPrefabs.Add(overTogglePrefab);
        }

        return null;
    }
    /// <summary>
    /// Writes an overs value into an item: its overCheck data, its name, and a label from
    /// ChangeOverNameintoNo. An item whose HighLight child is active in the hierarchy sends its
    /// overs count to Button_Click through ChangeOver.
    /// </summary>
    void UpdateOverToggle(Enums.Overs overs, GameObject teamobj)
    {
        if (teamobj != null)
        {
            teamobj.GetComponent<RectTransform>().localScale = Vector3.one;
            overCheck tobj = teamobj.GetComponent<overCheck>();
            tobj.Overs = overs;
            teamobj.name = overs.ToString();
            Button overtoogle = teamobj.GetComponent<Button>();
            string overnumber = ChangeOverNameintoNo(overs).ToString().ToUpper();
            tobj.OversText.text = overnumber;

            overtoogle.interactable = false;
            bool Check = teamobj.gameObject.transform.FindChildGameObject("HighLight").activeInHierarchy;
            if (Check == true)
            {
                this.ChangeOver(teamobj.GetComponent<overCheck>().Overs) ;
            }

            if (_playButton)
            {
                _playButton.interactable = (GameManager.Instance.TeamA != Nation.None && GameManager.Instance.TeamB != Nation.None && GameManager.Instance.TeamA != GameManager.Instance.TeamB);
            }
        }
    }

    /// <summary>
    /// Values not listed in the switch return 0.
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
        }
        return 0;
    }

    /// <summary>
    /// Handle the OnClick event of the Buttons
    /// </summary>
    /// <param name="b">The Button object.</param>
    private void OnClick(Button b)
    {
        // The clicked button's GameObject name chooses the action; names not listed do nothing in
        // any setup.
        if (OverSelection)
        {
            switch (b.name)
            {
                case "NextScreen":
                    // The overs count comes from the StaticOverPanel child, not from oversCount.
                    GameManager.Instance.numberOfOvers = this.transform.GetComponentInChildren<StaticOverPanel>().noOfOvers;
                    // Beach mode has two scenes: stadiumType 0 loads the beach stadium and any
                    // other value loads the city one.
                    if (GameManager.Instance.IsBeachMode)
                    {
                        if (GameManager.Instance.stadiumType == 0)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Beach);
                        }
                        else {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_City);
                        }
                    }
                    else
                    {
                        // stadiumType values 0 to 10 each map to one scene; any other value loads
                        // nothing and the screen stays as it is.
                        if (GameManager.Instance.stadiumType == 0)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Privador_Open);
                        }
                        else if (GameManager.Instance.stadiumType == 1)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Privador_Closed);
                        }
                        else if (GameManager.Instance.stadiumType == 2)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Colombo);
                        }
                        else if (GameManager.Instance.stadiumType == 3)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Galle);
                        }
                        else if (GameManager.Instance.stadiumType == 4)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_3);
                        }
                        else if (GameManager.Instance.stadiumType == 5)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Dubai);
                        }
                        else if (GameManager.Instance.stadiumType == 6)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Pune);
                        }
                        else if (GameManager.Instance.stadiumType == 7)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Eden_Park);
                        }
                        else if (GameManager.Instance.stadiumType == 8)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Eden_Garden);
                        }

                        else if (GameManager.Instance.stadiumType == 9)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Wankhede);
                        }
                        else if (GameManager.Instance.stadiumType == 10)
                        {
                            GameManager.Instance.LoadLevel(Scenes.InGameStadium_Ice);
                        }
                    }

                    break;
                case "PrevOver":
                    // The arrows step by 10 overs; the label and Button_Click are updated at once,
                    // while clamping happens in the next Update.
                    oversCount -= 10;
                    overchangeObject.GetComponentInChildren<Text>().text = oversCount + " " + TextUtils.Get(Locale.OVERS);
                    this.GetComponent<Button_Click>().NoOfOvers(oversCount);
                    break;
                case "NextOver":
                    oversCount += 10;
                    overchangeObject.GetComponentInChildren<Text>().text = oversCount + " " + TextUtils.Get(Locale.OVERS);
                    this.GetComponent<Button_Click>().NoOfOvers(oversCount);
                    break;

            }
        }
        else if (TournamentOverSelection)
        {
            switch (b.name)
            {
                case "NextScreen":
                    GameManager.Instance.numberOfOvers = this.transform.GetComponentInChildren<StaticOverPanel>().noOfOvers;
                    // A zero value is replaced with 120 before the tournaments screen opens; any
                    // non-zero value is kept.
                    if (GameManager.Instance.PreviousStateParamaeter == 0)
                    {
                        GameManager.Instance.PreviousStateParamaeter = 120;
                    }
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments, true);
                    break;
            }
        }
        else
        {
            switch (b.name)
            {
                case "NextScreen":
                    // Next does nothing while both sides hold the same nation.
                    if (GameManager.Instance.TeamA == GameManager.Instance.TeamB)
                    {
                        return;
                    }
                    // Freezes Update's team sync so the chosen pair is not overwritten while this
                    // screen closes.
                    _isNextPressed = true;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.EX_Exibition, true);
                    break;
            }
        }
    }

    /// <summary>
    /// Only 0 and 1 are accepted; any other value leaves stadiumType unchanged.
    /// </summary>
    public void SetStadium(int i)
    {
        switch (i)
        {
            case 0:
                GameManager.Instance.stadiumType = 0;
                break;
            case 1:
                GameManager.Instance.stadiumType = 1;
                break;
        }
    }

    private void OnValueChanged(Toggle t, bool val)
    {
        // Takes the nation name from the toggle name written by UpdateTeamToggle; for example,
        // Player_X gives X. A name without an underscore makes the [1] index throw.
        string _teamName = t.name.Split(new char[] { '_' })[1];
        Nation _team = DataManager.Instance.GetNation(_teamName);



        // Switching the player toggle off clears TeamA; the opponent toggle sets TeamB or clears
        // it to None.
        if (t.name.Contains("Player"))
        {
            if (val == true)
            {
                ResetTeamSelection(false);
                GameManager.Instance.TeamA = _team;
            }
            else
            {
                GameManager.Instance.TeamA = Nation.None;
                ResetTeamSelection(false, true);
            }
        }
        else if (t.name.Contains("Opp"))
        {
            GameManager.Instance.TeamB = (val) ? _team : Nation.None;
        }
    }

    /// <summary>
    /// Uses the same mapping as ChangeOverNameintoNo but sends the count to Button_Click; values
    /// not listed send nothing.
    /// </summary>
    private void ChangeOver(Enums.Overs noovers)
    {
        switch (noovers)
        {
            case Enums.Overs.Three:
                this.GetComponent<Button_Click>().NoOfOvers(3);
                break;
            case Enums.Overs.Ten:
                this.GetComponent<Button_Click>().NoOfOvers(10);
                break;
            case Enums.Overs.Twenty:
                this.GetComponent<Button_Click>().NoOfOvers(20);
                break;
            case Enums.Overs.Thirty:
                this.GetComponent<Button_Click>().NoOfOvers(30);
                break;
            case Enums.Overs.Fifty:
                this.GetComponent<Button_Click>().NoOfOvers(50);
                break;
        }
    }
    void ResetTeamSelection(bool isPlayer, bool setInteractability = false)
    {
    }

    /// <summary>
    /// Set the team by index. Index 1 is the first actual team.
    /// </summary>
    public void SetTeam(int index, bool isPlayer)
    {
        Debug.Log(index + string.Empty + isPlayer);

        // The index is cast to Nation without a range check and written to GameManager. In team
        // selection, Update's per-frame copy from teamA/teamB replaces it on the next frame unless
        // Next has been pressed.
        Nation _team = (Nation)index;

        if (isPlayer)
        {
            GameManager.Instance.TeamA = _team;
        }
        else
        {
            GameManager.Instance.TeamB = _team;
        }
    }
}
