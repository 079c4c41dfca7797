/*
 * Tracks which tutorials the player has finished, saves that record through SaveManager as an
 * underscore-joined string, and drives the running tutorial with a state machine. StartTutorial
 * picks the first state, and SetupTutorialState records the action flags the current step needs.
 * Swipe events are turned into TutorialActionDoneEvents, which OnTutorialActionDone merges into
 * the performed flags and checks against the needed set to set isCurrentStateSuccess. Update ticks
 * the machine each frame and copies its state ID into currentState. Awake loads the saved record
 * before building the states, and the value MAX of activeTutorial means no tutorial is running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Privador;
using Privador.GameEvents;
using Privador.GameConsts.Enums;
using static GameMechanics;

public class TutorialManager : SingleTon<TutorialManager>
{
    /// <summary>
    /// Changed only by SetShotType, and only during the TrailABall state while GameManager reports
    /// a tutorial as active.
    /// </summary>
    public int NoOfShotsPlayed { get; set; }
    public ShotTiming PrevShotTiming { get; set; }
    public bool canTakeInput { get; set; }

    public TutorialStates currentState;
    public bool isCurrentStateSuccess;
    [HideInInspector]public TutorialActions requiredAction;

    /// <summary>
    /// MAX acts as the "none running" marker checked by IsTutorialActive and cleared back to by
    /// SetTutorialStatus.
    /// </summary>
    public TutorialType activeTutorial = TutorialType.MAX;
    public bool CanShowRunButton { get; set; }
    public bool CanShowBatsmanMovement { get; set; }

    private BallDirection _ballLine;
    public BallDirection BallLine
    {
        get
        {
            return _ballLine;
        }
        set
        {
            _ballLine = value;
        }
    }

    /// <summary>
    /// Starts at GOOD_LENGTH until SetNextBallType sets the length and line together.
    /// </summary>
    private BallLength _ballLength = BallLength.GOOD_LENGTH;
    public BallLength BallLength
    {
        get{return _ballLength;}
        set{_ballLength = value;}
    }
    
    public bool isInTapToContinueScreen=false;

    private StateMachine _tutorialFSM;
    /// <summary>
    /// Maps each tutorial type to 0 (not finished) or 1 (finished); entries are added only by
    /// SetValues, in the order BattingSwipe, BattingTap, Bowling.
    /// </summary>
    private Dictionary<TutorialType,int> tutorials = new Dictionary<TutorialType,int>();
    private string _prefKey = "TutorialStatus";

    public bool IsTutorialActive()
    {
        return activeTutorial != TutorialType.MAX;
    }

    /// <summary>
    /// Marking the running tutorial as finished also ends it and clears GameManager's flag; the
    /// status is written to prefs only when the stored value actually changes.
    /// </summary>
    public void SetTutorialStatus(TutorialType tutorialType, bool val)
    {
        if(activeTutorial == tutorialType && val)
        {
            GameManager.Instance.IsTutorialActive = false;
            activeTutorial = TutorialType.MAX;
        }

        if(tutorials.ContainsKey(tutorialType))
        {
            // Convert.ToInt16 turns true into 1 and false into 0, matching the stored format.
            int status = System.Convert.ToInt16(val);
            if(tutorials[tutorialType] != status)
            {
                tutorials[tutorialType] = status;
                Save();
            }
            return;
        }
        
        DoesNotContainElementError();
    }

    /// <summary>
    /// Bowling and special mode always report finished, whatever value is stored.
    /// </summary>
    public bool IsTutorialFinished(TutorialType tutorialType)
    {
        if(tutorialType == TutorialType.Bowling) 
        {
            return true;
        }

        if(SingleTon<GameManager>.Instance.IsSpecialMode())
        {
            return true;
        }

        if(tutorials.ContainsKey(tutorialType))
        {
            // Any nonzero stored value reads as finished.
            return System.Convert.ToBoolean(tutorials[tutorialType]);
        }
        DoesNotContainElementError();
        return false;
    }

    public void StartTutorialAfter(TutorialType tutorialType,float time)
    {
        StartCoroutine(StartDelayedTutorial(tutorialType,time));
    }

    /// <summary>
    /// A type outside the three cases still becomes activeTutorial, but no state is entered and
    /// GameManager's flag is left as it was.
    /// </summary>
    public void StartTutorial(TutorialType tutorialType)
    {
        activeTutorial = tutorialType;
        switch (tutorialType)
        {
            case TutorialType.BattingSwipe:
            case TutorialType.BattingTap:
                SetStateTo(TutorialStates.ShotTypeTutorial);
                GameManager.Instance.IsTutorialActive = true;
                break;

            case TutorialType.Bowling:
                SetStateTo(TutorialStates.BowlingTutorial);
                GameManager.Instance.IsTutorialActive = true;
                break;
        }
    }

    #region Handling Helper

    public HUD GetHUD()
    {
        return HUD.Instance;
    }

    public void PauseGame(bool val)
    {
        if(GameManager.Instance)
        {
            GameManager.Instance.Pause(val);
        }
    }

    #endregion

    #region Action Helper

    /// <summary>
    /// True only when every bit of action is set in actionsPerformed, so an action of None always
    /// passes; the ref argument is only read.
    /// </summary>
    public bool IsActionPerformed(ref TutorialActions actionsPerformed, TutorialActions action)
    {
        if((actionsPerformed & action) == action)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The visit count goes up even when there is no state machine, in which case neither the state
    /// nor currentState changes.
    /// </summary>
    public void SetStateTo(TutorialStates state)
    {
        if(_statesVisited.ContainsKey(state))
        {
            _statesVisited[state]++;
        }
        else 
        {
            _statesVisited.Add(state,1);
        }
        if(_tutorialFSM != null)
        {
            _tutorialFSM.ChangeState((uint)state);
            currentState = state;
        }
    }

    public bool IsBattingTutorial()
    {
        return (activeTutorial == TutorialType.BattingSwipe || activeTutorial == TutorialType.BattingTap);
    }

    public bool IsBowingTutorial()
    {
        return activeTutorial == TutorialType.Bowling;
    }

    TutorialActions _actionsNeeded = TutorialActions.None;
    TutorialActions _actionsPerformed = TutorialActions.None;
    public void ResetActions()
    {
        _actionsNeeded = TutorialActions.None;
        _actionsPerformed = TutorialActions.None;
        isCurrentStateSuccess = false;
    }

    /// <summary>
    /// The cast depends on the state with the BowlingTutorial ID being a
    /// TutorialStatesImpl.BowlingTutorial.
    /// </summary>
    public bool IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates state)
    {
        var currentState = _tutorialFSM.CurrentState;
        if(currentState.StateID == (uint)TutorialStates.BowlingTutorial)
        {
            TutorialStatesImpl.BowlingTutorial bowlingState = (TutorialStatesImpl.BowlingTutorial)currentState;
            return bowlingState.GetBowlingTutorialState() == state;
        }

        return false;
    }

    /// <summary>
    /// Clears earlier progress and the success flag first, so actions done for an earlier step
    /// don't count; stateToGo isn't read here.
    /// </summary>
    public void SetupTutorialState(TutorialActions requiredActions, TutorialStates stateToGo = TutorialStates.Default)
    {
        ResetActions();
        _actionsNeeded |= requiredActions;
    }

    #endregion

    #region Visited States

    /// <summary>
    /// Counts calls to SetStateTo for each state; nothing here removes entries, so counts build up
    /// across tutorials.
    /// </summary>
    private Dictionary<TutorialStates,int> _statesVisited = new Dictionary<TutorialStates,int>();

    public bool IsStateVisited(TutorialStates state)
    {
        return _statesVisited.ContainsKey(state);
    }

    public int GetNoOfTimesStateVisited(TutorialStates state)
    {
        if(IsStateVisited(state))
        {
            return _statesVisited[state];
        }
        return 0;
    }

    public void SetNextBallType(BallDirection line,BallLength length)
    {
        BallLength = length;
        BallLine = line;
    }

    #endregion
    public void SetShotType(ShotTiming timing)
    {
        if(GameManager.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.currentState == TutorialStates.TrailABall)
        {
            SingleTon<TutorialManager>.Instance.NoOfShotsPlayed++;
            SingleTon<TutorialManager>.Instance.PrevShotTiming = timing;
        }
    }

    #region Save / Load

    /// <summary>
    /// For statuses 1, 0, 0 this writes "1_0_0"; Load reads values back by position, so it depends
    /// on enumeration following the order SetValues added the types.
    /// </summary>
    private void SetDataToPrefs()
    {
        string str = string.Empty;
        foreach(KeyValuePair<TutorialType,int> kvp in tutorials)
        {
            str += kvp.Value.ToString() + "_";
        }
        str = str.TrimEnd('_');
        SaveManager.SetString(_prefKey,str);
    }

    /// <summary>
    /// With no key saved yet, Load runs instead, adding any missing types as 0 and writing the
    /// dictionary out, so existing entries are still saved.
    /// </summary>
    private void Save()
    {
        if(!SaveManager.HasKey(_prefKey))
        {
            Load();
            return;
        }
        SetDataToPrefs();
    }
    private void Load()
    {
        List<TutorialType> tutorialTypes = new List<TutorialType> {TutorialType.BattingSwipe,TutorialType.BattingTap,TutorialType.Bowling};
        if(!SaveManager.HasKey(_prefKey))
        {
            SetValues(tutorialTypes, new List<int> {0,0,0});
            SetDataToPrefs();
            return;
        }
        string str = SaveManager.GetString(_prefKey,string.Empty);
        // Splitting an empty string gives a single empty piece, which the check below sends to the
        // reset branch.
        List<string> tempList = str.Split('_').ToList();
        if(tempList.Count > 0 && !tempList[0].Equals(string.Empty))
        {
            // "1_0_1" becomes 1, 0, 1; a non-numeric piece makes int.Parse throw.
            List<int> values = tempList.ConvertAll(int.Parse);
            SetValues(tutorialTypes, values);
        }
        else
        {
            // Clearing is needed because SetValues skips keys that already exist, so without it
            // the zeros would not be written.
            tutorials.Clear();
            SetValues(tutorialTypes, new List<int> {0,0,0});
            SetDataToPrefs();
        }
    }

    private void SetValues(List<TutorialType> tutorialType, List<int> values)
    {
        // Fewer values than types leaves the dictionary untouched; extra values are ignored, and
        // existing keys keep their values.
        if(values.Count == 0 || values.Count < tutorialType.Count || tutorialType.Count == 0) return;
        for(int i=0;i<tutorialType.Count;i++)
        {
            if(!tutorials.ContainsKey(tutorialType[i]))
            {
                tutorials.Add(tutorialType[i],values[i]);
            }
        }
    }

    #endregion

    #region Private Methods
    
    void DoesNotContainElementError()
    {
        Debug.LogError("Could not found Tutorial Type in tutorials Dictonary, please check...");
    }

    void InitTutorialStates()
    {
        _tutorialFSM = new StateMachine();
        _tutorialFSM.AddState(new TutorialStatesImpl.Default(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.ShotTypeTutorial(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.BatsmanMovementTutorial(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.TimingMeterTutorial(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.PlayShot(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.RunButtonTutorial(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.BowlingTutorial(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.TrailBallState(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.TutorialComplete(this));
        _tutorialFSM.AddState(new TutorialStatesImpl.TutorialStumping(this));
    }
    
    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay stretches or stops with Time.timeScale.
    /// </summary>
    IEnumerator StartDelayedTutorial(TutorialType tutorialType, float delay)
    {
        yield return new WaitForSeconds(delay);
        StartTutorial(tutorialType);
    }

    /// <summary>
    /// With SwipeLeft|SwipeRight needed, a SwipeLeft event leaves success false and a later
    /// SwipeRight makes it true; with nothing needed, any event sets success true.
    /// </summary>
    void OnTutorialActionDone(TutorialActionDoneEvent eventInfo)
    {
        if(!IsActionPerformed(ref _actionsPerformed,eventInfo.Action))
        {
            _actionsPerformed |= eventInfo.Action;
        }
        isCurrentStateSuccess = IsActionPerformed(ref _actionsPerformed,_actionsNeeded);
    }

    /// <summary>
    /// Load comes first so the finished-status dictionary is filled before anything asks
    /// IsTutorialFinished.
    /// </summary>
    void Awake()
    {
        Load();
        InitTutorialStates();
        CheckForAppQuitting = false;
    }

    /// <summary>
    /// Both listeners are removed again in OnDisable.
    /// </summary>
    void OnEnable()
    {
        EventManager.Instance.AddListener<TutorialActionDoneEvent>(OnTutorialActionDone);
        EventManager.Instance.AddListener<InputManager.SwipeEvent>(OnSwipe);
    }

    // Update is called once per frame
    void Update()
    {
        if(_tutorialFSM != null)
        {
            _tutorialFSM.Update();
            // Copying the ID each frame picks up changes the states make themselves, not only
            // those made through SetStateTo.
            currentState = (TutorialStates)_tutorialFSM.StateID;
        }
    }

    /// <summary>
    /// Status is saved whenever the object is disabled; removing listeners is skipped if
    /// EventManager.Instance is already gone.
    /// </summary>
    void OnDisable()
    {
        Save();
        if(EventManager.Instance)
        {
            EventManager.Instance.RemoveListener<TutorialActionDoneEvent>(OnTutorialActionDone);
            EventManager.Instance.RemoveListener<InputManager.SwipeEvent>(OnSwipe);
        }
    }

    /// <summary>
    /// In the swipe tutorial swipes count only during PlayShot; in the tap tutorial only swipes
    /// flagged isFakeSwipe count; with no batting tutorial running, swipes pass through to the
    /// direction checks.
    /// </summary>
    void OnSwipe(InputManager.SwipeEvent eventInfo)
    {
        if(currentState != TutorialStates.PlayShot && activeTutorial == TutorialType.BattingSwipe)
        {
            return;
        }

        if(activeTutorial == TutorialType.BattingTap && !eventInfo.isFakeSwipe)
        {
            return;
        }

        if(eventInfo.swipeDirection == SwipeDirection.Left)
        {
            if(activeTutorial == TutorialType.BattingTap && IsActionRequired(TutorialActions.SwipeLeft))
            {
                // In the tap tutorial, a required side swipe also locks the tap controls.
                GetHUD().HudController.TapControlSetup.SetInteractability(false);
            }

            if(IsActionRequired(TutorialActions.SwipeLeft))
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.SwipeLeft));
            }
        }
        else if(eventInfo.swipeDirection == SwipeDirection.Right)
        {
            if(activeTutorial == TutorialType.BattingTap && IsActionRequired(TutorialActions.SwipeRight))
            {
                GetHUD().HudController.TapControlSetup.SetInteractability(false);
            }

            if(IsActionRequired(TutorialActions.SwipeRight))
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.SwipeRight));
            }
        }
        else if(eventInfo.swipeDirection == SwipeDirection.DownLeft)
        {
            if(IsActionRequired(TutorialActions.SwipeDownLeft))
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.SwipeDownLeft));
            }
        }
        else if(eventInfo.swipeDirection == SwipeDirection.Up)
        {
            if(IsActionRequired(TutorialActions.SwipeUp))
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.SwipeUp));
            }
        }
        else if(eventInfo.swipeDirection == SwipeDirection.Down)
        {
            if(IsActionRequired(TutorialActions.SwipeDown))
            {
                EventManager.Instance.QueueEvent(new TutorialActionDoneEvent(TutorialActions.SwipeDown));
            }
        }
    }
    /// <summary>
    /// Removing action's bits changes _actionsNeeded only if they share a bit, so this is true when
    /// any bit is needed: with SwipeLeft|SwipeUp needed, SwipeLeft leaves SwipeUp and returns true;
    /// it stays true after the action is done, since the needed set isn't reduced.
    /// </summary>
    public bool IsActionRequired(TutorialActions action)
    {
        TutorialActions ret = _actionsNeeded & ~action;
        if(_actionsNeeded != ret)
        {
            return true;
        }
        return false;
    }

    #endregion
}
