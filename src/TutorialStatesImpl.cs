/*
 * Runs the batting and bowling tutorial as a set of FSMState subclasses, each built with the
 * shared TutorialManager and tagged with a TutorialStates value through stateID. Most states
 * register the action the player must perform with SetupTutorialState on entry or after a short
 * delay, then poll isCurrentStateSuccess in UpdateState and call SetStateTo to move on.
 * DoBeforeLeaving undoes the pause, highlights, text and input switches the state turned on.
 * Several states read GetNoOfTimesStateVisited, so one state class plays a different lesson step
 * on each visit. State shared across steps lives in the TutorialManager and in the HUD,
 * InputManager, GameManager and PlayerManagement singletons.
 */
using UnityEngine;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;

/// <summary>
/// Holds only the nested state classes; it has no members of its own.
/// </summary>
public class TutorialStatesImpl
{
    /// <summary>
    /// Idle state with an empty UpdateState, so the machine stays here until other code calls
    /// SetStateTo; most lesson steps below return here after success.
    /// </summary>
    public class Default : FSMState
    {
        private TutorialManager _tutorialMgr;
        public Default(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            // The enum cast gives this instance the same TutorialStates value that
            // SetStateTo(TutorialStates.Default) names elsewhere in this document.
            stateID = (uint)TutorialStates.Default;
        }


        public  override void UpdateState()
        {
           
        }
    }


    /// <summary>
    /// Prompts for a direction button (BattingTap) or a shot type button (other tutorials). After
    /// _delay seconds it pauses the game, highlights the button and waits for isCurrentStateSuccess
    /// before returning to Default.
    /// </summary>
    public class ShotTypeTutorial : FSMState
    {
        private TutorialManager _tutorialMgr;
        /// <summary>
        /// _isStarted and _timer gate the one-time delayed setup in UpdateState; Setup clears both
        /// so the delay starts over.
        /// </summary>
        private bool _isStarted;
        private float _timer;
        /// <summary>
        /// Starts at 0.5 s. OnClickedYes and OnSkipped set it to 0 and nothing here sets it back,
        /// so after either runs the setup block fires on the first update.
        /// </summary>
        private float _delay = 0.5f;
        private string _textToDisplay = string.Empty;
        private string _hudElementName = string.Empty;
        private Privador.GameConsts.Enums.TutorialActions _reqAction;
        /// <summary>
        /// Set only in the BattingTap branch and read only under the BattingTap check in
        /// UpdateState and DoBeforeLeaving.
        /// </summary>
        private SwipeDirection _buttonTohighlight ;
        public ShotTypeTutorial(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            stateID = (uint)TutorialStates.ShotTypeTutorial;
        }

        //Before starting Shot Type Tutorial we need to pause the game
        //We also need to setup action which should be done by player using UI
        public override void DoBeforeEntering()
        {
            // Hides the score strip and objectives for the lesson; TutorialComplete turns the
            // objectives HUD back on when the tutorial ends.
            HUD.Instance.ShowControl(HUD.ControlType.ScoreStrip, false);
            HUD.Instance.EnableObjectivesHUD(false);
            _reqAction = Privador.GameConsts.Enums.TutorialActions.None;
            if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingTap)
            {
                _reqAction = Privador.GameConsts.Enums.TutorialActions.SwipeLeft;
                _textToDisplay = "These buttons control direction of shot, \n now select Left Arrow to set the direction....";
                _buttonTohighlight = SwipeDirection.Left;
                // A visit count of 1 asks for Left; a count of 2 or more replaces it with Right,
                // so the second pass teaches the other direction.
                if (_tutorialMgr.GetNoOfTimesStateVisited(TutorialStates.ShotTypeTutorial) > 1)
                {
                    _reqAction = Privador.GameConsts.Enums.TutorialActions.SwipeRight;
                    _textToDisplay = "Now let's give a try for different direction select RIGHT.";
                    _buttonTohighlight = SwipeDirection.Right;
                }
                Setup();
            }
            else
            { 
                // Non-tap tutorials: a count of 1 asks for a ground shot, and 2 or more asks for a
                // loft shot.
                if (_tutorialMgr.GetNoOfTimesStateVisited(TutorialStates.ShotTypeTutorial) > 1)
                {
                    _reqAction = Privador.GameConsts.Enums.TutorialActions.SetShotTypeLoft;
                    _textToDisplay = "Now let's give a try for Lofted shot, select Loft Shot.";
                    Setup();
                }
                else
                {
                    _reqAction = Privador.GameConsts.Enums.TutorialActions.SetShotTypeGround;
                    _textToDisplay = "These buttons control the type of shot. Select Ground Shot.";
                    Setup();
                }

            }
          
        }
        /// <summary>
        /// Registers _reqAction with the manager, naming Default as the second argument, and rearms
        /// the delayed setup in UpdateState by zeroing _timer and clearing _isStarted.
        /// </summary>
        private void Setup()
        {
            _tutorialMgr.SetupTutorialState(_reqAction, Privador.GameConsts.Enums.TutorialStates.Default);
            _timer = 0.0f;
            _isStarted = false;
        }

        /// <summary>
        /// Unpauses, drops the delay to zero and switches the required action to ConnectShot. Setup
        /// then makes the next UpdateState redo the highlight block at once with the current text.
        /// </summary>
        private void OnClickedYes()
        {
            GameManager.Instance.Pause(false);
            _delay = 0.0f;
            _reqAction = Privador.GameConsts.Enums.TutorialActions.ConnectShot;
            Setup();
        }

        /// <summary>
        /// Same pattern as OnClickedYes, but it requires a loft shot and swaps in the localized
        /// loft-shot text.
        /// </summary>
        private void OnSkipped()
        {
            GameManager.Instance.Pause(false);
            _reqAction = Privador.GameConsts.Enums.TutorialActions.SetShotTypeLoft;
            _textToDisplay = TextUtils.Get(Locale.TUT_LOFT_SHOT);
            _delay = 0.0f;
            Setup();
        }

        public override void UpdateState()
        {
            //Setting timer for initial delay as we have to wait to setup required elements by previous state (Re-bouncing camera effect)
            if (!_isStarted)
            {
                // Scaled delta time, so the wait follows Time.timeScale; with _delay at 0 the
                // block below runs on the first update.
                _timer += Time.deltaTime;
                if (_timer >= _delay && !_isStarted)
                {
                    // The pause, batting UI and highlight are applied only once the delay has
                    // passed, which gives the previous state's camera effect time to finish.
                    _tutorialMgr.PauseGame( true);
                    HUD.Instance.EnableBattingUI(true);
                    HUD.Instance.HudController.HudControllerTutorial.HighlightSetup(true);
                    HUD.Instance.HudController.HudControllerTutorial.ShowText(true, _textToDisplay);
                    // Tap mode blinks the chosen arrow and makes the tap buttons usable. Other
                    // modes highlight a shot type button by name; an action other than ground or
                    // loft, such as ConnectShot after OnClickedYes, highlights no button.
                    if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingTap)
                    {
                        HUD.Instance.HudController.TapControlSetup.BlinkDirectionButton(_buttonTohighlight ,true);
                        HUD.Instance.HudController.TapControlSetup.SetInteractability(true);
                    }
                    else
                    {
                        //Highlighting in the HUD the required ShotType Button
                        if (_reqAction == Privador.GameConsts.Enums.TutorialActions.SetShotTypeGround)
                        {
                            HUD.Instance.HudController.HudControllerTutorial.HighlightShotType(true, "Ground");
                        }
                        if (_reqAction == Privador.GameConsts.Enums.TutorialActions.SetShotTypeLoft)
                        {

                            HUD.Instance.HudController.HudControllerTutorial.HighlightShotType(true, "Loft");
                        }
                        //Setting up swipe control
                        HUD.Instance.HudController.SwipeControlSetup.SetIntractable(true);
                    }
                    // Set only here, so this block runs once per Setup call.
                    _isStarted = true;
                }
                // Returning here means success is never checked on an update that is still
                // counting the delay or that has just shown the prompt.
                return;
            }


            //Once Player completeded required action ..we should change the state of Tutorial
            if (_tutorialMgr.isCurrentStateSuccess)
            {

                // Leaving for Default triggers DoBeforeLeaving below, which removes everything
                // this state turned on.
                _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.Default);
            }
        }

        //We need to do clean up before leaving the state
        public override void DoBeforeLeaving()
        {
            // Unpauses and removes the text and highlights. The arrow blink is cancelled using the
            // same _buttonTohighlight chosen on entry.
            _tutorialMgr.PauseGame(false);
            HUD.Instance.HudController.HudControllerTutorial.HighlightSetup(false);
            HUD.Instance.HudController.HudControllerTutorial.ShowText(false, string.Empty);
            if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingTap)
            {
                HUD.Instance.HudController.TapControlSetup.BlinkDirectionButton(_buttonTohighlight, false);
            }
            else
            {
                HUD.Instance.HudController.HudControllerTutorial.HighlightShotType(false, string.Empty);
                //Switching of HUD ShotType Controls
                HUD.Instance.HudController.SwipeControlSetup.SetIntractable(false);
            }
            // Input stays off after this state; PlayShot re-enables it after its 1 s wait, and
            // TutorialComplete on entry.
            InputManager.Instance.canTakeInput = false;
        }

    }

    /// <summary>
    /// Teaches moving the batsman. On entry it pauses the game and shows the instruction, then goes
    /// to TutorialComplete once MoveBatsman succeeds.
    /// </summary>
    public class BatsmanMovementTutorial : FSMState
    {
        private TutorialManager _tutorialMgr;
        private Privador.GameConsts.Enums.TutorialActions _actionsNeeded;
        private Privador.GameConsts.Enums.TutorialActions _actionsPerformed;
        private bool _isActionDone;
        public BatsmanMovementTutorial(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            // The field starts at the enum's zero value, so after this OR it holds the MoveBatsman
            // bits. It is set once per instance and reused on every entry.
            _actionsNeeded |= Privador.GameConsts.Enums.TutorialActions.MoveBatsman;
            stateID = (uint)TutorialStates.BatsManMovementTutorial;
        }

        public override void DoBeforeEntering()
        {
            _tutorialMgr.SetupTutorialState(_actionsNeeded, Privador.GameConsts.Enums.TutorialStates.Default);
            // UnscaledTime makes the batsman's Animator ignore Time.timeScale; DoBeforeLeaving
            // puts it back to Normal.
            PlayerManagement.Instance.currentBatsman.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            _tutorialMgr.GetHUD().ShowText(true, "You can drag your finger LEFT / RIGHT on screen to move Player when arrows appear near player. Try now!!");
            _tutorialMgr.PauseGame(true);
        }
        public override void UpdateState()
        {
            if (_tutorialMgr.isCurrentStateSuccess)
            {
                _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.TutorialComplete);
            }
        }

        public override void DoBeforeLeaving()
        {
            // Clears the instruction by passing an empty string.
            _tutorialMgr.GetHUD().ShowText(true, string.Empty);
            PlayerManagement.Instance.currentBatsman.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
            _tutorialMgr.PauseGame(false);
        }
    }


    /// <summary>
    /// Highlights the timing meter while paused and registers TapAnywhere. After 1 s it shows
    /// tap-to-continue and turns a mouse press into the TapAnywhere event, then moves to PlayShot
    /// on success.
    /// </summary>
    public class TimingMeterTutorial : FSMState
    {
        private TutorialManager _tutorialMgr;
        private Privador.GameConsts.Enums.TutorialActions _actionsRequired;
        private float _timer;
        public TimingMeterTutorial(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            stateID = (uint)TutorialStates.BattingTimingMeterTutorial;
        }
        public override void DoBeforeEntering()
        {
            _timer = 0.0f;
            _tutorialMgr.PauseGame(true);
            HUD.Instance.HighLightTimingMeter(true);
            _tutorialMgr.SetupTutorialState(Privador.GameConsts.Enums.TutorialActions.TapAnywhere, Privador.GameConsts.Enums.TutorialStates.Default);
        }

        public override void UpdateState()
        {
            // Unscaled time, so the 1 s wait is unaffected by Time.timeScale while the game is
            // paused.
            _timer += Time.unscaledDeltaTime;
            // For the first second nothing is shown and clicks are not forwarded, so an early tap
            // cannot skip the meter explanation.
            if (_timer < 1.0f)                
            {
                return;
            }
            _tutorialMgr.GetHUD().ShowTapToContinue(true);
            // The success check comes before this frame's click is handed to the EventManager, so
            // a click reaches this check no earlier than the next update.
            if (_tutorialMgr.isCurrentStateSuccess)
            {
                _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.PlayShot);
            }

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                // Queues the same TapAnywhere action registered on entry.
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(Privador.GameConsts.Enums.TutorialActions.TapAnywhere));
            }
        }

        /// <summary>
        /// The pause from entry is not lifted here; PlayShot, which follows, pauses again on entry
        /// and unpauses in its own DoBeforeLeaving.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            HUD.Instance.HighLightTimingMeter(false);
            _tutorialMgr.GetHUD().ShowTapToContinue(false);
        }
    }



    /// <summary>
    /// Four-step shot lesson keyed by visit count. The steps are ground or left, loft or right,
    /// defend, and a final ground shot. Each step sets the next ball and the required action, then
    /// enables input after 1 s and routes on success.
    /// </summary>
    public class PlayShot : FSMState
    {
        private TutorialManager _tutorialMgr;
        private Privador.GameConsts.Enums.TutorialActions _action;
        private SwipeDirection _swipeDir;
        private int _timesVisitedThisState;
        private bool _isPopupShown;
        private float _timer;
        private string _textToDisplay = string.Empty;
        private string _grattificationTxt = string.Empty;
        /// <summary>
        /// Three-way flag for tap mode: true highlights the loft tap area, false the ground one,
        /// and null, used by the defend step, highlights none.
        /// </summary>
        private bool? _isLoftShot = null;
        private bool _startInput;
        public PlayShot(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            stateID = (uint)TutorialStates.PlayShot;
        }
        public override void DoBeforeEntering()
        {
            _isPopupShown = false;
            // Input is off on entry and is enabled only in UpdateState once 1 s has passed.
            InputManager.Instance.canTakeInput = false;
            _tutorialMgr.PauseGame(true);
            _timer = 0.0f;
            _startInput = false;
            SetUpConditions();
        }

        private void SetUpConditions()
        {
            // The count selects steps 1 to 4. Any other count matches no branch, so the fields
            // keep the values the previous visit set.
            _timesVisitedThisState = _tutorialMgr.GetNoOfTimesStateVisited((TutorialStates)stateID);
            if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingTap)
            {
                 if (_timesVisitedThisState == 1)
                {
                    _action = Privador.GameConsts.Enums.TutorialActions.SetShotTypeGround;
                    _textToDisplay = "TAP on bottom half of screen to initiate GROUND shot.";
                    _grattificationTxt = "GOOD SHOT!";
                    // Step 1 asks for a straight short ball, step 2 straight good length, and step
                    // 3 off-side full length; step 4 sets no ball.
                    _tutorialMgr.SetNextBallType(BallDirection.STRAIGHT, BallLength.SHORT_LENGTH);
                    _isLoftShot = false;
                }
                else if (_timesVisitedThisState == 2)
                {
                    _action = Privador.GameConsts.Enums.TutorialActions.SetShotTypeLoft;
                    _textToDisplay = "Tapping on upper half of the screen initiates LOFT shot. Play LOFT shot now!";
                    _grattificationTxt = "GREAT!";
                    _tutorialMgr.SetNextBallType(BallDirection.STRAIGHT, BallLength.GOOD_LENGTH);
                    _isLoftShot = true;
                }
                else if (_timesVisitedThisState == 3)
                {
                    _action = Privador.GameConsts.Enums.TutorialActions.Deffend;
                    // Front view selects the Up direction and Back view the Down direction. Any
                    // other view leaves the text and direction from before.
                    if (GameManager.Instance.CameraView == CameraView.Front)
                    {
                        _textToDisplay = "TAP anywhere on Screen to Defend while UP direction is selected.";
                        HUD.Instance.HudController.TapControlSetup.SetDirectinTo(SwipeDirection.Up);
                    }
                    else if (GameManager.Instance.CameraView == CameraView.Back)
                    {
                        _textToDisplay = "TAP anywhere on Screen to Defend while down direction is selected.";
                        HUD.Instance.HudController.TapControlSetup.SetDirectinTo(SwipeDirection.Down);
                    }
                    _grattificationTxt = "DEFENDO!!!";
                    _tutorialMgr.SetNextBallType(BallDirection.OFF,BallLength.FULL_LENGTH);
                    // Tap buttons are locked during the defend and final steps; DoBeforeLeaving
                    // unlocks them when the visit count is 3 or more.
                    HUD.Instance.HudController.TapControlSetup.SetInteractability(false);
                    _isLoftShot = null;
                }
                else if (_timesVisitedThisState == 4)
                {
                    // Step 4 sets CanShowRunButton in both tap and swipe modes.
                    _tutorialMgr.CanShowRunButton = true ;
                    _action = Privador.GameConsts.Enums.TutorialActions.SetShotTypeGround;
                    HUD.Instance.HudController.TapControlSetup.SetDirectinTo(SwipeDirection.DownLeft);
                    HUD.Instance.HudController.TapControlSetup.SetInteractability(false);
                    _textToDisplay = "Now lets play a ground shot!...";
                    _isLoftShot = false;
                    _grattificationTxt = string.Empty;
                }
                // The third argument is true for steps 1, 3 and 4 (ground or defend) and false for
                // step 2 (loft).
                HUD.Instance.HudController.HudControllerTutorial.ShowText(true, _textToDisplay , _action == Privador.GameConsts.Enums.TutorialActions.SetShotTypeGround || _action == Privador.GameConsts.Enums.TutorialActions.Deffend);
            }
            else
            {
                if (_timesVisitedThisState == 1)
                {
                    _action = Privador.GameConsts.Enums.TutorialActions.SwipeLeft;
                    _swipeDir = SwipeDirection.Left;
                    _textToDisplay = TextUtils.Get(Locale.BATTING_TUT_ONE);
                    _grattificationTxt = TextUtils.Get(Locale.GOOD_SHOT) + "!";
                    _tutorialMgr.SetNextBallType(BallDirection.STRAIGHT, BallLength.SHORT_LENGTH);
                }
                else if (_timesVisitedThisState == 2)
                {
                    _action = Privador.GameConsts.Enums.TutorialActions.SwipeRight;
                    _swipeDir = SwipeDirection.Right;
                    _textToDisplay =  TextUtils.Get(Locale.BATTING_TUT_ONE); 
                    _grattificationTxt = TextUtils.Get(Locale.GREAT) + "!";
                    _tutorialMgr.SetNextBallType(BallDirection.STRAIGHT, BallLength.GOOD_LENGTH);
                }
                else if (_timesVisitedThisState == 3)
                {
                    if (GameManager.Instance.CameraView == CameraView.Front)
                    {
                        _action = Privador.GameConsts.Enums.TutorialActions.SwipeUp;
                        _swipeDir = SwipeDirection.Up;
                        _textToDisplay = TextUtils.Get(Locale.BATTING_TUT_UP);
                    }
                    else if (GameManager.Instance.CameraView == CameraView.Back)
                    {
                        _action = Privador.GameConsts.Enums.TutorialActions.SwipeDown;
                        _swipeDir = SwipeDirection.Down;
                        _textToDisplay = TextUtils.Get(Locale.BATTING_TUT_DOWN);
                    }
                    _grattificationTxt = TextUtils.Get(Locale.DEFENDO);
                    _tutorialMgr.SetNextBallType(BallDirection.OFF, BallLength.FULL_LENGTH);
                }
                else if (_timesVisitedThisState == 4)
                {
                    _tutorialMgr.CanShowRunButton = true;
                    _action = Privador.GameConsts.Enums.TutorialActions.SwipeDownLeft;
                    _swipeDir = SwipeDirection.DownLeft;
                    // The final swipe step forces the GROUNDED shot type before asking for the
                    // down-left swipe.
                    HUD.Instance.HudController.SwipeControlSetup.SetShotType(GameMechanics.ShotType.GROUNDED);
                     _textToDisplay = TextUtils.Get(Locale.BATTING_TUT_ONE);
                    _grattificationTxt = string.Empty ;
                }
                HUD.Instance.HudController.HudControllerTutorial.ShowText(true, _textToDisplay);
            }
            //Now Setup the required condition (Action)
            _tutorialMgr.SetupTutorialState(_action, Privador.GameConsts.Enums.TutorialStates.Default);
            // Arms the one-shot delayed input enable in UpdateState.
            _startInput = true;


        }

        public override void UpdateState()
        {
            if (_startInput)
            {
                // Unscaled time, so the 1 s wait runs while Time.timeScale is changed by a pause.
                _timer += Time.unscaledDeltaTime;
                // After just over 1 s the swipe hint or tap area is shown and input is enabled.
                // Clearing _startInput keeps this from repeating.
                if (_timer > 1.0f)
                {
                    if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingSwipe)
                    {
                        HUD.Instance.HudController.HudControllerTutorial.HighLightSwipeInfo(_swipeDir,true, _textToDisplay);
                    }
                    else if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingTap )
                    {
                        if (_isLoftShot.HasValue)
                        {
                            // The second argument reduces to _isLoftShot == true, because the
                            // HasValue check above already holds.
                            HUD.Instance.HudController.HudControllerTutorial.HighlightTapArea(true, _isLoftShot.GetValueOrDefault() == true && _isLoftShot.HasValue);

                        }
                    }
                    InputManager.Instance.canTakeInput = true;
                    _startInput = false;
                }


            }
            // Success is checked every update, including before input is enabled.
            if (_tutorialMgr.isCurrentStateSuccess)
            {
                // The defend step (visit 3) ends the lesson at once, with no gratification text.
                if (_timesVisitedThisState == 3)
                {
                    _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.TutorialComplete);
                }
                else
                {
                    // The coroutine runs on the HUD, so the message keeps playing after this state
                    // is left.
                    _tutorialMgr.GetHUD().StartCoroutine(_tutorialMgr.GetHUD().ShowGrattification(_grattificationTxt, 1.5f));
                    // Visits 1 and 2 go on to a practice ball, except in Ralvozo game type, which
                    // returns to Default; visit 4 and later return to Default with input switched
                    // off.
                    if (_timesVisitedThisState < 3 )
                    {
                        if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
                        {
                            _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.Default);
                        }
                        else
                        {
                            _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.TrailABall);
                        }
                    }
                    else
                    {
                        // Input is switched off before returning to Default after the final step.
                        InputManager.Instance.canTakeInput = false;
                        _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.Default);
                    }
                }
            }


        }




        private void OnClickedYes()
        {
        }

        private void OnSkipped()
        {
        }

        /// <summary>
        /// Unpauses, then restores the tap buttons that steps 3 and 4 locked, and hides the tap
        /// area and text or the swipe hint.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            _tutorialMgr.PauseGame(false);
            if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingTap)
            {
                if (_timesVisitedThisState >= 3)
                {
                    HUD.Instance.HudController.TapControlSetup.SetInteractability(true);
                }
                 HUD.Instance.HudController.HudControllerTutorial.HighlightTapArea(false, false);
                 HUD.Instance.HudController.HudControllerTutorial.ShowText(false, string.Empty);

            }
            else
            {
                HUD.Instance.HudController.HudControllerTutorial.HighLightSwipeInfo(_swipeDir, false, _textToDisplay);
               
            }
        }


    }

    /// <summary>
    /// Two-phase run lesson. Phase one waits 1.5 s of scaled time, then pauses and asks for the Run
    /// button. After that succeeds it unpauses for 0.8 s and asks for Cancel Run, then goes to
    /// TutorialComplete.
    /// </summary>
    public class RunButtonTutorial : FSMState
    {
        private TutorialManager _tutorialMgr;
        private float _timer;
        private bool _isCancelRunTutorial;
        private bool _isRunButtonExplained;
        public RunButtonTutorial(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            stateID = (uint)TutorialStates.RunTutorial;
        }
        public override void DoBeforeEntering()
        {
            // Only _timer is reset. _isRunButtonExplained stays true after the first pass, so a
            // later entry skips phase one.
            _timer = 0.0f;
        }

        public override void UpdateState()
        {
           
            if (!_isRunButtonExplained)
            {
                _timer += Time.deltaTime;
                // Kept off on every update of phase one, so the run toggle cannot be pressed
                // before the prompt appears.
                HUD.Instance.HudController.SetRunToggleInteractability(false);
                // Phase one example: at 60 fps _timer passes 1.5 after about 91 updates. The
                // prompt then appears and _timer goes back to 0 for phase two.
                if (_timer > 1.5f)
                {
                    _tutorialMgr.PauseGame(true);
                    _tutorialMgr.SetupTutorialState(Privador.GameConsts.Enums.TutorialActions.PressRunButton, Privador.GameConsts.Enums.TutorialStates.Default);
                    _timer = 0.0f;
                    HUD.Instance.HudController.HudControllerTutorial.HighlightSetup(true);
                    HUD.Instance.HudController.SetRunToggleInteractability(true);
                    HUD.Instance.HudController.HudControllerTutorial.ShowText(true, "You can press RUN button to initiate a Run.");
                    _isRunButtonExplained = true;
                }
                // The return also skips the click forwarding below for all of phase one.
                return;
            }
            else
            {
                if (_tutorialMgr.isCurrentStateSuccess)
                {
                    if (_timer > 5.0f)
                    {
                        _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.TutorialComplete);
                        return;
                    }
                    else
                    {
                        // While the first press is being played out, the game runs unpaused and
                        // the prompt is hidden so the run can start.
                        _tutorialMgr.PauseGame(false);
                        if (_isRunButtonExplained)
                        {
                            HUD.Instance.HudController.HudControllerTutorial.HighlightSetup(false);
                            HUD.Instance.HudController.HudControllerTutorial.ShowText(false, string.Empty);
                            HUD.Instance.HudController.SetRunToggleInteractability(false);                            
                        }
                        _timer += Time.deltaTime;
                        // After just over 0.8 s of scaled time the game pauses again and shows the
                        // Cancel Run explanation with tap-to-continue.
                        if (_timer > 0.8f)
                        {
                            HUD.Instance.HudController.HudControllerTutorial.HighlightSetup(true);
                            HUD.Instance.HudController.HudControllerTutorial.ShowText(true, "By tapping Cancel Run button will cancel the run before crossing mid-pitch.", true);
                            HUD.Instance.HudController.SetRunToggleInteractability(true);
                            _tutorialMgr.SetupTutorialState(Privador.GameConsts.Enums.TutorialActions.PressRunButton, Privador.GameConsts.Enums.TutorialStates.Default);
                            _tutorialMgr.GetHUD().ShowTapToContinue(true);
                            // Setting _timer to 10 pushes it past the 5 s threshold, so the next
                            // update that sees isCurrentStateSuccess moves to TutorialComplete
                            // instead of repeating this step.
                            _timer = 10.0f;
                            _tutorialMgr.PauseGame(true);
                            _isCancelRunTutorial = true;
                        }
                    }
                }
            }

            // Clicks are forwarded as TapAnywhere in phase two, even though the registered action
            // is PressRunButton.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(Privador.GameConsts.Enums.TutorialActions.TapAnywhere));
            }
        }

        /// <summary>
        /// Removes the pause, tap-to-continue, highlight and text that either phase may have left
        /// on.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            _tutorialMgr.PauseGame(false);
            _tutorialMgr.GetHUD().ShowTapToContinue(false);
            HUD.Instance.HudController.HudControllerTutorial.HighlightSetup(false);
            HUD.Instance.HudController.HudControllerTutorial.ShowText(false, string.Empty);
        }
    }

    /// <summary>
    /// Final step for the batting tutorials. It unlocks the tap or swipe controls and input, shows
    /// the power-shot description once the bowler is idle, and after that description is closed
    /// marks the tutorial done and returns to Default.
    /// </summary>
    public class TutorialComplete : FSMState
    {
        private TutorialManager _tutorialMgr;
        private bool _isPowershotDescriptionShown;
        public TutorialComplete(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            stateID = (uint)TutorialStates.TutorialComplete;
        }

        public override void DoBeforeEntering()
        {
            if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingTap)
            {
                HUD.Instance.HudController.TapControlSetup.SetInteractability(true);
            }
            else  if (_tutorialMgr.activeTutorial == Privador.GameConsts.Enums.TutorialType.BattingSwipe)
            {
                HUD.Instance.HudController.SwipeControlSetup.SetIntractable(true);
            }

            // Reset on entry so the description is shown once per visit.
            _isPowershotDescriptionShown = false;
            InputManager.Instance.canTakeInput = true;
        }

        public override void UpdateState()
        {
            // Nothing happens until the bowler's action is PA_BowlingIdle, so the closing messages
            // wait for a pause in play.
            if (PlayerManagement.Instance.currentBowler.CurrentPlayerAction == MyPlayer.PlayerAction.PA_BowlingIdle )
            {
                if (!_isPowershotDescriptionShown)
                {
                    HUD.Instance.HudController.EnablePowershotDescription(true);
                    _isPowershotDescriptionShown = true;
                }
                // The finish runs on the first idle update on which the description reports
                // disabled.
                if (! HUD.Instance.HudController.IsPwerShotDescriptionEnabled())
                {
                    _tutorialMgr.GetHUD().StartCoroutine(_tutorialMgr.GetHUD().ShowGrattification(TextUtils.Get(Locale.TUT_COMPLETE_WELL_DONE), 2.0f));
                    // Records the active tutorial as completed; the score-strip-free HUD set up by
                    // earlier steps is then partly restored.
                    TutorialManager.Instance.SetTutorialStatus(TutorialManager.Instance.activeTutorial, true);
                    HUD.Instance.SetBottomBarActive(true);
                    HUD.Instance.EnableObjectivesHUD(true);
                    _tutorialMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.Default);
                }
            }

        }
    }


    /// <summary>
    /// Shows the stumping preview on entry and hides it on leaving. UpdateState is empty, so
    /// leaving this state is up to other code calling SetStateTo.
    /// </summary>
    public class TutorialStumping : FSMState
    {
        private TutorialManager _tutorialMgr;
        private Privador.GameConsts.Enums.TutorialActions _reqAction = Privador.GameConsts.Enums.TutorialActions.StumpingPreview;
        public TutorialStumping(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            stateID = (uint)TutorialStates.Stumping;
        }



        public override void DoBeforeEntering()
        {

            // Bowling properties are assigned before the preview is enabled.
            PlayerManagement.Instance.AssignBowlingProperties();
            HUD.Instance.HudController.EnableStumpingPreview(true);
        }


        public override void DoBeforeLeaving()
        {
            // Runs the base FSMState leave logic before hiding the preview.
            base.DoBeforeLeaving();
            HUD.Instance.HudController.EnableStumpingPreview(false);
        }


        public override void UpdateState()
        {


        }
    }

    /// <summary>
    /// Bowling lesson in which the visit count, cast to BowlingTutorialStates, picks the step.
    /// Steps show messages and HUD aids; visit 4 waits for a click, and visits 8 or 9 move to
    /// TutorialComplete.
    /// </summary>
    public class BowlingTutorial : FSMState
    {
        private TutorialManager _tutorialMgr;
        private bool _isStarted;
        private float _timer;
        private float _delay = 0.5f;
        private string _textToDisplay = string.Empty;
        /// <summary>
        /// Public and read by GetBowlingTutorialState; it holds the count from the last
        /// SetUpConditions call.
        /// </summary>
        public int _timesVisitedThisState;
        
        public BowlingTutorial(TutorialManager tutorialMgr)
        {
            _tutorialMgr = tutorialMgr;
            stateID = (uint)TutorialStates.BowlingTutorial;
        }

        public override void DoBeforeEntering()
        {
            _timer = 0.0f;
            SetUpConditions();
            // Objectives are hidden after the step setup; TutorialComplete turns them back on.
            HUD.Instance.EnableObjectivesHUD(false);


        }

        public override void UpdateState()
        {

            
            // A count of 4 is BOWLING_METER, the only step that waits on a click here.
            if (_timesVisitedThisState == 4)
            {
                
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    // Re-reads the visit count first. If it has not changed, the BOWLING_METER
                    // case does nothing, and the click is then sent as TapAnywhere.
                    SetUpConditions();
                    EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(Privador.GameConsts.Enums.TutorialActions.TapAnywhere));
                }
            }
        }


        private void SetUpConditions()
        {
            _timesVisitedThisState = _tutorialMgr.GetNoOfTimesStateVisited((TutorialStates)stateID);
            string text = string.Empty;
            // Counts map directly onto the enum, for example 1 to PRESETS, 3 to BOWLING_WAIT and 7
            // to LEGSPIN. A count of 0 or above 9 matches no case and shows nothing.
            switch ((BowlingTutorialStates)_timesVisitedThisState)
            {
                case BowlingTutorialStates.PRESETS:
                    HUD.Instance.HudController.EnablePresetsTutorial(true);
                    text = TextUtils.Get(Locale.BOWLING_TUT_FIELD_PRESET);
                    HUD.Instance.BowlingCtrls.EnableTutorialMessage(text);
                    break;
                case BowlingTutorialStates.MARKER:
                    HUD.Instance.HudController.EnablePresetsTutorial(false);
                    text = TextUtils.Get(Locale.BOWLING_TUT_MOVE_MARKER);
                    HUD.Instance.BowlingCtrls.EnableTutorialMessage(text);
                    // The marker step shows the target object, and the next step hides it again.
                    GameMechanics.Instance.TargetObject.SetActive(true);
                    break;
                case BowlingTutorialStates.BOWLING_WAIT:
                    HUD.Instance.HudController.ShowGround(false);
                    GameMechanics.Instance.TargetObject.SetActive(false);
                    text = TextUtils.Get(Locale.BOWLING_TUT_SWIPE_TIMING);
                    HUD.Instance.BowlingCtrls.EnableTutorialMessage(text);
                    // The swipe-timing step also shows the speed slider tutorial and hides the
                    // ground.
                    HUD.Instance.BowlingCtrls.EnableSpeedSliderTuorial(true);
                    break;
                case BowlingTutorialStates.BOWLING_METER:
                    break;
                case BowlingTutorialStates.FULL_LENGTH:
                    text = TextUtils.Get(Locale.BOWLING_TUT_SWIPE_DIR_UP);
                    HUD.Instance.BowlingCtrls.EnableTutorialMessage(text);
                    break;
                case BowlingTutorialStates.INSWINGER:
                    text = TextUtils.Get(Locale.BOWLING_TUT_SWIPE_DIR_RIGHT);
                    HUD.Instance.BowlingCtrls.EnableTutorialMessage(text);
                    break;
                case BowlingTutorialStates.LEGSPIN:
                    text = TextUtils.Get(Locale.BOWLING_TUT_SWIPE_DIR_LEFT);
                    HUD.Instance.BowlingCtrls.EnableTutorialMessage(text);
                    break;
                case BowlingTutorialStates.DONE:
                case BowlingTutorialStates.MAX:
                    HUD.Instance.HudController.EnablePresetsTutorial(false);
                    // Runs from inside DoBeforeEntering, so a visit count of 8 or 9 requests the
                    // move to TutorialComplete during entry.
                    TutorialManager.Instance.SetStateTo(Privador.GameConsts.Enums.TutorialStates.TutorialComplete);
                    break;
            }

        }

        public BowlingTutorialStates GetBowlingTutorialState()
        {
            return (BowlingTutorialStates)_timesVisitedThisState;
        }


        /// <summary>
        /// PRESETS and MARKER are pinned to 1 and 2, and the rest follow in order (3 to 9), so each
        /// value equals the visit count that selects it.
        /// </summary>
        public enum BowlingTutorialStates
        {
            PRESETS = 1,
            MARKER = 2,
            BOWLING_WAIT,
            BOWLING_METER,
            FULL_LENGTH,
            INSWINGER,
            LEGSPIN,
            DONE,
            MAX
        }


        public override void DoBeforeLeaving()
        {

        }




    }


    /// <summary>
    /// Practice ball after PlayShot steps 1 and 2. It requires ConnectShot on a straight
    /// good-length ball and gives timing hints every second shot. After success it waits 0.5 s,
    /// shows praise and returns to Default.
    /// </summary>
    public class TrailBallState : FSMState
    {

        private TutorialManager _tutMgr;
        private bool _isMsgDisplayed;
        private Privador.GameConsts.Enums.TutorialActions _action;
        private SwipeDirection _swipeDir;
        private float _timer = 0.0f;
        private int _timesVisitedThisState;
        private string _grattificationTxt = string.Empty;
        public TrailBallState(TutorialManager tutMgr)
        {
            _tutMgr = tutMgr;
            // The int cast converts implicitly to stateID.
            stateID = (int)TutorialStates.TrailABall;
        }

        public override void DoBeforeEntering()
        {

            // Only counts 1 and 2 set the fields; a later visit keeps the last values, so
            // ConnectShot is still required.
            _timesVisitedThisState = _tutMgr.GetNoOfTimesStateVisited((TutorialStates)stateID);
            if (_timesVisitedThisState == 1)
            {
                _action = Privador.GameConsts.Enums.TutorialActions.ConnectShot;
                _tutMgr.SetNextBallType(BallDirection.STRAIGHT, BallLength.GOOD_LENGTH);
                _grattificationTxt = TextUtils.Get(Locale.GOOD_SHOT) + "!";
            }
            else if (_timesVisitedThisState == 2)
            {
                _action = Privador.GameConsts.Enums.TutorialActions.ConnectShot;
                _tutMgr.SetNextBallType(BallDirection.STRAIGHT, BallLength.GOOD_LENGTH);
                _grattificationTxt =  TextUtils.Get(Locale.GREAT) + "!";
            }
            _tutMgr.SetupTutorialState(_action, Privador.GameConsts.Enums.TutorialStates.Default);

            _timer = 0.0f;
            _isMsgDisplayed = false;
        }

        public override void UpdateState()
        {
            // The skip button and hints appear only while the manager reports the tap-to-continue
            // screen; otherwise the hint text is hidden.
            if (_tutMgr.isInTapToContinueScreen)
            {
                HUD.Instance.EnableSkipTutorialButton(true);
                // YOUR TURN! is shown once per entry, since only DoBeforeEntering clears the flag.
                if (!_isMsgDisplayed)
                {
                    _tutMgr.GetHUD().StartCoroutine(_tutMgr.GetHUD().ShowGrattification("YOUR TURN!", 1.5f));
                    _isMsgDisplayed = true;
                }
                // Every second shot gives a hint based on the previous timing, and the counter
                // then resets. Example: after shots 1 and 2 a hint shows and the count drops to 0,
                // then shots 3 and 4 trigger the next one. Timings other than EARLY, MISS and LATE
                // show no new hint.
                if (_tutMgr.NoOfShotsPlayed >= 2)
                {
                    switch (_tutMgr.PrevShotTiming)
                    {
                        case GameMechanics.ShotTiming.EARLY:
                            HUD.Instance.HudController.HudControllerTutorial.ShowText(true, "You are early, try to play the shot little late.");
                            break;
                        case GameMechanics.ShotTiming.MISS:
                            HUD.Instance.HudController.HudControllerTutorial.ShowText(true, "Try to connect the shot properly....");
                            break;
                        case GameMechanics.ShotTiming.LATE:
                            HUD.Instance.HudController.HudControllerTutorial.ShowText(true, "You are late, try to play the shot little early.");
                            break;

                    }
                    _tutMgr.NoOfShotsPlayed = 0;
                }
            }
            else
            {
                HUD.Instance.HudController.HudControllerTutorial.ShowText(false, string.Empty);
            }
            if (_tutMgr.isCurrentStateSuccess)
            {
                // Scaled time adds up only while success is true, which delays the move so the
                // shot can play out.
                _timer += Time.deltaTime;
                if (_timer > 0.5f)
                {
                    // Praise runs as a 2 s coroutine on the HUD, so it outlives this state.
                    _tutMgr.GetHUD().StartCoroutine(_tutMgr.GetHUD().ShowGrattification(_grattificationTxt, 2.0f));
                    _tutMgr.SetStateTo(Privador.GameConsts.Enums.TutorialStates.Default);
                }
            }
            

        }
        /// <summary>
        /// Locks the tap buttons, hides the skip button and turns input off; PlayShot turns input
        /// back on after its delay on the next entry.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            HUD.Instance.HudController.TapControlSetup.SetInteractability(false);
            HUD.Instance.EnableSkipTutorialButton(false);
            InputManager.Instance.canTakeInput = false;
        }
    }
}
