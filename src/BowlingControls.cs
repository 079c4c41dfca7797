/*
 * Drives the bowling HUD meters: a swing meter that sweeps back and forth between a min and a max
 * and lights one of three direction toggles, and a speed meter that fills from zero until it
 * reaches a stop point. A caller starts a meter with ActivateSwingDirectionControl or
 * ActivateSpeedControl, which set the shared state. Update then advances the active value each
 * frame by deltaTime times its speed and writes it into the Image fillAmount. Other code polls
 * SwingValue, SpeedValue and IsStateStopped. The remaining methods show tutorial overlays,
 * side-selection toggles and the timing label, and side changes go to the current bowler and, in
 * multiplayer, to the network.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using static ProjectConfiguration;

public class BowlingControls : MonoBehaviour {

	/// <summary>
	/// Selects which meter Update advances; No_Action freezes both values where they are.
	/// </summary>
	enum ControlState {
		No_Action,
		Swing_Forward,
		Swing_Reverse,
		Speed_UpSide,
		Speed_Downside
	}

	private Image swingImage;
	private Image speedSlider;
	private Text timingText;

	private float _swingValue;
	private float _speedValue;

	public float swingSpeed = 1;
	public float ballSpeed = 1.5f;
	ControlState _currentState;

	/// <summary>
	/// Swing bounds set by ActivateSwingDirectionControl; they default to the range 0 to 1.
	/// </summary>
	float _minVal;
	float _maxVal = 1.0f;
	private GameObject arrowObject;
	Toggle[] swingDir = new Toggle[3];
	private GameObject bgTut;
	[SerializeField]
	private List<Button> sideSelectionButtons = new List<Button>();
	private GameObject sideSelParent;
	/// <summary>
	/// Stop point for the rising speed meter; ActivateSpeedControl clamps it into the range 0.05 to
	/// 1.
	/// </summary>
	float stopParam = 0.0f;

	/// <summary>
	/// Caches child UI by name and wires every Button and Toggle under this object, inactive ones
	/// included, to OnClick or OnValueChange; the local copies keep each delegate bound to its own
	/// control.
	/// </summary>
	void Awake()
	{
		swingImage = GlobalHelper.FindChildGameObject(transform,"Swinger", true).GetComponent<Image>();
		speedSlider = GlobalHelper.FindChildGameObject(transform,"SpeedOverlay", true).GetComponent<Image>();
		timingText = GlobalHelper.FindChildGameObject(transform,"TimingLabel", true).GetComponent<Text>();
		swingDir [0] = GlobalHelper.FindChildGameObject (transform,"leftDr", true).GetComponent<Toggle>();
		swingDir[1] = GlobalHelper.FindChildGameObject (transform,"MidDir", true).GetComponent<Toggle>();
		swingDir[2] = GlobalHelper.FindChildGameObject (transform,"rightDr", true).GetComponent<Toggle>();
		sideSelParent = GlobalHelper.FindChildGameObject (transform, "SideSelectionToggleGroup", true);
		bgTut = GlobalHelper.FindChildGameObject (transform,"TutBg", true);
		Button[] list = GetComponentsInChildren<Button>(true);
		foreach (Button b in list) {
			Button button = b;
			b.onClick.AddListener (delegate() {
				OnClick (button);
			});
		}
		Toggle[] tList = GetComponentsInChildren<Toggle> (true);
		foreach(Toggle t in tList)
		{
			Toggle toggle = t;
			t.onValueChanged.AddListener (delegate(bool val) {
				OnValueChange(toggle,val);
			});
		}
		arrowObject = GlobalHelper.FindChildGameObject(transform, "RightSwipe", true);
		arrowObject.SetActive (false);
	}

	/// <summary>
	/// Only toggles named LeftSide or RightSide change anything, and any other toggle is ignored.
	/// In multiplayer the choice is sent first (true means left), then applied to the current
	/// bowler.
	/// </summary>
	void OnValueChange(Toggle t,bool val)
	{
		switch(t.name)
		{
		case "LeftSide":
			if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer) {
				SingleTon<NetworkEventManager>.Instance.OnSideSelection (true);
			}
			PlayerManagement.Instance.currentBowler.ChangeBowlerSide (PlayerSide.Left);
			break;
		case "RightSide":
			if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer) {
				SingleTon<NetworkEventManager>.Instance.OnSideSelection (false);
			}
			PlayerManagement.Instance.currentBowler.ChangeBowlerSide (PlayerSide.Right);
			break;
		}
	}

	/// <summary>
	/// Shows or hides the swipe arrow and rotates it about Z to point along the swipe, for example
	/// 180 degrees for Left; any other direction keeps the last rotation.
	/// </summary>
	public void EnableBowlingSwipeTutorial(SwipeDirection direction,bool isEnable)
	{
		arrowObject.SetActive (isEnable);
		switch (direction) {
		case SwipeDirection.Left:
			arrowObject.transform.localEulerAngles = new Vector3 (0, 0, 180);
			break;
		case SwipeDirection.Right:
			arrowObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
			break;
		case SwipeDirection.DownLeft:
			arrowObject.transform.localEulerAngles = new Vector3 (0, 0, -135f);
			break;
		case SwipeDirection.Up:
			arrowObject.transform.localEulerAngles = new Vector3 (0, 0, 90f);
			break;
		}
	}

	public void EnableSpeedSliderTuorial(bool enable)
	{
		if (bgTut) {
			bgTut.SetActive (enable);
		}
		GlobalHelper.FindChildGameObject (transform, "SpeedTutorial", true).SetActive (enable);
	}

	/// <summary>
	/// An empty message hides the panel; any other text shows it and sets its label.
	/// </summary>
	public void EnableTutorialMessage(string textMsg)
	{
		bool enable = !textMsg.Equals (string.Empty);
		GameObject obj = GlobalHelper.FindChildGameObject (transform, "TutorialMessage", true);
		obj.SetActive (enable);
		if (enable) {
			obj.GetComponentInChildren<Text> ().text = textMsg;
		}
	}

	/// <summary>
	/// Float Random.Range can return either bound.
	/// </summary>
	public void PickRandomSwing()
	{
		_swingValue = Random.Range (_minVal, _maxVal); 
	}

	public float SwingValue {
		get {
			return _swingValue;
		}
	}

	public float SpeedValue {
		get {
			return _speedValue;
		}
	}

	public bool IsStateStopped {
		get {
			return _currentState == ControlState.No_Action;
		}
	}

	void ChangeState(ControlState state)
	{
		_currentState = state;
		switch (state) {
		case ControlState.No_Action:
			break;
		case ControlState.Swing_Forward:
		case ControlState.Swing_Reverse:
			break;
		case ControlState.Speed_UpSide:
		case ControlState.Speed_Downside:
			break;
		}
	}

	void Start()
	{
		// The screen starts with the tutorial message hidden.
		EnableTutorialMessage (string.Empty);
	}

	void Update()
	{
		switch (_currentState) {
		// Ping-pong motion: the value rises to _maxVal, clamps there and reverses, and the reverse
		// branch mirrors this at _minVal. With swingSpeed 1 and bounds 0 to 1, one sweep takes a
		// second.
		case ControlState.Swing_Forward:
			_swingValue += Time.deltaTime * swingSpeed;
			if (_swingValue > _maxVal) {
				_swingValue = _maxVal;
				ChangeState (ControlState.Swing_Reverse);
			}
			swingImage.fillAmount = _swingValue;
			UpdateSwingBaseDirection ();
			break;
		case ControlState.Swing_Reverse:
			_swingValue -= Time.deltaTime * swingSpeed;
			if (_swingValue < _minVal) {
				_swingValue = _minVal;
				ChangeState (ControlState.Swing_Forward);
			}
			swingImage.fillAmount = _swingValue;
			UpdateSwingBaseDirection ();
			break;
		case ControlState.Speed_UpSide:
			_speedValue += Time.deltaTime * ballSpeed;
			// A stop point above the 0.05 floor ends the fill there; at the floor, which is the
			// case when no stopMeter is given, the fill runs to 1. For example, stopMeter 0.6 with
			// ballSpeed 1.5 stops at 0.6 after 0.4 s and returns to No_Action.
			if(stopParam > 0.05f)
			{
				if (_speedValue > stopParam) {
					_speedValue = stopParam;
					DeActivateSpeedControl();
				}
			}else{
				if (_speedValue > 1.0f) {
					_speedValue = 1.0f;
					DeActivateSpeedControl();
				}
			}
			speedSlider.fillAmount = _speedValue;
			break;
		case ControlState.Speed_Downside:
			// The falling meter bottoms out at 0 and turns back to rising.
			_speedValue -= Time.deltaTime * ballSpeed;
			if (_speedValue < 0) {
				_speedValue = 0;
				ChangeState (ControlState.Speed_UpSide);
			}
			speedSlider.fillAmount = _speedValue;
			break;
		}

	}
	/// <summary>
	/// Splits the swing range into thirds: below 0.33 picks the first toggle, below 0.66 the middle
	/// one, and anything else the last. For example, 0.5 turns on only index 1.
	/// </summary>
	void UpdateSwingBaseDirection()
	{
		int index = 0;
		if (_swingValue < 0.33f) {
			index = 0;
		} else if (_swingValue < 0.66f) {
			index = 1;
		} else {
			index = 2;
		}
		for (int i = 0; i < swingDir.Length; i++) {
			swingDir [i].isOn = (i == index);
		}
	}
	void OnClick(Button b)
	{
	}
	public void ShowControl(HUD.ControlType type,bool isVisible)
	{
		switch (type) {
		case HUD.ControlType.SwingControl:
			// Hides the meter's parent so that its frame is hidden along with it.
			swingImage.gameObject.transform.parent.gameObject.SetActive (isVisible);
			break;
		case HUD.ControlType.SpeedControl:
			speedSlider.gameObject.transform.parent.gameObject.SetActive (isVisible);
			break;
		} 
	}

	#region swing methods
	/// <summary>
	/// Starts at max and moves toward min first; speed is in fill units per second.
	/// </summary>
	public void ActivateSwingDirectionControl(float speed, float min = 0.0f, float max = 1.0f)
	{
		_minVal = min;
		_maxVal = max;
		swingImage.fillAmount = max;
		swingSpeed = speed;
		_swingValue = swingImage.fillAmount;
		ChangeState(ControlState.Swing_Reverse);
	}

	public void DeactivateSwingDirectionControl()
	{
		ChangeState (ControlState.No_Action);
	}
	#endregion

	#region speed methods
	/// <summary>
	/// For Ralvozo one of four values is drawn, and 0.7 is listed twice, so it comes up half the
	/// time; every other game type uses 0.25.
	/// </summary>
	public void PickRandomSpeed()
	{
		if(GameManager.Instance.ProjectSettings.gameType == GameType.Ralvozo)
		{
			float[] speeds = { 0, 0.7f, 0.7f, 0.35f };
			_speedValue = speeds[Random.Range(0, speeds.Length)];
		}else{
			_speedValue = 0.25f;
		}
	}

	/// <summary>
	/// Clamps stopMeter into the range 0.05 to 1 and restarts the fill from empty.
	/// </summary>
	public void ActivateSpeedControl(float speed,float stopMeter = 0.0f)
	{
		stopParam = stopMeter;
		if (stopParam >= 1.0f) {
			stopParam = 1.0f;
		}
		if (stopParam <= 0.05f) {
			stopParam = 0.05f;
		}
		ballSpeed = speed;
		speedSlider.fillAmount = 0;
		_speedValue = speedSlider.fillAmount;
		ChangeState (ControlState.Speed_UpSide);
	}

	public void DeActivateSpeedControl()
	{
		ChangeState (ControlState.No_Action);
	}
	#endregion

	#region Timing text methods

	public void UpdateTimingText(string text)
	{
		Text txt = timingText.GetComponent<Text> ();
		txt.text = text;
	}

	#endregion

	public void EnableTutorialBG(bool isEnable)
	{
		if (bgTut) {
			bgTut.SetActive (isEnable);
		}
	}

	/// <summary>
	/// Both methods act on every toggle under the side-selection group, inactive ones included.
	/// </summary>
	public void EnableSideSelectionInteraction(bool val)
	{
		foreach (Toggle tg in sideSelParent.GetComponentsInChildren<Toggle>(true)) {
			tg.interactable = val;
		}
	}
	public void ShowSideSelectionBtns(bool flag)
	{
		foreach (Toggle bgobj in sideSelParent.GetComponentsInChildren<Toggle>(true)) {
			bgobj.gameObject.SetActive (flag);
		}
	}
	
	/// <summary>
	/// Looks up the panel by name under this object on every call.
	/// </summary>
	public void ShowTutorialPanel(string panelName,bool val)
	{
		GameObject panelObj = GlobalHelper.FindChildGameObject (transform, panelName, true);
		panelObj.gameObject.SetActive (val);
	}
}
