/*
 * Runs the pre-match coin toss screen as a small state machine, where SetStateTo only records the
 * wanted TossState and Update applies the matching text and panel once per change. A side pick
 * starts the TossCoin coroutine, which settles the result and hands it to SetTossDecission, which
 * picks the next state and, on a loss, draws the AI's bat-or-bowl choice. Button presses in
 * OnClick then record the player's decision and, directly or through SetControlsType, report it to
 * InGameManager.OnTossSelected. In multiplayer the host rolls the toss and the client polls
 * NetworkEventManager events each frame to follow it. Challenge modes and second sessions skip the
 * normal flow in Initialize.
 */
using System.Collections;
using System.Collections.Generic;
using PluginManager;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;
using GameMode = Privador.GameConsts.Enums.GameMode;
using BattingControlsType = Privador.GameConsts.Enums.BattingControlsType;

public class TossUI : UIScreen
{
	/// <summary>
	/// The numeric values double as indexes into coinSprites, so Heads is sprite 0 and Tails sprite
	/// 1.
	/// </summary>
	public enum TossSide
	{
		Heads = 0,
		Tails,
	}

	public enum TossState
	{
		None = 0,
		ChooseSide,
		Tossing,
		UserLost,
		userWon
	}

	/// <summary>
	/// Indexed by TossSide; TossCoin shows the picked side's sprite on a win and the other one on a
	/// loss.
	/// </summary>
	public Sprite[] coinSprites;

	//Variables That Can Be Controlled From Inspector
	[Range(0, 1)] public float userWinningRatio = 0.5f;

	[Range(1, 5)]
	public float spinDuration = 2.0f;
	/// <summary>
	/// Probability that a lost toss gives the AI bowling; at 0.2 a roll below 0.2 means the AI
	/// bowls and the player bats.
	/// </summary>
	public float chanceOfAIChoosingBowling = 0.2f;

	//State Actions
	public TossState				currentState;
	private TossSide				_currentSelectedSide;
	/// <summary>
	/// Last state Update has acted on; comparing it with currentState makes each state's UI setup
	/// run only once per change.
	/// </summary>
	private TossState				_prevTossState;
	/// <summary>
	/// 0 means bowling, 1 means batting, -1 not yet decided; the player's decision uses the same
	/// encoding.
	/// </summary>
	private int						_aiDecission = -1;
	private int						_playerDecission = -1;

	/// <summary>
	/// Named child panels; EnableElement shows only one of them at a time.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, GameObject> _elements;

	private Text 					_tossText;

	/// <summary>
	/// Slot 0 is the ad-rewarded change-decision button, slot 1 the coin-paid one.
	/// </summary>
	private GameObject[] changeDecisionButtons = new GameObject[2];

	/// <summary>
	/// Saved flag, 0 when no batting control type has been stored yet; the Swipe and Tap buttons
	/// save it as 1.
	/// </summary>
	private int	battingcontrol;
	/// <summary>
	/// Saved input preference, where 1 maps to Swipe and 2 to Tap.
	/// </summary>
	private int	inputcontrol;

	/// <summary>
	/// Saved settings are read here only once, so later saves made by this screen are not seen by
	/// the cached fields until the screen is created again.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		battingcontrol = GetSavedVal("battingcontrol");
		inputcontrol = GetSavedVal("InputControl");
		screenID = Privador.UI.UIEnums.UIScreenID.Toss;

		//initialize controller variables
		_elements = new System.Collections.Generic.Dictionary<string, GameObject>()
		{
			{"ChooseCoinSide", GlobalHelper.FindChildGameObject(transform,"ChooseCoinSide")},
			{"SelectMode", GlobalHelper.FindChildGameObject(transform, "SelectMode")},
			{"SelectBattingCotrolType", GlobalHelper.FindChildGameObject(transform, "SelectBattingCotrolType")},
			{"TossCoin", GlobalHelper.FindChildGameObject(transform, "TossCoin")},
			{"UserLost", GlobalHelper.FindChildGameObject(transform, "UserLost")},
		};
		_tossText = GlobalHelper.FindChildGameObject(transform, "TossResult").GetComponent<Text>();

		changeDecisionButtons[0] = GlobalHelper.FindChildGameObject(transform, "ChangeDecission").gameObject;
		changeDecisionButtons[1] = GlobalHelper.FindChildGameObject(transform, "ChangeDecissionWithCoins").gameObject;
	}

	/// <summary>
	/// Shows at most one change-decision option outside multiplayer, and prefers the ad one when
	/// ads are on and a video is ready.
	/// </summary>
	private void Start()
	{
		//Disable all buttons when in MP mode
		if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
        {
			changeDecisionButtons[0].SetActive(false);
			changeDecisionButtons[1].SetActive(false);
		}
		// Else, enable features based on Display Ads Setting, Store availability of Ads and Coins
		else
		{
			if (GameManager.Instance.DisplayAds && AdManager.Instance.IsVideoAdAvailable())
				changeDecisionButtons[0].SetActive(true);

			else if (StoreManager.Instance.HasEnoughCoins(50))
				changeDecisionButtons[1].SetActive(true);
			else
				changeDecisionButtons[1].SetActive(false);
		}
	}

	/// <summary>
	/// Escape toggles the exit popup instead of leaving the screen.
	/// </summary>
	void OnEnable()
    {
		Initialize();
		onEscape = () =>
		{
			DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
			return;
		};

	}

	/// <summary>
	/// Hides the decision panels so they are not left visible the next time the screen opens.
	/// </summary>
	private void OnDisable()
	{
		DisableElement("SelectMode");
		DisableElement("UserLost");
		onEscape = null;
	}

	/// <summary>
	/// Multiplayer network events are polled here every frame, before the state check, so a host's
	/// toss pick can move the client into Tossing in the same frame.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
		{
			// isServer of 0 marks the client; only the client reacts to the host having picked a
			// side.
			if (NetworkEventManager.Instance.isServer == 0 && NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.TOSSSELCTED)
			{
				// Toss is selected by the host, set the tosstate to tossing for the client
				NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.TOSSSELCTED);
				SetStateTo(TossState.Tossing);
			}
			else if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.TAPTOCONTINUE ||
				NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_TURN)
			{
				// Stop the game and show the tap to continue screen
				InGameManager.Instance.OnTossSelected(NetworkEventManager.Instance.isBatting);
				ResetTimeScale();
			}
			else if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.TOSS)
			{
				// Toss coin is in progress
				SetWaitText("", false);
			}
		}

		// Entering Tossing starts the TossCoin coroutine by name, so this block must not run twice
		// for one toss.
		if (_prevTossState != currentState)
		{
			switch (currentState)
			{
				case TossState.ChooseSide:
					SetText("Take your pick!");
					EnableElement("ChooseCoinSide");
					break;
				case TossState.Tossing:
					SetText("Please wait!");
					StartCoroutine("TossCoin");
					break;
				case TossState.userWon:
					SetText(TextUtils.Get(Locale.TOSS_WON));
					EnableElement("SelectMode");
					break;
				case TossState.UserLost:
					if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
                    {
						SetText(TextUtils.Get(Locale.TOSS_LOST_MP));
						UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(transform, "Continue").GetComponent<Button>(), false);
					}
					else
                    {
						SetText(TextUtils.Get(Locale.TOSS_LOST,GetAIDecission()));
					}
					EnableElement("UserLost");
					break;

			}
			_prevTossState = currentState;
		}
	}

	/// <summary>
	/// Restores normal time speed, but only in Ralvozo builds.
	/// </summary>
	void ResetTimeScale()
    {
		if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
		{
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Button names from the screen's hierarchy select the action, so renaming a button in the
	/// scene breaks its case here.
	/// </summary>
	public override void OnClick(Button button)
	{
		base.OnClick(button);
		switch (button.name)
		{
			case "Bowling":
				// Bowling needs no control type, so the decision goes straight to InGameManager.
				_playerDecission = 0 ;
				if(GameManager.Instance.GameMode == GameMode.MultiPlayer)
                {
					NetworkEventManager.Instance.SetBattingDecision(false);
				}
				InGameManager.Instance.OnTossSelected(_playerDecission == 1);
				ResetTimeScale();
				if (PrivadorAnalytics.GetInstance()) PrivadorAnalytics.GetInstance().LogEvent("Selected bowling");
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.ChooseBowling_1, 3);
				break;
			case "Batting":
				// Batting needs a control type first; depending on build and saved settings it is
				// asked for, taken from inputcontrol, or passed on without one.
				_playerDecission = 1;
				SetText("Choose control type");
				if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
                {
					NetworkEventManager.Instance.SetBattingDecision(true);
					InGameManager.Instance.OnTossSelected(_playerDecission == 1);
				}
				else if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
				{
					// Ralvozo builds take the control type from the saved input setting instead
					// of asking; with any value other than 1 or 2, OnTossSelected is still called
					// below.
					if (inputcontrol == 1)
					{
						SetControlsType(BattingControlsType.Swipe);
					}
					if (inputcontrol == 2)
					{
						SetControlsType(BattingControlsType.Tap);
					}

					if (inputcontrol != 1 && inputcontrol != 2)
						InGameManager.Instance.OnTossSelected(_playerDecission == 1);
				}
				else if (battingcontrol == 0)
				{
					EnableElement("SelectBattingCotrolType");
				}
				else
				{
					if (inputcontrol == 1)
					{
						SetControlsType(BattingControlsType.Swipe);
					}
					if (inputcontrol == 2)
					{
						SetControlsType(BattingControlsType.Tap);
					}
				}
				ResetTimeScale();
				if (PrivadorAnalytics.GetInstance()) PrivadorAnalytics.GetInstance().LogEvent("Selected batting");
				InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.ChooseBatting_1, 3);
				break;
			// Swipe and Tap come from the control-type panel; SetControlsType reports the toss
			// decision and the saved flag stops later matches from asking again.
			case "Swipe":
				SetControlsType(BattingControlsType.Swipe);
				GameManager.Instance.BattingControlType = BattingControlsType.Swipe;
				SaveManager.SetInt("battingcontrol", 1);
				break;
			case "Tap":
				SetControlsType(BattingControlsType.Tap);
				GameManager.Instance.BattingControlType = BattingControlsType.Tap;
				SaveManager.SetInt("battingcontrol", 1);
				break;
			// In multiplayer the host tells the client a side was picked, which the client's
			// Update picks up as TOSSSELCTED.
			case "Heads":
				if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
					NetworkEventManager.Instance.SetTossSelected();
				_currentSelectedSide = TossSide.Heads;
				SetStateTo(TossState.Tossing);
				ResetTimeScale();
				break;
			case "Tails":
				if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
					NetworkEventManager.Instance.SetTossSelected();
				_currentSelectedSide = TossSide.Tails;
				SetStateTo(TossState.Tossing);
				ResetTimeScale();
				break;
			// Clearing the callback before subscribing keeps earlier handlers from firing and
			// stops repeated presses from stacking this one.
			case "ChangeDecission":
				AdManager.Instance.OnVideoComplete = null;
				AdManager.Instance.OnVideoComplete += AdCompletionCallBack;
				AdManager.Instance.ShowVideoAd();
				if (PrivadorAnalytics.GetInstance()) PrivadorAnalytics.GetInstance().LogEvent("change decsion choosen");
				break;
			// Buys a win for 50 coins by jumping straight to userWon, which reopens the
			// bat-or-bowl choice.
			case "ChangeDecissionWithCoins":
				SetStateTo(TossState.userWon);
				StoreManager.Instance.AddCoins(-50);
				break;
			// Shown after a loss; _playerDecission is then the opposite of the AI's choice, so 1
			// leads to choosing batting controls and 0 reports bowling at once.
			case "Continue":
				if (_playerDecission == 1)
				{
					if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
					{
						if (inputcontrol == 1)
						{
							SetControlsType(BattingControlsType.Swipe);
						}
						if (inputcontrol == 2)
						{
							SetControlsType(BattingControlsType.Tap);
						}
					}

					else
					{
						SetText("Choose control type");
						if (battingcontrol == 0)
						{
							EnableElement("SelectBattingCotrolType");
						}
						else
						{
							if (inputcontrol == 1)
							{
								SetControlsType(BattingControlsType.Swipe);
							}
							if (inputcontrol == 2)
							{
								SetControlsType(BattingControlsType.Tap);
							}
						}
					}
					InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.ChooseBowling_1, 3);
				}
				else
				{
					InGameManager.Instance.OnTossSelected(_playerDecission == 1);
					InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.ChooseBatting_1, 3);
				}
				ResetTimeScale();
				break;
		}
	}

	/// <summary>
	/// Only a true result, taken here as a completed video, grants the toss win.
	/// </summary>
	private void AdCompletionCallBack(bool data)
	{
		if (data)
		{
			SetStateTo(TossState.userWon);
		}
		else if (!data)
		{ Debug.Log("print something about this"); }
	}

	public int GetSavedVal(string s)
	{
		return SaveManager.GetInt(s);
	}

	/// <summary>
	/// With isTossUser true the side buttons are disabled and the opponent message is shown; false
	/// re-enables them and hides it.
	/// </summary>
	private void SetWaitText(string text, bool isTossUser)
	{
		UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(transform, "Heads").GetComponent<Button>(), !isTossUser);
		UIUtil.SetInteractability(GlobalHelper.FindChildGameObject(transform, "Tails").GetComponent<Button>(), !isTossUser);

		GameObject oppTextBackground = GlobalHelper.FindChildGameObject(transform, "OppText");
		oppTextBackground.SetActive(isTossUser);
		oppTextBackground.GetComponentInChildren<Text>().text = text;
	}

	/// <summary>
	/// Decides what the screen does first each time it is enabled; only the multiplayer and default
	/// branches start the toss.
	/// </summary>
	private void Initialize()
	{
		// Skip Toss For Challenge
		if (GameManager.Instance.GameMode == GameMode.Challenge || GameManager.Instance.GameMode == GameMode.DailyChallenge)
		{
			if (ChallengeManager.Instance)
			{
				if (ChallengeManager.Instance.currentChallenge.IsBattingChallenge() == false)
				{
					// Non-batting challenges report bowling directly; batting challenges are left
					// to SetControlsType, which forces batting in Challenge mode.
					InGameManager.Instance.OnTossSelected(false);
				}
			}
			else
				Debug.Log("Cound not find ChallengeManger Instance...please check...");
		}
		else if (SessionManager.Instance && SessionManager.Instance.IsSecondSession())
		{
			// In the second session the sides are already set; if TeamA is bowling now, the player
			// bats and only a control type is needed.
			if ((SessionManager.Instance.GetCurrentBowlingTeam() == GameManager.Instance.TeamA))
			{
				// With no saved control flag, Ralvozo builds use inputcontrol and other builds
				// ask; otherwise inputcontrol 2 means Tap and anything else Swipe.
				if (GameManager.Instance.GameMode != GameMode.MultiPlayer && battingcontrol == 0)
				{
					if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
					{
						if (inputcontrol == 1)
						{
							SetControlsType(BattingControlsType.Swipe);
						}
						if (inputcontrol == 2)
						{
							SetControlsType(BattingControlsType.Tap);
						}
					}

					else
					{
						SetText("Choose control type");
						EnableElement("SelectBattingCotrolType");
					}
				}
				else if (inputcontrol == 2)
				{
					SetControlsType(BattingControlsType.Tap);
				}
				else
				{
					SetControlsType(BattingControlsType.Swipe);
				}
			}
		}
		else if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
		{
			// Both host and client see the side buttons, but SetWaitText disables them until the
			// opponent is ready.
			if (NetworkEventManager.Instance.isServer == 1)
			{
				// Host
				SetStateTo(TossState.ChooseSide);
				NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.SCENELOADED);
				SetWaitText("PLEASE WAIT YOUR OPPONENT STILL LOADING", true);
			}
			else
			{
				// Client
				NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.WAITTOSS);
				SetStateTo(TossState.ChooseSide);
				SetWaitText("PLEASE WAIT YOUR OPPONENT IS CHOOSING TOSS", true);
			}
		}
		else
		{
			SetStateTo(TossState.ChooseSide);
		}
	}

	/// <summary>
	/// Hides one named panel without touching the others.
	/// </summary>
	void DisableElement(string name)
	{
		if (_elements.Count <= 0 || _elements == null)
			return;

		if (_elements.ContainsKey(name))
			_elements[name].SetActive(false);
	}

	/// <summary>
	/// Turns every panel off before turning on the named one, so exactly one known panel stays
	/// visible.
	/// </summary>
	void EnableElement(string name)
	{
		if (_elements.Count <= 0 || _elements == null)
			return;

		//Disable All Elements
		foreach (KeyValuePair<string, GameObject> element in _elements)
			element.Value.SetActive(false);

		if (_elements.ContainsKey(name))
			_elements[name].SetActive(true);
	}

	/// <summary>
	/// Settles the toss result, waits out the spin or the host's result, then shows the landed side
	/// and passes the result on.
	/// </summary>
	private IEnumerator TossCoin()
	{
		float t = 0.0f;
		EnableElement("TossCoin");

		GameObject coin = _elements["TossCoin"];
		if (!coin)
			yield return null;

		bool userWonToss = false;
		Image coinImage = coin.GetComponent<Image>();
		Vector3 originalRotation = coin.transform.eulerAngles;

		if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
        {
            // The host uses a fair roll in multiplayer; single player uses the Inspector ratio, so
            // 0.7 means a 70% win chance.
            userWonToss = (UnityEngine.Random.value < 0.5f) ? true : false;
		}
        else
        {
			userWonToss = (UnityEngine.Random.value < userWinningRatio) ? true : false; 
		}

		// The client discards its own roll and waits until the event moves on from TOSSSELCTED,
		// then takes the host's result.
		if (GameManager.Instance.GameMode == GameMode.MultiPlayer && NetworkEventManager.Instance.isServer == 0)
		{
			//Wait for the Host to set the toss values
			while (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.TOSSSELCTED)
			{
				yield return null;
			}

			userWonToss = NetworkEventManager.Instance.IsTossWon();

		}
        else
        {
			// Host and single player wait spinDuration seconds of scaled time; the host then sends
			// the result to the client.
			while (t < spinDuration)
			{
				t += Time.deltaTime;
				yield return null;
			}

			if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
			{
				NetworkEventManager.Instance.SetTossVariable(userWonToss);
				if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
				{
					NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.BATBALLWAIT);
				}
			}
		}

		coin.transform.eulerAngles = originalRotation;

		// Picking Tails and winning shows sprite 1; picking Tails and losing shows sprite 0.
		coinImage.sprite = (userWonToss == true) ? coinSprites[(int)_currentSelectedSide] :
			coinSprites[(_currentSelectedSide == TossSide.Tails) ? 0 : 1];

		//Validate The Decission
		SetTossDecission(userWonToss);
	}

	/// <summary>
	/// A win waits for the player's choice; a loss has the AI choose at once and the player gets
	/// the opposite role.
	/// </summary>
	private void SetTossDecission(bool isUserWon)
	{
		if (isUserWon)
		{
			SetStateTo(TossState.userWon);
		}
		else
		{
			//AI Decission
			_aiDecission = (UnityEngine.Random.value < chanceOfAIChoosingBowling) ? 0 : 1;
			_playerDecission = (_aiDecission == 0) ? 1 : 0;

			SetStateTo(TossState.UserLost);
		}
	}
	private void SetText(string txt)
	{
		if (_tossText)
			_tossText.text = txt;
	}
	/// <summary>
	/// Builds the loss message from TeamB's localized name and the localized bat or bowl text for
	/// the AI's choice.
	/// </summary>
	private string GetAIDecission()
	{

		string aiName = TextUtils.Get(GameManager.Instance.TeamB.ToString());
		string decisionText = string.Empty;


		if (_aiDecission == 1)
			decisionText = TextUtils.Get(Locale.AI_TOSS_DECISION_BAT);
		else
			decisionText = TextUtils.Get(Locale.AI_TOSS_DECISION_BOWL);

		return TextUtils.Get(Locale.AI_TOSS_DECISION, aiName, decisionText);
	}

	/// <summary>
	/// Only changes the field; Update applies the state's UI on a later frame.
	/// </summary>
	private void SetStateTo(TossState state)
	{
		if (currentState != state)
			currentState = state;
	}

	/// <summary>
	/// Stores the control type, then reports the toss decision, so every path that sets controls
	/// also ends the toss.
	/// </summary>
	private void SetControlsType(BattingControlsType controlType)
	{
		GameManager.Instance.BattingControlType = controlType;
		// In Challenge mode with an active challenge the player is forced to bat.
		if (GameManager.Instance.GameMode == GameMode.Challenge && ChallengeManager.Instance&&ChallengeManager.Instance.currentChallenge != null)
		{
			_playerDecission = 1;
		}
		else if (SessionManager.Instance && SessionManager.Instance.IsSecondSession())
		{
			// Second sessions always report batting and skip the recorded decision.
			InGameManager.Instance.OnTossSelected(true);
			return;
		}

		InGameManager.Instance.OnTossSelected(_playerDecission == 1);
	}
}
