/*
 * Drives the in-match batting HUD. Awake caches the run button, the Setup panel and two popups,
 * and wires every child Button to one click handler that branches on the button's current name.
 * While enabled, it forwards swipe, tap and batsman-ready events to the current batting control,
 * but only when that control's type matches the event. The run button toggles between run and
 * cancel by renaming itself, so each click depends on the last switch. Public properties lazily
 * find child components, and after re-arrangement the tutorial companion receives the Setup
 * panel's resting layout from here.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.GameEvents;
public class HUDController : MonoBehaviour
{
    /// <summary>
    /// Serialized references may be left empty in the inspector. The properties below then search
    /// children, inactive ones included, on first access and cache what they find.
    /// </summary>
    [SerializeField]
    FieldersSetupUI _fielderSetupUI;

    [SerializeField]
    TapBattingControl _tapControlSetup;

    [SerializeField]
    SwipeBattingControl _swipeControlSetup;

    /// <summary>
    /// Not serialized; filled only through PowershotSetUp, which can leave it null when no such
    /// child exists.
    /// </summary>
    private PowerShotIngameUI _powershotSetup;

    /// <summary>
    /// The getter's fallback searches active children only, unlike the other lookups, and the
    /// setter lets other code replace the control outright.
    /// </summary>
    [SerializeField]
    BattingInputControl _currentBattingControl;

    [SerializeField]
    HUDControllerTutorial _hudControllerTutorial;

    PresetGroupUI _fielderPresets;


    public Sprite cancelRunSprite;
    public Sprite runButtonSprite;
    GameObject _ground;
    Button _runButton;
    Text _runButtonText;
    /// <summary>
    /// Hashing the Animator parameter once per instance lets the SetBool calls skip the string
    /// lookup.
    /// </summary>
    int Animate_AnimID = Animator.StringToHash("Animate");

    /// <summary>
    /// Found in Init from the child named "Setup". OnEnable rescales it, and OnHUDReArranged
    /// re-anchors it.
    /// </summary>
    RectTransform _completeSetup;
    /// <summary>
    /// Holds whichever of the tap or swipe control objects EnableBattingHUD chose last; it is null
    /// until then.
    /// </summary>
    GameObject _currentActiveBattingControlObj;
    GameObject powerShotDescription;
    GameObject stumpingPreview;

    public FieldersSetupUI FielderSetupUI
    {
        get
        {
            if (_fielderSetupUI == null)
            {
                // Needs at least one FieldersSetupUI below this object, active or not. The first
                // match is cached, and the search runs again only once the reference reads null.
                _fielderSetupUI = GetComponentsInChildren<FieldersSetupUI>(true)[0];
            }
            return _fielderSetupUI;
        }
    }
    public TapBattingControl TapControlSetup
    {
        get
        {
            if (_tapControlSetup == null)
            {
                _tapControlSetup = GetComponentsInChildren<TapBattingControl>(true)[0];
            }
            return _tapControlSetup;
        }
    }
    public SwipeBattingControl SwipeControlSetup
    {
        get
        {
            if (_swipeControlSetup == null)
            {
                _swipeControlSetup = GetComponentsInChildren<SwipeBattingControl>(true)[0];
            }
            return _swipeControlSetup;
        }
    }

    public PowerShotIngameUI PowershotSetUp
    {
        get
        {
            if (_powershotSetup == null)
            {
                // This overload returns null instead of throwing when nothing matches, so callers
                // such as EnableBattingHUD check the result.
                _powershotSetup = GetComponentInChildren<PowerShotIngameUI>(true);
            }
            return _powershotSetup;
        }
    }
    public BattingInputControl CurrentBattingControl
    {
        get
        {
            if (_currentBattingControl == null)
            {
                _currentBattingControl = GetComponentInChildren<BattingInputControl>();
            }
            return _currentBattingControl;
        }
        set
        {
            _currentBattingControl = value;
        }
    }

    public HUDControllerTutorial HudControllerTutorial
    {
        get
        {
            if (_hudControllerTutorial == null)
            {
                // Looks on this same GameObject, not in its children.
                _hudControllerTutorial = GetComponent<HUDControllerTutorial>();
            }
            return _hudControllerTutorial;
        }
    }
    public PresetGroupUI FielderPresets
    {
        get
        {
            if (_fielderPresets == null)
            {
                _fielderPresets = GetComponentsInChildren<PresetGroupUI>(true)[0];
            }
            return _fielderPresets;
        }
    }

    /// <summary>
    /// Null until Init has run in Awake.
    /// </summary>
    public RectTransform CompleteSetup { get { return _completeSetup; } }
    #region Unity Methods
    void Awake()
    {
        Init();
    }
    /// <summary>
    /// Subscribes first, then scales the Setup panel: 0.9 for a human batsman on tap controls, and
    /// 0.8 for swipe controls or an AI batsman. The human branch also requires an in-game manager
    /// and a found Setup panel.
    /// </summary>
    private void OnEnable()
    {
        ListenToEvents(true);
        if (PlayerManagement.Instance)
        {
            if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer())
            {
                if (InGameManager.Instance && _completeSetup)
                {
                    if (GameManager.Instance.BattingControlType == Privador.GameConsts.Enums.BattingControlsType.Tap)
                    {
                        _completeSetup.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    }
                    else
                    {
                        _completeSetup.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                }
            }
            else
            {
                _completeSetup.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
        // In special modes, the fielder setup's parent container is hidden every time this HUD is
        // enabled.
        if (GameManager.Instance.IsSpecialMode() && FielderSetupUI && FielderSetupUI.transform.parent.gameObject.activeSelf)
        {
            FielderSetupUI.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Mirrors OnEnable by removing the same three handlers.
    /// </summary>
    private void OnDisable()
    {
        ListenToEvents(false);
    }


    #endregion
    #region Public Methods
    /// <summary>
    /// Repositions only when the fielder UI object is itself active; a hidden panel is left
    /// untouched.
    /// </summary>
    public void RefreshFieldersPreset()
    {
        if (FielderSetupUI && FielderSetupUI.gameObject.activeSelf)
        {
            FielderSetupUI.RefreshFieldersUIPos();
        }
    }
    public void EnablePresetsTutorial(bool isEnable)
    {
        HUD.Instance.BowlingCtrls.EnableTutorialBG(isEnable);
        // The "PresetTutorial" child is looked up by name on every call, inactive children
        // included.
        GlobalHelper.FindChildGameObject(transform, "PresetTutorial", true).SetActive(isEnable);
    }
    /// <summary>
    /// Hiding (false) first resets the button's name, text and sprite to RUN, then stops its
    /// animation. Showing (true) hides the batting controls outside special modes, starts the
    /// animation and marks the batsman not ready. In a batting tutorial that has not yet allowed
    /// the run button, the call returns before changing anything.
    /// </summary>
    public void EnableRunButton(bool val)
    {
        if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.IsBattingTutorial() && !TutorialManager.Instance.CanShowRunButton)
        {
            return;
        }
        if (CurrentBattingControl && val && !GameManager.Instance.IsSpecialMode())
        {
            EnableBattingHUD(!val);
        }
        if (_runButton && !GameManager.Instance.IsSpecialMode())
        {
            if (!val)
            {
                SwithRunButton(val);
            }
            _runButton.gameObject.SetActive(val);
            var text = _runButton.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = TextUtils.Get(Locale.RUN);
            }
            _runButton.GetComponent<Animator>().SetBool(Animate_AnimID, val);
        }
        if (val)
        {
            // Calls the handler directly instead of queueing an event, so the current control
            // stops taking input immediately.
            OnBatsmanReady(new BatsmanReadyToBatEvent(false));
            if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.IsBattingTutorial())
            {
                // The run tutorial step is entered only the first time; later calls leave the
                // tutorial state alone.
                if (!TutorialManager.Instance.IsStateVisited(GameConsts.Enums.TutorialStates.RunTutorial))
                {
                    TutorialManager.Instance.SetStateTo(GameConsts.Enums.TutorialStates.RunTutorial);
                }
            }

        }

    }
    
    /// <summary>
    /// Only clickability changes; the button stays visible.
    /// </summary>
    public void SetRunToggleInteractability(bool val)
    {
        if (_runButton)
        {
            _runButton.interactable = val;
        }

    }
    public void ShowGround(bool isEnable)
    {
        // A missing "GroundMini" child is ignored.
        var t = GlobalHelper.FindChildGameObject(transform, "GroundMini", true);
        if (t)
        {
            t.SetActive(isEnable);
        }
    }
    /// <summary>
    /// Chooses the tap or swipe control object from the game's control type, then shows or hides it
    /// together with the power shot UI. When enabling, the previous object is hidden first, so a
    /// type change leaves only the new one visible. With any other control type, enabling shows no
    /// control, while disabling still hides the previously chosen one.
    /// </summary>
    public void EnableBattingHUD(bool val)
    {
        // Outside a match, with no in-game manager, nothing changes.
        if (InGameManager.Instance == null)
        {
            return;
        }
        if (_currentActiveBattingControlObj && val)
        {
            _currentActiveBattingControlObj.SetActive(false);
            _currentActiveBattingControlObj = null;
        }
        if (GameManager.Instance.BattingControlType == GameConsts.Enums.BattingControlsType.Tap)
        {
            _currentActiveBattingControlObj = TapControlSetup.gameObject;
        }
        else if (GameManager.Instance.BattingControlType == GameConsts.Enums.BattingControlsType.Swipe)
        {
            _currentActiveBattingControlObj = SwipeControlSetup.gameObject;
        }

        if (_currentActiveBattingControlObj)
        {
            _currentActiveBattingControlObj.SetActive(val);
        }
        if (PowershotSetUp != null)
        {
            PowershotSetUp.gameObject.SetActive(val);
        }


    }
    /// <summary>
    /// Relies on EnableBattingHUD having set the field. Only direct children are toggled; the
    /// control's root object keeps its state.
    /// </summary>
    public void ToggleBattingControlImages(bool isEnable)
    {
        foreach (Transform t in _currentActiveBattingControlObj.transform)
        {
            t.gameObject.SetActive(isEnable);
        }
    }
    public void EnableFieldPresetModification(bool val)
    {
        if (FielderPresets)
        {
            FielderPresets.gameObject.SetActive(val);
        }
    }
    /// <summary>
    /// Pins the Setup panel to the bottom-left or bottom-right corner, 50 units inward and 100 up.
    /// Left gives anchor and pivot (0,0) at (50,100); right gives (1,0) at (-50,100). The new
    /// resting layout is copied to the tutorial component so its highlight animation returns here,
    /// not to the layout it captured in Awake.
    /// </summary>
    public void OnHUDReArranged(bool isLeft)
    {
        if (CompleteSetup == null)
        {
            return;
        }
        CompleteSetup.pivot = CompleteSetup.anchorMin = CompleteSetup.anchorMax = new Vector2(isLeft ? 0f : 1f, 0f);
        CompleteSetup.anchoredPosition3D = new Vector3((isLeft ? 1 : -1) * 50f, 100f, 0f);
        HudControllerTutorial.InitialSetupPivot = CompleteSetup.pivot;
        HudControllerTutorial.IniSetupPosition = CompleteSetup.anchoredPosition;
    }
    /// <summary>
    /// False when Init found no "StumpingPreview" child.
    /// </summary>
    public bool IsStumpingPreviewEnabled()
    {
        if (stumpingPreview != null)
        {
            return stumpingPreview.activeSelf;
        }
        return false;
    }
    /// <summary>
    /// False when Init found no "PowershotDescription" child.
    /// </summary>
    public bool IsPwerShotDescriptionEnabled()
    {
        if (powerShotDescription == null)
        {
            return false;
        }
        return powerShotDescription.activeSelf;
    }
    /// <summary>
    /// Showing pauses the game by setting timeScale to zero, and the StumpingOk button's handler
    /// hides the preview and restores timeScale to 1. Hiding only deactivates the preview and
    /// leaves timeScale as it is.
    /// </summary>
    public void EnableStumpingPreview(bool isActive)
    {
        if (!isActive)
        {
            if (stumpingPreview != null)
            {
                stumpingPreview.SetActive(isActive);
            }
        }
        else
        {
            if (stumpingPreview != null)
            {
                Time.timeScale = 0.0f;
                stumpingPreview.SetActive(isActive);
                GlobalHelper.FindChildGameObject(stumpingPreview.transform, "StumpingOk", true).GetComponent<Button>().onClick.AddListener(() =>
                {
                    stumpingPreview.SetActive(false);
                    Time.timeScale = 1.0f;
                });
            }
        }
    }
    /// <summary>
    /// Shows the description only while the saved value under "powershotDescShown" reads 0. It
    /// pauses time and shows the power shot UI beside it. The OK handler hides both, writes 1 under
    /// that key through PlayerPrefs, sets the in-game state to IGS_UI and resumes time.
    /// </summary>
    public void EnablePowershotDescription(bool isActive)
    {
        if (!isActive)
        {
            if (powerShotDescription != null)
            {
                powerShotDescription.SetActive(isActive);
            }
        }
        else
        {
            if (SaveManager.GetInt("powershotDescShown", 0) == 0 && powerShotDescription != null)
            {
                Time.timeScale = 0.0f;
                powerShotDescription.SetActive(isActive);
                _powershotSetup.gameObject.SetActive(true);
                GlobalHelper.FindChildGameObject(powerShotDescription.transform, "PowershotDescOk", true).GetComponent<Button>().onClick.AddListener(() =>
                {
                    powerShotDescription.SetActive(false);
                    _powershotSetup.gameObject.SetActive(false);
                    PlayerPrefs.SetInt("powershotDescShown", 1);
                    InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_UI);
                    Time.timeScale = 1.0f;
                });
            }
        }
    }
    #endregion


    #region Private Methods
    /// <summary>
    /// Every child button routes here, and the case is chosen by the button's name at click time;
    /// names other than RUN and CANCEL do nothing. RUN turns the button into CANCEL, stops its
    /// animation, queues a click event with false and sets both batsman and runner running. CANCEL
    /// reverses the face, restarts the animation and sends true. In multiplayer while batting, both
    /// cases also notify the network.
    /// </summary>
    void OnClick(Button b)
    {
        switch (b.name)
        {
            case "RUN":
                SwithRunButton(true);
                b.GetComponent<Animator>().SetBool(Animate_AnimID, false);
                EventManager.Instance.QueueEvent(new RunButtonClickedEvent(false));
                PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
                PlayerManagement.Instance.Runner.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
                if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.IsBattingTutorial())
                {
                    EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(GameConsts.Enums.TutorialActions.PressRunButton));
                }
                if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer && NetworkEventManager.Instance.isBatting)
                {
                    NetworkEventManager.Instance.onRunButtonClicked(false);
                }
                break;
            case "CANCEL":
                SwithRunButton(false);
                if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.IsBattingTutorial())
                {
                    EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(GameConsts.Enums.TutorialActions.PressRunButton));
                }
                b.GetComponent<Animator>().SetBool(Animate_AnimID, true);
                EventManager.Instance.QueueEvent(new RunButtonClickedEvent(true));
                if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer && NetworkEventManager.Instance.isBatting)
                {
                    NetworkEventManager.Instance.onRunButtonClicked(true);
                }
                break;
        }
    }
    /// <summary>
    /// Children are found by name, inactive ones included. Buttons are gathered once here, so a
    /// button created later gets no click handler.
    /// </summary>
    void Init()
    {
        _runButton = GlobalHelper.FindChildGameObject(transform, "RUN", true).GetComponent<Button>();
        _runButtonText = _runButton.GetComponentInChildren<Text>();
        _completeSetup = GlobalHelper.FindChildGameObject(transform, "Setup", true).GetComponent<RectTransform>();
        powerShotDescription = GlobalHelper.FindChildGameObject(transform, "PowershotDescription", true);
        stumpingPreview = GlobalHelper.FindChildGameObject(transform, "StumpingPreview", true);

        Button[] buttons = GetComponentsInChildren<Button>(true);

        foreach (Button button in buttons)
        {
            // Each closure captures its own local, so OnClick receives the button that was
            // actually pressed.
            Button b = button;
            button.onClick.AddListener(() => OnClick(b));
        }

    }
    /// <summary>
    /// Adds or removes the three handlers together; if no event manager exists at that moment,
    /// nothing is registered or removed.
    /// </summary>
    void ListenToEvents(bool val)
    {
        if (EventManager.Instance)
        {
            if (val)
            {
                EventManager.Instance.AddListener<InputManager.SwipeEvent>(OnSwipe);
                EventManager.Instance.AddListener<InputManager.TAPEvent>(OnTap);
                EventManager.Instance.AddListener<BatsmanReadyToBatEvent>(OnBatsmanReady);
            }
            else
            {
                EventManager.Instance.RemoveListener<InputManager.SwipeEvent>(OnSwipe);
                EventManager.Instance.RemoveListener<InputManager.TAPEvent>(OnTap);
                EventManager.Instance.RemoveListener<BatsmanReadyToBatEvent>(OnBatsmanReady);
            }
        }
    }
    /// <summary>
    /// A swipe reaches the control only when its control type is Swipe, and OnTap below applies the
    /// same check for Tap.
    /// </summary>
    void OnSwipe(InputManager.SwipeEvent eventInfo)
    {
        if (CurrentBattingControl && CurrentBattingControl.controlType == GameConsts.Enums.BattingControlsType.Swipe)
        {
            CurrentBattingControl.OnSwipe(eventInfo);
        }
    }
    void OnTap(InputManager.TAPEvent eventInfo)
    {
        if (CurrentBattingControl && CurrentBattingControl.controlType == GameConsts.Enums.BattingControlsType.Tap)
        {
            CurrentBattingControl.OnTap(eventInfo);
        }
    }
    /// <summary>
    /// Passes the event's ready flag straight to the control; with no control found, the event is
    /// dropped.
    /// </summary>
    void OnBatsmanReady(BatsmanReadyToBatEvent eventInfo)
    {
        if (CurrentBattingControl)
        {
            CurrentBattingControl.OnReadyToTakeInput(eventInfo.isReady);
        }
    }
    /// <summary>
    /// Renaming steers OnClick: a button named CANCEL takes the cancel case on its next click. The
    /// localized text and sprite change along with the name.
    /// </summary>
    void SwithRunButton(bool isCancel)
    {
        if (isCancel)
        {
            _runButton.name = "CANCEL";
            TextUtils.Set(_runButtonText, Locale.CANCEL);
            _runButton.image.sprite = cancelRunSprite;
        }
        else
        {
            _runButton.name = "RUN";
            TextUtils.Set(_runButtonText, Locale.RUN);
            _runButton.image.sprite = runButtonSprite;
        }
    }
    #endregion
}
