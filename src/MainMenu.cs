/*
 * Drives the game's main menu screen on Unity UI. On wake it finds its popups and widgets by child
 * name, registers the menu buttons with the circular scroll list, and reads remotely supplied
 * lists of object names to hide or show. Each time the screen is enabled it refreshes the coin
 * display, the claimable-reward badge and the video-ad button, may show a one-time store info
 * popup, and counts visits to space out interstitial ads. Button presses reach OnClick, which
 * switches on the button's GameObject name to set a mode on the GameManager singleton, navigate to
 * another screen or load a scene. Several popups open and close through the shared `show` flag,
 * and OnEscape checks open popups in a fixed order before falling back to the exit prompt.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Privador.Plugins;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Privador.Android;
using SmartFoxClientAPI.Data;
using Privador.Multiplayer;
using Privador.UI.Util;
using Privador.GameConsts.Enums;
using Privador;
/// <summary>
/// Each override here still calls its UIScreen base method. OnClick calls it only after its
/// info-popup guards let the click through.
/// </summary>
public class MainMenu : Privador.UI.UIScreen {
	public GameObject signInPopUp;
	private Animator _myTeamInfo;
	public GameObject CustomTeam;
	/// <summary>
	/// Awake appends these buttons, in array order, to the item prefabs of the CircularScroll on
	/// Menu_Scroll_panel.
	/// </summary>
	public Button[] Menu;
	private Animator _storeInfo;
	private Animator _settingsInfo;
	private bool _isStoreInfoDisplayed;
	private CircularScroll _circularScrollList;
	public Sprite grayGPGS;
	public Sprite highLightGPGS;

	public Sprite GPGSSignInBG;
	public Sprite GPGSSignOutBG;

	public Sprite GPGSLeaderOn;
	public Sprite GPGSLeaderOff;
	public Sprite GPGSAchiveOn;
	public Sprite GPGSAchiveOff;

	public GameObject CircularScrollObj;
	private Button _gpgsButton;
	public GameObject BGPanel;
	public GameObject ExitPoup;
	public GameObject rechargePoup;
	public GameObject continueNewPopup;
	public GameObject messagePopUp;

	public Button[] ExitPopUpButtons;

	public GameObject StoreObject;
	private Button _storyContinue;

	private BikesMenu _bikesMenu;

	/// <summary>
	/// watchVideoBtn is found in Awake. unClaimObj is looked up the first time
	/// CheckForClaimableRewards runs while a RewardSystem exists, then cached.
	/// </summary>
	private GameObject watchVideoBtn, unClaimObj;

	private Text inboxTxt;
	private GameObject mailPanel;
	private GameObject storeMenuScorePopup;
	private GameObject prizPoup;

	/// <summary>
	/// Indexed by the integer value of MMMode, so the array order must match the enum.
	/// ActivateModePanel shows only the panel whose index equals the mode.
	/// </summary>
	public GameObject[] modesPanels;

	private GameObject _gpgsPopupPanel;
	private Image _gpgsIMG;
	private Image _gpgsLeadeBoard;
	private Image _gpgsAchivements;

	private Text ExitPopupTxt, ExitPopupYesBtnTxt, ExitPopupNoBtnTxt;
	private Text messagePopUpTxt;

	private GameObject liveTasksByn;

	/// <summary>
	/// Shared by ShowContinueScreen, ShowRechargePopUP, ShowPrizPopup and ShowExitPopup. Each call
	/// sets its popup and BGPanel active to the current value and then flips it, so two calls open
	/// and then close. Because the four share one flag, whether a call opens or closes depends on
	/// the last call to any of them.
	/// </summary>
	public bool show = true;
	/// <summary>
	/// When true, the Yes and No buttons act on a game-mode purchase prompt instead of the exit
	/// prompt. It is cleared in Awake and by whichever of Yes or No handles it.
	/// </summary>
	private bool gamemodePopUpwin = false;
	private StoreItemID _currentSelectedItem;

	private GameObject playerModel;

	private bool IsIosMode = true;
	/// <summary>
	/// Object names read from BundleVersionInfo in Awake. A list stays null when nothing is
	/// supplied, and then the matching Set method does nothing.
	/// </summary>
	private List<string> buttonsToDisableItems;
	private List<string> buttonsToEnableItems;
	/// <summary>
	/// Each of these three flags makes the next OnEscape clear it and return without doing anything
	/// else.
	/// </summary>
	public bool isVersionUpdatePopupActive = false;
	private bool isTestModeNewMatchPopupActive = false;
	private bool isLiveEventsInternetPopupActive = false;
	private GameObject liveEventInternetPopup;
	/// <summary>
	/// Set from outside to swallow exactly one OnEscape call. OnEscape resets it.
	/// </summary>
	public bool dontCallOnEscape = false;
	/// <summary>
	/// Counts enables between interstitials. Starting from 0, enables one to three only increment
	/// it. The fourth sees 3, resets it to 0 and shows an interstitial, so every fourth enable of
	/// this instance shows one.
	/// </summary>
	private int numvisit=0;
	private Button[] MenuButtons;
	/// <summary>
	/// Open state of the Gpgs_Selection animator, flipped by each press of the GPGS button.
	/// </summary>
	private bool _showPopup;

	public override void Awake()
	{
		Debug.Log("Inside MainMenu OnAwake >>>>>>>>>>>>>>>>>>>>>>>>>>>>>> OnAwake");
		// Store data is loaded only when the DataManager singleton exists, and before base.Awake
		// runs.
		if (SingleTon<DataManager>.Instance)
		{
			SingleTon<DataManager>.Instance.LoadStoreData();
		}
		gamemodePopUpwin = false;
		base.Awake();

		// Store is searched under the parent transform, so it is a sibling of this menu, not a
		// child. If no match is found, the inspector value is kept.
		if (GlobalHelper.FindChildGameObject(transform.parent, "Store", true) != null)
		{
			StoreObject = GlobalHelper.FindChildGameObject(transform.parent, "Store", true).gameObject;
		}
	
		if ((GlobalHelper.FindChildGameObject(ExitPoup.transform, "Message_Txt", true)) != null)
		{
			ExitPopupTxt = GlobalHelper.FindChildGameObject(ExitPoup.transform, "Message_Txt", true).GetComponent<Text>();//get popup message
		}
		// These public fields are replaced by name lookup, whatever the inspector assigned.
		// messagePopUp is dereferenced on the next statement, so a child named MessagePopUp is
		// expected.
		rechargePoup = GlobalHelper.FindChildGameObject(transform, "RechargePopUP", true);
		continueNewPopup = GlobalHelper.FindChildGameObject(transform, "ContinueOrNew", true);
		messagePopUp = GlobalHelper.FindChildGameObject(transform, "MessagePopUp", true);

		if ((GlobalHelper.FindChildGameObject(messagePopUp.transform, "Message_Txt", true)) != null)
			{
				messagePopUpTxt = GlobalHelper.FindChildGameObject(messagePopUp.transform, "Message_Txt", true).GetComponent<Text>();
			}
		_gpgsPopupPanel = GlobalHelper.FindChildGameObject(transform, "Gpgs_Selection", true);
		// GetComponent is called straight on these lookup results, so the named children are
		// expected to exist.
		_gpgsLeadeBoard = GlobalHelper.FindChildGameObject(transform, "LeaderBaordBtn", true).GetComponent<Image>();
		_gpgsAchivements = GlobalHelper.FindChildGameObject(transform, "AcheivementsBtn", true).GetComponent<Image>();

		_bikesMenu = GetComponentInChildren<BikesMenu>();		
		CircularScrollObj = GlobalHelper.FindChildGameObject(transform, "Menu_Scroll_panel", true).gameObject;

		// The scroll list shows these buttons in the same order as the Menu array.
		foreach (var btn in Menu)
		{
			CircularScrollObj.GetComponent<CircularScroll>().itemPrefabs.Add(btn.gameObject);
		}
		
		// GameManager is put into the Menu state whenever this screen wakes.
		SingleTon<GameManager>.Instance.SetGameState(GameManager.GameState.Menu);
		_circularScrollList = GetComponentInChildren<CircularScroll>();
		_gpgsButton         = GlobalHelper.FindChildGameObject(this.transform, "GPGS", true).GetComponent<Button>();

		_gpgsIMG = GlobalHelper.FindChildGameObject(this.transform, "GPGSBtn", true).GetComponent<Image>();
		watchVideoBtn = GlobalHelper.FindChildGameObject(this.transform, "WatchVideoBtn", true);

        // watchVideoBtn is dereferenced here. The label shows
        // ProjectSettings.WatchVideoRewardCoins, the same amount EarnCoins later grants.
        GameObject rewardText = GlobalHelper.FindChildGameObject(watchVideoBtn.transform, "RewardCoinsAmt", true);

        if (rewardText != null) {
            rewardText.GetComponent<Text>().text = SingleTon<GameManager>.Instance.ProjectSettings.WatchVideoRewardCoins.ToString ();
        }

		GameObject unClaimText = GlobalHelper.FindChildGameObject(this.transform, "recvCount", true);
		if (unClaimText != null)
		{
			inboxTxt = unClaimText.GetComponent<Text>();
		}

		liveTasksByn = GlobalHelper.FindChildGameObject(this.transform, "spBtnLiveEvents", true);


		// Reopens the mode panel stored on GameManager, so returning to the menu shows the panel
		// that was last active.
		ActivateModePanel(SingleTon<GameManager>.Instance.MainMenuMode);
		// A stored 0 means not in a contest, and any other value means in a contest. A missing key
		// reads as 0 through PlayerPrefs.GetInt.
		if (PlayerPrefs.GetInt(SingleTon<Privador.GameManager>.Instance.prefContest) == 0)
		{
			SingleTon<GameManager>.Instance.isInContest = false;
		}
		else
		{
			SingleTon<GameManager>.Instance.isInContest = true;
		}


		liveEventInternetPopup = GlobalHelper.FindChildGameObject(this.transform, "LiveEventInternetPopUp", true);

		playerModel = GlobalHelper.FindChildGameObject(this.transform, "PlayerModel", true);
		EnablePlayerModel(false);

		// Per-match item unlocks are reset every time the menu wakes.
		SingleTon<Privador.StoreManager>.Instance.ResetAllItemsUnlockedPerMatch();
		// Parsing only fills the two name lists. OnEnable applies them each time the screen is
		// shown.
		ParseButtonsToDisableString();
		ParseButtonsToEnableString();
		
		// The application version string itself is sent as the event name.
		PrivadorAnalytics.GetInstance().LogEvent(Application.version);
	

		if (PrivadorAnalytics.GetInstance())
		{
			PrivadorAnalytics.GetInstance().LogEvent("PRIVADOR CONTEST : MainMenu Contest Logo");
		}
		Debug.Log("Inside MainMenu >>>>>>>>>>>>>>>>>>>>>>>>>>>>>> start end");
	}



	/// <summary>
	/// Converts the BundleVersionInfo value into a list of non-empty names, skipping null entries
	/// and entries whose ToString is empty. For example, "A", null, "" and "B" yield ["A", "B"].
	/// The value must be a List&lt;object&gt; for the cast to succeed. A null value returns early
	/// and leaves the existing list untouched.
	/// </summary>
	private void ParseButtonsToDisableString()
	{
		object buttonsToDisableObject = BundleVersionInfo.Instance.GetButtonsToDisableItems();

		if (buttonsToDisableObject == null)
		{
			return;
		}

		List<object> stringsList = (List<object>)buttonsToDisableObject;

		if (stringsList != null)
		{
			buttonsToDisableItems = new List<string>();
			for (int i = 0; i < stringsList.Count; i++)
			{
				if (stringsList[i] != null)
				{
					string buttonText = stringsList[i].ToString();
					if (!string.IsNullOrEmpty(buttonText))
					{
						buttonsToDisableItems.Add(buttonText);
					}
				}
			}
		}
	}


	/// <summary>
	/// Deactivates each named descendant that is found and ignores names with no match. OnEnable
	/// calls this before SetButtonsToEnable, so a name present in both lists ends up active.
	/// </summary>
	private void SetButtonsToDisable()
	{
		if (buttonsToDisableItems == null)
		{
			return;
		}

		for (int i = 0; i < buttonsToDisableItems.Count; i++)
		{
			GameObject go = GlobalHelper.FindChildGameObject(transform, buttonsToDisableItems[i], true);

			if (go != null)
			{
				go.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Same parsing as ParseButtonsToDisableString, but it fills buttonsToEnableItems.
	/// </summary>
	private void ParseButtonsToEnableString()
	{
		object buttonsToEnableObject = BundleVersionInfo.Instance.GetButtonsToEnableItems();

		if (buttonsToEnableObject == null)
		{
			return;
		}

		List<object> stringsList = (List<object>)buttonsToEnableObject;

		if (stringsList != null)
		{
			buttonsToEnableItems = new List<string>();
			for (int i = 0; i < stringsList.Count; i++)
			{
				if (stringsList[i] != null)
				{
					string buttonText = stringsList[i].ToString();
					if (!string.IsNullOrEmpty(buttonText))
					{
						buttonsToEnableItems.Add(buttonText);
					}
				}
			}
		}
	}


	/// <summary>
	/// Activates each named descendant that is found. Because it runs after SetButtonsToDisable, it
	/// wins for any name listed in both.
	/// </summary>
	private void SetButtonsToEnable()
	{
		if (buttonsToEnableItems == null)
		{
			return;
		}

		for (int i = 0; i < buttonsToEnableItems.Count; i++)
		{
			GameObject go = GlobalHelper.FindChildGameObject(transform, buttonsToEnableItems[i], true);

			if (go != null)
			{
				go.SetActive(true);
			}
		}
	}



    private void ActivatePlayerModel()
    {
       EnablePlayerModel(true);
    }

    private void EnablePlayerModel(bool isEnable)
    {
    }

    /// <summary>
    /// With four panels and a mode whose value is 2, only modesPanels[2] is activated. A value
    /// outside the array range leaves every panel inactive. The mode is written back to
    /// GameManager.MainMenuMode, which Awake reads to restore the panel later.
    /// </summary>
    private void ActivateModePanel(MMMode mode)
    {
        int modeInt = (int)mode;
		for (int i = 0; i < modesPanels.Length; i++)
		{
			modesPanels[i].SetActive(modeInt == i ? true : false);
		}
		SingleTon<GameManager>.Instance.MainMenuMode = mode;
	}	

    public override void OnValueChange(Toggle t, bool val)
	{
		base.OnValueChange(t, val);
	}

	/// <summary>
	/// Runs on every activation of this GameObject, before Start on the first one.
	/// </summary>
	private void OnEnable()
	{
		if (CoinsDisplay.Instance)
		{
			CoinsDisplay.Instance.EnableCoinDisplay(true);
		}

		// Re-shows the two exit popup buttons, which the Yes handler hides while it redirects to
		// the coins store.
		ExitPopUpButtons[0].transform.gameObject.SetActive(true); 
		ExitPopUpButtons[1].transform.gameObject.SetActive(true);
		// OnDisable removes this subscription, so OnEscape is attached only while the screen is
		// enabled.
		onEscape += OnEscape;
		CheckForClaimableRewards();
		// Invoke delays CheckForStore by 0.2 seconds instead of running it during this enable.
		Invoke("CheckForStore", 0.2f);
		
		bool showInfoPopup = false;

		// The store info popup is allowed when no DailyRewardManager exists or when it is
		// initialized. It then appears only once, because the StoreInfoPopup preference is set to
		// 1 afterwards.
		if (SingleTon<DailyRewardManager>.Instance == null)
		{
			showInfoPopup = true;
		}
		else if (SingleTon<DailyRewardManager>.Instance.IsInitialized)
		{
			showInfoPopup = true;
		}

		if (showInfoPopup && PlayerPrefs.GetInt("StoreInfoPopup", 0) == 0)
		{
			GameObject storeInfoPopup;
			storeInfoPopup = GlobalHelper.FindChildGameObject(this.transform, "StoreInfoPopup", true);
			storeInfoPopup.SetActive(true);
			PlayerPrefs.SetInt("StoreInfoPopup", 1);
		}

		SetButtonsToDisable();
		SetButtonsToEnable();

		if (MatchMaker.Instance != null)
		{
			MatchMaker.Instance.PingServer();
		}


		if(numvisit>=3)
		{ numvisit=0;
			Privador.Plugins.PluginManager.AdManager.Instance.ShowInterstitial ();
		}else{
			numvisit++;
		}
		// A banner is requested on every enable, whether or not an interstitial was shown.
		Privador.Plugins.PluginManager.AdManager.Instance.ShowBanner ();
		CheckForRewardVideo();

	}

	/// <summary>
	/// Consumes the one-shot isRequiredToShowStoreScreen flag. The flag is cleared before
	/// navigating, so each request opens the store once. The method is called from the delayed
	/// Invoke in OnEnable and directly by the Coins button.
	/// </summary>
	public void CheckForStore()
	{
		
		if (SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen)
		{
			SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen = false;

			Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.StoreSrilanka, true);
		}
	}

	/// <summary>
	/// When a video ad is ready, the watch-video button becomes interactable with white WATCH_VIDEO
	/// text. Otherwise it is disabled with grey VIDEO_UNAVAILABLE text. EarnCoins calls this again
	/// after each video, so the button tracks whether the next ad is available.
	/// </summary>
	private void CheckForRewardVideo()
	{
		if (Privador.Plugins.PluginManager.AdManager.Instance.IsVideoAdAvailable ()) {
			Debug.Log ("PluginManager.AdManager.Instance.IsVideoAdAvailable ()      " +Privador.Plugins.PluginManager.AdManager.Instance.IsVideoAdAvailable ());
			if (watchVideoBtn != null) {
				Privador.UI.UIUtil.SetInteractability (watchVideoBtn.GetComponent<Button> (), true);
				// A child named Text is expected under the button, because GetComponent is called
				// on the lookup result directly.
				Text text = GlobalHelper.FindChildGameObject (watchVideoBtn.transform, "Text", true).GetComponent<Text> ();
				if (text != null) {
					Privador.UI.Util.TextUtils.Set (text, Locale.WATCH_VIDEO);
					text.color = Color.white;
				}
			}

		} else {
			Debug.Log ("PluginManager.AdManager.Instance.IsVideoAdAvailable ()     falseeeeeeeeeeeeeeeee ");
			if (watchVideoBtn != null) {
				Privador.UI.UIUtil.SetInteractability (watchVideoBtn.GetComponent<Button> (), false); 
				Text text = GlobalHelper.FindChildGameObject(watchVideoBtn.transform, "Text", true).GetComponent<Text>();
				if (text != null)
				{
					Privador.UI.Util.TextUtils.Set(text, Locale.VIDEO_UNAVAILABLE);
					text.color = Color.grey;
				}
			}

		}
	}

	/// <summary>
	/// With 3 unclaimed rewards, UnClaimCount shows "3" and UnClaimBg is activated. With 0, only
	/// UnClaimBg is hidden. Contents are refreshed first only while GameManager.comingToMainmenu is
	/// set. Start clears that flag, but OnEnable runs before Start, so the first enable after
	/// arriving at the menu still sees it.
	/// </summary>
	public void CheckForClaimableRewards()
	{
		
		if (SingleTon<RewardSystem>.Instance)
		{
			if (SingleTon<GameManager>.Instance.comingToMainmenu)
			{
				SingleTon<RewardSystem>.Instance.RefreshContents();
			}
			if (unClaimObj == null)
			{
				unClaimObj = GlobalHelper.FindChildGameObject(this.transform, "UnClaimCount", true);
			}
			int unClaimCount = SingleTon<RewardSystem>.Instance.GetUnClaimCount;
			if(unClaimCount>0)
			{
				unClaimObj.GetComponent<Text>().text = unClaimCount.ToString();
				unClaimObj.SetActive (true);
				GlobalHelper.FindChildGameObject (this.transform, "UnClaimBg", true).SetActive(true);
			}
			else
			{
				GlobalHelper.FindChildGameObject (this.transform, "UnClaimBg", true).SetActive(false);
			}
		}
		
	}
	/// <summary>
	/// BGPanel is activated only for an empty message. Any non-empty message leaves the background
	/// hidden.
	/// </summary>
	private void ShowMessagePopUp(string message)
	{
		messagePopUpTxt.text = message;
		messagePopUp.SetActive(true);
		BGPanel.SetActive(message.Equals(string.Empty));
	}

	/// <summary>
	/// The header shows the title for Story, Series or TestMatch and is blanked for any other
	/// GameMode. The popup is then toggled through the shared show flag. Mode buttons call this to
	/// open the popup, and newBack, OnEscape and TestMatchNewGameYes call it to close.
	/// </summary>
	private void ShowContinueScreen()
	{
		Transform tf = continueNewPopup.transform;
		GameObject header = GlobalHelper.FindChildGameObject(tf, "Header", true);
		if (header != null)
		{
			Text text = header.GetComponent<Text>();
			if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story)
			{
				Privador.UI.Util.TextUtils.Set(text, Locale.CAREER);
			}
			else if(SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
			{
				Privador.UI.Util.TextUtils.Set(text, Locale.SERIES);
			}
            else if(SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
            {
                Privador.UI.Util.TextUtils.Set(text, Locale.TEST_MATCH);
            }
			else
			{
				text.text = string.Empty;
			}
		}
		
		continueNewPopup.SetActive(show);
		BGPanel.SetActive(show);
		show = !show;
     }

    /// <summary>
    /// Toggles through the shared show flag. OnEscape also uses it to close a recharge popup that
    /// is open.
    /// </summary>
    private void ShowRechargePopUP()
    {
        rechargePoup.SetActive(show);
        BGPanel.SetActive(show);
        show = !show;
    }

    private void ShowPrizPopup()
    {
        prizPoup.SetActive(show);
        BGPanel.SetActive(show);
        show = !show;
    }

    /// <summary>
    /// The title is set before toggling, so the text is the same whether the popup opens or closes.
    /// </summary>
    private void ShowExitPopup()
	{
		Privador.UI.Util.TextUtils.Set(ExitPopupTxt, Locale.CONFIRM_EXIT_TITLE);

        ExitPoup.SetActive(show);
		BGPanel.SetActive(show);
		
		show = !show;
    }

    /// <summary>
    /// Runs once, after the first OnEnable. Clearing comingToMainmenu here means later enables skip
    /// the RewardSystem refresh. The best score comes from PlayerPrefs, and a missing key shows 0.
    /// </summary>
    public void Start()
	{
		_isStoreInfoDisplayed = SaveManager.GetBool("IsStoreInfoDisplayed", 0);
		StoryModeManager storyMode = SingleTon<StoryModeManager>.Instance;
		GameObject BestScoreObj = GlobalHelper.FindChildGameObject(this.transform, "BestScoreTxt", true);
		if (BestScoreObj != null)
		{
			Text _bestScore = GlobalHelper.FindChildGameObject(this.transform, "BestScoreTxt", true).GetComponent<Text>();
			_bestScore.text = string.Empty + PlayerPrefs.GetInt(Launcher.bestPrefKey);
		}
		
		if (SingleTon<GameManager>.Instance.comingToMainmenu)
		{
			SingleTon<GameManager>.Instance.IsBeachMode = false;
			SingleTon<GameManager>.Instance.comingToMainmenu = false;
		}
		// DailyRewardManager setup is deferred by 0.1 seconds through Invoke.
		Invoke("CheckDailyRewards", 0.1f);
		IsIosMode = false;
		SingleTon<GameManager>.Instance.isFirstTimeMenuLoaded = true;

		
		if (MatchMaker.Instance != null)
		{
			MatchMaker.Instance.ResetPreviousInvitations();
		}
	}

	/// <summary>
	/// Expects the DailyRewardManager singleton to exist. Init is called only when it is not yet
	/// initialized.
	/// </summary>
	private void CheckDailyRewards()
	{
		if (!SingleTon<DailyRewardManager>.Instance.IsInitialized)
		{
			SingleTon<DailyRewardManager>.Instance.Init();
		}
	}

	/// <summary>
	/// Confirm callback for restarting the career. It sets the story index to 0 and opens the
	/// career team map, so later StoryPlay or NewGame presses take the fresh-start path.
	/// </summary>
	private void StoryNewGameYes()
	{
		SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = 0;
		GlobalHelper.FindChildGameObject(this.transform, "MapCareerModeTeam_SriLanka", true).SetActive(true);
	}

	/// <summary>
	/// Resets series progress to the first entry and starts the series at once.
	/// </summary>
	private void SeriesNewGameYes()
	{
		SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex = 0;
		SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
	}

	/// <summary>
	/// Removes every OK listener before hiding the popup. spBtnLiveEvents adds a new listener each
	/// time it opens the popup, so without this the handlers would accumulate across openings.
	/// </summary>
	private void LiveEventsInternetPopUp_OkBtn()
	{
		isLiveEventsInternetPopupActive = false;
		Button okBtn = GlobalHelper.FindChildGameObject(liveEventInternetPopup.transform, "OkBtn", true).GetComponent<Button>();
		okBtn.onClick.RemoveAllListeners();
		liveEventInternetPopup.SetActive(false);
	}

	/// <summary>
	/// Decline callbacks for the restart prompts. Declining leaves progress unchanged.
	/// </summary>
	private void StoryNewGameNo()
	{ }

	private void SeriesNewGameNo()
    { }

	/// <summary>
	/// Toggles the continue popup closed through the shared flag, marks the test match as not
	/// continued, and clears both saved test-match preference keys. With both keys empty, the next
	/// spBtnTestMatch press goes straight to the exhibition screen.
	/// </summary>
	private void TestMatchNewGameYes ()
	{
		ShowContinueScreen ();
		SingleTon<GameManager>.Instance.IsTestMatchContinue = false;
		UnityEngine.PlayerPrefs.SetString("Te5tD@t@", string.Empty);
		UnityEngine.PlayerPrefs.SetString("Se$$ion", string.Empty);
		Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Exibition, true);
	}

	/// <summary>
	/// Clears the flag so that OnEscape stops swallowing back presses for this prompt.
	/// </summary>
	private void TestMatchNewGameNo ()
	{
		isTestModeNewMatchPopupActive = false;
	}

	/// <summary>
	/// Every frame, the inbox badge shows MatchMaker's received count when it is above 0, and the
	/// badge's parent is hidden at 0. The GPGS sprite is also refreshed.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (inboxTxt != null && MatchMaker.Instance != null)
		{
			if (MatchMaker.Instance.ReceivedDetails.Count > 0)
			{
				inboxTxt.transform.parent.gameObject.SetActive(true);
				inboxTxt.text = MatchMaker.Instance.ReceivedDetails.Count.ToString();
			}
			else
			{
				inboxTxt.transform.parent.gameObject.SetActive(false);
			}
		}
		ModifyGPGSSprite();
	}
	public override void OnClick(Button button)
	{
		// While MyTeamInfoPopup is active, every click is ignored except a button whose name
		// contains spBtnTournament_Dummy. That button hides the popup and is renamed
		// spBtnTournament, so the switch handles it as the tournament button and later clicks skip
		// this path. StoreInfoPopup works the same way, with Storebutton_Dummy becoming
		// Storebutton. Both popups are read directly, so they are expected to exist.
		if (GlobalHelper.FindChildGameObject(this.transform, "MyTeamInfoPopup", true).activeInHierarchy)
		{
			if (button.name.Contains("spBtnTournament_Dummy"))
			{
				GlobalHelper.FindChildGameObject(this.transform, "MyTeamInfoPopup", true).SetActive(false);
				button.name = "spBtnTournament";
			}
			else
				return;
		}
		else if (GlobalHelper.FindChildGameObject(this.transform, "StoreInfoPopup", true).activeInHierarchy)
		{
			if (button.name.Contains("Storebutton_Dummy"))
			{

				GlobalHelper.FindChildGameObject(this.transform, "StoreInfoPopup", true).SetActive(false);
				button.name = "Storebutton";
			}
			else
				return;
		}

		base.OnClick(button);

		// When ScrollCheck reports presses disabled, the click ends here and the EnablePlayerModel
		// call at the end is skipped.
		if (!GetComponent<ScrollCheck>().ButonPressDisabled)
		{
			// Dispatch is by GameObject name, so renaming a button in the scene removes its
			// behaviour. Names not listed here have no effect.
			switch (button.name)
			{
				case "LoadAdsScene":
					SceneManager.LoadScene("Ads");
					break;

				case "spBtnChallengeModePlayers":
					// Recurring gate: the mode opens when the OfflineMode item is owned or the
					// network is reachable. The purchase is checked first, so IsNetReachable is
					// not called once the item is owned.
					if ( SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.ChallengeModePlayers, true);
					}
					break;
				case "Map_StartStoryMode":
					if ( SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode)|| OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
					}
					// The player model is deactivated whether or not story mode started.
					playerModel.SetActive(false);
                    break;
                case "spBtnStory":
					if ( SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						
						SingleTon<GameManager>.Instance.GameMode = GameMode.Story;
						// Index 0 means no career progress, so the team map opens directly.
						// Otherwise the continue-or-new popup lets the player choose.
						if (SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex == 0)
						{
							GlobalHelper.FindChildGameObject(this.transform, "MapCareerModeTeam_SriLanka", true).SetActive(true);
						}
						else
						{
							ShowContinueScreen();
						}
					}
					break;
				case "spBtnKeeping":
					if ( SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						ActivateModePanel(MMMode.Keeping);
					}
					break;
				case "spBtnBikeMode":
					ActivateModePanel(MMMode.BikeMode);
					break;


				case "spBtnMultiplayer":
					if (OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<GameManager>.Instance.GameMode = GameMode.MultiPlayer;
						Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Multiplayer, true);
					}
					break;
				case "spBtnLiveEvents":
						// If daily tasks are not loaded, the internet popup is shown, a fresh OK
						// listener is added, and a fetch of live challenges starts. The challenge
						// screen opens only on a press made while tasks are loaded.
						if (SingleTon<DailyTaskManager>.Instance.IsLoaded)
						{
							Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.DailyChallengeScreen, true);
						}
						else
						{
							if (liveEventInternetPopup != null)
							{
								isLiveEventsInternetPopupActive = true;
								liveEventInternetPopup.SetActive(true);
								Button okBtn = GlobalHelper.FindChildGameObject(liveEventInternetPopup.transform, "OkBtn", true).GetComponent<Button>();
								okBtn.onClick.AddListener(() =>
								{
									LiveEventsInternetPopUp_OkBtn();
								});
							}
							SingleTon<DailyTaskManager>.Instance.GetLiveChallenges();
							
						}
					break;
				
				case "spBtnCricket":
					ActivateModePanel(MMMode.Cricket);
                    EnablePlayerModel(false);
					break;
				case "spBtnChampionMode":
					if (SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						PlayContest();
					}
					break;
				case "spBtnTestMatch":
					if (SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						// A test match counts as in progress when either saved preference is
						// non-empty. The exhibition screen opens for a new match only when both
						// are empty.
						string totalBallsRemaining = UnityEngine.PlayerPrefs.GetString("Te5tD@t@", string.Empty);
						string scoreCard = UnityEngine.PlayerPrefs.GetString("Se$$ion", string.Empty);
						SingleTon<GameManager>.Instance.GameMode = GameMode.TestMatch;
						if (totalBallsRemaining.Equals(string.Empty) && scoreCard.Equals(string.Empty))
						{
							Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Exibition, true);
						}
						else
						{
							ShowContinueScreen();
						}
					}
					break;

				case "Challenges":
					SingleTon<GameManager>.Instance.GameMode = GameMode.Challenge;
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Challenges, true);
					break;

				case "StoryPlay":
					
					if (SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex == 0)
					{
						StoryNewGameYes();
					}
					else
					{
						Privador.UI.UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), StoryNewGameYes, StoryNewGameNo);
					}
					break;

				case "StoryContinue":
					SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
					break;
				case "CheatProgressMinus":
					// Pre-decrements the index and then clamps it. From 0 it goes to -1 and is set
					// back to 0. From 5 it becomes 4.
					SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = --SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex < 0 ? 0 : SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex;
					break;
				case "CheatProgressPlus":
					// Pre-increments and clamps at storyModeChallenges.Count. With 10 challenges,
					// index 9 becomes 10, and further presses keep it at 10, so the upper bound is
					// the count itself.
					SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = ++SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex < SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count ? SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex : SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count;
					break;

				case "BikePlay":
					SingleTon<GameManager>.Instance.GameMode = GameMode.DragRace;
					SingleTon<GameManager>.Instance.LoadLevel(Scenes.DragRace);
					break;

				case "DownloadDragRaceBundle":
					// Falls back to a fresh child lookup when the Awake reference is null, and
					// skips the action if there is still none.
					if (_bikesMenu == null)
					{
						_bikesMenu = GetComponentInChildren<BikesMenu>();
					}
					if (_bikesMenu)
					{
						_bikesMenu.StartDownloadingBundle();
					}
					break;

				case "BikeBuy":
					if (_bikesMenu == null)
					{
						_bikesMenu = GetComponentInChildren<BikesMenu>();
					}
					if (_bikesMenu)
					{
						_bikesMenu.BuyBike();
					}
					break;
				case "KeepingPlay":
					SingleTon<GameManager>.Instance.GameMode = GameMode.WicketKeeping;
					SingleTon<GameManager>.Instance.LoadLevel(Scenes.KeeperMode);
					break;
				case "spBtnExhibition":
					SingleTon<GameManager>.Instance.GameMode = GameMode.Exibition;
					SingleTon<GameManager>.Instance.IsBeachMode = false;
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Exibition, true);
					break;
				case "Exibition":
					SingleTon<GameManager>.Instance.GameMode = GameMode.Exibition;
					SingleTon<GameManager>.Instance.IsBeachMode = false;
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Exibition, true);
					break;
				case "PaytmContest":
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.ContestMenu, true);
					break;
				case "Profile":
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.PlayerProfile, true);
					break;

				case "MyTeam":
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.CustomTeam, true);
					break;

				case "Store":
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Store, true);
					break;

				case "Tournament":
				case "spBtnTournament":
					if (SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
						SingleTon<GameManager>.Instance.GameMode = GameMode.Tournament;
						Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Tournaments, true);
					}
					break;

				case "spBtnBeachCricket":
					if (SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<GameManager>.Instance.GameMode = GameMode.Exibition;
						SingleTon<GameManager>.Instance.IsBeachMode = true;
						Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.BeachExhibition, true);
					}
					break;
				case "MultiplayerMode":
					if (OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<GameManager>.Instance.GameMode = GameMode.MultiPlayer;
						WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
						Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.CustomTeam, true);
					}
					break;

				case "Options":
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Options, true);
					break;

				case "TeamInfoClose":

					CloseMyTeamInfo();
					break;

				case "StoreInfoClose":

					CloseStoreInfo();
					break;

				case "SettingsInfoClose":
					CloseSettingsInfo();
					break;

				case "GPGSBtn":
                    if (!MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn())
                    {
                        MeldeLia.PrivadorGPGS.GetInstance().Activate(null, false);
                    }
                    
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.GPGSScreen, true);
					break;

				case "GPGS":
					_showPopup = !_showPopup;
					// IsOpen_AnimID from the base screen names the Animator bool. Each press flips
					// _showPopup, which opens or closes the selection panel.
					_gpgsPopupPanel.GetComponent<Animator>().SetBool(IsOpen_AnimID, _showPopup);
					break;
                // Acts as a toggle: it activates sign-in when logged out and signs out when logged
                // in.
                case "GPGS_SignIn_ios":
                    if (!MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn())
                    {
                        MeldeLia.PrivadorGPGS.GetInstance().Activate(null, false);
                    }
                    else
                    {
                        MeldeLia.PrivadorGPGS.GetInstance().SignOut();
                    }
                    break;
				case "GPGS_Achievements":
				case "GPGS_Achievements_ios":
				case "AcheivementsBtn":
					// Three button names share each of these two coroutine handlers.
					StartCoroutine(MeldeLia.PrivadorGPGS.GetInstance().ShowAchievements());
					break;
				case "GPGS_LeaderBoards":
				case "GPGS_LeaderBoards_ios":
				case "LeaderBaordBtn":
					StartCoroutine(MeldeLia.PrivadorGPGS.GetInstance().ShowLeaderBoards());
					break;

				// With gamemodePopUpwin set, Yes buys the selected item. If coins suffice, the
				// price is deducted, the id is recorded as purchased and loadGamemode runs.
				// Otherwise the exit popup is reused as a redirect message with its buttons
				// hidden, and LoadingCoinsStore opens the coins store. Without the flag, Yes
				// confirms quitting.
				case "Yes":
					if (gamemodePopUpwin)
					{
						gamemodePopUpwin = false;
						if (SingleTon<Privador.StoreManager>.Instance.HasEnoughCoins(_currentSelectedItem.price))
						{
							SingleTon<Privador.StoreManager>.Instance.AddCoins(-_currentSelectedItem.price);

							SingleTon<Privador.StoreManager>.Instance.AddToPurchasedIDsList(_currentSelectedItem.itemID);

							loadGamemode();
						}
						else
						{
							if (Privador.UI.UIScreenManager.Instance.IsPrevScreenThis(Privador.UI.UIEnums.UIScreenID.Store))
							{
								Privador.UI.UIScreenManager.Instance.SwapScreens();
							}

							// The text set from IN_APP_STORE_REDIRECT_TITLE is overwritten by the
							// literal on the next line, so the literal is what appears.
							Privador.UI.Util.TextUtils.Set(ExitPopupTxt, Locale.IN_APP_STORE_REDIRECT_TITLE);
							ExitPopupTxt.text = "Insufficient Coins Taking you to InApp Store?";

							ExitPopUpButtons[0].transform.gameObject.SetActive(false);
							ExitPopUpButtons[1].transform.gameObject.SetActive(false);

							StartCoroutine(LoadingCoinsStore());
						}
					}
					else
					{
						// When an interstitial is ready, QuitApplication is subscribed to its
						// close event, so the app exits only after the ad closes. With no ad
						// ready, the app quits at once.
						if (Privador.Plugins.PluginManager.AdManager.Instance.IsInterstitialAvailable())
						{
							SingleTon<GameManager>.Instance.isGameEndInterstitial = true;
							Privador.Plugins.PluginManager.AdManager.Instance.OnInterstitialClosed += SingleTon<GameManager>.Instance.QuitApplication;
							Privador.Plugins.PluginManager.AdManager.Instance.ShowInterstitial();
						}
						else
						{
							SingleTon<GameManager>.Instance.QuitApplication();
						}
					}
					break;

				// No either dismisses the purchase prompt or, after clearing
				// isGameEndInterstitial, toggles the exit popup through the shared show flag.
				case "No":
					if (gamemodePopUpwin)
					{
						ExitPoup.SetActive(false);
						gamemodePopUpwin = false;
					}
					else
					{
						SingleTon<GameManager>.Instance.isGameEndInterstitial = false;
						ShowExitPopup();
					}
					break;
				case "QuickPlay":
				case "spBtnQuickPlay":
					// QuickPlay and ChampionMode return instead of breaking, so the
					// EnablePlayerModel call after the switch is skipped for them.
					SetQuickMatchConditions();
					SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
					return;
				case "ChampionMode":
					SetTimerModeConditions();
					SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
					return;
				case "spBtnDominator":
					break;
				case "Coins":
					// Requests the coins section and calls CheckForStore straight away instead of
					// waiting for the next enable.
					SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Coins";
					SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen = true;
					CheckForStore();
					break;
				case "BackToMenu":
					ActivateModePanel(MMMode.Story);
					EnablePlayerModel(false);
					break;
				case "VodafoneBtn":
					ShowRechargePopUP();
					break;
				case "URechargeBtn":
					ShowRechargePopUP();
					break;
				case "newBack":
					ShowContinueScreen();
					break;
				case "ContinueGame":
                    // Resumes according to GameManager.GameMode, which the mode button set before
                    // opening the continue popup. A test match reloads a random stadium with
                    // IsTestMatchContinue set, a series resumes, and story reopens the career map.
                    if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
                    {
						SingleTon<GameManager>.Instance.IsTestMatchContinue = true;
						SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
                    }
                    else if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story || SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
					{
						if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
						{
							SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
						}
						else
						{
							GlobalHelper.FindChildGameObject(this.transform, "MapCareerModeTeam_SriLanka", true).SetActive(true);
						}
					}
					break;
				case "NewGame":
					// A test match always asks for confirmation. Story and series start directly
					// at index 0 and ask otherwise. isTestModeNewMatchPopupActive lets OnEscape
					// absorb a back press while the test prompt is up.
					if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
					{
						isTestModeNewMatchPopupActive = true;
						Privador.UI.UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), TestMatchNewGameYes, TestMatchNewGameNo);
					}
					else if (SingleTon<GameManager>.Instance.GameMode == GameMode.Story)
					{
						if (SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex == 0)
						{
							SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
						}
						else
						{
							Privador.UI.UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), StoryNewGameYes, StoryNewGameNo);
						}
					}
					else if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series)
					{
						if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
						{
							SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
						}
						else
						{
							Privador.UI.UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), SeriesNewGameYes, SeriesNewGameNo);
						}
					}
					break;
				case "WatchVideoBtn":

					
					if (Privador.Plugins.PluginManager.AdManager.Instance.IsVideoAdAvailable())
					{
						// OnVideoComplete is reset to null before EarnCoins is added, so at most
						// one reward handler is attached no matter how often the button is
						// pressed.
						Privador.Plugins.PluginManager.AdManager.Instance.OnVideoComplete = null;
						Privador.Plugins.PluginManager.AdManager.Instance.OnVideoComplete += EarnCoins;
						Privador.Plugins.PluginManager.AdManager.Instance.ShowVideoAd();
					}
					break;
				case "PrizePopP":
					break;
				case "Rewards":
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.RewardsScreen, true);
					break;
				case "Storebutton":
					SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = string.Empty;
					Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.StoreSrilanka, true);
					break;
				case "IPLChallengeBtn":
					
					break;
				case "mailbutton":
					if (OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<GameManager>.Instance.GameMode = GameMode.MultiPlayer;
						Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.MailBoxScreen, true);
					}
					break;
				case "seriesBtn":
					Debug.Log("Series mode btn pressed");
					if (SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<GameManager>.Instance.GameMode = GameMode.Series;
						// Each series button selects its series config before checking progress.
						// At index 0, seriesBtn starts the series, while seriesIndVsNZBtn opens
						// the career team map.
						SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsAus);
						if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
						{
							SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
						}
						else
						{
							ShowContinueScreen();
						}
					}
					break;
				case "ContestMenuBtn":
					if (OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.ContestMenu, true);
					}
					break;
				case "seriesIndVsNZBtn":
					Debug.Log("Series mode btn pressed");
					if (SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(Privador.StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SingleTon<GameManager>.Instance.GameMode = GameMode.Series;
						SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsNZ);
						if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
						{
							GlobalHelper.FindChildGameObject(this.transform, "MapCareerModeTeam_SriLanka", true).SetActive(true);
						}
						else
						{
							ShowContinueScreen();
						}
					}
					break;

				case "HighlightBox_OK":
					break;
				case "HighlightBox_NotNow":
					break;
				case "spBtntrivia":
					
					Debug.Log("Triva Clicked");
					if (OnlinedConnectivity.Instance.IsNetReachable(true))
					{
						SceneManager.LoadScene("Trivia_scene");
					}
					break;
				case "spbtnSuperSixes":
					break;
				case "FriendsChallengeBtn":
					break;
			}
		}
		else
			return;

		// Reached only when the switch ends with break. The base screen's IsOpen decides the value
		// passed.
		EnablePlayerModel(IsOpen);
	}

	/// <summary>
	/// Video completion callback. It grants WatchVideoRewardCoins only when res is true, then
	/// refreshes the button for the next ad either way.
	/// </summary>
	private void EarnCoins(bool res)
	{
		if (res)
		{
			Debug.Log("Reward coins earned .. video complete");
			Debug.Log("Reward coins : " + SingleTon<GameManager>.Instance.ProjectSettings.WatchVideoRewardCoins);
			SingleTon<Privador.StoreManager>.Instance.AddCoins(SingleTon<GameManager>.Instance.ProjectSettings.WatchVideoRewardCoins);
		}
		CheckForRewardVideo();
	}

	/// <summary>
	/// Waits one second with the redirect message shown, then sets the Store to its coins tab,
	/// navigates to it and hides the exit popup.
	/// </summary>
	private IEnumerator LoadingCoinsStore()
	{
		yield return new WaitForSeconds(1f);
		StoreObject.GetComponent<Store>().curStoreType = StoreITemType.COINS;
		Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Store, true);
		ExitPoup.SetActive(false);
	}

	/// <summary>
	/// Builds the prompt as the localized CONFIRM_ITEM_PURCHASE text, a space, the item text and "
	/// ?". For item text "X" the result is the prompt followed by " X ?".
	/// </summary>
	private void ShowBuyGameModePopup(string text)
	{
		ExitPopupTxt.text = TextUtils.Get(Locale.CONFIRM_ITEM_PURCHASE) + " " + text + " ?" ;
		ExitPoup.SetActive(true);
	}

	/// <summary>
	/// After one second, opens the team info animator, keeps it open for duration seconds, then
	/// closes it through CloseMyTeamInfo.
	/// </summary>
	private IEnumerator ShowMyTeamInfo(float duration)
	{
		if (_myTeamInfo == null)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		_myTeamInfo.SetBool(IsOpen_AnimID, true);
		yield return new WaitForSeconds(duration);
		CloseMyTeamInfo();
	}

	/// <summary>
	/// After a purchase, starts a quick match on a random stadium, but only if the store item
	/// checked here reports as purchased.
	/// </summary>
	private void loadGamemode()
	{
		if (SingleTon<Privador.StoreManager>.Instance.IsAlreadyPurchased(19, false))
		{
			SetQuickMatchConditions();
			SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
		}

	}

	private void CloseMyTeamInfo()
    {
        _myTeamInfo.SetBool(IsOpen_AnimID, false);
        
     }

     /// <summary>
     /// Same timing as ShowMyTeamInfo: one second delay, then open for duration seconds, then close
     /// through CloseSettingsInfo.
     /// </summary>
     private IEnumerator ShowSettingsInfo(float duration)
	{
		if (_settingsInfo == null)
		{

			yield return null;
		}
		yield return new WaitForSeconds(1f);
		_settingsInfo.SetBool(IsOpen_AnimID, true);
		yield return new WaitForSeconds(duration);
		CloseSettingsInfo();
	}

 

	/// <summary>
	/// Same timing as ShowMyTeamInfo, driving the store info animator and closing it through
	/// CloseStoreInfo.
	/// </summary>
	private IEnumerator ShowStoreInfo(float duration)
	{
		if (_storeInfo == null)
		{

			yield return null;
		}
		yield return new WaitForSeconds(1f);
		_storeInfo.SetBool(IsOpen_AnimID, true);
		yield return new WaitForSeconds(duration);
		CloseStoreInfo();
	}

	

     private void CloseSettingsInfo()
	{
		_settingsInfo.SetBool(IsOpen_AnimID, false);
	}

	/// <summary>
	/// Clears the animator bool only when it is currently set.
	/// </summary>
	private void CloseStoreInfo()
	{
		if (_storeInfo.GetBool(IsOpen_AnimID))
		{
			
			_storeInfo.SetBool(IsOpen_AnimID, false);
		}
	}

  

	/// <summary>
	/// Mirrors OnEnable. It hides the coin display and unsubscribes OnEscape, so a hidden menu does
	/// not react to back presses.
	/// </summary>
	private void OnDisable()
    {
        if (CoinsDisplay.Instance)
        {
            CoinsDisplay.Instance.EnableCoinDisplay(false);
        }
        onEscape -= OnEscape;
    }

    /// <summary>
    /// Called every frame from Update. When the GPGS instance exists and is logged out, the image
    /// uses grayGPGS. Otherwise, including when no instance exists, it uses highLightGPGS. A null
    /// sprite field leaves the image as it is, and the sprite is assigned only when it differs.
    /// </summary>
    private void ModifyGPGSSprite()
    {
        if (MeldeLia.PrivadorGPGS.GetInstance() != null && !MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn())
        {
            if (_gpgsIMG)
            {
                if (grayGPGS != null)
                {
                    if (_gpgsIMG.sprite != grayGPGS)
                    {
                        _gpgsIMG.sprite = grayGPGS;
                    }
                }
            }
        }
        else
        {
            if (_gpgsIMG)
            {
                if (highLightGPGS != null)
                {
                    if (_gpgsIMG.sprite != highLightGPGS)
                    {
                        _gpgsIMG.sprite = highLightGPGS;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Back presses are handled in priority order: dontCallOnEscape, the test prompt flag, the
    /// live-events popup, the version update flag, then the sign-in popup, each consuming the
    /// press. After those, an open recharge or continue popup is closed, the exit popup is toggled
    /// when the story panel is active, and otherwise the story panel is shown. For example, on the
    /// keeping panel one back returns to the story panel and a second opens the exit popup.
    /// </summary>
    public void OnEscape()
	{
		if (dontCallOnEscape)
		{
			dontCallOnEscape = false;
			return;
		}
		
        if (isTestModeNewMatchPopupActive)
        {
            isTestModeNewMatchPopupActive = false;
	        return;
        }

		if (isLiveEventsInternetPopupActive)
		{
			isLiveEventsInternetPopupActive = false;
			liveEventInternetPopup.SetActive(false);
			return;
		}

		
		if (isVersionUpdatePopupActive)
		{
			isVersionUpdatePopupActive = false;
			return;
		}
		if (signInPopUp != null && signInPopUp.activeSelf)
		{
			signInPopUp.SetActive(false);
			return;
		}
		else if (rechargePoup != null && rechargePoup.activeSelf)
		{
			ShowRechargePopUP();
		}
		else if (continueNewPopup.activeSelf)
		{
			ShowContinueScreen();
		}
		else if (modesPanels[(int)MMMode.Story].activeInHierarchy)
		{
			ShowExitPopup();
		}
		else
		{
			ActivateModePanel(MMMode.Story);
		}
	}

    /// <summary>
    /// Quick play is set to 3 overs with random teams.
    /// </summary>
    private void SetQuickMatchConditions() {
        SingleTon<GameManager>.Instance.GameMode = GameMode.QuickPlay;
        SingleTon<GameManager>.Instance.numberOfOvers = 3;
        SetRandomTeams();

    }

    /// <summary>
    /// TeamA is drawn uniformly from the available teams after removing Afghanisthan. The int
    /// overload of Random.Range excludes its maximum, so with 5 teams the index runs from 0 to 4.
    /// TeamB is the first entry of a second fetched list after TeamA is removed and the list is
    /// shuffled. At least one team is needed for A, and one more must remain for B.
    /// </summary>
    private static void SetRandomTeams() {
        List<Nation> nations = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
        if (nations.Contains(Nation.Afghanisthan)) {
            nations.Remove(Nation.Afghanisthan);
        }

        SingleTon<GameManager>.Instance.TeamA = nations[UnityEngine.Random.Range(0, nations.Count)];

        nations = SingleTon<DataManager>.Instance.GetAvailableTeams(true);

        if (nations.Contains(SingleTon<GameManager>.Instance.TeamA)) {
            nations.Remove(SingleTon<GameManager>.Instance.TeamA);
        }

        GlobalHelper.Shuffle<Nation>(nations);

        SingleTon<GameManager>.Instance.TeamB = nations[0];
    }

    static bool isPrize = false;

    /// <summary>
    /// Fixed setup for timer mode: the timer is reset, swipe batting is forced, overs are set to
    /// 100, and India play Australia.
    /// </summary>
    private void SetTimerModeConditions() {
        SingleTon<GameManager>.Instance.GameMode = GameMode.TimerMode;
        SingleTon<GameManager>.Instance.ResetTimerModeTime();
        SingleTon<GameManager>.Instance.BattingControlType = BattingControlsType.Swipe;
        SingleTon<GameManager>.Instance.numberOfOvers = 100;
        SingleTon<GameManager>.Instance.TeamA = Nation.India;
        SingleTon<GameManager>.Instance.TeamB = Nation.Australia;
    }

    /// <summary>
    /// Random.Range(0, 100) yields 0 to 99, half of them even, so each of the two rig scenes is
    /// chosen with equal chance.
    /// </summary>
    private void PlayContest() {
        SetTimerModeConditions();
        SingleTon<GameManager>.Instance.LoadLevel(UnityEngine.Random.Range(0, 100) % 2 == 0 ? Scenes.RigA : Scenes.RigAWkt);
    }
    /// <summary>
    /// Opens the contest menu only when isInContest, read from preferences in Awake, is false.
    /// </summary>
    private void DisplayContestInfo() {
        if (!SingleTon<GameManager>.Instance.isInContest) {

            Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.ContestMenu, true);
        }
    }

   public string appUrl;
   /// <summary>
   /// Opens appUrl, an inspector-set field, through Application.OpenURL.
   /// </summary>
   public void RateMyApp() {
      UnityEngine.Application.OpenURL(appUrl);
   }

}
