/*
 * Gives the game one entry point to the match interface. Components such as the bowling controls,
 * the match info bar and the timer HUDs are found among the screen's children, hidden ones
 * included, and cached. Plain panels are searched by name on each call and only switched on or off
 * or given text. Each call checks that its target exists and does nothing otherwise, so a scene
 * lacking a part just loses that part's display. In the Dominator mode the timer and boundary
 * calls go to the Dominator HUD instead of the general ones.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using Privador.GameConsts.Enums;

/// <summary>
/// The in-match screen. It holds the match overlay (HudController), the bowling, batting and
/// joystick controls, the score strip and the timers of the special modes, and passes each call
/// to the part concerned. Plain panels are children found by name.
/// </summary>
public class HUD : UIScreen
{
    public enum ControlType
    {
        BattingControls,
        BowlingControls,
        SwingControl,
        SpeedControl,
        BattingTimer,
        ScoreStrip
    }

    /// <summary>
    /// Set by the HUD that woke most recently; other scripts reach the screen through it.
    /// </summary>
    public static HUD Instance { get; private set; }

    public int skipInningsCoinsCost = 100;

    HUDController _hudController;
    BowlingControls _bowlingCtrls;
    JoystickControl _joystickCtrl;
    BattingControlsUI _battingControlsUI;
    TimerModeHUD _timerHUD;
    DominatorModeHUD _dominatorHUD;
    MatchInfoBarUI _matchInfoBar;
    ChallengeInfoHUD _challengeInfo;
    DistanceProgressDisplay _distanceDisplay;
    RecommendedBatPopup _recommendedBatPopup;
    DisplayBoundaries _boundariesDisplay;
    LivesDisplay _livesDisplay;
    DistanceMarker _distanceMarker;

    /// <summary>
    /// Each accessor hands out the cached child component, searching for it on first use.
    /// </summary>
    public HUDController HudController
    {
        get { return Find(ref _hudController); }
    }

    public BowlingControls BowlingCtrls
    {
        get { return Find(ref _bowlingCtrls); }
    }

    public JoystickControl JoystickCtrl
    {
        get { return Find(ref _joystickCtrl); }
    }

    public TimerModeHUD TimerHUD
    {
        get { return Find(ref _timerHUD); }
    }

    public float SpeedValue
    {
        // Without bowling controls the speed reads 0, the swing 0.5, and IsStateStopped below
        // reads true.
        get { return BowlingCtrls ? BowlingCtrls.SpeedValue : 0f; }
    }

    public float SwingValue
    {
        get { return BowlingCtrls ? BowlingCtrls.SwingValue : 0.5f; }
    }

    public bool IsStateStopped
    {
        get { return !BowlingCtrls || BowlingCtrls.IsStateStopped; }
    }

    public override void Awake()
    {
        screenID = UIEnums.UIScreenID.HUD;
        // screenID is set first, so that base.Awake already sees the HUD's id.
        base.Awake();
        Instance = this;
    }

    void OnDestroy()
    {
        // Cleared only while this is still the registered screen, so a HUD that woke later keeps
        // its place.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    T Find<T>(ref T cached) where T : Component
    {
        // A miss is not remembered: while no such child exists, each call searches again. A
        // destroyed component also compares equal to null, so it is looked up anew.
        if (cached == null)
        {
            cached = GetComponentInChildren<T>(true);
        }
        return cached;
    }

    GameObject Panel(string panelName)
    {
        // Searched depth first on every call and not cached. When two children share a name, the
        // first one found wins.
        return GlobalHelper.FindChildGameObject(transform, panelName, true);
    }

    void ShowPanel(string panelName, bool isVisible)
    {
        GameObject panel = Panel(panelName);
        if (panel)
        {
            panel.SetActive(isVisible);
        }
    }

    bool IsPanelShown(string panelName)
    {
        GameObject panel = Panel(panelName);
        // activeSelf is read, so a panel switched on under a hidden parent still counts as shown.
        return panel && panel.activeSelf;
    }

    void SetPanelText(string panelName, string text)
    {
        GameObject panel = Panel(panelName);
        if (panel)
        {
            // The first Text beneath the panel takes the text, inactive ones included. A panel
            // without any Text is left as it is.
            Text label = panel.GetComponentInChildren<Text>(true);
            if (label)
            {
                label.text = text;
            }
        }
    }

    public BattingControlsUI GetBattingControlsUI()
    {
        return Find(ref _battingControlsUI);
    }

    #region Bowling
    public void ShowControl(ControlType type, bool isVisible)
    {
        switch (type)
        {
            case ControlType.SwingControl:
            case ControlType.SpeedControl:
                if (BowlingCtrls)
                {
                    // The swing and speed meters are parts of the bowling controls, so the call is
                    // passed on with the same ControlType.
                    BowlingCtrls.ShowControl(type, isVisible);
                }
                break;
            case ControlType.BowlingControls:
                if (BowlingCtrls)
                {
                    // The whole bowling control object is switched, which hides both meters along
                    // with it.
                    BowlingCtrls.gameObject.SetActive(isVisible);
                }
                break;
            case ControlType.BattingControls:
                // GetBattingControlsUI is called twice, but after the first call the cache
                // answers.
                if (GetBattingControlsUI())
                {
                    GetBattingControlsUI().gameObject.SetActive(isVisible);
                }
                break;
            case ControlType.BattingTimer:
                ShowPanel("TimingMeter", isVisible);
                break;
            case ControlType.ScoreStrip:
                // Find also fills _matchInfoBar, so the field can be used directly inside the
                // branch.
                if (Find(ref _matchInfoBar))
                {
                    _matchInfoBar.gameObject.SetActive(isVisible);
                }
                break;
        }
    }

    public void ActivateSwingDirectionControl(float speed, float min, float max)
    {
        if (BowlingCtrls)
        {
            BowlingCtrls.ActivateSwingDirectionControl(speed, min, max);
        }
    }

    public void ActivateSpeedControl(float speed, float stopAt)
    {
        if (BowlingCtrls)
        {
            BowlingCtrls.ActivateSpeedControl(speed, stopAt);
        }
    }

    /// <summary>
    /// Stops whichever bowling meter is running, keeping its value.
    /// </summary>
    public void StopBowlingControl()
    {
        if (BowlingCtrls)
        {
            BowlingCtrls.DeActivateSpeedControl();
        }
    }

    public void PickRandomSpeed()
    {
        if (BowlingCtrls)
        {
            BowlingCtrls.PickRandomSpeed();
        }
    }

    public void ShowSideSelectionBtns(bool isVisible)
    {
        if (BowlingCtrls)
        {
            BowlingCtrls.ShowSideSelectionBtns(isVisible);
        }
    }

    public void UpdateTimingText(string text)
    {
        if (BowlingCtrls)
        {
            BowlingCtrls.UpdateTimingText(text);
        }
    }
    #endregion

    #region Batting
    public void EnableBattingUI(bool val)
    {
        // The batting controls and the overlay's batting part are switched together, and each is
        // skipped if it is absent.
        if (GetBattingControlsUI())
        {
            GetBattingControlsUI().EnableBattingUI(val);
        }
        if (HudController)
        {
            HudController.EnableBattingHUD(val);
        }
    }

    public void EnableRunButton(bool val)
    {
        if (HudController)
        {
            HudController.EnableRunButton(val);
        }
    }

    public void HighLightTimingMeter(bool val)
    {
        ShowPanel("TimingMeterHighlight", val);
    }

    public void EnableBatsmanScore(bool isVisible, string batsmanName, int runs)
    {
        ShowPanel("BatsmanScore", isVisible);
        if (isVisible)
        {
            // The text is set only when showing. With 23 runs it reads the name, a space, then 23.
            SetPanelText("BatsmanScore", batsmanName + " " + runs);
        }
    }
    #endregion

    #region Match info
    /// <summary>
    /// Overs arrive already formatted, such as the "3.2" that GameSession.GetOversBowled builds.
    /// </summary>
    public void UpdateOversInfo(string overs)
    {
        if (Find(ref _matchInfoBar))
        {
            _matchInfoBar.UpdateOversInfo(overs);
        }
    }

    public void UpdateScoreInfo(Nation nation, string score)
    {
        if (Find(ref _matchInfoBar))
        {
            _matchInfoBar.UpdateScoreInfo(nation, score);
        }
    }

    public void ResetMatchInfoBar()
    {
        if (Find(ref _matchInfoBar))
        {
            _matchInfoBar.ResetData();
        }
    }

    public void EnableFreeHIT(bool isVisible)
    {
        ShowPanel("FreeHit", isVisible);
    }

    public void EnableAutoCompletePanel(bool isVisible)
    {
        ShowPanel("AutoCompletePanel", isVisible);
    }

    public void SetBottomBarActive(bool isVisible)
    {
        ShowPanel("BottomBar", isVisible);
    }

    public void EnableSkip(bool isVisible)
    {
        ShowPanel("Skip", isVisible);
    }

    public void EnableSkipTutorialButton(bool isVisible)
    {
        ShowPanel("SkipTutorial", isVisible);
    }

    public void EnableActionReplayMask(bool isVisible)
    {
        ShowPanel("ActionReplayMask", isVisible);
    }

    public void EnableObjectivesHUD(bool isVisible)
    {
        ShowPanel("ObjectivesHUD", isVisible);
    }

    public void ShowStoryModeOverComplete()
    {
        ShowPanel("StoryModeOverComplete", true);
    }

    public void StartGlassBreakEffect()
    {
        GameObject glass = Panel("GlassBreak");
        if (glass)
        {
            // The panel is switched on before the trigger is set, so its animator is running when
            // Break arrives.
            glass.SetActive(true);
            Animator animator = glass.GetComponent<Animator>();
            if (animator)
            {
                animator.SetTrigger("Break");
            }
        }
    }

    /// <summary>
    /// Shows the batsman's intro stats (player 1 is the striker, 2 the runner), or hides them.
    /// </summary>
    public void EnableBatsmenOutIntroStats(bool isVisible, int player)
    {
        GameObject panel = Panel("BatsmenIntroStats");
        if (panel == null)
        {
            // Without the panel nothing is switched and no data is assigned.
            return;
        }
        panel.SetActive(isVisible);
        BatsmenIntroStats stats = panel.GetComponent<BatsmenIntroStats>();
        // Data is assigned only when showing; hiding leaves the last stats in place.
        if (isVisible && stats)
        {
            stats.AssignData(player);
        }
    }

    public void EnableBatsmenOutStats(bool isVisible)
    {
        ShowPanel("BatsmenOutStats", isVisible);
    }
    #endregion

    #region Revive
    public void CheckForVideoAvailable()
    {
        // The button is hidden, not just left alone, when there is no ad manager or no video
        // ready.
        ShowPanel("WatchVideo", PluginManager.AdManager.Instance != null && PluginManager.AdManager.Instance.IsVideoAdAvailable());
    }

    public void EnableReviveWindow(bool isVisible)
    {
        ShowPanel("ReviveWindow", isVisible);
    }

    public bool IsReviveActive()
    {
        return IsPanelShown("ReviveWindow");
    }

    public void EnableDominatorReviveWindow(bool isVisible)
    {
        ShowPanel("DominatorReviveWindow", isVisible);
    }

    public bool IsDominatorReviveActive()
    {
        return IsPanelShown("DominatorReviveWindow");
    }

    public bool IsBuyRevivePanel_Present()
    {
        return IsPanelShown("BuyRevivePanel");
    }
    #endregion

    #region Timers of the special modes
    bool IsDominator
    {
        // Checking the mode also caches the Dominator HUD. In the Dominator mode without that HUD,
        // the calls below fall back to the general timer HUD.
        get { return GameManager.Instance.GameMode == GameMode.Dominator && Find(ref _dominatorHUD); }
    }

    public void UpdateTimer(float time)
    {
        if (IsDominator)
        {
            _dominatorHUD.UpdateTimer(time);
        }
        else if (TimerHUD)
        {
            // Outside the Dominator mode the timer HUD gets the call; with neither HUD, nothing
            // happens.
            TimerHUD.UpdateTimer(time);
        }
    }

    public void DisplayCountDownTime(string text)
    {
        if (IsDominator)
        {
            _dominatorHUD.DisplayCountDownTime(text);
        }
        else if (TimerHUD)
        {
            TimerHUD.DisplayCountDownTime(text);
        }
    }

    public void BlinkTimer()
    {
        if (IsDominator)
        {
            _dominatorHUD.BlinkTimer();
        }
        else if (TimerHUD)
        {
            TimerHUD.BlinkTimer();
        }
    }

    public void ShowAddedTime(float time)
    {
        if (IsDominator)
        {
            _dominatorHUD.ShowAddedTime(time);
        }
        else if (TimerHUD)
        {
            TimerHUD.ShowAddedTime(time);
        }
    }
    #endregion

    #region Challenges
    public void EnableTickMark(int starCount)
    {
        if (Find(ref _challengeInfo))
        {
            _challengeInfo.EnableTick(starCount);
        }
    }

    public void UpdatingCHallengeInfo()
    {
        if (Find(ref _challengeInfo))
        {
            _challengeInfo.gameObject.SetActive(true);
        }
    }

    public void ShowBoundaries(int sixesScored, int sixesRequired, int foursScored, int foursRequired, int playerScore, int playerReqScore, int wickets, int wicketsRequired, int boundariesScored, int boundariesRequired)
    {
        if (IsDominator)
        {
            // The Dominator HUD shows only the fours and sixes. The score, wicket and boundary
            // targets go to the general display alone.
            _dominatorHUD.DisplayFoursAndSixes(sixesScored, sixesRequired, foursScored, foursRequired);
        }
        else if (Find(ref _boundariesDisplay))
        {
            _boundariesDisplay.DisplayFoursAndSixes(sixesScored, sixesRequired, foursScored, foursRequired, playerScore, playerReqScore, wickets, wicketsRequired, boundariesScored, boundariesRequired);
        }
    }

    public void RefreshSuperSixesHUD()
    {
        // Readies the super sixes screen for a new attempt: distance tracking is hidden and
        // unmarked, the bat advice is hidden, and the lives are set to the chances the mode has
        // left.
        ResetDistanceTrackingProgress();
        HideRecommendedBatPopup();
        if (Find(ref _livesDisplay))
        {
            _livesDisplay.UpdateLives(SuperSixesModeManager.Instance.GetRemainingChance());
        }
    }

    public void DisplayCurrentChallengeNumber(int challengeNumber, int challengesCount)
    {
        // Shown as a fraction: challenge 3 of 10 reads "3/10".
        SetPanelText("ChallengeNumber", challengeNumber + "/" + challengesCount);
    }

    public void ShowRecommendedBatPopup()
    {
        if (Find(ref _recommendedBatPopup))
        {
            // The popup opens before the bat is looked up. If the store has no entry for the
            // recommended id, the popup keeps whatever text it had.
            _recommendedBatPopup.gameObject.SetActive(true);
            DataManager.StoreData batData = SingleTon<DataManager>.Instance.GetStoreData(SuperSixesModeManager.Instance.currentChallenge.recommendedBatID);
            if (batData != null)
            {
                _recommendedBatPopup.SetRecommendedContents(batData.name);
            }
        }
    }

    public void HideRecommendedBatPopup()
    {
        // Hiding deactivates the popup object; its contents stay until it is next shown.
        if (Find(ref _recommendedBatPopup))
        {
            _recommendedBatPopup.gameObject.SetActive(false);
        }
    }

    public void SetDisplayProgressWindow(float distance, float targetDistance)
    {
        if (Find(ref _distanceDisplay))
        {
            // Visibility is forced on each call, so the first distance update also reveals the
            // window.
            _distanceDisplay.DistanceTrackingSetVisibility(true);
            _distanceDisplay.SetDistanceToDisplay(distance, targetDistance);
        }
    }

    public void SetDistanceAchievedStatusIndicator(bool isAchieved)
    {
        if (Find(ref _distanceDisplay))
        {
            _distanceDisplay.SetDistanceAchieved(isAchieved);
        }
    }

    public void ResetDistanceTrackingProgress()
    {
        if (Find(ref _distanceDisplay))
        {
            // Clears the achieved flag as well as hiding, so the next attempt starts unmarked.
            _distanceDisplay.SetDistanceAchieved(false);
            _distanceDisplay.DistanceTrackingSetVisibility(false);
        }
    }

    public void SetAchievedDistanceMarkerUI(float distance)
    {
        if (Find(ref _distanceDisplay))
        {
            // The tracker gets whole units cut toward zero, so 87.9 shows as 87, while the marker
            // gets the exact distance.
            _distanceDisplay.SetDistanceReachedStatus((int)distance);
        }
        if (Find(ref _distanceMarker))
        {
            _distanceMarker.ShowDistanceAchieved(distance);
        }
    }
    #endregion

    #region Tutorial
    public void ShowText(bool isVisible, string text)
    {
        // Tutorial text needs both the overlay and its tutorial part; without either one, the text
        // is dropped.
        if (HudController && HudController.HudControllerTutorial)
        {
            HudController.HudControllerTutorial.ShowText(isVisible, text);
        }
    }

    public void ShowTapToContinue(bool isVisible)
    {
        ShowPanel("TapToContinue", isVisible);
    }

    /// <summary>
    /// Shows a word of praise for a while, in unscaled time.
    /// </summary>
    public IEnumerator ShowGrattification(string text, float duration)
    {
        // A coroutine, so the caller must start it with StartCoroutine. The wait still ends while
        // the game is paused with Time.timeScale at 0.
        ShowPanel("Grattification", true);
        SetPanelText("Grattification", text);
        yield return new WaitForSecondsRealtime(duration);
        ShowPanel("Grattification", false);
    }
    #endregion
}
