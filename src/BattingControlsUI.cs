/*
 * Drives the batting HUD for two control modes, swipe and tap, plus the Run/Cancel button. Awake
 * caches the HUD children by name and wires every child Button and Toggle to OnClick and
 * OnValueChange. OnEnable subscribes to batsman-ready and HUD-arrangement events and lays the HUD
 * out for left- or right-handed play. When a batsman is ready, tap mode accepts a screen tap whose
 * height picks a grounded or lofted shot, while swipe mode forwards InputManager swipes; both
 * queue a BatsmanSwipeEvent. ResetBattingUI undoes that readiness on each mode change, and the Run
 * button's GameObject name doubles as its Run/Cancel state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Privador.GameConsts;
using Privador.GameEvents;
using Privador;
using Privador.UI;

public class BattingControlsUI : MonoBehaviour {
    public GameConsts.Enums.SwipeDirection swipeDirection;
    public Sprite _cancelImg,_runButtonBG;
    public Texture texToDisplayClickArea;
    public GameObject clickParticleEffect;
    /// <summary>
    /// Read from the HUD joystick on every access, so HUD.Instance must exist whenever this is
    /// used.
    /// </summary>
    public Graphic pointerGraphic { get { return HUD.Instance.JoystickCtrl.GetDirectionControl(); } }
    public float speed = 1;

    [SerializeField]
	private GameConsts.Enums.BattingControlsType _battingControlsType = GameConsts.Enums.BattingControlsType.Swipe;
	/// <summary>
	/// Changing the mode first hides and resets the old mode's UI, then shows and resets the new
	/// one. Assigning the current mode does nothing, so Start only has an effect when GameManager's
	/// mode differs from the serialized value.
	/// </summary>
	public GameConsts.Enums.BattingControlsType BattingControlsType
	{
		set
		{
			if (_battingControlsType != value)
			{
				EnableBattingUI(false);
				_battingControlsType = value;
				EnableBattingUI(true);
			}
		}
		get
		{
			return _battingControlsType;
		}		
	}

	private Dictionary<GameConsts.Enums.BattingControlsType, GameObject> battingUIs;
    private Dictionary<string, GameObject> _battingHUDElements;
    private ClassicButtonControl _tapControl;
    public ClassicButtonControl TapControl
    {
        get
        {
            return _tapControl;
        }
    }

    /// <summary>
    /// Holds every child button, inactive ones included, collected in Awake. In tap mode
    /// ResetBattingUI disables all of them except the Run/Cancel button.
    /// </summary>
    private List<Button> buttons;
    /// <summary>
    /// The last visibility applied to the Run button, so EnableRunButton can skip repeated calls
    /// with the same value.
    /// </summary>
    private bool _prevStatus;
    private Animator _animator;

    private GameObject _shotTypeToggle;

    int StartBlink_AnimID = Animator.StringToHash("StartBlink");
    Animator _runButtonAnimator;

    /// <summary>
    /// Candidate directions for the right side. Both this list and the left one include Down.
    /// </summary>
    private List<GameConsts.Enums.SwipeDirection> _rightDirs = new List<GameConsts.Enums.SwipeDirection>()
    {
        GameConsts.Enums.SwipeDirection.Right,
        GameConsts.Enums.SwipeDirection.UpRight,
        GameConsts.Enums.SwipeDirection.DownRight,
        GameConsts.Enums.SwipeDirection.Down
    };

    private List<GameConsts.Enums.SwipeDirection> _leftDirs = new List<GameConsts.Enums.SwipeDirection>()
    {
        GameConsts.Enums.SwipeDirection.Left,
        GameConsts.Enums.SwipeDirection.Upleft,
        GameConsts.Enums.SwipeDirection.DownLeft,
        GameConsts.Enums.SwipeDirection.Down
    };

	private void Awake()
    {
        _tapControl = GlobalHelper.FindChildGameObject(transform, "TapControl", true).GetComponent<ClassicButtonControl>();
        _battingHUDElements = new Dictionary<string, GameObject>()
        {
            { "ShotSelection", GlobalHelper.FindChildGameObject(transform, "ShotSelection", true) },
            { "TapControl", GlobalHelper.FindChildGameObject(transform, "TapControl",true) },
            { "RunButton", GlobalHelper.FindChildGameObject(transform, "Run", true) },
            { "ShotTypeTut", GlobalHelper.FindChildGameObject(transform, "ShotTypeTut", true) },
            { "ShotDirectionGroup", GlobalHelper.FindChildGameObject(transform, "ShotDirectionGroup", true) },
            { "TAP_DirSelectionTutorial", GlobalHelper.FindChildGameObject(transform, "TAP_DirSelectionTutorial", true) }
        };

        _animator = GetComponent<Animator>();

        // The Run button's starting sprite is kept so it can be restored after the button has
        // shown the cancel image.
        _runButtonBG = _battingHUDElements["RunButton"].GetComponent<Button>().image.sprite;
        _prevStatus = _battingHUDElements["RunButton"].activeSelf;

        _runButtonAnimator = _battingHUDElements["RunButton"].GetComponent<Animator>();

        // Every button starts non-interactable. EnableRunButton turns the Run button on when it is
        // shown.
        buttons = new List<Button>(GetComponentsInChildren<Button>(true));
        foreach (Button button in buttons)
        {
            // Copies the loop variable so each listener passes its own button to OnClick.
            Button temp = button;
            button.onClick.AddListener(() => OnClick(temp));
            button.interactable = false;
        }

        foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
        {
            Toggle temp = toggle;
            toggle.onValueChanged.AddListener((val) => OnValueChange(val, temp));
        }

        battingUIs = new Dictionary<GameConsts.Enums.BattingControlsType, GameObject>()
        {
            { GameConsts.Enums.BattingControlsType.Swipe, GlobalHelper.FindChildGameObject(transform, "ShotSelection", true) },
            { GameConsts.Enums.BattingControlsType.Tap, GlobalHelper.FindChildGameObject(transform, "TapControl", true) }
        };

        GameObject activeBattingUi = battingUIs[SingleTon<GameManager>.Instance.BattingControlType];

        _shotTypeToggle = GetHUDObject("ShotSelection");
    }

	private void OnEnable()
    {
        ListenToEvents(true);
        // Applies the saved HUD arrangement right away, because the change event only covers later
        // changes.
        OnBattingHUDArrangementChanged(new BattingHUDChangedEvent(SingleTon<GameManager>.Instance.gameSettings.BattingHUD));
    }
	private void Start()
	{
		BattingControlsType = SingleTon<GameManager>.Instance.BattingControlType;
    }

    private void OnDisable()
    {
        // Stops a pending run-button tutorial coroutine so it cannot fire while the HUD is
        // disabled.
        StopAllCoroutines();
        ListenToEvents(false);
    }
    private void Update()
    {
        if (BattingControlsType == GameConsts.Enums.BattingControlsType.Tap)
        {
            TapInputUpdate();
        }
    }

    #region PublicMethods
    /// <summary>
    /// Shows or hides only the current mode's root object, then resets input state for that mode.
    /// In swipe mode the shot-type toggle is also made interactable again.
    /// </summary>
    public void EnableBattingUI(bool val)
    {
        if (_battingControlsType == GameConsts.Enums.BattingControlsType.Swipe)
        {
            GameObject shotSelectionUI = GetHUDObject("ShotSelection");
            if (shotSelectionUI)
            {
                shotSelectionUI.SetActive(val);
            }
            _shotTypeToggle.GetComponent<Toggle>().interactable = true;
        }
        else if (_battingControlsType == GameConsts.Enums.BattingControlsType.Tap)
        {
            GameObject tapControlsUi = GetHUDObject("TapControl");
            if (tapControlsUi)
            {
                tapControlsUi.SetActive(val);
            }
        }

        ResetBattingUI();
    }

    /// <summary>
    /// Exits early in three cases: this HUD is inactive, the value matches the last one applied, or
    /// a batting tutorial has not yet allowed the Run button. Hiding also restores the "Run" name,
    /// label, black text and sprite, so a button hidden mid-run comes back as Run next time.
    /// </summary>
    public void EnableRunButton(bool val)
    {
        if (!gameObject.activeSelf)
            return;

        if (_prevStatus == val)
            return;

        if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.IsBattingTutorial() && !SingleTon<TutorialManager>.Instance.CanShowRunButton)
            return;
        
        GameObject go = _battingHUDElements["RunButton"];
        if (go)
        {
            Text goText = go.GetComponentInChildren<Text>();
            Button goButton = go.GetComponent<Button>();
            
            if (!val)
            {
                go.name = "Run";
                if (goText)
                {
                    TextUtils.Set(goText, Locale.RUN);
					goText.color = Color.black;
                }

                if (goButton)
                {
                    goButton.image.sprite = _runButtonBG;
                }
            }
            if (goButton)
            {
                goButton.interactable = val;
            }
            
            go.SetActive(val);

            _prevStatus = val;

            SetRunButtonBlink(val);
        }		
        
        // Runs whenever the guards above passed, even when the button was just hidden. The
        // coroutine waits 0.5 seconds and enters the run tutorial only if that state has not been
        // visited yet.
        if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.IsBattingTutorial())
        {
            StartCoroutine("StartRunButtonTutorial", .5f);
        }
    }

    /// <summary>
    /// An empty object name falls back to the "ShotTypeTut" label. The shot-type toggle's
    /// interactability and the animator's HighLight flag both follow val, so the toggle can only be
    /// used while the tutorial prompt is shown.
    /// </summary>
    public void EnableShotTypeTutorial(bool val, string txtToShow, string gameObjectName = "")
    {
        if(string.IsNullOrEmpty(gameObjectName))
        {
            gameObjectName = "ShotTypeTut";
        }

        GameObject go = GetHUDObject(gameObjectName);
        if (go)
        {
            go.GetComponent<Text>().text = txtToShow;
            go.SetActive(val);
            
            _shotTypeToggle.GetComponent<Toggle>().interactable = val;
            if (_animator)
            {
                _animator.SetBool("HighLight", val);
            }
        }
    }

    public void EnableShotTypeUI(bool val)
    {
        if (_shotTypeToggle)
        {
            _shotTypeToggle.SetActive(val);
        }
    }

    /// <summary>
    /// Grounded turns the toggle off and any other type turns it on, then the toggle is locked. A
    /// changed isOn raises onValueChanged, so OnValueChange also updates SelectedShotType and the
    /// label.
    /// </summary>
    public void SetShotType(GameMechanics.ShotType shotType)
    {
        if (_shotTypeToggle)
        {
            _shotTypeToggle.GetComponent<Toggle>().isOn = (shotType == GameMechanics.ShotType.GROUNDED? false : true);
            _shotTypeToggle.GetComponent<Toggle>().interactable = false;
        }
    }

    public void SetDirectionTo(GameConsts.Enums.SwipeDirection dir)
    {
        if (TapControl != null)
        {
            TapControl.SwithDirectionTo(dir);
        }
    }

    public void SetDirectionWheelInteractability(bool val)
    {
        if (TapControl != null)
        {
            TapControl.SetInteractability(val);
        }
    }
    #endregion
    #region UIListenerMethods
    /// <summary>
    /// The button's name is its state. Pressing Run queues RunButtonClickedEvent(false), sets both
    /// batsman and runner to running, stops the blink and renames the button Cancel with the cancel
    /// sprite. Pressing Cancel queues the event with true, restores the Run look and restarts the
    /// blink.
    /// </summary>
    private void OnClick(Button b)
    {
        switch (b.name)
        {
            case "Run":
                EventManager.Instance.QueueEvent(new RunButtonClickedEvent(false));
                if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.IsBattingTutorial())
                {
                    EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(GameConsts.Enums.TutorialActions.PressRunButton));
                }

                b.gameObject.name = "Cancel";                
                b.GetComponentInChildren<Text>().text = TextUtils.Get(Locale.CANCEL) + "\n" + TextUtils.Get(Locale.RUN);
                b.GetComponentInChildren<Text>().color = Color.white;
                b.image.sprite = _cancelImg;
                PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
                PlayerManagement.Instance.Runner.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);

                SetRunButtonBlink(false);
                break;

            case "Cancel":
                b.gameObject.name = "Run";
                TextUtils.Set(b.GetComponentInChildren<Text>(), Locale.RUN);
                b.GetComponentInChildren<Text>().color = Color.black;
                b.image.sprite = _runButtonBG;
                EventManager.Instance.QueueEvent(new RunButtonClickedEvent(true));

                SetRunButtonBlink(true);
                break;
        }
    }

    private void TapInputUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Presses over UI elements are ignored, except during a tutorial, when they count
            // anyway.
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() || SingleTon<GameManager>.Instance.IsTutorialActive)
            {
                if (_canTakeTapInput)
                {
                    // Input.mousePosition starts at the bottom-left, so this rectangle is the
                    // lower half of the screen. On a 1080-pixel-high screen, a tap at y 300
                    // selects a grounded shot and one at y 700 a lofted shot.
                    if (new Rect(0, 0, Screen.width, Screen.height / 2f).Contains(Input.mousePosition))
                    {
                        GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.GROUNDED;
                        if (ParticleManager.Instance)
                        {
                            ParticleManager.Instance.ShowTapParticle(Input.mousePosition, 10, false);
                        }
                    }
                    else
                    {
                        GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.LOFT;
                        if (ParticleManager.Instance)
                        {
                            ParticleManager.Instance.ShowTapParticle(Input.mousePosition, 10, true);
                        }
                    }

                    // The shot is played on release, not on press. Returning here skips the
                    // release check in the same frame as the press.
                    _isTap = true;
                    return;
                }
            }            
        }

        // Only a release that follows an accepted press plays the shot. The flag is then cleared,
        // so one tap plays one shot.
        if (Input.GetKeyUp(KeyCode.Mouse0) && _isTap)
        {
            PlayShot();
            _isTap = false;
        }
    }

    private void PlayShot()
    {
        // Tap shots use the swipeDirection field rather than a direction read from input.
        EventManager.Instance.QueueEvent(new BatsmanSwipeEvent(swipeDirection));

        if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.IsBattingTutorial())
        {
            GameConsts.Enums.TutorialActions action = GameMechanics.Instance.SelectedShotType == GameMechanics.ShotType.GROUNDED ? GameConsts.Enums.TutorialActions.SetShotTypeGround : GameConsts.Enums.TutorialActions.SetShotTypeLoft;
            EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(action));

            // On the third visit to the PlayShot tutorial state, the shot also counts as the
            // Deffend action.
            if (SingleTon<TutorialManager>.Instance.GetNoOfTimesStateVisited(GameConsts.Enums.TutorialStates.PlayShot) == 3)
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(GameConsts.Enums.TutorialActions.Deffend));
            }
        }
    }

    private bool _isTap;

    /// <summary>
    /// Spawns the click effect at pos and tints lofted ones red. Nothing happens if no effect
    /// prefab is assigned.
    /// </summary>
    private void SpawnClickParticle(Vector3 pos, bool isLoft = false)
    {
        if (clickParticleEffect)
        {
            GameObject particle = Instantiate(clickParticleEffect, pos, Quaternion.identity);
            if(isLoft)
            {
                particle.GetComponent<ParticleSystem>().startColor = Color.red;
            }
        }
    }

    /// <summary>
    /// Only the toggle named ShotSelection is handled: on means lofted, off means grounded, and the
    /// label is set to match. In a batting tutorial the choice is reported as a tutorial action
    /// first.
    /// </summary>
    private void OnValueChange(bool val, Toggle t)
    {
        switch (t.name)
        {
            case "ShotSelection":
                if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.IsBattingTutorial())
                {
                    GameConsts.Enums.TutorialActions action = !val ? GameConsts.Enums.TutorialActions.SetShotTypeGround : GameConsts.Enums.TutorialActions.SetShotTypeLoft;
                    EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(action));
                }
                GameMechanics.Instance.SelectedShotType = val ? GameMechanics.ShotType.LOFT : GameMechanics.ShotType.GROUNDED;
                t.GetComponentInChildren<Text>().text = val ? TextUtils.Get(Locale.LOFT) : TextUtils.Get(Locale.GROUND);
                break;
        }
    }
    private bool _canTakeTapInput;
    /// <summary>
    /// Arms input for the current mode. Tap mode accepts the next press; swipe mode subscribes
    /// OnSwipe and turns on swipe particles. ResetBattingUI disarms both.
    /// </summary>
    private void OnBatsmanReady(BatsmanReadyToBatEvent eventInfo)
    {
        if(_battingControlsType == GameConsts.Enums.BattingControlsType.Tap)
        {
            _canTakeTapInput = true;
        }
        else if(_battingControlsType == GameConsts.Enums.BattingControlsType.Swipe)
        {
            InputManager.Instance.showSwipeParticles = true;
            EventManager.Instance.AddListener<InputManager.SwipeEvent>(OnSwipe);
        }
    }
    private void OnSwipe(InputManager.SwipeEvent eventInfo)
    {
        EventManager.Instance.QueueEvent(new BatsmanSwipeEvent(eventInfo.swipeDirection));
    }
    #endregion

    /// <summary>
    /// Tap mode disables every button whose name contains neither Run nor Cancel and stops tap
    /// input. Swipe mode unsubscribes OnSwipe and hides swipe particles. Both modes leave
    /// InputManager dragging enabled. The mode setter calls this for both the old and the new mode,
    /// so a switch disarms both.
    /// </summary>
    private void ResetBattingUI()
    {
        if (_battingControlsType == GameConsts.Enums.BattingControlsType.Tap)
        {
            foreach (Button b in buttons)
            {
                if (!b.name.Contains("Run") && !b.name.Contains("Cancel"))
                {
                    b.interactable = false;
                }
            }
            _canTakeTapInput = false;
            InputManager.Instance.CanDrag = true;
        }
        else if(_battingControlsType == GameConsts.Enums.BattingControlsType.Swipe)
        {
            EventManager.Instance.RemoveListener<InputManager.SwipeEvent>(OnSwipe);
            InputManager.Instance.CanDrag = true;
            InputManager.Instance.showSwipeParticles = false;
        }
    }

    IEnumerator StartRunButtonTutorial(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.IsBattingTutorial() && !SingleTon<TutorialManager>.Instance.IsStateVisited(GameConsts.Enums.TutorialStates.RunTutorial))
        {
            SingleTon<TutorialManager>.Instance.SetStateTo(GameConsts.Enums.TutorialStates.RunTutorial);
        }
    }

    /// <summary>
    /// A left-handed arrangement anchors each element to the left edge, and any other arrangement
    /// to the right. The shot selector sits 15 units inward at mid-height (x +15 on the left, -15
    /// on the right). The direction group sits on the bottom corner, 20 units outward and 60 up.
    /// The Run button is centred vertically on the edge with no offset.
    /// </summary>
    private void OnBattingHUDArrangementChanged(BattingHUDChangedEvent eventInfo)
    {
        GameConsts.Enums.BattingHUDArrangement hudType = eventInfo.hudType;
        GameObject shotSelectionUI = GetHUDObject("ShotSelection");
        bool isLeftHanded = hudType == GameConsts.Enums.BattingHUDArrangement.LeftHanded;
        if (shotSelectionUI)
        {
            RectTransform shotSelectionUiRectTrans = shotSelectionUI.GetComponent<RectTransform>();
            shotSelectionUiRectTrans.pivot = shotSelectionUiRectTrans.anchorMin = shotSelectionUiRectTrans.anchorMax = new Vector2(isLeftHanded ? 0 : 1, 0.5f);
            shotSelectionUiRectTrans.anchoredPosition3D = new Vector3((isLeftHanded? 1 : -1) * 15, 0, 0);
        }

        GameObject shotDirectionGroupUI = GetHUDObject("ShotDirectionGroup");
        if (shotDirectionGroupUI)
        {
            RectTransform shotDirGroupRectTrans = shotDirectionGroupUI.GetComponent<RectTransform>();
            shotDirGroupRectTrans.pivot = shotDirGroupRectTrans.anchorMin = shotDirGroupRectTrans.anchorMax = new Vector2(isLeftHanded ? 0 : 1 , 0);
            shotDirGroupRectTrans.anchoredPosition3D = new Vector3((isLeftHanded ? -1 : 1) * 20, 60, 0);
        }

        GameObject runButton = GetHUDObject("RunButton");
        if(runButton)
        {
            RectTransform runButtonRecTrans = runButton.GetComponent<RectTransform>();
            runButtonRecTrans.pivot = runButtonRecTrans.anchorMin = runButtonRecTrans.anchorMax = new Vector2(isLeftHanded ? 0 : 1, 0.5f);
            runButtonRecTrans.anchoredPosition3D = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Does nothing when no EventManager instance exists; listeners are then neither added nor
    /// removed.
    /// </summary>
    private void ListenToEvents(bool val)
    {
        if (EventManager.Instance)
        {
            if (val)
            {
                EventManager.Instance.AddListener<BatsmanReadyToBatEvent>(OnBatsmanReady);
                EventManager.Instance.AddListener<BattingHUDChangedEvent>(OnBattingHUDArrangementChanged);
            }
            else
            {
                EventManager.Instance.RemoveListener<BatsmanReadyToBatEvent>(OnBatsmanReady);
                EventManager.Instance.RemoveListener<BattingHUDChangedEvent>(OnBattingHUDArrangementChanged);
            }
        }
    }

    /// <summary>
    /// Returns null and logs the name when it is not one of the keys cached in Awake.
    /// </summary>
    GameObject GetHUDObject(string name)
    {
        GameObject go = null;
        if (_battingHUDElements.TryGetValue(name, out go))
        {
            return go;
        }
        Debug.Log("Could not find the HUD element : " + name);

        return go;
    }
    
    /// <summary>
    /// The integer overload of Random.Range excludes its maximum, so the index runs from 0 to Count
    /// - 1. The list must not be empty.
    /// </summary>
    GameConsts.Enums.SwipeDirection GetRandomDir(ref List<GameConsts.Enums.SwipeDirection> directions)
    {
        int randIndex = UnityEngine.Random.Range(0, directions.Count);
        return directions[randIndex];
    }

    /// <summary>
    /// Skipped when the Run button has no Animator.
    /// </summary>
    void SetRunButtonBlink(bool val)
    {
        if (_runButtonAnimator)
        {
            _runButtonAnimator.SetBool(StartBlink_AnimID, val);
        }
    }
}
