/*
 * Runs the custom team screen, which shows the player's squad beside a pool of players filtered by
 * star rating and lets a pool player be swapped in or unlocked. OnEnable has the TeamMaker
 * component pick the default team and rebuilds both lists, and OnClick and OnValueChange route UI
 * events by GameObject name. Squad rows sit in destPlayers and pool rows in sourcePlayers, keyed
 * by player id; choosing one of each opens the swap popup, and a confirmed swap is written to
 * DataManager's CustomMembers. A guided tutorial lifts one element at a time onto a tutorial panel
 * and restores it as tutorialType advances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using GreedyGame.Runtime;
using Privador.GameConsts;
using Privador.UI;

/// <summary>
/// Screen controller that expects a TeamMaker component on the same GameObject (read in Awake) and
/// child objects with the exact names passed to GlobalHelper.FindChildGameObject. Renaming a child
/// in the scene makes its lookup fail, and buttons are told apart only by their GameObject name in
/// OnClick.
/// </summary>
public class CustomMenuUI : UIScreen
{
    public GameObject nationTemplate;
    public GameObject playerTemplate;
    public GameObject selectedPlayerTemplate;

    private Button teamButton;

    /// <summary>
    /// The inspector value is overwritten in Start by the number of RectTransforms found under this
    /// object, so editing it in the inspector has no lasting effect.
    /// </summary>
    public int cellCount = 2;
    private GameObject myContainer;

    private GameObject teamContainer;

    private GameObject swapPopUp;

    private GameObject messagePopup;

    public GameObject PurchasePopUp;

    public Sprite[] playersImages_Edge;

    public float height;
    /// <summary>
    /// Player id, as a string, of the pool row the user has chosen to bring in. An empty string
    /// means no pool player is chosen. ShowPopup parses it with int.Parse, so it must hold a
    /// numeric id whenever the popup opens.
    /// </summary>
    private string sourcePlayer = string.Empty;
    /// <summary>
    /// Player id, as a string, of the squad row chosen to be replaced. It is empty when none is
    /// chosen. OnTeamPlayerSelected fills it only while it is empty, and SwapPlayers,
    /// SwapTeamMembers and SwapCancel reset it.
    /// </summary>
    private string destPlayer = string.Empty;
    /// <summary>
    /// When non-empty, pressing msgCancel resets that player's pool row to FREE before the field is
    /// cleared again.
    /// </summary>
    private string currentVideoPlayer = string.Empty;
    private TeamMaker maker;
    private float[] ButtonHeight = new float[2];
    /// <summary>
    /// Coin amount shown in the currency label. RefreshCoinsCount copies it from playerMoney, and
    /// the BuyComplete branch subtracts prices from it directly.
    /// </summary>
    private int currency = 70;
    private bool refreshLeisner;
    private Text currencyText;
    /// <summary>
    /// Pool rows currently in teamContainer, keyed by player id, the same string used as each row's
    /// GameObject name. ClearPlayerList empties it together with the rows, and UpdatePlayerStatus
    /// only affects ids present here.
    /// </summary>
    private Dictionary<string, Toggle> sourcePlayers;
    /// <summary>
    /// Squad rows in myContainer, keyed by player id. After a swap the keys are moved so that each
    /// key still points to the row that shows that player.
    /// </summary>
    private Dictionary<string, Toggle> destPlayers;
    public GameObject NextButton;
    public GameObject CloseButton;
    public GameObject BackToPoolSelectionBTN;
    public bool customteamfrommenu = false;

    private bool isTutorialMode;
    private TutType tutorialType;
    /// <summary>
    /// Tutorial steps in the order they are shown. ShowNextTutorial advances by adding 1, so
    /// reordering or inserting values changes the sequence. NONE is the state before the first
    /// step, and MAX means the tutorial is finished or skipped.
    /// </summary>
    private enum TutType
    {
        NONE = 0,
        TEAMNAME = 1,
        MYSQUAD = 2,
        TOTALPOOL = 3,
        AVAIALABLEPOOL = 4,
        ONESTAR_PLAYERS = 5,
        POOL = 6,
        SWAPPLAYER = 7,
        MYTEAM = 8,
        CONGRATS = 9,
        MAX = 10
    }

    public GameObject PlayerBuyWindow;
    public GameObject CustumTeamWindow;

    public bool videoad;

    public Vector2 Size;

    public GameObject EditTeamWindow;

    public InputField InputName;

    public Sprite[] PlayerTypeImages;

    public Text charlimit;

    public GameObject CoinsObject;

    public int playerMoney;

    public GameObject BuyCoinsPopUp;

    public GameObject StoreObject;


	//Pool Tips
    public GameObject poolATip;
    public GameObject poolCTip;
	
	//Buy Popup
    private Text BuyPopupConfirmText;
	
	//Team Name
    public GameObject TeamName_Panel;
	
    GameObject doneBtn;
    /// <summary>
    /// SaveManager key that holds the number of the last tutorial step left through
    /// ShowNextTutorial. Start compares this number with 7.
    /// </summary>
    private string playerPrefTutkey = "CusTe@mTutD0ne";
	

    /// <summary>
    /// Original parent of the element currently lifted onto a tutorial panel, or null when nothing
    /// is lifted. ShowNextTutorial and the CloseTutorial branch put the element back under it and
    /// then clear it.
    /// </summary>
    Transform parentHolder;

    /// <summary>
    /// Overlay used by most tutorial steps. Several checks use its activeSelf to tell whether a
    /// tutorial step is on screen.
    /// </summary>
    GameObject tutorialPanel;
    /// <summary>
    /// Second overlay, which holds the pool elements lifted in the ONESTAR_PLAYERS, POOL and
    /// SWAPPLAYER steps.
    /// </summary>
    GameObject tutorialPoolPlayersPanel;

    public Text[] Txt;
    public Image PlayerPopUpFlag;

    public GameObject[] PlayerPools;
    public GameObject[] StarPanels;

    private int availablePlayers;

    public GameObject PlayerID;

    /// <summary>
    /// Update moves this value down to below 0 and back up to above 1 while no tutorial step runs.
    /// OnEnable restarts it at 1, counting down.
    /// </summary>
    private float timer = 1f;
    private bool isFadeIn = false;

    private bool _screenChanged = false;

    GameObject _ResourceItem;
    #region UIScreen

    #region IReveivedMessage

    /// <summary>
    /// Per-frame adjustments that enforce tutorial and navigation rules on top of whatever the last
    /// event handler set.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // Grants back navigation once. checkBack stays true afterwards, so handlers that later
        // clear canGoBack are not undone on every frame.
        if (!isTutorialMode && !checkBack)
        {
            canGoBack = true;
            checkBack = true;
        }

        // While a tutorial step is active, the back-to-pool button is hidden every frame, whatever
        // the step's own setup did.
        if (tutorialType > TutType.NONE && tutorialType != TutType.MAX)
        {
            BackToPoolSelectionBTN.SetActive(false);
        }

        // When the pool selection panel is in the hierarchy and no tutorial step runs, the message
        // popup is turned off and back navigation is blocked on every frame.
        if (PlayerPools[0].activeInHierarchy)
        {
            if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
            {
                messagePopup.SetActive(false);
                canGoBack = false;
            }
        }

        if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
        {
            if (isFadeIn)
            {
                timer += Time.deltaTime;
                if (timer > 1f)
                {
                    isFadeIn = false;
                }
            }
            else
            {
                timer -= Time.deltaTime;
                if (timer < 0f)
                {
                    isFadeIn = true;
                }
            }
        }

    }

    /// <summary>
    /// Prepares the screen every time it is shown. Coins are read first so that RefreshCoinsCount
    /// shows the current balance. PickDefaultTeam runs before RefreshSelectedPlayers reads
    /// DataManager.CustomMembers, and ShowPoolAOnEnable runs last, so the three-star pool list is
    /// built after the squad rows exist. That order lets already-selected players be hidden in the
    /// pool.
    /// </summary>
    private void OnEnable()
    {
        playerMoney = StoreManager.Instance.GetCoins();
        donePopup.SetActive(false);
        maker.PickDefaultTeam(WorldCup.currentTournament);
        PlayerPools[0].SetActive(true);
        PlayerPools[1].SetActive(false);
        BackToPoolSelectionBTN.SetActive(false);
        messagePopup.SetActive(false);
        // If the screen is re-enabled during the SWAPPLAYER step, the three-star pool list is
        // reopened so the step can be completed.
        if (tutorialType == TutType.SWAPPLAYER)
        {
            ShowPlayerLeftWindow();
        }

        if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
        {
            CloseButton.SetActive(true);
        }
        timer = 1f;
        isFadeIn = false;
        // Paired with the unsubscribe in OnDisable, so OnEscape is registered once per enable and
        // not piled up across repeated shows.
        onEscape += OnEscape;
        ClearPlayerList();
        RefreshCoinsCount();
        RefreshSelectedPlayers();
        ShowPoolAOnEnable();
    }

    /// <summary>
    /// Caches child objects by name and restores the saved team name. Back navigation and the Next
    /// button start disabled. canGoBack is set before base.Awake runs, and the cached objects must
    /// exist before OnEnable and Start use them.
    /// </summary>
    public override void Awake()
    {
        canGoBack = false;
        NextButton.SetActive(false);
        BuyPopupConfirmText = GlobalHelper.FindChildGameObject(this.transform, "PlayerName_BuyWindow", true).GetComponent<Text>();
        base.Awake();
        _ResourceItem = GameObject.Find("Resources");
        EditTeamWindow.SetActive(false);
        if (SaveManager.GetString("TeamNamePanel", string.Empty) != null)
        {
            // Shows the team name stored under TeamNamePanel, which the Ok branch of OnClick
            // writes.
            TeamName_Panel.GetComponent<Text>().text = SaveManager.GetString("TeamNamePanel", string.Empty);
        }
        // TeamMaker supplies AllPlayers, the availability count and team membership for every list
        // on this screen, so it must be attached to the same GameObject.
        maker = this.GetComponent<TeamMaker>();
        myContainer = GlobalHelper.FindChildGameObject(this.transform, "MyContent", true);
        teamContainer = GlobalHelper.FindChildGameObject(this.transform, "TeamContent", true);
        swapPopUp = GlobalHelper.FindChildGameObject(this.transform, "Popup", true);
        messagePopup = GlobalHelper.FindChildGameObject(this.transform, "MessagePopup", true);
        currencyText = GlobalHelper.FindChildGameObject(this.transform, "Currency", true).GetComponent<Text>();
        tutorialPanel = GlobalHelper.FindChildGameObject(this.transform, "TutorialPanel", true);
        tutorialPanel.SetActive(false);
        tutorialPoolPlayersPanel = GlobalHelper.FindChildGameObject(this.transform, "TutorialPoolPlayersPanel", true);
        // Both dictionaries are created here and not in OnEnable, so they must exist before the
        // first OnEnable calls ClearPlayerList and RefreshSelectedPlayers.
        destPlayers = new Dictionary<string, Toggle>();
        sourcePlayers = new Dictionary<string, Toggle>();
        CloseButton.SetActive(true);
        poolATip = GlobalHelper.FindChildGameObject(this.transform, "poolATip", true);
        poolCTip = GlobalHelper.FindChildGameObject(this.transform, "poolCTip", true);
        doneBtn = GlobalHelper.FindChildGameObject(this.transform, "doneBtn", true);
        donePopup = GlobalHelper.FindChildGameObject(this.transform, "DonePopup", true);
        doneBtn.SetActive(true);
    }

    /// <summary>
    /// Shows the tip.
    /// </summary>
    /// <param name="tipType">Tip type.</param>
    void ShowTip(int tipType)
    {
        switch (tipType)
        {
            case 1:
                {
                    poolATip.SetActive(true);
                    poolCTip.SetActive(false);
                }
                break;
            case 2:
                {
                    poolATip.SetActive(false);
                    poolCTip.SetActive(true);
                }
                break;
            default:
                {
                    poolATip.SetActive(false);
                    poolCTip.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Handles the back key. During the MYTEAM step it does nothing, so the scripted swap cannot be
    /// left. An open swap popup takes priority: outside the tutorial it is cancelled, inside it the
    /// swap is confirmed. Otherwise an open done popup is closed, or OnCancel steps back one level.
    /// </summary>
    void OnEscape()
    {
        if(this.tutorialType == TutType.MYTEAM)
        {
            return;
        }
        if (swapPopUp.activeInHierarchy == true)
        {
            if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
            {
                SwapCancel();
            }
            else
            {
                Swap();
            }

            return;
        }
        if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
        {
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
        }
        if (donePopup.activeSelf)
        {
            donePopup.SetActive(false);
        }
        else
        {
            OnCancel();
        }

    }

    /// <summary>
    /// Steps back one level. It closes the buy window and leaves pool selection, or returns from a
    /// pool list to pool selection. A buy-coins popup is closed outside the tutorial, pool rows are
    /// destroyed, and an open swap popup during the tutorial is confirmed.
    /// </summary>
    void OnCancel()
    {
        PlayerBuyWindow.SetActive(false);
        CustumTeamWindow.SetActive(true);
        if (CoinsDisplay.Instance)
        {
            CoinsDisplay.Instance.EnableCoinDisplay(false);
        }

        // When already at pool selection with no tutorial, the close button is shown and back
        // navigation is re-enabled two seconds later by CheckBack.
        if (PlayerPools[0].activeInHierarchy && (tutorialType == TutType.NONE || tutorialType == TutType.MAX))
        {
            CloseButton.SetActive(true);
            StartCoroutine(CheckBack());
        }
        else if (PlayerPools[1].activeInHierarchy)
        {
            if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
            {
                PlayerPools[0].SetActive(true);
                PlayerPools[1].SetActive(false);
                CloseButton.SetActive(true);
            }
        }
		
        if (BuyCoinsPopUp.activeInHierarchy)
        {
            if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
            {
                BuyCoinsPopUp.SetActive(false);
            }
        }
        ClearPlayerList();
        if (swapPopUp.activeInHierarchy && tutorialType != TutType.NONE)
        {
            Swap();
        }
    }

    /// <summary>
    /// Waits 2 seconds of scaled time and then allows back navigation again.
    /// </summary>
    IEnumerator CheckBack()
    {
        yield return new WaitForSeconds(2f);
        canGoBack = true;
    }

    /// <summary>
    /// Decides whether the tutorial runs and wires the buttons that OnClick handles. The tutorial
    /// runs when the saved step is below 7. The saved value is the step being left, so once the
    /// player has passed SWAPPLAYER (7) it is skipped. For example, a saved 3 restarts the tutorial
    /// from TEAMNAME, not from step 3.
    /// </summary>
    void Start()
    {
        int tut = SaveManager.GetInt(playerPrefTutkey, 0);

        if (tut < 7)
        {
            tutorialType = TutType.NONE;
            // Next and Close are moved onto the tutorial panel so they stay above it. Their
            // original parents are kept, and leaving CONGRATS or pressing CloseTutorial puts them
            // back.
            nextButtonParent = NextButton.transform.parent;
            closeButtonParent = CloseButton.transform.parent;
            NextButton.transform.SetParent(tutorialPanel.transform);
            CloseButton.transform.SetParent(tutorialPanel.transform);
            // Moves from NONE to TEAMNAME and shows that step.
            ShowNextTutorial();
        }
        else
        {
            tutorialType = TutType.MAX;
        }

        ShowTip(0);
        GameObject c = GlobalHelper.FindChildGameObject(this.transform, "TeamNamePanel", true);

        if (c)
        {
            teamButton = c.GetComponent<Button>();
        }

        if (swapPopUp)
        {
            GameObject swap = GlobalHelper.FindChildGameObject(swapPopUp.transform, "Swap", true);
            if (swap)
            {
                Button btn = swap.GetComponent<Button>();
                // The lambda captures this block's btn, so each listener passes its own button to
                // OnClick, which then branches on the button's name.
                btn.onClick.AddListener(() => { OnClick(btn); });
            }

            swap = GlobalHelper.FindChildGameObject(swapPopUp.transform, "swapCancel", true);
            if (swap)
            {
                Button btn = swap.GetComponent<Button>();
                btn.onClick.AddListener(() => { OnClick(btn); });
            }
        }

        GameObject edit = GlobalHelper.FindChildGameObject(this.transform, "Edit", true);
        if (edit)
        {
            Button btn = edit.GetComponent<Button>();
            btn.onClick.AddListener(() => { OnClick(btn); });
        }

        if (messagePopup)
        {
            GameObject button = GlobalHelper.FindChildGameObject(messagePopup.transform, "msgCancel", true);
            if (button)
            {
                Button btn = button.GetComponent<Button>();
                btn.onClick.AddListener(() => { OnClick(btn); });
            }
        }
        swapPopUp.SetActive(false);

        // Counts the active RectTransforms under this object, including its own, and stores the
        // count in cellCount.
        cellCount = this.GetComponentsInChildren<RectTransform>().Length;
        // The validator never rejects a character; it only hides the error text as soon as the
        // user types again.
        InputName.onValidateInput += delegate (string input, int charIndex, char addedChar) { return InputNameValidater(addedChar); };
    }

    /// <summary>
    /// Returns the character unchanged and hides the name warning as a side effect.
    /// </summary>
    char InputNameValidater(char charToValidate)
    {
        ShowWarningText(false);
        return charToValidate;
    }
    #region Tutorial Methods
    /// <summary>
    /// Shows the parent box of Txt[idx] and hides every other box. An idx outside the array hides
    /// them all.
    /// </summary>
    void EnableTutorialText(int idx)
    {
        for (int i = 0; i < Txt.Length; i++)
        {
            if (idx == i)
            {
                Txt[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Txt[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets up one tutorial step. Most steps move a target element under a tutorial panel, record
    /// its old parent in parentHolder, and set arrows, Next and Close visibility and localized
    /// text. ShowNextTutorial moves the element back before the next step is shown.
    /// </summary>
    void ShowTutorial(TutType type)
    {
        tutorialPanel.SetActive(true);
        doneBtn.SetActive(false);
        if (GlobalHelper.FindChildGameObject(this.transform, "YourTeamTut", true).activeInHierarchy)
        {
            GlobalHelper.FindChildGameObject(this.transform, "YourTeamTut", true).SetActive(false);
        }

        switch (type)
        {
            // The team name step hides Next, so it only advances when the Ok branch saves a valid
            // name and calls ShowNextTutorial.
            case TutType.TEAMNAME:
                {

                    EnableTutorialText(0);
                    BackToPoolSelectionBTN.SetActive(false);
                    Txt[0].text = TextUtils.Get(Locale.CREATE_TEAM_TITLE);
                }
                {
                    GameObject edit = GlobalHelper.FindChildGameObject(this.transform, "Edit", true);
                    GlobalHelper.FindChildGameObject(this.transform, "ArrowAnim", true).SetActive(true);
                    parentHolder = edit.transform.parent;
                    edit.transform.SetParent(tutorialPanel.transform);
                }

                NextButton.SetActive(false);
                CloseButton.SetActive(true);
                break;
            // Lifts the squad scroll view. The step advances through Next or OnMyTeamScrolled, and
            // OnTeamPlayerSelected refuses squad selections during it.
            case TutType.MYSQUAD:
                {
                    EnableTutorialText(1);
                    BackToPoolSelectionBTN.SetActive(false);
                    Txt[1].text = TextUtils.Get(Locale.CREATE_TEAM_INFO_ONE);
                }

                {
                    GameObject tmp = GlobalHelper.FindChildGameObject(this.transform, "YourTeamTut", true);
                    tmp.SetActive(true);
                }
                {
                    NextButton.SetActive(true);
                    GameObject panel = GlobalHelper.FindChildGameObject(this.transform, "PanelScroll", true);
                    parentHolder = panel.transform.parent;
                    panel.transform.SetParent(tutorialPanel.transform);
                }

                CloseButton.SetActive(true);

                break;
            // PoolCount stays lifted through both this step and AVAIALABLEPOOL, and the arrows
            // switch between total and available. The text is formatted with the size of
            // AllPlayers.
            case TutType.TOTALPOOL:
                {
                    GameObject totalPool = GlobalHelper.FindChildGameObject(this.transform, "PoolCount", true);

                    if (parentHolder != totalPool.transform)
                    {
                        parentHolder = totalPool.transform.parent;
                        totalPool.transform.SetParent(tutorialPanel.transform);
                    }


                    GlobalHelper.FindChildGameObject(this.tutorialPanel.transform, "availArrow", true).SetActive(false);
                    GlobalHelper.FindChildGameObject(this.tutorialPanel.transform, "PoolArrow", true).SetActive(true);

                    NextButton.SetActive(true);
                    EnableTutorialText(2);
                    BackToPoolSelectionBTN.SetActive(false);
                    CloseButton.SetActive(true);
                    TextUtils.Set(Txt[2], Locale.CREATE_TEAM_INFO_TWO, maker.AllPlayers.Count);
                }
                break;
            // Same lifted element as TOTALPOOL; the text is formatted with
            // maker.AvailablePlayersCount.
            case TutType.AVAIALABLEPOOL:
                {
                    GameObject totalPool = GlobalHelper.FindChildGameObject(this.transform, "PoolCount", true);

                    if (parentHolder != totalPool.transform)
                    {
                        parentHolder = totalPool.transform.parent;
                        totalPool.transform.SetParent(tutorialPanel.transform);
                    }

                    GlobalHelper.FindChildGameObject(this.tutorialPanel.transform, "PoolArrow", true).SetActive(false);
                    GlobalHelper.FindChildGameObject(this.tutorialPanel.transform, "availArrow", true).SetActive(true);
                    EnableTutorialText(3);
                    BackToPoolSelectionBTN.SetActive(false);
                    CloseButton.SetActive(true);
                    TextUtils.Set(Txt[3], Locale.CREATE_TEAM_INFO_THREE, maker.AvailablePlayersCount);
                    NextButton.SetActive(true);
                }
                break;
            // Shows the pool C tip and lifts PoolC. Pressing PoolC or switching on its toggle
            // during this step calls PerformNextAction, which advances the tutorial instead of
            // opening the one-star list.
            case TutType.ONESTAR_PLAYERS:
                {
                    GlobalHelper.FindChildGameObject(this.tutorialPanel.transform, "availArrow", true).SetActive(false);
                    ShowTip(2);
                    EnableTutorialText(8);
                    GameObject totalPool = GlobalHelper.FindChildGameObject(this.transform, "PoolC", true);
                    if (parentHolder != totalPool.transform)
                    {
                        parentHolder = totalPool.transform.parent;
                        totalPool.transform.SetParent(tutorialPoolPlayersPanel.transform);
                    }

                    CloseButton.SetActive(true);
                }
                break;
            // Makes PoolB and PoolC non-interactable so that only pool A can be chosen. Choosing
            // it through PoolA_Tog or PoolA advances the tutorial, and ShowNextTutorial turns both
            // buttons back on when it leaves this step.
            case TutType.POOL:
                {
                    GlobalHelper.FindChildGameObject(this.tutorialPanel.transform, "PoolArrow", true).SetActive(false);
                    GlobalHelper.FindChildGameObject(this.tutorialPanel.transform, "availArrow", true).SetActive(false);
                    GameObject totalPool = GlobalHelper.FindChildGameObject(this.transform, "PlayerPool_Players", true);

                    if (parentHolder != totalPool.transform)
                    {
                        parentHolder = totalPool.transform.parent;
                        totalPool.transform.SetParent(tutorialPoolPlayersPanel.transform);
                        UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(totalPool.transform, "PoolB", true).GetComponent<Button>(), false);
                        UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(totalPool.transform, "PoolC", true).GetComponent<Button>(), false);
                    }

                    GlobalHelper.FindChildGameObject(this.transform, "PoolCAnim", true).SetActive(true);
                    NextButton.SetActive(false);
                    CloseButton.SetActive(true);
                    BackToPoolSelectionBTN.SetActive(false);
                    EnableTutorialText(4);
                    TextUtils.Set(Txt[4], Locale.CREATE_TEAM_INFO_FOUR);
                }
                break;
            // Close and back are disabled. Selecting a FREE pool player in OnPlayerSelected
            // advances to MYTEAM.
            case TutType.SWAPPLAYER:
                {
                    ShowTip(0);
                    GlobalHelper.FindChildGameObject(this.transform, "PoolCAnim", true).SetActive(false);
                    GlobalHelper.FindChildGameObject(this.transform, "PlayerArrow", true).SetActive(true);
                    GameObject totalPool = GlobalHelper.FindChildGameObject(this.transform, "PoolScroll", true);
                    if (parentHolder != totalPool.transform)
                    {
                        parentHolder = totalPool.transform.parent;
                        totalPool.transform.SetParent(tutorialPoolPlayersPanel.transform);
                    }

                    NextButton.SetActive(false);
                    BackToPoolSelectionBTN.SetActive(false);
                    EnableTutorialText(5);
                    CloseButton.SetActive(false);
                    canGoBack = false;
                    TextUtils.Set(Txt[5], Locale.CREATE_TEAM_INFO_FIVE);
                }
                break;
            // Lifts the squad list again so a squad player can be picked. With a pool player
            // already chosen, the swap popup opens without its cancel button. The swap in
            // SwapPlayers then calls ShowNextTutorial and reaches CONGRATS.
            case TutType.MYTEAM:
                {
                    GlobalHelper.FindChildGameObject(this.transform, "PlayerArrow", true).SetActive(false);
                    EnableTutorialText(6);
                    BackToPoolSelectionBTN.SetActive(false);
                    TextUtils.Set(Txt[6], Locale.CREATE_TEAM_INFO_SIX);
                }

                {
                    BackToPoolSelectionBTN.SetActive(false);
                    NextButton.SetActive(false);
                    GameObject panel = GlobalHelper.FindChildGameObject(this.transform, "PanelScroll", true);
                    parentHolder = panel.transform.parent;
                    panel.transform.SetParent(tutorialPanel.transform);
                    CloseButton.SetActive(false);
                    canGoBack = false;
                }

                break;
            // Final message. Back navigation is allowed again. Leaving this step returns Next and
            // Close to their original parents and reaches MAX.
            case TutType.CONGRATS:
                {
                    BackToPoolSelectionBTN.SetActive(true);
                    EnableTutorialText(7);
                    TextUtils.Set(Txt[7], Locale.CREATE_TEAM_INFO_SEVEN);
                    NextButton.SetActive(false);
                    BackToPoolSelectionBTN.SetActive(false);
                    CloseButton.SetActive(true);
                    canGoBack = true;
                }

                break;
            case TutType.NONE:
                {
                    tutorialPanel.SetActive(false);
                    teamContainer.SetActive(true);
                    myContainer.SetActive(true);

                    NextButton.SetActive(false);
                    BackToPoolSelectionBTN.SetActive(true);
                }
                break;
            // Reached when leaving CONGRATS: the done button comes back and the tutorial panel is
            // hidden.
            case TutType.MAX:
                {
                    doneBtn.SetActive(true);
                    tutorialPanel.SetActive(false);

                    NextButton.SetActive(false);
                    BackToPoolSelectionBTN.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Advances the tutorial by one step, exactly like ShowNextTutorial.
    /// </summary>
    void InvokeTutorialOFF()
    {
        ShowNextTutorial();
    }

    /// <summary>
    /// CancelInvoke stops any pending Invoke calls on this component. All row objects are destroyed
    /// here, so the next OnEnable rebuilds both lists from data, and the escape handler is removed
    /// to match the subscription in OnEnable.
    /// </summary>
    void OnDisable()
    {
        this.CancelInvoke();
        if (CoinsDisplay.Instance)
        {
            CoinsDisplay.Instance.EnableCoinDisplay(false);
        }
        _screenChanged = true;

        onEscape -= OnEscape;
        ClearPlayerList();
        ClearList();
        ClearSelectedPlayers();
    }
    #endregion
    #endregion
    #endregion


    /// <summary>
    /// Public entry for a scroll event on the squad list; it only advances the tutorial during the
    /// MYSQUAD step.
    /// </summary>
    public void OnMyTeamScrolled()
    {
        if (tutorialType == TutType.MYSQUAD)
        {
            ShowNextTutorial();
        }
    }
    /// <summary>
    /// Copies playerMoney into currency through a string round trip and writes it as "$" followed
    /// by the amount. It also fills poolInfo as available/total; for example, 12 available out of
    /// 40 players shows "12/40".
    /// </summary>
    void RefreshCoinsCount()
    {
        string tmp = playerMoney.ToString();
        currency = tmp != null ? int.Parse(tmp) : currency;
        if (currencyText)
        {
            currencyText.text = "$" + currency;
        }

        GlobalHelper.FindChildGameObject(this.transform, "poolInfo", true).GetComponent<Text>().text = (this.maker.AvailablePlayersCount).ToString() + "/" + this.maker.AllPlayers.Count;
    }

    /// <summary>
    /// Leaves the current tutorial step. It puts that step's lifted element back under
    /// parentHolder, saves the step number, then adds 1 and shows the new step. For example, at
    /// POOL (6) it returns PlayerPool_Players, re-enables PoolB and PoolC, saves 6 and shows
    /// SWAPPLAYER. At MAX it does nothing.
    /// </summary>
    void ShowNextTutorial()
    {
        if (tutorialType != TutType.MAX)
        {

            if (tutorialType == TutType.TEAMNAME)
            {
                if (parentHolder != null)
                {
                    GameObject edit = GlobalHelper.FindChildGameObject(this.transform, "Edit", true);
                    edit.transform.SetParent(parentHolder);
                    parentHolder = null;
                }
            }
            else if (tutorialType == TutType.MYSQUAD)
            {
                if (parentHolder != null)
                {
                    GameObject panel = GlobalHelper.FindChildGameObject(this.transform, "PanelScroll", true);
                    panel.transform.SetParent(parentHolder);
                    parentHolder = null;
                }
            }
            else if (tutorialType == TutType.TOTALPOOL || tutorialType == TutType.AVAIALABLEPOOL)
            {
                if (parentHolder != null)
                {
                    GameObject totalPlayers = GlobalHelper.FindChildGameObject(this.transform, "PoolCount", true);
                    totalPlayers.transform.SetParent(parentHolder);
                    parentHolder = null;
                }
            }
            else if (tutorialType == TutType.ONESTAR_PLAYERS)
            {
                ShowTip(0);
                if (parentHolder != null)
                {
                    GameObject pool_C = GlobalHelper.FindChildGameObject(this.transform, "PoolC", true);
                    pool_C.transform.SetParent(parentHolder);
                    parentHolder = null;
                }
            }
            else if (tutorialType == TutType.POOL)
            {
                // Turns on the arrow used by the SWAPPLAYER step that follows.
                GlobalHelper.FindChildGameObject(this.transform, "PlayerArrow", true).SetActive(true);
                GameObject pool_C = GlobalHelper.FindChildGameObject(this.transform, "PoolC", false);
                GameObject totalPool = GlobalHelper.FindChildGameObject(this.transform, "PlayerPool_Players", true);
                UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(totalPool.transform, "PoolB", true).GetComponent<Button>(), true);
                UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(totalPool.transform, "PoolC", true).GetComponent<Button>(), true);
                if (parentHolder != null)
                {
                    totalPool.transform.SetParent(parentHolder);
                    parentHolder = null;
                }
            }
            else if (tutorialType == TutType.SWAPPLAYER)
            {
                GlobalHelper.FindChildGameObject(this.transform, "PoolCAnim", true).SetActive(false);
                GameObject totalPool = GlobalHelper.FindChildGameObject(this.transform, "PoolScroll", true);
                if (parentHolder != null)
                {
                    totalPool.transform.SetParent(parentHolder);
                    parentHolder = null;
                }
            }
            else if (tutorialType == TutType.MYTEAM)
            {
                if (parentHolder != null)
                {
                    GameObject panel = GlobalHelper.FindChildGameObject(this.transform, "PanelScroll", true);
                    panel.transform.SetParent(parentHolder);
                    parentHolder = null;
                }
            }
            else if (tutorialType == TutType.CONGRATS)
            {
                NextButton.transform.SetParent(nextButtonParent);
                CloseButton.transform.SetParent(closeButtonParent);
            }

            // Stores the step being left, not the next one; Start treats any stored value of 7 or
            // more as a completed tutorial.
            SaveManager.SetInt(playerPrefTutkey, (int)tutorialType);
            if (tutorialType != TutType.MAX)
            {
                tutorialType = tutorialType + 1;
                ShowTutorial(tutorialType);
            }
            else
            {
                NextButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Buy animation: it plays the coin animator, refreshes the balance after 1.175 s, and after
    /// another 0.835 s (about 2 s in all) stops the animation and shows the unlocked message for
    /// the player named s. buyBtnLock is released only at the end, so BuyPlayer cannot start a
    /// second purchase while it runs.
    /// </summary>
    IEnumerator PointsCoinAnimation(string s, int i)
    {
        TextUtils.Set(BuyPopupConfirmText, Locale.CONFIRM_GAME_MODE_PURCHASE, s);
        CoinsObject.GetComponent<Animator>().SetBool("PlayAnim", true);
        yield return new WaitForSeconds(1.175f);
        RefreshCoinsCount();
        yield return new WaitForSeconds(0.835f);
        CoinsObject.GetComponent<Animator>().SetBool("PlayAnim", false);
        messagePopup.SetActive(true);
        PurchasePopUp.SetActive(false);
        TextUtils.Set(GlobalHelper.FindChildGameObject(messagePopup.transform, "msgText", true).GetComponent<Text>(), Locale.ITEM_UNLOCKED, s);
        PlayerBuyWindow.SetActive(false);
        CloseButton.SetActive(false);

        if (CoinsDisplay.Instance)
        {
            CoinsDisplay.Instance.EnableCoinDisplay(false);
        }

        if(buyBtnLock)
        {
            buyBtnLock = false;
        }
    }

    #region 'IOnClick'
    /// <summary>
    /// Popup shown after the team is saved with doneBtn outside multiplayer; OnEscape and
    /// DoneCloseBtn close it.
    /// </summary>
    GameObject donePopup;
    /// <summary>
    /// Set while a coin purchase is in progress, so repeated BuyPlayer taps are ignored until
    /// PointsCoinAnimation finishes or the purchase fails.
    /// </summary>
    bool buyBtnLock = false;
    /// <summary>
    /// Parents that Next and Close had before Start moved them onto the tutorial panel.
    /// </summary>
    private Transform nextButtonParent;
    private Transform closeButtonParent;
    /// <summary>
    /// Makes Update grant canGoBack only once.
    /// </summary>
    bool checkBack = false;

    /// <summary>
    /// Next during the tutorial advances one step. Otherwise the custom team for the current
    /// tournament is saved and the Tournaments screen opens.
    /// </summary>
    void PerformNextAction()
    {
        if (tutorialPanel.activeSelf)
        {
            ShowNextTutorial();
        }
        else
        {
            SingleTon<DataManager>.Instance.SaveCustomTeam(WorldCup.currentTournament);

           UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments);
        }
    }

    /// <summary>
    /// Selects pool A at enable time. OnValueChange is called directly because setting isOn to a
    /// value it already has does not raise onValueChanged, so the three-star list would otherwise
    /// not be rebuilt.
    /// </summary>
    private void ShowPoolAOnEnable()
    {
        Toggle pool_A = GlobalHelper.FindChildGameObject(this.transform, "PoolA_Tog", true).GetComponent<Toggle>();
        pool_A.isOn = true;
        OnValueChange(pool_A, true);
        GlobalHelper.FindChildGameObject(this.transform, "PoolB_Tog", true).GetComponent<Toggle>().isOn = false;
        GlobalHelper.FindChildGameObject(this.transform, "PoolC_Tog", true).GetComponent<Toggle>().isOn = false;
    }

    /// <summary>
    /// Hides all three pool highlight panels and then shows the one with the same name as
    /// poolPanel, so exactly one is lit.
    /// </summary>
    void EnableHighlightPanel(GameObject poolPanel)
    {
        GlobalHelper.FindChildGameObject(this.transform, "PoolAPanel", true).SetActive(false);
        GlobalHelper.FindChildGameObject(this.transform, "PoolBPanel", true).SetActive(false);
        GlobalHelper.FindChildGameObject(this.transform, "PoolCPanel", true).SetActive(false);
        GlobalHelper.FindChildGameObject(this.transform, poolPanel.name, true).SetActive(true);
    }
    /// <summary>
    /// Pool toggle handler. Off events are ignored, so when a toggle group switches, only the
    /// toggle that was turned on acts. Pool A lists three-star players, pool B two-star and pool C
    /// one-star. Each branch first destroys the current pool rows.
    /// </summary>
    public override void OnValueChange(Toggle t, bool val)
    {
        if (!val)
        {
            return;
        }
        switch (t.name)
        {
            case "PoolA_Tog":
                ClearPlayerList();
                ShowPlayerLeftWindow();
                if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
                {
                    canGoBack = false;
                }
                if (tutorialPanel.activeSelf && tutorialType == TutType.POOL)
                {
                    ShowNextTutorial();
                }
                EnableHighlightPanel(GlobalHelper.FindChildGameObject(this.transform, "PoolAPanel", true));

                break;
            case "PoolB_Tog":
                ClearPlayerList();

                if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
                {
                    canGoBack = false;
                }
                PlayerBuyWindow.SetActive(false);
                PlayerPools[0].SetActive(true);
                EnableHighlightPanel(GlobalHelper.FindChildGameObject(this.transform, "PoolBPanel", true));
                PlayerPools[1].SetActive(true);
                StarPanels[0].SetActive(false);
                StarPanels[1].SetActive(true);
                StarPanels[2].SetActive(false);
                BackToPoolSelectionBTN.SetActive(true);

                if (tutorialType != TutType.MAX)
                {
                    CloseButton.SetActive(false);
                }

                RefreshGroup(GameConsts.Enums.StarType.TwoStar);
                RefreshCoinsCount();
                if (!customteamfrommenu)
                    NextButton.SetActive(false);
                break;
            case "PoolC_Tog":
                ClearPlayerList();
                if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
                {
                    canGoBack = false;
                }


                // In the ONESTAR_PLAYERS step, pool C only advances the tutorial and the one-star
                // list is not opened.
                if (tutorialType == TutType.ONESTAR_PLAYERS)
                {
                    PerformNextAction();
                    return;

                }

                PlayerPools[0].SetActive(true);
                EnableHighlightPanel(GlobalHelper.FindChildGameObject(this.transform, "PoolCPanel", true));
                PlayerPools[1].SetActive(true);
                StarPanels[0].SetActive(false);
                StarPanels[1].SetActive(false);
                StarPanels[2].SetActive(true);
                BackToPoolSelectionBTN.SetActive(true);
                if (tutorialType == TutType.MAX)
                {
                    CloseButton.SetActive(false);
                }
                RefreshGroup(GameConsts.Enums.StarType.OneStar);
                RefreshCoinsCount();
                if (!customteamfrommenu)
                    NextButton.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Button handler keyed by GameObject name; a button whose name matches no case does nothing.
    /// </summary>
    public override void OnClick(Button button)
    {
        switch (button.name)
        {
            case "Back":
                GameManager.Instance.PreviousStateParamaeter = 111;
                BackToCUstomScreenMain();
                break;
            // Same as the Next button: advance the tutorial or save and go to Tournaments.
            case "Next":
                {
                    PerformNextAction();
                }
                break;
            // Saves the custom team. Multiplayer goes straight to the Multiplayer screen; other
            // modes show the done popup, whose OK leads to TournamentOverScreen.
            case "doneBtn":
                {
                    SingleTon<DataManager>.Instance.SaveCustomTeam(WorldCup.currentTournament);

                    if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
                    {
                        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Multiplayer);
                    }
                    else
                    {
                        donePopup.SetActive(true);
                    }
                }
                break;
            case "DoneCloseBtn":
                donePopup.SetActive(false);
                break;
            case "DonePopupOk":
                {
                    GameManager.Instance.PreviousStateParamaeter = 101;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.TournamentOverScreen);
                }
                break;
            
            case "Help":
                break;
            case "PoolAClose":
                ShowTip(0);
                break;
            case "poolCClose":
                ShowTip(0);
                break;
            case "Swap":
                Swap();
                break;
            case "swapCancel":
                SwapCancel();
                break;
            // Closes the message popup. If a player was recorded in currentVideoPlayer, that pool
            // row is reset to FREE first.
            case "msgCancel":
                if (!currentVideoPlayer.Equals(string.Empty))
                {
                    UpdatePlayerStatus(currentVideoPlayer, TeamMaker.PlayerStatus.FREE);
                }
                currentVideoPlayer = string.Empty;
                messagePopup.SetActive(false);
                CustumTeamWindow.SetActive(true);
                break;

            case "OkCOins":
                BuyCoinsPopUp.SetActive(false);
                PlayerBuyWindow.SetActive(true);
            
                CloseButton.SetActive(true);
                break;
			
            // Sends the player to the store's coin section and resets this screen. If the store
            // was the previous screen, SwapScreens runs before GoToScreen. Afterwards
            // BackToCUstomScreenMain either returns to pool selection or leaves the screen.
            case "BuyCoins":
                if (UIScreenManager.Instance.IsPrevScreenThis(UIEnums.UIScreenID.Store))
                {
                    UIScreenManager.Instance.SwapScreens();
                }
                GameManager.Instance.whatToShowOnStoreScreen = "Coins";

                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreSrilanka);
                BuyCoinsPopUp.SetActive(false);
                PlayerBuyWindow.SetActive(false);
                CustumTeamWindow.SetActive(true);
                BackToCUstomScreenMain();
                break;
			
            // Unlocks the player shown in the buy window; PlayerID is the pool row chosen in
            // OnPlayerSelected, and its name is the player id. With coins, the price is deducted
            // and the row turns FREE. For example, 500 coins and a price of 300 start the
            // animation, deduct 300 and reload playerMoney as 200. Without enough coins, the
            // buy-coins popup opens and the lock is released.
            case "BuyPlayer":
                if (!buyBtnLock)
                {
                    buyBtnLock = true;
                    if (!this.videoad)
                    {
                        int id = 0;
                        int idCD = 0;
                        id = int.Parse(PlayerID.name);
                        idCD = 0;
                        Debug.Log("amount of each player " + maker.AllPlayers[id].playerData.amount);
                        if (StoreManager.Instance.HasEnoughCoins(maker.AllPlayers[id].playerData.amount))
                        {
                            if (maker.AllPlayers.ContainsKey(id))
                            {
                                idCD = maker.AllPlayers[id].playerData.amount;
                                
                                if (playerMoney - idCD >= 0)
                                {
                                    string s = GlobalHelper.FindChildGameObject(PlayerID.transform, "PlayerName", true).GetComponent<Text>().text;
                                    StartCoroutine(PointsCoinAnimation(s, playerMoney));

                                    StoreManager.Instance.AddCoins(-idCD, false);
                                    playerMoney = SingleTon<StoreManager>.Instance.GetCoins();

                                    maker.OnPlayerUnlocked(id);
                                    UpdatePlayerStatus(PlayerID.name.ToString(), TeamMaker.PlayerStatus.FREE);

                                }
                            }
                        }
                        else
                        {
                            PlayerBuyWindow.SetActive(false);
                            BuyCoinsPopUp.SetActive(true);
                            CloseButton.SetActive(false);
                            buyBtnLock = false;
                        }

                    }
                    else
                    {
                        // Replaces any earlier OnVideoComplete subscribers, so only
                        // AdCompletionCallBack handles the result of this video.
                        PluginManager.AdManager.Instance.OnVideoComplete = null;
                        PluginManager.AdManager.Instance.OnVideoComplete += AdCompletionCallBack;

                        PluginManager.AdManager.Instance.ShowVideoAd();
                        // The lock is released right away for video unlocks; the unlock happens
                        // later in AdCompletionCallBack.
                        buyBtnLock = false;
                    }
                    
                }
                break;
            // Alternative purchase path that uses the local currency field and stores the new
            // balance as a string in the player profile. For example, currency 250 and a price of
            // 100 leave 150.
            case "BuyComplete":

                int id1 = 0;
                int playerPrice = 0;

                id1 = int.Parse(PlayerID.name);
                playerPrice = 0;

                if (maker.AllPlayers.ContainsKey(id1))
                {
                    playerPrice = maker.AllPlayers[id1].playerData.amount;
                    if (currency - playerPrice >= 0)
                    {
                        currency -= playerPrice;

                        SingleTon<Privador.PlayerProfileSystem>.Instance.SetString(EnumData._Stats.Coins, currency.ToString());

                        RefreshCoinsCount();
                        maker.OnPlayerUnlocked(id1);
                        UpdatePlayerStatus(PlayerID.name.ToString(), TeamMaker.PlayerStatus.FREE);
                    }
                }
                string name = GlobalHelper.FindChildGameObject(PlayerID.transform, "PlayerName", true).GetComponent<Text>().text;

                messagePopup.SetActive(true);
                PurchasePopUp.SetActive(false);
                TextUtils.Set(GlobalHelper.FindChildGameObject(messagePopup.transform, "msgText", true).GetComponent<Text>(), Locale.ITEM_UNLOCKED, name);
                PlayerBuyWindow.SetActive(false);
                ClearPlayerList();
                break;
            // Returns from the purchase message to the buy window and shows the coin display
            // again.
            case "ClosePurchasePopup":
                messagePopup.SetActive(false);
                PurchasePopUp.SetActive(false);
                PlayerBuyWindow.SetActive(true);
                CustumTeamWindow.SetActive(false);
                if (CoinsDisplay.Instance)
                {
                    CoinsDisplay.Instance.EnableCoinDisplay(true);
                }
                break;
            // Opens the name editor. During TEAMNAME, the lifted Edit button goes back under
            // parentHolder and its arrow is hidden; parentHolder stays set until ShowNextTutorial
            // clears it after Ok.
            case "Edit":
                EditTeamWindow.SetActive(true);
                tutorialPanel.SetActive(false);
                if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
                {
                    CloseButton.SetActive(true);
                }
                else
                {
                    CloseButton.SetActive(false);
                }
                if (parentHolder)
                {
                    GameObject edit = GlobalHelper.FindChildGameObject(this.transform, "Edit", true);
                    edit.transform.SetParent(parentHolder);
                    GlobalHelper.FindChildGameObject(tutorialPanel.transform, "ArrowAnim", true).SetActive(false);
                }
                break;
            // Team name checks in order: empty, leading space, then fewer than 4 characters. "Ab"
            // and " Lions" are rejected and "Lions" is accepted. An accepted name is shown, saved
            // under TeamNamePanel and the editor closed. ShowNextTutorial then advances the
            // tutorial and does nothing at MAX.
            case "Ok":
                if (string.IsNullOrEmpty(InputName.text))
                {
                    ShowWarningText(true, TextUtils.Get(Locale.INPUT_FIELD_EMPTY_ERROR));
                }
                else if (InputName.text[0] == ' ')
                {
                    ShowWarningText(true, TextUtils.Get(Locale.INPUT_FIELD_SPACE_CHAR_ERROR));
                }
                else if (InputName.text.Length < 4)
                {
                    ShowWarningText(true, TextUtils.Get(Locale.INPUT_FIELD_MIN_CHAR_SIZE_ERROR));
                }
                else
                {
                    ShowWarningText(false);
                    TeamName_Panel.GetComponent<Text>().text = InputName.text;
                    SaveManager.SetString("TeamNamePanel", InputName.text);
                    EditTeamWindow.SetActive(false);
                    ShowNextTutorial();
                }
                break;
            case "ClosePopUp_pInfo":
                break;
            // Closes the buy window if it is open, otherwise the name editor.
            case "ClosePopUp":
                if (PlayerBuyWindow.activeInHierarchy)
                {
                    PlayerBuyWindow.SetActive(false);
                }
                else
                {
                    EditTeamWindow.SetActive(false);
                }
                break;
            // Button versions of the pool choices. Unlike the toggles, PoolB and PoolC here hide
            // the selection panel PlayerPools[0] while the list is open.
            case "PoolA":
                ClearPlayerList();
                ShowPlayerLeftWindow();

                if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
                {
                    canGoBack = false;
                }
                if (tutorialPanel.activeSelf)
                {
                    ShowNextTutorial();
                }

                break;
            case "PoolB":
                ClearPlayerList();
                if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
                {
                    canGoBack = false;
                }

                PlayerBuyWindow.SetActive(false);
                PlayerPools[0].SetActive(false);
                PlayerPools[1].SetActive(true);
                StarPanels[0].SetActive(false);
                StarPanels[1].SetActive(true);
                StarPanels[2].SetActive(false);
                BackToPoolSelectionBTN.SetActive(true);



                if (tutorialType != TutType.MAX)
                {
                    CloseButton.SetActive(false);
                }

                RefreshGroup(GameConsts.Enums.StarType.TwoStar);
                RefreshCoinsCount();
                if (!customteamfrommenu)
                    NextButton.SetActive(false);

                break;
            case "PoolC":
                ClearPlayerList();
                if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
                {
                    canGoBack = false;
                }

                if (tutorialType == TutType.ONESTAR_PLAYERS)
                {
                    PerformNextAction();
                    return;
                }

                PlayerPools[0].SetActive(false);
                PlayerPools[1].SetActive(true);
                StarPanels[0].SetActive(false);
                StarPanels[1].SetActive(false);
                StarPanels[2].SetActive(true);
                BackToPoolSelectionBTN.SetActive(true);
                if (tutorialType == TutType.MAX)
                {
                    CloseButton.SetActive(false);
                }
                RefreshGroup(GameConsts.Enums.StarType.OneStar);
                RefreshCoinsCount();
                if (!customteamfrommenu)
                    NextButton.SetActive(false);
                break;
            // Leaves the pool list for pool selection, or leaves the screen when no list is open.
            case "BackToPoolSelectionBTN":
                BackToCUstomScreenMain();
                break;
            case "Challenge":
                PlayerBuyWindow.SetActive(false);
                CustumTeamWindow.SetActive(true);
                break;
            case "Cancel":
                OnCancel();
                break;
            // Skips the rest of the tutorial. The element lifted for the current step goes back to
            // its parent, pool buttons disabled in POOL are turned back on, and Next and Close
            // return to their original parents. tutorialType becomes MAX only in memory; nothing
            // is saved here, so the next Start shows the tutorial again unless a step of 7 or more
            // was saved before.
            case "CloseTutorial":
                doneBtn.SetActive(true);
                tutorialPanel.SetActive(false);
                teamContainer.SetActive(true);
                myContainer.SetActive(true);

                NextButton.SetActive(false);
                CloseButton.SetActive(true);
                BackToPoolSelectionBTN.SetActive(true);
                if (tutorialType != TutType.MAX)
                {
                    string lifted = LiftedTutorialElement(tutorialType);
                    if (parentHolder != null && lifted != null)
                    {
                        GlobalHelper.FindChildGameObject(this.transform, lifted, true).transform.SetParent(parentHolder);
                    }
                    parentHolder = null;
                    if (tutorialType == TutType.POOL)
                    {
                        GameObject poolPlayers = GlobalHelper.FindChildGameObject(this.transform, "PlayerPool_Players", true);
                        UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(poolPlayers.transform, "PoolB", true).GetComponent<Button>(), true);
                        UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(poolPlayers.transform, "PoolC", true).GetComponent<Button>(), true);
                    }
                    if (nextButtonParent != null)
                    {
                        NextButton.transform.SetParent(nextButtonParent);
                        CloseButton.transform.SetParent(closeButtonParent);
                    }
                }
                tutorialType = TutType.MAX;
                break;
            case "Coins":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreSrilanka);
                break;
        }
    }
    #endregion


    /// <summary>
    /// Maps a step to the name of the element ShowTutorial lifted for it, so CloseTutorial can put
    /// it back. Steps that lift nothing (CONGRATS, NONE, MAX) give null.
    /// </summary>
    private string LiftedTutorialElement(TutType type)
    {
        switch (type)
        {
            case TutType.TEAMNAME: return "Edit";
            case TutType.MYSQUAD:
            case TutType.MYTEAM: return "PanelScroll";
            case TutType.TOTALPOOL:
            case TutType.AVAIALABLEPOOL: return "PoolCount";
            case TutType.ONESTAR_PLAYERS: return "PoolC";
            case TutType.POOL: return "PlayerPool_Players";
            case TutType.SWAPPLAYER: return "PoolScroll";
            default: return null;
        }
    }

    /// <summary>
    /// Shows or hides the ErrorText child of the name field; the message is only written when
    /// showing.
    /// </summary>
    void ShowWarningText(bool isEnable, string msg = null)
    {
        GlobalHelper.FindChildGameObject(InputName.transform, "ErrorText", true).SetActive(isEnable);
        if (isEnable)
        {
            GlobalHelper.FindChildGameObject(InputName.transform, "ErrorText", true).GetComponent<Text>().text = msg;
        }
    }




    #region Swaping players

    /// <summary>
    /// Confirms the pending swap. The popup flag set by ShowPopup is cleared, the pool player
    /// replaces the squad player, and swapCancel is shown again after ShowPopup hid it during the
    /// tutorial.
    /// </summary>
    void Swap()
    {
        Privador.UI.UIPopUpManager.Instance.IsAnyPopupCurrentlyActive = false;
        this.SwapPlayers(sourcePlayer, destPlayer);
        swapPopUp.SetActive(false);
        GlobalHelper.FindChildGameObject(swapPopUp.transform, "swapCancel", true).SetActive(true);
        CustumTeamWindow.SetActive(true);
    }

    /// <summary>
    /// Drops the pending swap by switching off both chosen rows, when they are still listed, and
    /// clearing both ids, so the next choice starts fresh.
    /// </summary>
    void SwapCancel()
    {
        swapPopUp.SetActive(false);

        if (destPlayers.ContainsKey(destPlayer))
        {
            destPlayers[destPlayer].isOn = false;
        }
        if (sourcePlayers.ContainsKey(sourcePlayer))
        {
            sourcePlayers[sourcePlayer].isOn = false;
        }
        destPlayer = string.Empty;
        sourcePlayer = string.Empty;
        CustumTeamWindow.SetActive(true);
        Privador.UI.UIPopUpManager.Instance.IsAnyPopupCurrentlyActive = false;
    }
    #endregion

    /// <summary>
    /// Opens the pool list on the three-star panel and builds its rows. Outside the tutorial, Close
    /// is hidden, and Next is hidden too unless customteamfrommenu is set.
    /// </summary>
    void ShowPlayerLeftWindow()
    {
        PlayerPools[0].SetActive(true);
        PlayerPools[1].SetActive(true);
        StarPanels[0].SetActive(true);
        StarPanels[1].SetActive(false);
        StarPanels[2].SetActive(false);
        BackToPoolSelectionBTN.SetActive(true);

        if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
        {
            CloseButton.SetActive(false);
        }
        RefreshGroup(GameConsts.Enums.StarType.ThreeStar);
        RefreshCoinsCount();
        if (tutorialType == TutType.NONE || tutorialType == TutType.MAX)
        {
            if (!customteamfrommenu)
                NextButton.SetActive(false);
        }
    }

    /// <summary>
    /// Finishes a video unlock for the row in PlayerID. The row is marked FREE and TeamMaker is
    /// told the player is unlocked; the thank-you message uses the name shown on that row.
    /// </summary>
    private void UnlockPlayerByVideoAd()
    {
        int id = int.Parse(PlayerID.name);
        if (maker.AllPlayers.ContainsKey(id))
        {
            UpdatePlayerStatus(PlayerID.name.ToString(), TeamMaker.PlayerStatus.FREE);
            maker.OnPlayerUnlocked(id);
        }
        string name = GlobalHelper.FindChildGameObject(PlayerID.transform, "PlayerName", true).GetComponent<Text>().text;


        string message = TextUtils.Get(Locale.VIDEO_AD_THANK_YOU, name);
        ShowPopUpWithMsg(message);
    }

    void ShowPopUpWithMsg(string message)
    {
        messagePopup.SetActive(true);
        CustumTeamWindow.SetActive(false);
        PurchasePopUp.SetActive(false);
        GlobalHelper.FindChildGameObject(messagePopup.transform, "msgText", true).GetComponent<Text>().text = message;
        PlayerBuyWindow.SetActive(false);
    }

    /// <summary>
    /// Result of the rewarded video. true unlocks the player in PlayerID; false shows a message
    /// that the ad could not be shown.
    /// </summary>
    void AdCompletionCallBack(bool data)
    {
        if (data)
        {
            UnlockPlayerByVideoAd();
        }
        else if (!data)
        {
            Debug.Log("if needed show some message");
            ShowPopUpWithMsg(TextUtils.Get(Locale.VIDEO_AD_UNABLE_TO_SHOW));
        }
    }

    #region Data refreshing and updation

    /// <summary>
    /// Builds the squad from DataManager.CustomMembers in slot order. Slots holding -1, ids missing
    /// from AllPlayers and repeated ids are skipped. For example, [5, -1, 5, 9] with 9 unknown
    /// yields one row, for player 5.
    /// </summary>
    void RefreshSelectedPlayers()
    {
        if (maker.AllPlayers == null)
            return;
        List<TeamMaker.PlayerStat> tmp = new List<TeamMaker.PlayerStat>();
        for (int i = 0; i < SingleTon<DataManager>.Instance.CustomMembers.Length; i++)
        {
            if (!maker.AllPlayers.ContainsKey(SingleTon<DataManager>.Instance.CustomMembers[i]))
            {
                Debug.Log(SingleTon<DataManager>.Instance.CustomMembers[i].ToString() + " not exists in All Players");
            }

            if (SingleTon<DataManager>.Instance.CustomMembers[i] != -1
                && maker.AllPlayers.ContainsKey(SingleTon<DataManager>.Instance.CustomMembers[i])
                && !tmp.Contains(maker.AllPlayers[SingleTon<DataManager>.Instance.CustomMembers[i]]))
            {
                tmp.Add(maker.AllPlayers[SingleTon<DataManager>.Instance.CustomMembers[i]]);
            }
        }
        this.AddTeamInMyContainer(tmp.ToArray());
    }

    /// <summary>
    /// Destroys every pool row under teamContainer, including inactive ones, and forgets them in
    /// sourcePlayers. Each list rebuild needs this first, because AddPlayers adds a listener to
    /// every entry still in sourcePlayers.
    /// </summary>
    void ClearPlayerList()
    {
        if (!isTutorialMode && PlayerPools.Length > 0)
        {
            Toggle[] toggles = teamContainer.GetComponentsInChildren<Toggle>(true);
            foreach (Toggle toggle in toggles)
            {
                Destroy(toggle.gameObject);
            }
            sourcePlayers.Clear();
        }
    }

    /// <summary>
    /// Same clearing as ClearPlayerList without its conditions. The dictionary is only cleared when
    /// rows were found.
    /// </summary>
    void cleanList()
    {
        Toggle[] toggles = teamContainer.GetComponentsInChildren<Toggle>(true);
        if (toggles.Length > 0)
        {
            foreach (Toggle toggle in toggles)
            {
                Destroy(toggle.gameObject);
            }
            sourcePlayers.Clear();
        }
    }

    /// <summary>
    /// If a pool list is open, goes back to pool selection and destroys its rows; otherwise leaves
    /// the screen through UIScreenManager.
    /// </summary>
    void BackToCUstomScreenMain()
    {
        if (PlayerPools[1].activeSelf)
        {
            ClearPlayerList();
            PlayerPools[0].SetActive(true);
            PlayerPools[1].SetActive(false);
            CloseButton.SetActive(true);
            BackToPoolSelectionBTN.SetActive(false);
            cleanList();
        }
        else
        {
            UIScreenManager.Instance.GoBack();
        }
    }

    /// <summary>
    /// Lists the pool players whose star class matches type. A bowler is rated by bowlingParam1, an
    /// all-rounder by the average of both values and everyone else by battingParam1. For example,
    /// an all-rounder at 80 batting and 60 bowling is rated 70 for GetStarsByRating. Results are
    /// sorted by the numeric order of playerStatus.
    /// </summary>
    void RefreshGroup(GameConsts.Enums.StarType type)
    {
        List<TeamMaker.PlayerStat> tmp = new List<TeamMaker.PlayerStat>();
        foreach (KeyValuePair<int, TeamMaker.PlayerStat> kvp in maker.AllPlayers)
        {
            float rating = 0f;
            if (kvp.Value.playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
            {
                rating = kvp.Value.playerData.bowlingParam1;
            }
            else if (kvp.Value.playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
            {
                rating = (kvp.Value.playerData.bowlingParam1 + kvp.Value.playerData.battingParam1) * 0.5f;
            }
            else
            {
                rating = kvp.Value.playerData.battingParam1;
            }

            if (type == GameManager.Instance.GetStarsByRating(rating))
            {
                if (!tmp.Contains(kvp.Value))
                {
                    tmp.Add(kvp.Value);
                }
            }
        }

        // List.Sort is not stable, so players with the same status may come out in any order.
        tmp.Sort((TeamMaker.PlayerStat a, TeamMaker.PlayerStat b) => { return a.playerStatus.CompareTo(b.playerStatus); });
        this.AddPlayers(tmp.ToArray());
    }

    /// <summary>
    /// Destroys every squad row; destPlayers is refilled by the next AddTeamInMyContainer.
    /// </summary>
    void ClearSelectedPlayers()
    {
        foreach (Transform t in myContainer.transform)
        {
            Destroy(t.gameObject);
        }
    }
    /// <summary>
    /// Destroys every child of teamContainer, not only the pool rows.
    /// </summary>
    void ClearList()
    {
        foreach (Transform t in teamContainer.transform)
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Sets the flag and role icon on a squad row. The nation is used minus one as an index, and
    /// nation 0 gets no flag.
    /// </summary>
    void UpdateTeamMemberIcon(GameObject itemGo, TeamMaker.PlayerStat stat)
    {
        Image typeImage = GlobalHelper.FindChildGameObject(itemGo.transform, "Type", true).GetComponent<Image>();
        if (stat.playerData.nation != Enums.Nation.None && GlobalHelper.FindChildGameObject(itemGo.transform, "Flag", true) != null)
        {
            GlobalHelper.FindChildGameObject(itemGo.transform, "Flag", true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[((int)stat.playerData.nation) - 1];
        }
        // Batsmen and wicket keepers share the first role sprite; PlayerTypeImages is indexed by
        // role.
        if (stat.playerData.playerType == GameConsts.Enums.PlayerType.BatsMan || stat.playerData.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
        {
            typeImage.sprite = PlayerTypeImages[0];
        }
        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
        {
            typeImage.sprite = PlayerTypeImages[1];
        }
        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
        {
            typeImage.sprite = PlayerTypeImages[2];
        }
    }

    /// <summary>
    /// Creates one squad row per member, in the given order, each named by its player id. Every row
    /// is registered in destPlayers, and the matching pool row, when listed, is hidden as SELECTED.
    /// destPlayers is cleared first and only holds new rows, so the listeners added at the end go
    /// to each row once.
    /// </summary>
    void AddTeamInMyContainer(TeamMaker.PlayerStat[] members)
    {
        int i = 0;
        destPlayers.Clear();
        foreach (TeamMaker.PlayerStat stat in members)
        {
            GameObject go = Instantiate(selectedPlayerTemplate);
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            if (go)
            {
                i++;
                go.name = stat.playerId;
                string name = stat.playerData.GetName();
                GameObject _name = GlobalHelper.FindChildGameObject(go.transform, "Name", true);
                Text rating = GlobalHelper.FindChildGameObject(go.transform, "Rating", true).GetComponent<Text>();
                Text _nameText = _name.GetComponent<Text>();
                UpdateTeamMemberIcon(go, stat);
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle)
                {
                    toggle.group = myContainer.GetComponent<ToggleGroup>();
                }
                if (_nameText)
                {
                    _nameText.text = name;
                    // i is increased before this test, so rows 1 to 11 are white and row 12 onward
                    // is grey; with 15 members, the last 4 are grey.
                    _nameText.color = i < 12 ? Color.white : Color.grey;
                }
                if (rating)
                {
                    // Shown rating follows the same rule as RefreshGroup, cut to an integer; a
                    // bowler at 72.9 shows 72.
                    if (stat.playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
                    {
                        rating.text = ((int)stat.playerData.bowlingParam1).ToString();
                    }
                    else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
                    {
                        rating.text = ((int)((stat.playerData.bowlingParam1 + stat.playerData.battingParam1) / 2f)).ToString();
                    }
                    else
                    {
                        rating.text = ((int)stat.playerData.battingParam1).ToString();
                    }
                }

                go.transform.SetParent(myContainer.transform);
                go.transform.localScale = Vector3.one;
                if (!destPlayers.ContainsKey(stat.playerId))
                {
                    destPlayers.Add(stat.playerId, toggle);
                    UpdatePlayerStatus(stat.playerId, TeamMaker.PlayerStatus.SELECTED);
                }
            }
        }

        // t is copied for each entry so every lambda keeps its own toggle; the handler then reads
        // the toggle's current name, which can change after swaps.
        foreach (KeyValuePair<string, Toggle> kvp in destPlayers)
        {
            Toggle t = kvp.Value;
            destPlayers[kvp.Key].onValueChanged.AddListener((bool val) => { OnTeamPlayerSelected(t, val); });
        }
    }
    /// <summary>
    /// Restyles a pool row for a status. Ids not in sourcePlayers, such as players in a list that
    /// is not open, are ignored. The row is made active first so a row hidden earlier as SELECTED
    /// can come back.
    /// </summary>
    void UpdatePlayerStatus(string source, TeamMaker.PlayerStatus status)
    {
        if (sourcePlayers.ContainsKey(source))
        {
            Toggle go = sourcePlayers[source];
            go.transform.gameObject.SetActive(true);
            int id = int.Parse(source);
            TeamMaker.PlayerStat stat = null;
            if (maker.AllPlayers.ContainsKey(id))
            {
                stat = maker.AllPlayers[id];
            }
            switch (status)
            {
                // FREE rows can be chosen for a swap and use the normal role icons.
                case TeamMaker.PlayerStatus.FREE:
                    go.isOn = false;
                    go.interactable = true;

                    GlobalHelper.FindChildGameObject(go.transform, "PlayerName", true).GetComponent<Text>().color = new Color(1f, 0.6431f, 0f, 1f);
                    GlobalHelper.FindChildGameObject(go.transform, "PlayerRating", true).GetComponent<Text>().color = new Color(1f, 0.6431f, 0f, 1f);

                    if (GlobalHelper.FindChildGameObject(go.transform, "Flag", true) != null && (int)stat.playerData.nation-1 > 0)
                    {
                        GlobalHelper.FindChildGameObject(go.transform, "Flag", true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[((int)stat.playerData.nation) - 1];
                    }
                    if((int)stat.playerData.nation - 1 < 0)
                    {
                        Debug.Log(stat.playerData.GetName());
                            
                    }
                    if (stat != null)
                    {
                        if (stat.playerData.playerType == GameConsts.Enums.PlayerType.BatsMan
                            || stat.playerData.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[0];
                        }
                        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[1];
                        }
                        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[2];
                        }
                    }
                    break;
                // LOCKED rows stay interactable so that tapping one opens the buy window; they get
                // greyed text and the locked role icons at indexes 3 to 5.
                case TeamMaker.PlayerStatus.LOCKED:
                    go.isOn = false;
                    go.interactable = true;
                    if (stat != null)
                    {
                        int price = stat.playerData.amount;
                        GlobalHelper.FindChildGameObject(go.transform, "PlayerName", true).GetComponent<Text>().color = new Color(0.6615686f, 0.6615686f, 0.6615686f, 0.6615686f);
                        GlobalHelper.FindChildGameObject(go.transform, "PlayerRating", true).GetComponent<Text>().color = new Color(0.6615686f, 0.6615686f, 0.6615686f, 0.6615686f);

                        if (stat.playerData.playerType == GameConsts.Enums.PlayerType.BatsMan || stat.playerData.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[3];
                        }
                        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[4];
                        }
                        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[5];
                        }
                    }
                    break;
                // SELECTED rows belong to the squad and are hidden from the pool.
                case TeamMaker.PlayerStatus.SELECTED:
                    go.isOn = false;
                    go.interactable = false;
                    go.gameObject.SetActive(false);
                    if (stat != null)
                    {
                        if (stat.playerData.playerType == GameConsts.Enums.PlayerType.BatsMan 
                            || stat.playerData.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[0];
                        }
                        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[1];
                        }
                        else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
                        {
                            GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[2];
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Swaps two squad players. Their CustomMembers slots are exchanged, then the row names, name
    /// and rating texts and dictionary entries, so each key again points to the row showing that
    /// player. For example, if source sits in slot 2 and dest in slot 7, slot 2 then holds dest and
    /// slot 7 holds source.
    /// </summary>
    void SwapTeamMembers(string source, string dest)
    {
        if (destPlayers.ContainsKey(source) && destPlayers.ContainsKey(dest))
        {
            Text sName = GlobalHelper.FindChildGameObject(destPlayers[source].transform, "Name", true).GetComponent<Text>();
            Text dName = GlobalHelper.FindChildGameObject(destPlayers[dest].transform, "Name", true).GetComponent<Text>();

            Text sRating = GlobalHelper.FindChildGameObject(destPlayers[source].transform, "Rating", true).GetComponent<Text>();
            Text dRating = GlobalHelper.FindChildGameObject(destPlayers[dest].transform, "Rating", true).GetComponent<Text>();

            int sPlayerID = int.Parse(source);
            int dPlayerID = int.Parse(dest);

            int sourceSpotLightCustomTeamIdx = maker.FindIndex(sPlayerID);
            int destSpotLightCustomTeamIdx = maker.FindIndex(dPlayerID);

            SingleTon<DataManager>.Instance.CustomMembers[sourceSpotLightCustomTeamIdx] = dPlayerID;
            SingleTon<DataManager>.Instance.CustomMembers[destSpotLightCustomTeamIdx] = sPlayerID;

            destPlayers[source].isOn = false;
            destPlayers[dest].isOn = false;

            if (sName && dName)
            {
                string tmp = destPlayers[source].name;
                destPlayers[source].name = destPlayers[dest].name;
                destPlayers[dest].name = tmp;
                tmp = sName.text;
                sName.text = dName.text;
                dName.text = tmp;
            }

            if (sRating && dRating)
            {
                string tmp = sRating.text;
                sRating.text = dRating.text;
                dRating.text = tmp;
            }

            Toggle tmpToggle = destPlayers[source];
            destPlayers[source] = destPlayers[dest];
            destPlayers[dest] = tmpToggle;
            UpdateTeamMemberIcon(destPlayers[dest].gameObject, maker.AllPlayers[dPlayerID]);
            UpdateTeamMemberIcon(destPlayers[source].gameObject, maker.AllPlayers[sPlayerID]);

            destPlayer = string.Empty;

            foreach (KeyValuePair<string, Toggle> kvp in destPlayers)
            {
                kvp.Value.isOn = false;
            }
        }
    }

    /// <summary>
    /// Puts the chosen pool player in place of squad player dest. The pool id is written into
    /// dest's CustomMembers slot, the pool row is hidden, and the squad row is renamed and re-keyed
    /// under the new id, with its name and rating refreshed. ShowNextTutorial then moves MYTEAM on
    /// to CONGRATS and has no effect at MAX.
    /// </summary>
    void SwapPlayers(string source, string dest)
    {

        if (sourcePlayers.ContainsKey(source) && destPlayers.ContainsKey(dest))
        {
            Text sName = GlobalHelper.FindChildGameObject(sourcePlayers[source].transform, "PlayerName", true).GetComponent<Text>();
            Text dName = GlobalHelper.FindChildGameObject(destPlayers[dest].transform, "Name", true).GetComponent<Text>();
            Text dRating = GlobalHelper.FindChildGameObject(destPlayers[dest].transform, "Rating", true).GetComponent<Text>();
            int SpotLightCustomTeamIdx = maker.FindIndex(int.Parse(dest));
            SingleTon<DataManager>.Instance.CustomMembers[SpotLightCustomTeamIdx] = int.Parse(source);
            int sPlayerID = int.Parse(source);
            {
                // These use the destPlayer and sourcePlayer fields, which hold the same ids as the
                // arguments when called from Swap.
                destPlayers[destPlayer].isOn = false;
                sourcePlayers[sourcePlayer].isOn = false;
                UpdatePlayerStatus(source, TeamMaker.PlayerStatus.SELECTED);
                UpdateTeamMemberIcon(destPlayers[dest].gameObject, maker.AllPlayers[sPlayerID]);

                if (dName && sName)
                {

                    destPlayers[dest].name = sourcePlayers[source].name;
                    UnityEngine.UI.Toggle tmpToglle = destPlayers[dest];
                    tmpToglle.isOn = false;
                    destPlayers.Remove(dest);
                    if (!destPlayers.ContainsKey(source))
                    {
                        destPlayers.Add(source, tmpToglle);
                    }



                    dName.text = sName.text;

                    // Looks up the newly placed player by the row's new name, so the rating uses
                    // the same rule as RefreshGroup.
                    DataManager.PlayerData dt = maker.AllPlayers[int.Parse(tmpToglle.name)].playerData;
                    switch (dt.playerType)
                    {
                        case GameConsts.Enums.PlayerType.AllRounder:
                            dRating.text = ((int)((dt.battingParam1 + dt.bowlingParam1) * 0.5f)).ToString();
                            break;
                        case GameConsts.Enums.PlayerType.Bowler:
                            dRating.text = ((int)dt.bowlingParam1).ToString();
                            break;
                        default:
                            dRating.text = ((int)dt.battingParam1).ToString();
                            break;
                    }
                    ShowNextTutorial();
                }
            }

        }
        // Both choices are cleared even when the ids were no longer listed, so a failed swap does
        // not leave a half-chosen pair.
        destPlayer = string.Empty;
        sourcePlayer = string.Empty;
    }

    /// <summary>
    /// Builds a pool row for each player in order and registers it in sourcePlayers. The
    /// interactable value set here is then overridden by UpdatePlayerStatus: locked rows end up
    /// tappable for buying, and squad members are hidden as SELECTED.
    /// </summary>
    void AddPlayers(TeamMaker.PlayerStat[] players)
    {
        if (players == null || players.Length == 0 || teamContainer == null)
        {
            return;
        }

        foreach (TeamMaker.PlayerStat stat in players)
        {
            GameObject go = Instantiate(playerTemplate);
            go.name = stat.playerId;
            go.GetComponent<RectTransform>().localScale = Vector3.one;

            if (go)
            {
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle)
                {
                    toggle.group = teamContainer.GetComponent<ToggleGroup>();
                }
                bool flag = maker.IsTeamMember(int.Parse(stat.playerId));


                if (stat.playerStatus == TeamMaker.PlayerStatus.LOCKED || flag)
                {
                    toggle.interactable = false;
                }
                else
                {
                    toggle.interactable = true;
                }

                Text nameText = GlobalHelper.FindChildGameObject(go.transform, "PlayerName", true).GetComponentInChildren<Text>();
                if (nameText)
                {
                    nameText.text = stat.playerData.GetName();
                }

                Text ratingtext = GlobalHelper.FindChildGameObject(go.transform, "PlayerRating", true).GetComponentInChildren<Text>();
                if (stat.playerData.playerType == GameConsts.Enums.PlayerType.BatsMan || stat.playerData.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
                {
                    GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[0];
                }
                else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
                {
                    GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[1];
                }
                else if (stat.playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
                {
                    GlobalHelper.FindChildGameObject(go.transform, "Type", true).GetComponent<Image>().sprite = PlayerTypeImages[2];
                }
                {
                    if (stat.playerData.nation != Enums.Nation.None && _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0 && GlobalHelper.FindChildGameObject(go.transform, "Flag", true) != null)
                    {
                        GlobalHelper.FindChildGameObject(go.transform, "Flag", true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[((int)stat.playerData.nation) - 1];
                    }
                }

                // Same rating rule as RefreshGroup; an all-rounder at 81 and 70 shows 75, because
                // 75.5 is cut to an integer.
                int rate = 0;
                switch (stat.playerData.playerType)
                {
                    case GameConsts.Enums.PlayerType.Bowler:
                        rate = (int)stat.playerData.bowlingParam1;
                        break;
                    case GameConsts.Enums.PlayerType.AllRounder:
                        rate = (int)((stat.playerData.bowlingParam1 + stat.playerData.battingParam1) * 0.5f);
                        break;
                    default:
                        rate = (int)stat.playerData.battingParam1;
                        break;
                }
                if (ratingtext)
                {
                    ratingtext.text = rate.ToString();
                }

                go.transform.SetParent(teamContainer.transform);
                go.transform.localScale = Vector3.one;
                if (!sourcePlayers.ContainsKey(stat.playerId))
                {
                    sourcePlayers.Add(stat.playerId, toggle);
                }
                UpdatePlayerStatus(stat.playerId, (flag ? TeamMaker.PlayerStatus.SELECTED : stat.playerStatus));
            }
        }
        // Adds a selection listener to every entry, so sourcePlayers must be emptied by
        // ClearPlayerList before the next rebuild to avoid a second listener on older rows.
        foreach (KeyValuePair<string, Toggle> kvp in sourcePlayers)
        {
            Toggle t = kvp.Value;
            sourcePlayers[kvp.Key].onValueChanged.AddListener((bool val) => { OnPlayerSelected(t, val); });
        }
    }
    #endregion

    #region Selection Behavior

    /// <summary>
    /// Squad row selection. During MYSQUAD every tick is undone. Otherwise the first squad row
    /// chosen becomes destPlayer and opens the swap popup if a pool player is already chosen.
    /// Choosing a different squad row while one is held swaps the two squad players instead.
    /// </summary>
    void OnTeamPlayerSelected(Toggle t, bool isOn)
    {
        if (tutorialType == TutType.MYSQUAD)
        {
            if (isOn)
            {
                t.isOn = false;
            }
            return;
        }

        if (isOn)
        {
            if (destPlayer.Equals(string.Empty))
            {
                destPlayer = t.name;
                if (!sourcePlayer.Equals(string.Empty))
                {
                    ShowPopup();
                }

                if (tutorialPanel.activeSelf)
                {
                    tutorialPanel.SetActive(false);
                }
            }
            else if (!destPlayer.Equals(t.name))
            {
                SwapTeamMembers(t.name, destPlayer);
            }
        }
    }

    /// <summary>
    /// Opens the swap popup with the squad player's name in txtMyPlayer and the pool player's in
    /// txtTeamPlayer. The portrait index is nation minus 1, clamped to the last entry: with 3
    /// portraits, nation 5 gives 4 and becomes 2. Nation 0 gives -1, and the portrait is left
    /// unchanged.
    /// </summary>
    void ShowPopup()
    {
        Privador.UI.UIPopUpManager.Instance.IsAnyPopupCurrentlyActive = true;
        swapPopUp.SetActive(true);
        CustumTeamWindow.SetActive(false);
        GameObject swapPlayer = GlobalHelper.FindChildGameObject(swapPopUp.transform, "txtMyPlayer", true);
        GameObject rightTeamPlayer = GlobalHelper.FindChildGameObject(swapPopUp.transform, "txtTeamPlayer", true);
        if (tutorialPanel.activeSelf)
        {
            // During the tutorial the popup cannot be cancelled, so the scripted swap must go
            // through.
            GlobalHelper.FindChildGameObject(swapPopUp.transform, "swapCancel", true).SetActive(false);
            CloseButton.SetActive(false);
        }

        if (swapPlayer && rightTeamPlayer)
        {
            int playerId = int.Parse(sourcePlayer);
            swapPlayer.GetComponent<Text>().text = maker.AllPlayers[int.Parse(destPlayer)].playerData.GetName();
            rightTeamPlayer.GetComponent<Text>().text = maker.AllPlayers[playerId].playerData.GetName();
            int portraitIdx = ((int)maker.AllPlayers[playerId].playerData.nation) - 1;
            if (portraitIdx >= playersImages_Edge.Length)
            {
                portraitIdx = playersImages_Edge.Length - 1;
            }
            if (portraitIdx >= 0)
            {
                rightTeamPlayer.GetComponentInParent<Image>().sprite = playersImages_Edge[portraitIdx];
            }
        }
    }

    /// <summary>
    /// Pool row selection. A FREE player becomes sourcePlayer, which advances the tutorial when one
    /// is on screen and opens the swap popup if a squad player is already chosen. A LOCKED player
    /// clears sourcePlayer and opens the buy window, except during the tutorial. Back navigation is
    /// blocked on every call.
    /// </summary>
    void OnPlayerSelected(Toggle t, bool isOn)
    {
        int id = int.Parse(t.name);
        canGoBack = false;
        if (isOn)
        {
            if (maker.AllPlayers[id].playerStatus == TeamMaker.PlayerStatus.FREE)
            {
                sourcePlayer = t.name;
                if (tutorialPanel.activeSelf)
                {
                    ShowNextTutorial();
                }
                if (!destPlayer.Equals(string.Empty))
                {
                    ShowPopup();

                }
            }
            else if (maker.AllPlayers[id].playerStatus == TeamMaker.PlayerStatus.LOCKED)
            {
                sourcePlayer = string.Empty;

                if (tutorialPanel.activeSelf)
                {

                    return;
                }
                PlayerID = t.gameObject;
                PlayerBuyWindow.SetActive(true);

                GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "PlayerName_Txt", true).GetComponent<Text>().text = maker.AllPlayers[id].playerData.GetName();


                // Nation 0 has no flag or portrait; larger values index the arrays at nation minus
                // 1, and the portrait index is clamped to the last entry.
                if ((int)maker.AllPlayers[id].playerData.nation != 0)
                {
                    
                    if (GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Flag", true) != null)
                    {
                        GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Flag", true).GetComponent<Image>().sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[((int)maker.AllPlayers[id].playerData.nation) - 1];
                    }

                    int playerTypeIdx = ((int)maker.AllPlayers[id].playerData.nation) - 1;
                    if(playerTypeIdx >= playersImages_Edge.Length)
                    {
                       playerTypeIdx = playersImages_Edge.Length - 1;
                    }
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Player_Team", true).GetComponent<Image>().sprite = playersImages_Edge[playerTypeIdx];
                }

                if (maker.AllPlayers[id].playerData.playerType == GameConsts.Enums.PlayerType.BatsMan)
                {
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Bat", true).GetComponent<Text>().text = TextUtils.Get(Locale.BATSMAN);
                }
                else if (maker.AllPlayers[id].playerData.playerType == GameConsts.Enums.PlayerType.Bowler)
                {
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Bat", true).GetComponent<Text>().text = TextUtils.Get(Locale.BOWLER);
                }
                else if (maker.AllPlayers[id].playerData.playerType == GameConsts.Enums.PlayerType.AllRounder)
                {
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Bat", true).GetComponent<Text>().text = TextUtils.Get(Locale.PLAYER_ALL_ROUNDER);
                }
                else if (maker.AllPlayers[id].playerData.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
                {
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Bat", true).GetComponent<Text>().text = TextUtils.Get(Locale.PLAYER_WICKET_KEEPER);
                }

                // BUY players show the coin price. VIDEO players show the video option, unless ads
                // are enabled but no video is ready; then they fall back to the price panel.
                // videoad records the choice for the BuyPlayer branch of OnClick.
                if (maker.AllPlayers[id].playerData.condition == DataManager.PlayerCondition.BUY)
                {
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "BuyTxt", true).GetComponent<Text>().text = TextUtils.Get(Locale.BUY);
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Price_Panel", true).gameObject.SetActive(true);
                    GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "VideoAd_Panel", true).gameObject.SetActive(false);
                    videoad = false;
                }
                else if (maker.AllPlayers[id].playerData.condition == DataManager.PlayerCondition.VIDEO)
                {
                    if ((GameManager.Instance.DisplayAds && !PluginManager.AdManager.Instance.IsVideoAdAvailable()))
                    {
                        GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "BuyTxt", true).GetComponent<Text>().text = "Buy";
                        GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Price_Panel", true).gameObject.SetActive(true);
                        GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "VideoAd_Panel", true).gameObject.SetActive(false);
                        videoad = false;
                    }
                    else
                    {
                        GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "BuyTxt", true).GetComponent<Text>().text = "VideoAd";
                        GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Price_Panel", true).gameObject.SetActive(false);
                        GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "VideoAd_Panel", true).gameObject.SetActive(true);
                        videoad = true;
                    }
                }

                // Overall rating is the mean of batting and bowling, rounded by Mathf.RoundToInt,
                // which rounds halves to the even integer; 70 and 75 give 72.5, shown as 72.
                GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Rating_Txt", true).GetComponent<Text>().text = Mathf.RoundToInt((maker.AllPlayers[id].playerData.battingParam1 + maker.AllPlayers[id].playerData.bowlingParam1) / 2).ToString();


                GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "BatRating", true).GetComponent<Text>().text = maker.AllPlayers[id].playerData.battingParam1.ToString();
                GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "BowlingRating", true).GetComponent<Text>().text = maker.AllPlayers[id].playerData.bowlingParam1.ToString();

                GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "BattingType", true).GetComponent<Text>().text = TextUtils.Get(maker.AllPlayers[id].playerData.battingStyle.ToString());
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>> Player : " + maker.AllPlayers[id].playerData.name + " Bowling style set to : " + maker.AllPlayers[id].playerData.bowlingStyle);
                GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "BowlingType", true).GetComponent<Text>().text = TextUtils.Get(maker.AllPlayers[id].playerData.bowlingStyle.ToString());



                GlobalHelper.FindChildGameObject(PlayerBuyWindow.transform, "Price_Txt", true).GetComponent<Text>().text = "BUY " + maker.AllPlayers[id].playerData.amount.ToString();

                if (CoinsDisplay.Instance)
                {
                    CoinsDisplay.Instance.EnableCoinDisplay(true);
                }
            }
        }
    }
    #endregion
}
