/*
 * Implements the in-match state machine as nested FSMState classes. Each class is built with the
 * shared InGameManager and tagged with a stateID from InGameManager.InGameStateType. A state sets
 * up in DoBeforeEntering, does per-frame work in UpdateState and cleans up in DoBeforeLeaving. It
 * hands over by calling SetStateTo on the manager. At match start the toss, stadium intro,
 * IGS_Initial and IGS_UI lead towards gameplay; after a ball, the umpire, third-umpire, replay,
 * celebration and batsman-exit states chain back to IGS_UI or gameplay. Most states check game
 * mode, game type and session flags on entry and skip to their exit when their sequence does not
 * apply.
 */
using System.Linq;
using Privador;
using Privador.GameConsts;
using Privador.GameEvents;
using Privador.UI;

/// <summary>
/// Only a container for the state classes. It has no members of its own, and each nested state
/// keeps its own reference to the InGameManager passed to its constructor.
/// </summary>
public class InGameStateImp
{

    /// <summary>
    /// Opening state of a match. After the broadcast camera is set, Initialize picks screens to
    /// queue and, for some modes, calls OnTossSelected directly. It then moves to IGS_UI so the
    /// queued screens are shown.
    /// </summary>
    public class IGS_Initial : FSMState
    {
        InGameManager _inGameMgr;
        /// <summary>
        /// Countdown in seconds, set to 0.5 on entry for non-Ralvozo game types. While it is zero
        /// or below, UpdateState does nothing.
        /// </summary>
        float _waitTime;
        public IGS_Initial(InGameManager inGameMgr)
        {
            _inGameMgr = inGameMgr;
            stateID = (int)(InGameManager.InGameStateType.IGS_Initial);
        }
        public override void DoBeforeEntering()
        {
            // For this game type, Initialize runs at once on entry. Every other type waits 0.5 s
            // in UpdateState first, and UpdateState only calls Initialize for the non-Ralvozo
            // types, so Initialize never runs twice.
            if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.BattingBroadCast);
                Initialize();
            }
            else
            {
                _waitTime = 0.5f;
                CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.BattingBroadCast);
            }
        }
        /// <summary>
        /// Queues one screen for the current tournament stage and type. Leagues: IPL and BigBash
        /// get LeaguesScreen and every other type the match centre. Quarters and Finals: WorldCup,
        /// IPL and BigBash get LeaguesScreen and the rest the match centre. A stage that matches
        /// none of the four cases queues nothing.
        /// </summary>
        void SetUpNewTournament()
        {
            switch (WorldCup.Instance.CurrentState)
            {
                case WorldCup.Stage.Leauges:
                    switch (WorldCup.currentTournament)
                    {
                        case WorldCup.TournamentType.IPL:
                        case WorldCup.TournamentType.BigBash:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.LeaguesScreen,false);
                            break;
                        case WorldCup.TournamentType.WorldCup:
                        case WorldCup.TournamentType.WorldT20Cup:
                        case WorldCup.TournamentType.AsiaCup:
                        default:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.Tournaments_MatchCenter,false);
                            break;
                    }
                    break;
                case WorldCup.Stage.Quarters:
                    switch (WorldCup.currentTournament)
                    {
                        case WorldCup.TournamentType.WorldCup:
                        case WorldCup.TournamentType.IPL:
                        case WorldCup.TournamentType.BigBash:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.LeaguesScreen,false);
                            break;
                        default:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.Tournaments_MatchCenter,false);
                            break;
                    }
                    break;
                // At the semi-final stage only the five named types queue a screen; a tournament
                // type outside that list falls through with nothing added.
                case WorldCup.Stage.SemiFinals:
                    switch (WorldCup.currentTournament)
                    {
                        case WorldCup.TournamentType.WorldCup:
                        case WorldCup.TournamentType.IPL:
                        case WorldCup.TournamentType.BigBash:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.LeaguesScreen,false);
                            break;
                        case WorldCup.TournamentType.WorldT20Cup:
                        case WorldCup.TournamentType.AsiaCup:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.Tournaments_SemiFinal,false);
                            break;
                    }
                    break;
                case WorldCup.Stage.Finals:
                    switch (WorldCup.currentTournament)
                    {
                        case WorldCup.TournamentType.WorldCup:
                        case WorldCup.TournamentType.IPL:
                        case WorldCup.TournamentType.BigBash:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.LeaguesScreen,false);
                            break;
                        default:
                            _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.Tournaments_MatchCenter,false);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Called from Initialize in tournament mode. For IPL, BigBash and WorldT20Cup, the leagues
        /// screen is shown in the knockout stages. IPL and BigBash also get it in the league stage.
        /// Any other case for these three gets the match centre.
        /// </summary>
        void SetUpTournamentMode()
        {
            if(WorldCup.currentTournament == WorldCup.TournamentType.IPL ||
            WorldCup.currentTournament == WorldCup.TournamentType.BigBash ||
            WorldCup.currentTournament == WorldCup.TournamentType.WorldT20Cup)
            {
                // Example: WorldT20Cup at the Leauges stage fails both halves of this test and
                // gets Tournaments_MatchCenter; at Quarters the second half passes and it gets
                // LeaguesScreen.
                if ((WorldCup.Instance.CurrentState == WorldCup.Stage.Leauges && (WorldCup.currentTournament == WorldCup.TournamentType.IPL ||
                    WorldCup.currentTournament == WorldCup.TournamentType.BigBash))
                    ||
                    (WorldCup.Instance.CurrentState == WorldCup.Stage.Quarters || 
                    WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals ||
                    WorldCup.Instance.CurrentState == WorldCup.Stage.Finals))
                {
                    _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.LeaguesScreen,false);
                }
                else
                {
                    _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.Tournaments_MatchCenter, false);
                }
            }
            else
            {
                // Every other tournament type, WorldCup included, shows the semi-final screen only
                // at SemiFinals and the match centre at all other stages. For example, WorldCup at
                // Quarters gets Tournaments_MatchCenter.
                if (WorldCup.Instance.CurrentState == WorldCup.Stage.SemiFinals)
                {
                    _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.Tournaments_SemiFinal, false);
                }
                else
                {
                    _inGameMgr.AddScreenToShow(Privador.UI.UIEnums.UIScreenID.Tournaments_MatchCenter, false);
                }
            }
        }

        /// <summary>
        /// Queues screens and sets the batting side according to GameManager.GameMode. The move to
        /// IGS_UI at the end runs for every mode, including modes the switch does not list. IGS_UI
        /// goes straight on to gameplay when the queue is empty.
        /// </summary>
        void Initialize()
        {
            switch (GameManager.Instance.GameMode)
            {
                case GameConsts.Enums.GameMode.BattingChallenges:
                    // The first argument is true, so the user bats, by the same convention as the
                    // MultiPlayerChallenge case below; the Initial screen is queued after that.
                    _inGameMgr.OnTossSelected(true, true);
                    _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.Initial,false); 
                    break;
                case GameConsts.Enums.GameMode.Exibition:
                case GameConsts.Enums.GameMode.MultiPlayer:
                    // On Ralvozo this case queues nothing, so exhibition and multiplayer matches
                    // reach IGS_UI without a toss screen from here.
                    if(GameManager.Instance.ProjectSettings.gameType != ProjectConfiguration.GameType.Ralvozo)
                        _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.Toss,false);
                    break;
                case GameConsts.Enums.GameMode.Tournament:
                    SetUpTournamentMode();
                    break;
                case GameConsts.Enums.GameMode.MultiPlayerChallenge:
                    // The Batting challenge type means the user bats; Bowling means the user
                    // bowls.
                    _inGameMgr.OnTossSelected(GameManager.Instance.multiPlayerChallengeType == Enums.MultiplayerChallengeType.Batting, true);
                    // StartChallenge is called only after OnTossSelected has set the side for this
                    // challenge.
                    ChallengeManager.Instance.currentChallenge.StartChallenge();
                    break;
                case GameConsts.Enums.GameMode.Story:
                    _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.ChallengeInfo,false);
                    break;
                case GameConsts.Enums.GameMode.Series:
                    _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.ChallengeInfo,false);
                    break;
                case GameConsts.Enums.GameMode.Challenge:
                    // Shownextchallenge works as a one-shot flag. When it is set, it is cleared
                    // and ChallengeInfo is queued, so the next Initialize skips the info screen
                    // unless the flag is set again. A batting challenge with the flag set leaves
                    // the side unset here. A bowling challenge always makes the user bowl, passing
                    // true as the second argument only when the info screen was queued.
                    if (ChallengeManager.Instance.currentChallenge.IsBattingChallenge())
                    {
                        if (SessionManager.Shownextchallenge)
                        {
                            SessionManager.Shownextchallenge = false;
                            _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.ChallengeInfo,false);
                        }
                        else
                        {
                            InGameManager.Instance.OnTossSelected(true, true);
                        }
                    }
                    else
                    {
                        if (SessionManager.Shownextchallenge)
                        {
                            SessionManager.Shownextchallenge = false;
                            _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.ChallengeInfo,false);
                            _inGameMgr.OnTossSelected(false, true);
                        }
                        else
                        {
                            _inGameMgr.OnTossSelected(false, false);
                        }
                    }
                    break;
                case GameConsts.Enums.GameMode.DailyChallenge:
                    _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.ChallengeInfo,false);
                    break;
                case GameConsts.Enums.GameMode.QuickPlay:
                    _inGameMgr.OnTossSelected(true, false);
                    break;
                case GameConsts.Enums.GameMode.TimerMode:
                    _inGameMgr.OnTossSelected(true, false);
                    _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.TimerMode,true);
                    break;
                case GameConsts.Enums.GameMode.TestMatch:
                    // Test matches take one of three paths. A continue request restores the saved
                    // match and takes the batting side from the test-match data, or from the last
                    // session if one was saved. Without a continue request, a saved session is
                    // restored together with its side. Otherwise a fresh match of numberOfOvers
                    // starts, and the toss screen is queued except on Ralvozo.
                    if (GameManager.Instance.IsTestMatchContinue)
                    {
                        // A continued match skips the player stats state by clearing
                        // isPlayerStatsStateNeeded before the saved match is restored.
                        _inGameMgr.isPlayerStatsStateNeeded = false;
                        TestMatchData.Instance.ContinueLastTestMatch();
                        if (!SessionManager.Instance.IsLastSavedSession)
                        {
                            _inGameMgr.OnTossSelected(TestMatchData.Instance.IsUserBatting, false);
                        }
                        else
                        {
                            _inGameMgr.OnTossSelected(SessionManager.Instance.IsUserBattingInLastSession, false);
                        }
                    }
                    else
                    {
                        if (SessionManager.Instance.IsLastSavedSession)
                        {
                            TestMatchData.Instance.ContinueLastTestMatch();
                            _inGameMgr.OnTossSelected(SessionManager.Instance.IsUserBattingInLastSession, false);
                        }
                        else
                        {
                            TestMatchData.Instance.StartTestMatch(GameManager.Instance.numberOfOvers);
                            if(GameManager.Instance.ProjectSettings.gameType != ProjectConfiguration.GameType.Ralvozo)
                                _inGameMgr.AddScreenToShow(UIEnums.UIScreenID.Toss,false);
                        }
                    }
                    // The continue request is consumed on every test-match path. A later
                    // Initialize in the same run therefore goes through the saved-session check
                    // instead.
                    SingleTon<GameManager>.Instance.IsTestMatchContinue = false;
                    break;
            }
            _inGameMgr.SetStateTo(InGameManager.InGameStateType.IGS_UI);
            // Analytics is optional here: the stadium event is logged only when an instance
            // exists.
            if(PrivadorAnalytics.GetInstance() != null)
                PrivadorAnalytics.GetInstance().LogEvent("PRIVADOR CONTEST : Stadium");
        }


        /// <summary>
        /// Counts down the 0.5 s delay set on entry. At 60 frames per second each frame removes
        /// about 0.0167, so Initialize runs on roughly the 30th frame. After that _waitTime stays
        /// at or below zero and the block is skipped.
        /// </summary>
        public override void UpdateState()
        {
            if(_waitTime > 0f){
                _waitTime -= UnityEngine.Time.deltaTime;
                if(_waitTime <= 0f && GameManager.Instance.ProjectSettings.gameType != ProjectConfiguration.GameType.Ralvozo)
                {
                    Initialize();
                }
            }
        }

        /// <summary>
        /// Returns true when the human side still has an unfinished tutorial. For a human batsman,
        /// that is the tutorial for the chosen batting control, Swipe or Tap. For an AI batsman, it
        /// is the bowling tutorial, if the bowler is human. Any other control type, or an AI bowler
        /// facing an AI batsman, returns false.
        /// </summary>
        bool IsTutorialRequired()
        {
            if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer())
            {
                if (SingleTon<GameManager>.Instance.BattingControlType == Enums.BattingControlsType.Swipe && !SingleTon<TutorialManager>.Instance.IsTutorialFinished(Enums.TutorialType.BattingSwipe))
                {
                    return true;
                }
                if (SingleTon<GameManager>.Instance.BattingControlType == Enums.BattingControlsType.Tap && !SingleTon<TutorialManager>.Instance.IsTutorialFinished(Enums.TutorialType.BattingTap))
                {
                    return true;
                }

            }
            else
            {
                // This branch is reached only when the batsman is AI, so the bowling tutorial is
                // checked only for a human bowler.
                if (!PlayerManagement.Instance.currentBowler.IsAIPlayer() && !SingleTon<TutorialManager>.Instance.IsTutorialFinished(Enums.TutorialType.Bowling))
                {
                    return true;
                }
            }
            return false;
        }
    }
    //---------------------------
    //IGS_StadiumIntro
    //---------------------------
    public class IGS_StadiumIntro : FSMState
    {
        /// <summary>
        /// Stadium intro. The fielders are lined up as a team group in front of the right-hand
        /// batsman position, viewed through the StadiumIntro camera. The state ends after a click
        /// or 6 seconds; tournament mode then goes to gameplay and every other mode back to
        /// IGS_Initial.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        bool isPlayerIntro;
        public IGS_StadiumIntro(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_Intro);
        }
        /// <summary>
        /// Places the fielders in three rows along the line from the right-hand batsman position to
        /// a fixed pitch-centre point. Bat dragging is turned on for each fielder, and the batsman
        /// intro line is played.
        /// </summary>
        void setupTeamIntro()
        {
            CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.StadiumIntro);
            MyPlayer[] fielders = PlayerManagement.Instance.Fielders;
            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BATSMANINTRO_1);
            UnityEngine.Vector3 centerPitchPos = new UnityEngine.Vector3(-49.12f,0f,65.27f);
            
            // batForwardDir is the unit direction from the batsman position to the pitch centre.
            // Row distances are measured along it.
            UnityEngine.Vector3 batForwardDir = centerPitchPos - SceneData.Instance.GetRightHandBatsmanPos();
            batForwardDir.Normalize();

            // Rotates the forward direction 90 degrees about the vertical axis, so (x, y, z)
            // becomes (z, y, -x). For a forward direction of (0, 0, 1) this gives (1, 0, 0), which
            // spreads a row sideways.
            UnityEngine.Vector3 batRightDir = new UnityEngine.Vector3(batForwardDir.z , batForwardDir.y, -batForwardDir.x);

            for(int i=0;i<fielders.Length;i++)
            {
                fielders[i].PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
                // (i % 8) + 1 cycles through angles 1 to 8, so fielder 8 shares fielder 0's angle
                // value of 1.
                fielders[i].PlayerAnimationSys.SetAngle((i%8)+1);
                fielders[i].PlayerAnimationSys.SetBatDragging(true);

                float boxLen = 2f;
                float boxWidth = 3.8f;
                UnityEngine.Vector3 targetPos = centerPitchPos;

                // Fielders 0 to 2 stand 2 units out, 3 and 4 at 4 units, and the rest at 6 units.
                // Sideways offsets are fractions of boxWidth 3.8. For example, fielder 0 sits 1.52
                // units along batRightDir and fielder 2 sits 2.66 units the opposite way.
                if (i < 3)
                {
                    targetPos = centerPitchPos + batForwardDir * boxLen;
                    switch (i % 3)
                    {
                        case 0: targetPos += batRightDir * (boxWidth * 0.4f); break;
                        case 1: targetPos += batRightDir * (boxWidth * 0.2f); break;
                        case 2: targetPos += batRightDir * -(boxWidth * 0.7f); break;
                    }
                }
                else if (i < 5)
                {
                    targetPos = centerPitchPos + batForwardDir * boxLen * 2f;
                    // In the second row, fielder 3 (3 % 3 == 0) is offset 3.04 units. Fielder 4 (4
                    // % 3 == 1) matches no case and keeps the row's centre position.
                    switch (i % 3)
                    {
                        case 0: targetPos += batRightDir * (boxWidth * 0.8f); break;
                        case 2: targetPos += batRightDir * -(boxWidth * 0.8f); break;
                    }
                }
                else
                {
                    targetPos = centerPitchPos + batForwardDir * boxLen * 3f;
                    // Back-row offsets cycle with i % 4. Fielder 5 goes 5.32 units along
                    // batRightDir, fielder 6 goes 3.8 the other way, fielder 7 goes 2.28 and
                    // fielder 8 goes 3.8. Fielders with the same remainder share a spot.
                    switch (i % 4)
                    {
                        case 0: targetPos += batRightDir * (boxWidth * 1f); break;
                        case 2: targetPos += batRightDir * -(boxWidth * 1f); break;

                        case 1: targetPos += batRightDir * (boxWidth * 1.4f); break;
                        case 3: targetPos += batRightDir * (boxWidth * 0.6f); break;
                    }
                }

                fielders[i].transform.position = targetPos;
                // Each fielder turns to face the right-hand batsman position, the same point the
                // rows are laid out from.
                fielders[i].transform.LookAt(SceneData.Instance.GetRightHandBatsmanPos());
            }
        }
        void setUpPlayerIntro()
        {
        }
        public override void DoBeforeEntering()
        {
            // Multiplayer skips the intro at once. OnIntroDone sends it to IGS_Initial because
            // multiplayer is not tournament mode, so no fielders are placed.
            if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
                OnIntroDone(null);
                return;
            }
            setupTeamIntro();
        }

        void teamIntroReset()
        {
            // The timer is zeroed only here, not on entry. The 6 second limit in UpdateState
            // therefore counts from zero only when this reset ran the last time the state was
            // left.
            timer = 0f;
            HelpText.Instance.ShowText(string.Empty, false);
            MyPlayer[] fielders = PlayerManagement.Instance.Fielders;
            for (int i = 0; i < fielders.Length; i++)
            {
                // Turns bat dragging off and sets each angle to (i + 1) % 8, which gives fielder 7
                // the value 0.
                fielders[i].PlayerAnimationSys.SetAngle((i + 1) % 8);
                fielders[i].PlayerAnimationSys.SetBatDragging(false);
            }
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            teamIntroReset();
        }

        public override void UpdateState()
        {
            timer += UnityEngine.Time.deltaTime;
            // Either a primary mouse button press or more than 6 seconds in the state ends the
            // intro.
            if (UnityEngine.Input.GetMouseButtonDown(0) || timer > 6f)
            {
                OnIntroDone(null);
            }
        }

        /// <summary>
        /// The event argument is never read, which is why both internal callers pass null.
        /// Tournament mode goes straight to gameplay; every other mode goes to the initial setup
        /// state.
        /// </summary>
        public void OnIntroDone(StadiumIntroDoneEvent evt)
        {
            if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Tournament)
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_GamePlay);
            }
            else _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Initial);
        }
    }

    //---------------------------
    //IGS_Replay
    //---------------------------
    public class IGS_Replay : FSMState
    {
        /// <summary>
        /// Action replay after a ball. A camera set-up and frame window are chosen from the wicket
        /// type or score, and a mask is shown for one second before ReplaySystem plays the
        /// recording. When playback stops or is skipped, players and stumps are shown again. The
        /// state then moves to the third umpire if the decision was referred, otherwise to the
        /// batsman exit.
        /// </summary>
        InGameManager _inGameManager;
        GameCamera cam;
        UnityEngine.GameObject ballObject;
        UnityEngine.GameObject bowler;
        GameConsts.Enums.WicketType wicketType;
        UnityEngine.Vector3 boundaryTarget;
        /// <summary>
        /// When true, UpdateCamera moves the camera each frame through the replay's critical
        /// points. When false, the fixed view placed in SetCamera is held.
        /// </summary>
        bool isSequence;
        float timer;
        UnityEngine.Vector3 prevPos;
        /// <summary>
        /// replayMaskTimmer counts the mask time before playback starts. disableReplayMask then
        /// makes the next UpdateState drop the mask, offer skip and hide the live scene.
        /// </summary>
        float replayMaskTimmer = 0f;
        bool disableReplayMask = false;

        /// <summary>
        /// Arguments passed to ReplaySystem.Replay. SetCamera defaults them to speed 0, a start 20
        /// frames before the NoBall critical point and an end of -1. The leg no-ball and run-out
        /// set-ups replace them.
        /// </summary>
        int replaySpeed;
        int replayStartFrame;
        int replayEndFrame;

        /// <summary>
        /// Deferred exit counter. A skip-button EndState sets it to 2; the next UpdateState lowers
        /// it to 1, and the one after calls SkipUpdate. Zero means nothing is pending.
        /// </summary>
        int skipCalled = 0;
        float bowlerTimer;

        public IGS_Replay(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_Replay);
        }
        /// <summary>
        /// Drifts the camera towards a point offset (10, 0, -15) from the target at height 8. It
        /// moves only while that point, projected to the ground, lies inside the four-run radius
        /// around the scoring centre. A target exactly at the world origin leaves the position and
        /// aim unchanged. The field of view eases towards 55 degrees every call.
        /// </summary>
        void FollowObject(UnityEngine.GameObject go,bool lookAt)
        {
            if (go == null) return;
            
            UnityEngine.Vector3 temp = new UnityEngine.Vector3(10,0,-15);
            UnityEngine.Vector3 boundTarget = go.transform.position;
            boundTarget += temp;
            boundTarget.y = 8;

            // The goal is pulled slightly back towards the current camera before the camera moves
            // deltaTime * 0.3 of the way to it. At 60 fps that is about 0.5 percent per frame, so
            // the camera eases instead of jumping.
            boundTarget = UnityEngine.Vector3.Lerp(boundTarget, cam.transform.position, UnityEngine.Time.deltaTime * 0.3f);
            bool shotNull = go.transform.position.Equals(UnityEngine.Vector3.zero);
            UnityEngine.Vector3 projectedBound = boundTarget;
            projectedBound.y = 0;
            if (UnityEngine.Vector3.Distance(ScoreManager.Instance.scoringCenter.position, projectedBound) < ScoreManager.Instance.fourRadius && !shotNull)
                cam.transform.position = UnityEngine.Vector3.Lerp(cam.transform.position, boundTarget, UnityEngine.Time.deltaTime * 0.3f);
            if (!shotNull && lookAt)
            {
                // Aim is taken part of the way from the ball's previous position to its current
                // one. prevPos is then updated so the next frame eases from here.
                UnityEngine.Vector3 lerpPos = UnityEngine.Vector3.Lerp(prevPos, ballObject.transform.position, UnityEngine.Time.deltaTime * 0.2f);
                cam.transform.LookAt(lerpPos);
                prevPos = ballObject.transform.position;
            }
            cam.assosiatedCamera.fieldOfView = UnityEngine.Mathf.Lerp(cam.assosiatedCamera.fieldOfView, 55,5* UnityEngine.Time.deltaTime);
        }
        /// <summary>
        /// Returns the vertical field of view, in degrees, at which a span of the given height
        /// fills the view at the object's depth along the camera's forward axis. The formula is 2 *
        /// atan((height / 2) / dist). For example, height 4 at depth 10 gives about 22.6 degrees. A
        /// depth of zero gives 180, and an object behind the camera gives a negative angle.
        /// </summary>
        float GetFieldOfView(UnityEngine.Vector3 objectPosition, float height)   // DISTANCE, HEIGHT
        {
            UnityEngine.Vector3 delta = objectPosition - cam.transform.position;         // Create Relative Vector
            float dist = UnityEngine.Vector3.Dot(delta, cam.transform.forward);    // Find Distance from camera in relative dir
            float fovRad = UnityEngine.Mathf.Atan(((height / 2f) / dist));
            return fovRad * 2 * UnityEngine.Mathf.Rad2Deg;
        }
        /// <summary>
        /// Picks the replay view and window from the ball's outcome and returns false when there is
        /// nothing to replay. That happens when there is no wicket, the score is neither 4 nor 6 or
        /// more, the ball is not a leg no-ball and the decision was not referred. DoBeforeEntering
        /// then ends the state at once.
        /// </summary>
        bool SetCamera()
        {
            CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.Replay);
            isSequence = false;
            wicketType = GameMechanics.Instance._ballData.WicketInfo.WicketType;
            cam = CameraManager.Instance.currentCamera;
            // The default window starts 20 frames before the NoBall critical point, clamped at
            // frame 0. For example, a critical frame of 12 gives a start of 0, and 100 gives 80.
            int criticalFrame = ReplaySystem.GetCriticalPointPosition(ReplaySystem.ReplayType.NoBall);
            int startFrame = criticalFrame - 20;
            startFrame = startFrame < 0 ? 0 : startFrame;

            replaySpeed = 0;
            replayStartFrame = startFrame;
            replayEndFrame = -1;

            switch (wicketType)
            {
                case GameConsts.Enums.WicketType.Bowled:
                    // Bowled and LBW share one fixed low view with no camera sequence, so the
                    // default window plays with this view held.
                    cam.transform.position = new UnityEngine.Vector3(-10.42f, 1.7f, 10.86f);
                    cam.transform.eulerAngles = new UnityEngine.Vector3(8.64f, 173.25f, 0f);
                    cam.assosiatedCamera.fieldOfView = 45;
                    isSequence = false;
                    break;
                case GameConsts.Enums.WicketType.LBW:
                    cam.transform.position = new UnityEngine.Vector3(-10.42f, 1.7f, 10.86f);
                    cam.transform.eulerAngles = new UnityEngine.Vector3(8.64f, 173.25f, 0f);
                    cam.assosiatedCamera.fieldOfView = 45;
                    isSequence = false;
                    break;
                case GameConsts.Enums.WicketType.Runout:
                case GameConsts.Enums.WicketType.Stumped:
                    RunOutCamera();
                    break;
                case GameConsts.Enums.WicketType.Caught:
                    // For a catch, boundaryTarget is pushed 10 units past the catching fielder's
                    // target, away from the batting stumps, and set to height 4. isSequence hands
                    // the camera to UpdateCamera. Without a selected fielder this case changes
                    // nothing.
                    if (PlayerManagement.Instance.SelectedPlayer != null)
                    {
                        boundaryTarget = PlayerManagement.Instance.SelectedPlayer.FieldingTarget;
                        UnityEngine.Vector3 dir = boundaryTarget - SceneData.Instance.BattingStumpsPos;
                        dir.Normalize();
                        boundaryTarget += dir * 10f;
                        boundaryTarget.y = 4f;
                        isSequence = true;
                    }
                    break;
                case GameConsts.Enums.WicketType.None:
                default:
                    // Boundaries, 6 or more or exactly 4, replay as a camera sequence over the
                    // default window.
                    if (GameMechanics.Instance._ballData.ScoreInfo.PlayerScored >= 6)
                    {
                        boundaryTarget = UnityEngine.Vector3.zero;
                        boundaryTarget.y = 3;
                        isSequence = true;
                    }
                    else if (GameMechanics.Instance._ballData.ScoreInfo.PlayerScored == 4)
                    {
                        boundaryTarget = UnityEngine.Vector3.zero;
                        boundaryTarget.y = 3;
                        isSequence = true;
                    }
                    else if (GameMechanics.Instance.BallType == Enums.BallType.LegNoBall)
                    {
                        // A leg no-ball gets a fixed side view. It replays from 15 frames before
                        // the NoBall critical point up to that point at replaySpeed -2, so a
                        // critical frame of 100 plays frames 85 to 100.
                        cam.transform.position = new UnityEngine.Vector3(-20f, 2.7f, -8.8f);
                        cam.transform.eulerAngles = new UnityEngine.Vector3(18f, 117f, 0f);
                        cam.assosiatedCamera.fieldOfView = 40;
                        int criticalNoBallFrame = ReplaySystem.GetCriticalPointPosition(ReplaySystem.ReplayType.NoBall);
                        int startNoBallFrame = criticalNoBallFrame - 15;
                        startNoBallFrame = startNoBallFrame < 0 ? 0 : startNoBallFrame;
                        isSequence = false;

                        replaySpeed = -2;
                        replayStartFrame = startNoBallFrame;
                        replayEndFrame = criticalNoBallFrame;
                    }
                    else if (InGameManager.Instance.IsGivenToThirdUmpire)
                    {
                        // A referred decision with no wicket type uses the run-out view.
                        RunOutCamera();
                    }
                    else
                        return false;
                    break;
            }
            // The replay copy of the ball is found by name and given a trail 0.3 wide at the head,
            // narrowing to 0.05 over 0.2 seconds, using GameMechanics' trail material.
            ballObject = ReplaySystem.GetChildByName("BowlingBall");
            if (ballObject != null)
            {
                ballObject.AddComponent<UnityEngine.TrailRenderer>();
                UnityEngine.TrailRenderer tr = ballObject.GetComponent<UnityEngine.TrailRenderer>();
                tr.material = GameMechanics.Instance.trailMat;
                tr.startWidth = 0.3f;
                tr.endWidth = 0.05f;
                tr.time = 0.2f;
            }
            bowler = ReplaySystem.GetChildByName("Bowler");
            return true;
        }
        /// <summary>
        /// Places a side-on camera at one of two fixed spots chosen by IsBowlideSideStump, with a
        /// field of view of 30.
        /// </summary>
        void RunOutCamera()
        {
            if (GameMechanics.Instance.IsBowlideSideStump)
            {
                cam.transform.position = new UnityEngine.Vector3(-21.49f, 6.38f, -12.56f);
                cam.transform.eulerAngles = new UnityEngine.Vector3(24.2f, 71.6f, 0f);
                cam.assosiatedCamera.fieldOfView = 30;
            }
            else
            {
                cam.transform.position = new UnityEngine.Vector3(-21.49f, 6.38f, 4.67f);
                cam.transform.eulerAngles = new UnityEngine.Vector3(24.2f, 92.7f, 0f);
                cam.assosiatedCamera.fieldOfView = 30;
            }
            int criticalRunOutFrame = ReplaySystem.GetCriticalPointPosition(ReplaySystem.ReplayType.RunOut);
            isSequence = false;
            // Only when the RunOut critical point is below 1000 does the window move, to 20 frames
            // before that point (clamped at 0) at replaySpeed -1. Otherwise the window chosen
            // earlier in SetCamera stays.
            if (criticalRunOutFrame < 1000)
            {
                int startRunOutFrame = criticalRunOutFrame - 20;
                startRunOutFrame = startRunOutFrame < 0 ? 0 : startRunOutFrame;
                replaySpeed = -1;
                replayStartFrame = startRunOutFrame;
            }
        }
        public override void DoBeforeEntering()
        {
            // Counters are reset before any early exit, so a previous replay's skip or mask state
            // cannot carry into this visit.
            skipCalled = 0;
            replayMaskTimmer = 0f;
            disableReplayMask = false;

            // Dominator mode skips the replay and goes straight on, without touching the HUD,
            // players or ReplaySystem.
            if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Dominator)
            {
                SkipUpdate(); return;
            }

            // Tutorials, automatic sessions, ended sessions and multiplayer get no replay.
            // EndState(false) restores visibility and moves on in the same call.
            if (SingleTon<TutorialManager>.Instance.IsTutorialActive()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsSessionEnded
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
                EndState(false);
                return;
            }
            if(!ReplaySystem.IsRecorded)
            {
                EndState(false);
                return;
            }
            // The recorded flag is cleared before use, so this recording is not offered again on a
            // later entry unless a new one is made.
            ReplaySystem.IsRecorded = false;
            if (!SetCamera())
            {
                UnityEngine.Debug.Log("Returned False");
                EndState(false);
                return;
            }
            replayMaskTimmer = 1f;//enough delay to see and replay

            // Hides the bottom bar and shows the action-replay mask while the HUD screen is
            // active. DoBeforeLeaving brings the bar back.
            HUD.Instance.SetBottomBarActive(false);
            HUD.Instance.EnableActionReplayMask(true);
            Privador.UI.UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.HUD, true);
            bowlerTimer = 0f;
            if(GameManager.Instance.GameMode == GameConsts.Enums.GameMode.HitSixer)
                GameMechanics.Instance.PlayAudio(23, 1f);
            else
                GameMechanics.Instance.PlayAudio(6, 1f);
        }
        /// <summary>
        /// Restores the bottom bar hidden on entry, except in Dominator mode, which leaves the bar
        /// as it is.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            if (GameManager.Instance.GameMode != GameConsts.Enums.GameMode.Dominator)
                HUD.Instance.SetBottomBarActive(true);
            base.DoBeforeLeaving();
        }
        /// <summary>
        /// Chooses the next state: IGS_ThirdUmpire when the decision was referred, otherwise the
        /// batsman exit.
        /// </summary>
        void SkipUpdate()
        {
            if (_inGameManager.IsGivenToThirdUmpire)
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_ThirdUmpire);
            }
            else
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Player_Exit);
            }
        }
        /// <summary>
        /// Shows again everything the replay hid, turns off the mask and skip button, and stops any
        /// playback still running.
        /// </summary>
        public void EndState(bool bSkipButton){
            skipCalled = bSkipButton ? 2 : 0;
            HUD.Instance.EnableSkip(false);
            HUD.Instance.EnableActionReplayMask(false);
            PlayerManagement.Instance.ShowAllPlayers(true);
            GameMechanics.Instance.ShowStumps(true);
            if (ReplaySystem.IsReplay())
            {
                ReplaySystem.StopReplay();
            }
            // Without the skip button the state changes in this call. A skip defers the change
            // through skipCalled to later UpdateState frames.
            if (skipCalled == 0)
                SkipUpdate();
        }

        /// <summary>
        /// Phase 0 follows the bowler's run-up: the camera slides along world forward at 2 units
        /// per second from a fixed start, so after one second it is at (-21.27, 5.24, -24.54).
        /// Phase 1 snaps to a fixed view near the batsman and records the ball's position as the
        /// starting aim point. Phase 2 follows the ball with FollowObject.
        /// </summary>
        void UpdateCamera(int state)
        {
            // The ball lookup is retried each frame until the replay ball is found.
            if (ballObject == null)
                ballObject = ReplaySystem.GetChildByName("BowlingBall");
            switch (state)
            {
                case 0:
                    bowlerTimer += UnityEngine.Time.deltaTime;
                    timer += UnityEngine.Time.deltaTime;
                    UnityEngine.Vector3 delta = new UnityEngine.Vector3(-21.27f, 5.24f, -26.54f);
                    cam.transform.position = delta + UnityEngine.Vector3.forward * bowlerTimer * 2f;
                    cam.transform.eulerAngles = new UnityEngine.Vector3(8.64f, 37.35f, 0f);
                    cam.assosiatedCamera.fieldOfView = 35;
                    break;
                case 1:
                    cam.transform.position = new UnityEngine.Vector3(-11.94f, 1.7f, 9.04f);
                    cam.transform.eulerAngles = new UnityEngine.Vector3(8.64f, 152.7f, 0f);
                    cam.assosiatedCamera.fieldOfView = 45;
                    timer = 100;
                    if (ballObject != null)
                        prevPos = ballObject.transform.position;
                    break;
                case 2:
                    timer += UnityEngine.Time.deltaTime;
                    FollowObject(ballObject, true);
                    break;
            }
        }
        /// <summary>
        /// Runs three phases in order: the pending skip countdown, the mask wait before playback,
        /// and then per-frame replay monitoring. The returns after the first two keep the next
        /// phase from starting in the same frame.
        /// </summary>
        public override void UpdateState()
        {
            if (skipCalled > 0)
            {
                if (skipCalled == 1)
                {
                    SkipUpdate();
                }
                else skipCalled--;
                return;
            }
            if (replayMaskTimmer > 0)
            {
                replayMaskTimmer -= UnityEngine.Time.deltaTime;
                if (replayMaskTimmer <= 0f)
                {
                    // If the user turned replays off, playback never starts. On the next frame the
                    // mask is dropped, IsReplay is false and the state ends.
                    if(!SingleTon<GameManager>.Instance.IsUserSelected_DisableReplay)
                        ReplaySystem.Replay(replaySpeed, replayStartFrame, replayEndFrame);
                    disableReplayMask = true;
                }
                return;
            }
            else
            {
                if (disableReplayMask)
                {
                    disableReplayMask = false;
                    HUD.Instance.EnableActionReplayMask(false);
                    HUD.Instance.EnableSkip(true);
                    // The live players, live ball and stumps are hidden so only the replay's
                    // objects remain visible. EndState shows the players and stumps again.
                    PlayerManagement.Instance.ShowAllPlayers(false);
                    GameMechanics.Instance.bowlingBallObj.SetActive(false);
                    GameMechanics.Instance.ShowStumps(false);
                }
            }
            // The end of playback is detected by polling, so the state ends on the first frame
            // after ReplaySystem stops.
            if (!ReplaySystem.IsReplay())
            {
                EndState(false);
            }
            else if (isSequence)
            {
                // The camera phase comes from the replay cursor compared with CriticalPoints.
                // Before point 1 is phase 0; from point 1 to 20 frames after point 2 is phase 1;
                // anything later, or a negative cursor, is phase 2. With points at 40 and 60,
                // cursor 70 is phase 1 and 81 is phase 2.
                int cursor = ReplaySystem.GetCursorPosition();
                int state = 0;
                if (cursor >= 0 && cursor < ReplaySystem.CriticalPoints[1])
                    state = 0;
                else if (cursor >= ReplaySystem.CriticalPoints[1] && cursor <= ReplaySystem.CriticalPoints[2] + 20)
                    state = 1;
                else state = 2;

                UpdateCamera(state);
            }
        }
    }
    //---------------------------
    //IGS_Toss
    //---------------------------
    public class IGS_Toss : FSMState
    {
        /// <summary>
        /// Toss scene. The first player of each team, the umpire and a coin prefab are placed in
        /// fixed spots, and the state steps through TossAnimState by elapsed time. The game is
        /// frozen with timeScale 0 while the toss UI waits. Leaving restores the umpire and kits
        /// and assigns batting and bowling properties.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        /// <summary>
        /// Coin instance created on entry; this state destroys it in DoBeforeLeaving.
        /// </summary>
        UnityEngine.GameObject tossObject;
        TossAnimState tossState;
        public IGS_Toss(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_Toss);
        }
        public override void DoBeforeEntering()
        {
            // The first ID in each team's list supplies the player shown for that side: fielder 0
            // for TeamA and fielder 1 for TeamB.
            int player = DataManager.Instance.GetPlayerIDsInTeam(GameManager.Instance.TeamA, true)[0];
            DataManager.PlayerData data = DataManager.Instance.GetPlayerData(player);
            PlayerManagement.Instance.Fielders[0].Properties = data;

            player = DataManager.Instance.GetPlayerIDsInTeam(GameManager.Instance.TeamB, true)[0];
            data = DataManager.Instance.GetPlayerData(player);
            PlayerManagement.Instance.Fielders[1].Properties = data;

            tossState = TossAnimState.Begin;
            CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.FielderCelebrations);
            CameraManager.Instance.currentCamera.transform.position = new UnityEngine.Vector3(-0.93f, 3.35f, -5.54f);
            CameraManager.Instance.currentCamera.transform.eulerAngles = new UnityEngine.Vector3(15f, -83.4f, 0f);
            // The bowler is parked at the origin, while the two captains and the umpire stand at
            // fixed points near the coin, facing set angles.
            PlayerManagement.Instance.currentBowler.transform.position = UnityEngine.Vector3.zero;
            PlayerManagement.Instance.Fielders[0].transform.position = new UnityEngine.Vector3(-7.77f, 0f, -5.93f);
            PlayerManagement.Instance.Fielders[1].transform.position = new UnityEngine.Vector3(-7.81f, 0f, -6.59f);
            PlayerManagement.Instance.Fielders[1].transform.eulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
            PlayerManagement.Instance.umpire.transform.position = new UnityEngine.Vector3(-10.04f, 0f, -6.36f);
            PlayerManagement.Instance.umpire.transform.eulerAngles = new UnityEngine.Vector3(0f, 90f, 0f);
            PlayerManagement.Instance.Fielders[1].PlayerAnimationSys.SetAngle(0);
            PlayerManagement.Instance.Fielders[0].PlayerAnimationSys.SetBatsmanGotHitID(0);
            PlayerManagement.Instance.Fielders[0].PlayerAnimationSys.SetAngle(1);
            PlayerManagement.Instance.Fielders[1].PlayerAnimationSys.SetBatsmanGotHitID(0);

            UnityEngine.Vector3 pos = PlayerManagement.Instance.Fielders[0].GetComponent<ReleaseTheBall>().wristPosTransfrom.position;
            pos = new UnityEngine.Vector3(-7.816f, 0f, -6.6060f);
            tossObject = UnityEngine.Object.Instantiate(_inGameManager.tossCoin, pos, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
            timer = 0f;

            // Test matches dress both players in the Nation.None kit and reset the overs-completed
            // count. Other modes use the two team kits.
            if (SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch)
            {
                PlayerManagement.Instance.Fielders[0].SetMaterial(GameConsts.Enums.Nation.None);
                PlayerManagement.Instance.Fielders[1].SetMaterial(GameConsts.Enums.Nation.None);
                TestMatchData.Instance.ResetOversCompleted();
            }
            else
            {
                PlayerManagement.Instance.Fielders[0].SetMaterial(GameManager.Instance.TeamA);
                PlayerManagement.Instance.Fielders[1].SetMaterial(GameManager.Instance.TeamB);
            }
            PlayerManagement.Instance.Fielders[0].SetMaterialStatic(true);
            PlayerManagement.Instance.Fielders[1].SetMaterialStatic(true);
        }
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            // The coin is destroyed and the camera animator disabled before the umpire returns to
            // his match position.
            UnityEngine.Object.Destroy(tossObject);
            CameraManager.Instance.currentCamera.assosiatedAnimator.enabled = false;
            PlayerManagement.Instance.umpire.transform.position = new UnityEngine.Vector3(-8.9f, 0f, -14.67f);
            PlayerManagement.Instance.umpire.transform.eulerAngles = UnityEngine.Vector3.zero;
            PlayerManagement.Instance.Fielders[0].SetMaterialStatic(false);
            PlayerManagement.Instance.Fielders[1].SetMaterialStatic(false);

            // Outside test matches, both toss players switch to the current bowling team's kit.
            if (SingleTon<GameManager>.Instance.GameMode != GameConsts.Enums.GameMode.TestMatch)
            {
                PlayerManagement.Instance.Fielders[0].SetMaterial(SingleTon<SessionManager>.Instance.GetCurrentBowlingTeam());
                PlayerManagement.Instance.Fielders[1].SetMaterial(SingleTon<SessionManager>.Instance.GetCurrentBowlingTeam());
            }
            // Batting and bowling properties are assigned last, after the toss has set up the
            // session.
            PlayerManagement.Instance.AssignBatsmanProperties();
            PlayerManagement.Instance.AssignBowlingProperties();
        }
        public override void UpdateState()
        {
            // The timer counts from entry, but Time.deltaTime is zero while timeScale is 0, so the
            // waits for UI input do not add to it. Time runs during Begin until 1.6 s, then
            // freezes for the heads-or-tails choice. Once timeScale rises above 0.01 the coin is
            // tossed until 3.8 s, time freezes again for the result, and after it resumes the
            // handshake runs until 7.5 s.
            timer += UnityEngine.Time.deltaTime;
            switch (tossState)
            {
                case TossAnimState.Begin:
                    if(timer > 1.6f)
                    {
                        tossState = TossAnimState.HeadOrTail;
                        Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.Toss,false);
                        UnityEngine.Time.timeScale = 0f;
                    }
                    else
                    {
                        // Keeps time running at normal speed during the opening 1.6 seconds.
                        UnityEngine.Time.timeScale = 1f;
                    }
                    break;
                case TossAnimState.HeadOrTail:
                    // Waits until timeScale rises above 0.01 after the heads-or-tails screen.
                    if (UnityEngine.Time.timeScale > 0.01f)
                    {
                        tossState = TossAnimState.Tossing;
                    }
                    break;
                case TossAnimState.Tossing:
                    if (timer > 3.8f)
                    {
                        tossState = TossAnimState.WonOrLoose;
                        UnityEngine.Time.timeScale = 0f;
                    }
                    break;
                // Once time runs again after the result, the toss screen is closed by switching to
                // NONE.
                case TossAnimState.WonOrLoose:
                    if (UnityEngine.Time.timeScale > 0.01f)
                    {
                        tossState = TossAnimState.ShakeHand;
                        Privador.UI.UIScreenManager.Instance.GoToScreen(Privador.UI.UIEnums.UIScreenID.NONE, true);
                    }
                    break;
                case TossAnimState.ShakeHand:
                    if (timer > 7.5f)
                    {
                        // At 7.5 s, outside multiplayer, the MatchTeamsPlayersInfo panel is
                        // activated if it is found, and the state does not end from here.
                        // Multiplayer, or a missing panel, calls EndState and moves to the stadium
                        // intro.
                        UnityEngine.GameObject panel = GlobalHelper.FindChildGameObject(Privador.UI.UIScreenManager.Instance.transform, "MatchTeamsPlayersInfo",true);
                        if (panel != null && SingleTon<GameManager>.Instance.GameMode != GameConsts.Enums.GameMode.MultiPlayer) panel.SetActive(true);
                        else
                        {
                            EndState();
                        }
                    }
                    break;
            }
        }
        void EndState()
        {
            _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Intro);
        }
        /// <summary>
        /// Toss stages in play order. UpdateState only ever advances from one stage to the next.
        /// </summary>
        enum TossAnimState
        {
            Begin=0,
            HeadOrTail=1,
            Tossing=2,
            WonOrLoose=3,
            ShakeHand=4
        }
    }

    //---------------------------
    //IGS_CutScene
    //---------------------------
    public class IGS_CutScene : FSMState
    {
        /// <summary>
        /// Short scene between balls. A bowler taunt plays on every third six of an over, or a
        /// batsman taunt after the last ball hit the batsman, outside tutorials and special modes.
        /// Otherwise the state goes straight to IGS_Cheerleaders. Once a taunt starts, nothing in
        /// this class leaves the state.
        /// </summary>
        InGameManager _inGameManager;
        /// <summary>
        /// Six count from the previous entry, so a taunt fires only when the count has changed. It
        /// starts at 2 and drops to 0 in an over without sixes.
        /// </summary>
        int lastsixCount = 2;
        public IGS_CutScene(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_CutScene);
        }
        public override void DoBeforeEntering()
        {
            bool taunt = false;
            // Example: as the count of sixes in the over rises through 1, 2 and 3, lastsixCount
            // follows it and the taunt fires at 3 (3 % 3 == 0). Entering again while it is still 3
            // does not taunt.
            if (InGameManager.Instance.numSixesInThisOver == 0)
            {
                lastsixCount = 0;
            }
            else if (InGameManager.Instance.numSixesInThisOver != lastsixCount)
            {
                lastsixCount = InGameManager.Instance.numSixesInThisOver;
                taunt = lastsixCount % 3 == 0;
            }

            // The bowler taunt takes priority; the batsman taunt plays only when no taunt is due.
            if (InGameManager.Instance.isLastBallHitBatsman || taunt)
            {
                if (!GameManager.Instance.IsTutorialActive && !SingleTon<GameManager>.Instance.IsSpecialMode())
                {
                    CameraManager.Instance.EnableCamera(GameConsts.Enums.CameraID.BattingBroadCast);
                    CameraManager.Instance.currentCamera.EnableAnimator(true);
                    if (taunt)
                    {
                        CameraManager.Instance.currentCamera.UpdateFactorType1(1);
                        CameraManager.Instance.currentCamera.StartBowlingIdleAnim(7, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                        PlayerManagement.Instance.currentBowler.transform.position = new UnityEngine.Vector3(-8.91f, 0f, -7.47f);
                        PlayerManagement.Instance.currentBowler.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_PlayerTaunt);
                        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BolwerTaunt,true);
                    }
                    else if (InGameManager.Instance.isLastBallHitBatsman)
                    {
                        CameraManager.Instance.currentCamera.UpdateFactorType1(0);
                        CameraManager.Instance.currentCamera.StartBowlingIdleAnim(7, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                        PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_PlayerTaunt);
                        PlayerManagement.Instance.currentBatsman.transform.position = SceneData.Instance.GetRightHandBatsmanPos();
                        // A mirrored model (negative x scale) is turned to a yaw of 120 degrees;
                        // an unmirrored one to 220.
                        if (PlayerManagement.Instance.currentBatsman.transform.localScale.x < 0f)
                        {
                            UnityEngine.Vector3 rot = new UnityEngine.Vector3(0f, 120f, 0f);
                             PlayerManagement.Instance.currentBatsman.transform.localEulerAngles = rot;
                        }
                        else
                        {
                            UnityEngine.Vector3 rot = new UnityEngine.Vector3(0f, 220f, 0f);
                             PlayerManagement.Instance.currentBatsman.transform.localEulerAngles = rot;
                        }
                        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Batsman_Taunt,true);
                    }
                    // The return keeps the state active while the taunt plays, instead of falling
                    // through to the cheerleaders.
                    return;
                }
            }
            _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Cheerleaders);
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }

        public override void UpdateState()
        {
        }
    }

    //---------------------------
    //IGS_GamePlay
    //---------------------------
    public class IGS_GamePlay : FSMState
    {
        /// <summary>
        /// Live play. Entry shows the HUD, clears the pending screen queue, sets the batting
        /// camera, assigns bowling properties and sets the bowler's state. Outside special modes it
        /// also runs batsman celebrations and the walk-in chosen by
        /// InGameManager.isShowPlayerIntro. While active, the state only disables the run button
        /// once a wicket is registered.
        /// </summary>
        InGameManager _inGameManager;
        bool _isRunoutCamDisplayed;
        public IGS_GamePlay(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_GamePlay);
        }
        public override void DoBeforeEntering()
        {
            if (!GameManager.Instance.IsTutorialActive)
            {
                Privador.UI.UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.HUD, true);
                HUD.Instance.ShowControl(HUD.ControlType.ScoreStrip, true);
            }
            else
            {
                Privador.UI.UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.HUD, true);
            }

            // Screens still queued are dropped when play resumes. IGS_PlayerExit reads this queue
            // to choose between IGS_UI and gameplay.
            _inGameManager.ScreensToDisplay.Clear();
            SetCamera();
            PlayerManagement.Instance.AssignBowlingProperties();
            PlayerManagement.Instance.OnCompleteSequence();
            _isRunoutCamDisplayed = false;
            // Special modes leave right after idling the bowler, so PlayerIntro and
            // CheckForVideoAvailable are skipped for them.
            if (GameManager.Instance.IsSpecialMode())
            {
                PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
                if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Dominator)
                    HUD.Instance.HudController.ShowGround(true);
                else HUD.Instance.HudController.ShowGround(false);
                return;
            }
            else
            {
                HUD.Instance.HudController.ShowGround(true);
                PlayerManagement.Instance.CelebrateBatsmanIfNeeded();
                // The bowler starts idle only in the first session with no intro and no
                // celebration pending; in every other case he is set to PA_Spawned.
                if (SessionManager.Instance.IsInitialSession && _inGameManager.isShowPlayerIntro == 0 && !_inGameManager.isBatsmanCelebration)
                {
                    PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
                }
                else PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_Spawned);
                PlayerIntro();
            }
            HUD.Instance.CheckForVideoAvailable();
        }

        /// <summary>
        /// isShowPlayerIntro selects the walk-in: 1 brings in the striker, 2 the runner, and any
        /// other positive value both. Each player is placed at a fixed spot chosen by project game
        /// type, with commentary, HUD stats and a bowling-idle camera animation. Without an intro,
        /// the camera animation is 2 for an AI bowler and 1 for a human one.
        /// </summary>
        void PlayerIntro()
        {

            int batsmenSide = UnityEngine.Random.Range(0, 1);
            int runnerSide = batsmenSide + 1;
            if (runnerSide > 1)
            {
                runnerSide = 0;
            }

            if (_inGameManager.isBatsmanCelebration)
            {
                // this is handled by earlier method in PlayerManagement.Instance.CelebrateBatsmanIfNeeded();
            }
            else if (_inGameManager.isShowPlayerIntro > 0)
            {
                // During a walk-in the ground overlay is hidden; IGS_GamePlay's entry turned it on
                // just before.
                HUD.Instance.HudController.ShowGround(false);
                if (_inGameManager.isShowPlayerIntro == 1)
                {
                    PlayerManagement.Instance.currentBatsman.transform.localScale = UnityEngine.Vector3.one;
                    UnityEngine.Vector3 pos;
                    UnityEngine.Vector3 rot = UnityEngine.Vector3.zero;
                    switch (GameManager.Instance.ProjectSettings.gameType)
                    {
                        case ProjectConfiguration.GameType.Ralvozo: pos = new UnityEngine.Vector3(23.27f, 0f, 70.68f); rot = new UnityEngine.Vector3(0f, 182.4f, 0f); break;
                        case ProjectConfiguration.GameType.Srilanka: pos = new UnityEngine.Vector3(62.3f, 0f,-28f); break;
                        case ProjectConfiguration.GameType.Pelriren: pos = new UnityEngine.Vector3(75.56f, 0f, -14.33f);break;
                        default: pos = new UnityEngine.Vector3(75.56f, 0f, -14.33f);break;
                    }

                    PlayerManagement.Instance.currentBatsman.transform.localPosition = pos;
                    PlayerManagement.Instance.currentBatsman.transform.localEulerAngles = rot;
                    PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.PlayIntro(batsmenSide);
                    PlayerManagement.Instance.currentBatsman.SetNumPlateUV();



                    // playbatmanspecificintro switches from the general batsman intro line to one
                    // of the numbered lines picked by GameMechanics.intro.
                    if (!GameMechanics.Instance.playbatmanspecificintro)
                    {
                        PlayIntroAUdio();
                    }
                    else
                    {
                        PlayIntroAUdio(GameMechanics.Instance.intro);
                    }

                    // The second argument tells the HUD which batsman's stats to show: 1 for the
                    // striker and 2 for the runner.
                    HUD.Instance.EnableBatsmenOutIntroStats(true, 1);
                }
                else if (_inGameManager.isShowPlayerIntro == 2)
                {
                    PlayerManagement.Instance.Runner.transform.localScale = UnityEngine.Vector3.one;
                    UnityEngine.Vector3 pos;
                    UnityEngine.Vector3 rot = UnityEngine.Vector3.zero;
                    switch (GameManager.Instance.ProjectSettings.gameType)
                    {
                        case ProjectConfiguration.GameType.Ralvozo: pos = new UnityEngine.Vector3(25f,0f,69.35f); rot = new UnityEngine.Vector3(0f,182.4f,0f); break;
                        case ProjectConfiguration.GameType.Srilanka: pos = new UnityEngine.Vector3(60.3f, 0f, -28f); break;
                        case ProjectConfiguration.GameType.Pelriren: pos = new UnityEngine.Vector3(75.56f, 0f, -14.33f); break;
                        default: pos = new UnityEngine.Vector3(75.56f, 0f, -14.33f); break;
                    }

                    PlayerManagement.Instance.Runner.transform.localPosition = pos;
                    PlayerManagement.Instance.Runner.transform.localEulerAngles = rot;
                    PlayerManagement.Instance.Runner.PlayerAnimationSys.PlayIntro(runnerSide);
                    PlayerManagement.Instance.Runner.SetNumPlateUV();

                    if (!GameMechanics.Instance.playbatmanspecificintro)
                    {
                        PlayIntroAUdio();
                    }
                    else
                    {
                        PlayIntroAUdio(GameMechanics.Instance.intro);
                    }
                    HUD.Instance.EnableBatsmenOutIntroStats(true, 2);
                }
                else
                {
                    PlayerManagement.Instance.currentBatsman.transform.localScale = UnityEngine.Vector3.one;
                    UnityEngine.Vector3 pos;
                    UnityEngine.Vector3 rot = UnityEngine.Vector3.zero;
                    switch (GameManager.Instance.ProjectSettings.gameType)
                    {
                        case ProjectConfiguration.GameType.Ralvozo: pos = new UnityEngine.Vector3(25f,0f,69.35f); rot = new UnityEngine.Vector3(0f,182.4f,0f); break;
                        case ProjectConfiguration.GameType.Srilanka: pos = new UnityEngine.Vector3(59.3f, 0f, -28f); break;
                        case ProjectConfiguration.GameType.Pelriren: pos = new UnityEngine.Vector3(75.56f, 0f, -14.33f); break;
                        default: pos = new UnityEngine.Vector3(75.56f, 0f, -14.33f); break;
                    }

                    PlayerManagement.Instance.currentBatsman.transform.localPosition = pos;
                    PlayerManagement.Instance.currentBatsman.transform.localEulerAngles = rot;
                    PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.PlayIntro(batsmenSide);
                    PlayerManagement.Instance.currentBatsman.SetNumPlateUV();
                    // The general INTRO_1 line is skipped in the second session and in challenge,
                    // story, daily challenge, test match and series modes.
                    if (!(SingleTon<SessionManager>.Instance.IsSecondSession() 
                        || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Challenge
                        || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Story
                        || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.DailyChallenge
                        || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch
                        || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Series))
                        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.INTRO_1, 4);

                    PlayerManagement.Instance.Runner.transform.localScale = UnityEngine.Vector3.one;
                    switch (GameManager.Instance.ProjectSettings.gameType)
                    {
                        case ProjectConfiguration.GameType.Ralvozo: pos = new UnityEngine.Vector3(23.27f,0f,70.68f); rot = new UnityEngine.Vector3(0f,195.7f,0f); break;
                        case ProjectConfiguration.GameType.Srilanka: pos = new UnityEngine.Vector3(58.2f, 0f, -28f); break;
                        case ProjectConfiguration.GameType.Pelriren: pos = new UnityEngine.Vector3(75.56f, 0f, -15.22f); break;
                        default: pos = new UnityEngine.Vector3(75.56f, 0f, -15.22f); break;
                    }

                    PlayerManagement.Instance.Runner.transform.localPosition = pos;
                    PlayerManagement.Instance.Runner.transform.localEulerAngles = rot;
                    PlayerManagement.Instance.Runner.PlayerAnimationSys.PlayIntro(runnerSide);
                    PlayerManagement.Instance.Runner.SetNumPlateUV();
                }
                // Each walk-in ends with bowling-idle camera animation 3, the bowler set to
                // spawned and the bottom bar hidden.
                CameraManager.Instance.currentCamera.StartBowlingIdleAnim(3, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_Spawned);
                HUD.Instance.SetBottomBarActive(false);
            }
            else if(PlayerManagement.Instance.currentBowler.IsAIPlayer())
            {
                // With an AI bowler the fake ball is hidden. The idle camera animation starts only
                // when no intro or celebration is pending.
                GameMechanics.Instance.ShowFakeBall(false);
                if (_inGameManager.isShowPlayerIntro == 0 && !_inGameManager.isBatsmanCelebration)
                {
                    CameraManager.Instance.currentCamera.StartBowlingIdleAnim(2, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                }
            }
            else 
            {
                if(_inGameManager.isShowPlayerIntro == 0 && !_inGameManager.isBatsmanCelebration)
                {
                    CameraManager.Instance.currentCamera.StartBowlingIdleAnim(1, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                }
            }
            // Cleared on every path, so each intro request plays once.
            InGameManager.Instance.isShowPlayerIntro = 0;
        }

        public void PlayIntroAUdio()
        {
            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BATSMANINTRO_1,2);
        }
        /// <summary>
        /// Maps 0, 1 and 2 to BATSMANINTRO_3, _4 and _5; any other value plays no commentary.
        /// </summary>
        public void PlayIntroAUdio(int i)
        {
            switch(i)
            {
                case 0:InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BATSMANINTRO_3);break;
                case 1: InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BATSMANINTRO_4); break;
                case 2: InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.BATSMANINTRO_5); break;
            }
        }

        /// <summary>
        /// Special modes use the third-person batting camera. All other modes use the broadcast
        /// camera with its animator enabled.
        /// </summary>
        void SetCamera()
        {
            if (GameManager.Instance.IsSpecialMode())
            {
                CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.BattingTP);
            }
            else
            {
                CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.BattingBroadCast);
                CameraManager.Instance.currentCamera.EnableAnimator(true);
            }
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            HUD.Instance.HudController.ShowGround(false);
        }

        public override void UpdateState()
        {
            // Once GameMechanics reports any wicket type, the run button is disabled every frame
            // for the rest of this state.
            if (GameMechanics.Instance.WicketType != GameConsts.Enums.WicketType.None)
            {
                HUD.Instance.EnableRunButton(false);
            }
        }
    }

    //---------------------------
    //IGS_Umpire
    //---------------------------
    public class IGS_Umpire : FSMState
    {
        /// <summary>
        /// On-field umpire decision. The decision stays up for 3, 5 or 7 seconds depending on the
        /// type ShowUmpireDecision returns. Unless a revive offer holds it, the state then ends and
        /// moves to the replay or the batsman exit. The change is made on the second UpdateState
        /// after EndState completes.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        /// <summary>
        /// Seconds the decision stays on screen. It is reset to 3 on each entry and lengthened by
        /// decision type.
        /// </summary>
        float delay = 3f;
        /// <summary>
        /// 0 means idle and 1 is set by EndState. The next frame raises it to 2, at which point
        /// UpdateState switches state.
        /// </summary>
        int waitingFramesCounter;
        public IGS_Umpire(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_Umpire);
        }
        public override void DoBeforeEntering()
        {
            // Tutorials, special modes, automatic sessions and declared innings skip the umpire. A
            // declared innings is handled once: the flag is cleared and the end is forced past the
            // revive check. The other cases go through CheckForRevive.
            if (GameManager.Instance.IsTutorialActive
                || SingleTon<GameManager>.Instance.IsSpecialMode()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsInningsDeclared)
            {
                if (SessionManager.Instance.IsInningsDeclared)
                {
                    SessionManager.Instance.IsInningsDeclared = false;
                    EndState(true);
                    return;
                }
                EndState(false);
                return;
            }
            // A finished game or an ended session also forces the end without offering a revive.
            if (InGameManager.Instance.GameCompleteType != GameConsts.Enums.GameCompleteType.None 
                || SessionManager.Instance.IsSessionEnded)
            {
                EndState(true);
                return;
            }
            if(GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
                HUD.Instance.EnableSkip(false);
            }
            else
                HUD.Instance.EnableSkip(true);
            // The bowler is hidden while the decision shows; UpdateState reactivates him just
            // before the state switch.
            PlayerManagement.Instance.currentBowler.gameObject.SetActive(false);
            waitingFramesCounter = 0;
            timer = 0f;
            delay = 3f;
            // Decision type 0 ends the state at once. Type 1 keeps the 3 second default, type 2
            // gives 5 seconds and 3 or more gives 7.
            int enableType = PlayerManagement.Instance.ShowUmpireDecision();
            if (enableType > 2)
            {
                delay = 7f;
            }
            else if (enableType > 1)
            {
                delay = 5f;
            }
            if (enableType > 0)
            {
                CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.Default);
            }
            else
            {
                EndState(false);
            }
        }

        /// <summary>
        /// A referred decision skips the replay here, since the third umpire has already routed
        /// through it. The referral flag is cleared after every switch made here.
        /// </summary>
        void SwitchToNextState()
        {

            if (GameManager.Instance.ProjectSettings.allowReplaySystem && !_inGameManager.IsGivenToThirdUmpire)
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Replay);
            }
            else
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Player_Exit);
            }

            _inGameManager.IsGivenToThirdUmpire = false;
        }

        /// <summary>
        /// Returns true when play should continue and false when the revive window was opened
        /// instead. No revive is offered, and ball data is raised outside multiplayer, when any
        /// listed condition holds, such as no wicket on this ball or TeamA not batting. Otherwise,
        /// with ads on, the window opens if a buy panel exists, revives are owned or a video ad is
        /// ready. With ads off, only a buy panel or owned revives open it.
        /// </summary>
        bool CheckForRevive()
        {
            if (TutorialManager.Instance.IsTutorialActive()
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer
                || SingleTon<GameManager>.Instance.IsSpecialMode()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsInningsDeclared
                || (GameMechanics.Instance._ballData != null && GameMechanics.Instance._ballData.WicketInfo.WicketType == GameConsts.Enums.WicketType.None)
                || SessionManager.Instance.GetCurrentBattingTeam() != GameManager.Instance.TeamA 
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.TimerMode)
            {
                if(GameManager.Instance.GameMode != GameConsts.Enums.GameMode.MultiPlayer)
                    GameMechanics.Instance.RaiseBallData();
                return true;
            }
            if (GameManager.Instance.DisplayAds)
            {
                if (HUD.Instance.IsBuyRevivePanel_Present() || StoreManager.Instance.GetRevivesCount() > 0 || PluginManager.AdManager.Instance.IsVideoAdAvailable())
                {
                    HUD.Instance.EnableReviveWindow(true);
                    return false;
                }
                GameMechanics.Instance.RaiseBallData();
                return true;
            }
            else
            {
                if (!HUD.Instance.IsBuyRevivePanel_Present() && StoreManager.Instance.GetRevivesCount() == 0)
                {
                    GameMechanics.Instance.RaiseBallData();
                    return true;
                }
                else
                {
                    HUD.Instance.EnableReviveWindow(true);
                    return false;
                }
            }
        }

        public void EndState(bool isForce)
        {
            // The turn-completed event is sent first in multiplayer. Multiplayer always passes
            // CheckForRevive, so the end then completes.
            if(GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
                SingleTon<NetworkEventManager>.Instance.OnTurnCompletedEvent();
            }
            // A forced end skips the revive check. An unforced end stops here when the revive
            // window was opened.
            if (!isForce && !CheckForRevive())
            {
                return;
            }
            PlayerManagement.Instance.SkipUmpire();
            ScoreDisplay.Instance.ClosePopUp();
            HUD.Instance.EnableSkip(false);
            // Starts the two-frame delay counted in UpdateState before SwitchToNextState.
            waitingFramesCounter = 1;
        }

        public override void UpdateState()
        {
            // While the game is paused, the timer and the deferred switch both stand still.
            if(SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused)
            {
                return;
            }
            timer += UnityEngine.Time.deltaTime;
            if (waitingFramesCounter > 0)
            {
                if (waitingFramesCounter == 2)
                {
                    // The bowler hidden on entry reappears just before the state changes.
                    PlayerManagement.Instance.currentBowler.gameObject.SetActive(true);
                    SwitchToNextState();
                    waitingFramesCounter = 0;
                    return;
                }
                else waitingFramesCounter++;
            }
            // The timeout is ignored while a revive window is active. timer is zeroed after each
            // attempt, so if the attempt did not end the state, it repeats after another full
            // delay.
            if (HUD.Instance != null && !HUD.Instance.IsReviveActive() && timer > delay)
            {
                EndState(false);
                timer = 0;
            }
        }
        public override void DoBeforeLeaving()
        {
            SingleTon<GameManager>.Instance.animateCrowd = false;
            base.DoBeforeLeaving();
        }
    }

    //--------------------------------
    //IGS_PlayerIntro
    //--------------------------------
    public class IGS_PlayerIntro : FSMState
    {
        /// <summary>
        /// Stats cards for both batsmen, shown in builds other than Ralvozo and Srilanka and
        /// outside the listed modes. The BatsmenIntro screen shows player 1 and then player 2 for
        /// two seconds each, with the camera at a fixed spot per player. A click, or running past
        /// the second player, ends the state and enters gameplay.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        float maxTime;
        int currentPlayer;
        int waitingFramesCounter;
        UnityEngine.Vector3 camPos;
        UnityEngine.Quaternion camRot;
        UnityEngine.Vector3 camRotation;
        bool isEnteredIntoState = false;
        public IGS_PlayerIntro(InGameManager inGameManager)
        {
            stateID = (int)(InGameManager.InGameStateType.IGS_Player_Intro);
            _inGameManager = inGameManager;
        }

        /// <summary>
        /// maxTime is cumulative because timer is not reset between players, so player 1 shows
        /// until 2 s and player 2 until 4 s.
        /// </summary>
        float batsmenStatsTime = 2;
        float runnerStatsTime = 2;
        public override void DoBeforeEntering()
        {
            isEnteredIntoState = false;
            if(GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo || GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Srilanka)
            {
                EndState(); return;
            }
            if (GameManager.Instance.IsTutorialActive
                || GameManager.Instance.IsSpecialMode()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsInningsDeclared
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Series
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Story
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.DailyChallenge
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.WicketKeeping
                )
            {
                EndState(); return;
            }
            // currentPlayer starts at 1 and is advanced by UpdateState; SetCameraPosition ends the
            // state once it passes 2.
            timer = 0f;
            currentPlayer = 1;

           
            Privador.UI.UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.BatsmenIntro, true);
            SetCameraPosition();
            HelpText.Instance.ShowText(TextUtils.Get(Locale.TAP_TO_CONTINUE), true);

        }

        /// <summary>
        /// Disables the camera animator before the pose is set by hand, stores the pose for
        /// UpdateState to apply, and passes currentPlayer to BatsmenIntroStats on the current
        /// screen. A player number above 2 ends the state instead.
        /// </summary>
        void SetCameraPosition()
        {
            CameraManager.Instance.currentCamera.assosiatedAnimator.enabled = false;

            camPos = UnityEngine.Vector3.zero;
            camRot = UnityEngine.Quaternion.identity;
            camRotation = UnityEngine.Vector3.zero;

            switch (currentPlayer)
            {
                case 1:
                    maxTime = batsmenStatsTime;
                    waitingFramesCounter = 0;
                    camPos = new UnityEngine.Vector3(-9.5f, 1.23f, 4f);
                    break;
                case 2:
                    maxTime = batsmenStatsTime + runnerStatsTime;
                    waitingFramesCounter = 0;
                    camPos = new UnityEngine.Vector3(-11f, 1.37f, -13.97f);
                    camRot = new UnityEngine.Quaternion(0f,56.8f,0f, 0f);
                    camRotation = new UnityEngine.Vector3(0f, 56.8f, 0f);
                    break;
                default:
                    EndState();
                    return;
            }

            ((Privador.UI.UIScreenManager.Instance.GetCurrentScreen()).GetComponent<BatsmenIntroStats>()).AssignData(currentPlayer);
        }

        public override void UpdateState()
        {
            // A click ends the intro immediately, whichever player is showing.
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                EndState();
                return;
            }
            // The stored pose is applied on the second UpdateState after SetCameraPosition, when
            // the counter is 1. The counter then stops at 2 until the next player resets it.
            if (waitingFramesCounter < 2)
            {
                if (waitingFramesCounter == 1)
                {
                    CameraManager.Instance.currentCamera.transform.position = camPos;
                    CameraManager.Instance.currentCamera.transform.rotation = UnityEngine.Quaternion.Euler(camRotation);
                }
                waitingFramesCounter++;
            }

            timer += UnityEngine.Time.deltaTime;
            // Advancing past player 2 calls SetCameraPosition, whose default case ends the state.
            if (timer > maxTime)
            {
                currentPlayer++;
                SetCameraPosition();
            }
        }
        /// <summary>
        /// Marks the stats state as done, turns the camera animator back on, clears the help text
        /// and enters gameplay.
        /// </summary>
        void EndState()
        {
            InGameManager.Instance.isPlayerStatsStateNeeded = false;
            CameraManager.Instance.currentCamera.assosiatedAnimator.enabled = true;
            HelpText.Instance.ShowText(string.Empty, false);
            _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_GamePlay);
        }
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }
    }

    //--------------------------------
    //IGS_PlayerExit
    //--------------------------------
    public class IGS_PlayerExit : FSMState
    {
        /// <summary>
        /// Walk-off for a dismissed batsman, played when the last ball was a wicket and TeamA is
        /// batting. The out batsman is moved to a fixed spot, plays the exit animation in a zoomed
        /// side-on shot and, in regular modes, gets the out stats panel. After 3.8 seconds the
        /// state moves to IGS_UI if screens are queued, or back to gameplay.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        float maxTime = 3.8f;
        UnityEngine.Transform selectedBatsmen;
        public IGS_PlayerExit(InGameManager inGameManager)
        {
            stateID = (int)(InGameManager.InGameStateType.IGS_Player_Exit);
            _inGameManager = inGameManager;
        }
        public override void DoBeforeEntering()
        {
            selectedBatsmen = null;
            timer = 0f;
            // exitType 0 means no wicket; 1 selects the striker as the batsman leaving and any
            // other non-zero value selects the runner.
            int exitType = PlayerManagement.Instance.IsLastBallWicket();
            // Multiplayer skips the walk-off entirely and goes straight to IGS_UI or gameplay.
            if(GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
                EndState(); return;
            }
            if ((exitType != 0) && SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA)
            {
                CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.BattingBroadCast);
                UnityEngine.Vector3 targetPos;
                UnityEngine.Vector3 batsmenPos = new UnityEngine.Vector3(-7.39f, 0, 0.22f);
                if (exitType == 1)
                {
                    PlayerManagement.Instance.currentBatsman.transform.position = batsmenPos;
                    targetPos = PlayerManagement.Instance.currentBatsman.transform.position;
                    targetPos.y = 1.2f;
                    PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.PlayExit(true);
                    selectedBatsmen = PlayerManagement.Instance.currentBatsman.transform;
                }
                else
                {
                    PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.PlayQuitHit();
                    PlayerManagement.Instance.Runner.transform.position = batsmenPos;
                    targetPos = PlayerManagement.Instance.Runner.transform.position;
                    targetPos.y = 1.2f;
                    PlayerManagement.Instance.Runner.PlayerAnimationSys.PlayExit(true);
                    selectedBatsmen = PlayerManagement.Instance.Runner.transform;
                }
                // The camera sits 15 units along the batsman's right vector at height 1.2, looks
                // down to height 0.8 and uses a narrow 24 degree field of view.
                CameraManager.Instance.ActiveCamera.transform.position = targetPos + selectedBatsmen.right * 15f;
                CameraManager.Instance.ActiveCamera.fieldOfView = 24;
                targetPos.y = 0.8f;
                CameraManager.Instance.ActiveCamera.transform.LookAt(targetPos);

                // These modes keep the walk-off but skip the out stats panel. The timer in
                // UpdateState still ends the state.
                if (GameManager.Instance.IsTutorialActive
                || GameManager.Instance.IsSpecialMode()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsInningsDeclared
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Challenge
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Story
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.DailyChallenge
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.WicketKeeping
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Series)
                    return;
                HUD.Instance.EnableBatsmenOutStats(true);
            }
            else
            {
                EndState();
            }
        }
        public override void UpdateState()
        {
            timer += UnityEngine.Time.deltaTime;
            if (timer > maxTime)
            {
                EndState();
            }
        }
        /// <summary>
        /// Stops the exit animation only when a batsman was chosen on entry. Any screens queued
        /// since gameplay last cleared the queue are shown through IGS_UI first.
        /// </summary>
        void EndState()
        {
            if (selectedBatsmen != null)
            {
                selectedBatsmen.GetComponent<MyPlayer>().PlayerAnimationSys.PlayExit(false);
            }
            HUD.Instance.EnableBatsmenOutStats(false);
            if (_inGameManager.ScreensToDisplay.Count > 0)
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_UI);
            }
            else _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_GamePlay);
        }
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            if (selectedBatsmen != null)
            {
                // The walked-off batsman is parked at the origin once the state is left.
                selectedBatsmen.transform.position = UnityEngine.Vector3.zero;
            }
        }
    }

    //--------------------------------
    //IGS_Cheerleaders
    //--------------------------------
    public class IGS_Cheerleaders : FSMState
    {
        /// <summary>
        /// Cheerleader cut-away for boundaries, outside Ralvozo builds and the excluded modes. It
        /// plays only when TeamA is batting and the ball scored exactly 4 or 6. The display is
        /// skippable and ends after 3 seconds, and every path out leads to IGS_ThirdUmpire.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        float delay = 3f;
        bool isFirstTimeSixDisplayed = false;

        public IGS_Cheerleaders(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_Cheerleaders);
        }
        public override void DoBeforeEntering()
        {
            if(GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                EndState(); return;
            }
            // Multiplayer, special modes, automatic sessions, declared innings, test matches and
            // the EastZone story nation all skip the cheerleaders.
            if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer
                || GameManager.Instance.IsSpecialMode()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsInningsDeclared
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch
                || PlayerManagement.Instance.GetStoryModePlayerNation() == GameConsts.Enums.StoryModeNations.EastZone)
            {
                EndState(); return;
            }
            // The empty block is the accepted case. Any other score or batting side, or missing
            // ball data, takes the else path and ends the state.
            if ((SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA)
                && GameMechanics.Instance._ballData != null
                && (GameMechanics.Instance._ballData.ScoreInfo.PlayerScored == 6
                || GameMechanics.Instance._ballData.ScoreInfo.PlayerScored == 4)) 
            { }
            else
            {
                EndState();
                return;
            } 
            // Skip is offered and a 3 second timer starts as the cheerleaders and their camera
            // come up.
            HUD.Instance.EnableSkip(true);
            timer = 0f;
            delay = 3f;
            _inGameManager._cheerleaders.DisplayCheerleaders(true);
            CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.Cheerleaders);
        }

        /// <summary>
        /// Stops the batsman's hit animation, hides the skip button and the cheerleaders if
        /// present, and hands over to the third umpire.
        /// </summary>
        public void EndState()
        {
            PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.PlayQuitHit();
            HUD.Instance.EnableSkip(false);
            if (_inGameManager._cheerleaders != null)
            {
                _inGameManager._cheerleaders.DisplayCheerleaders(false);
            }
            _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_ThirdUmpire);
        }
        public override void UpdateState()
        {
            timer += UnityEngine.Time.deltaTime;
            if (timer > delay)
            {
                EndState();
                timer = 0f;
            }
        }
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }
    }

    //--------------------------------
    //IGS_ThirdUmpire
    //--------------------------------
    public class IGS_ThirdUmpire : FSMState
    {
        /// <summary>
        /// Third-umpire referral for stumpings. On the first visit the referral is shown and
        /// IsGivenToThirdUmpire is set; when replays are allowed the state leaves for IGS_Replay
        /// after 2.5 seconds. The replay's SkipUpdate brings it back for a second visit, which
        /// shows the hoarding animation for the rest of an 8.3 second budget and then moves to
        /// IGS_Umpire.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        float stateDisplayTime;
        float umpireCamTime;
        UnityEngine.GameObject umpireDecisionPopup;
        /// <summary>
        /// Counts qualifying stumpings so only every third one is referred. -1 means none has been
        /// seen: the first is referred and sets it to 0, later ones increment it, and a referral
        /// happens when it reaches 3, resetting it to 0. Referrals therefore fall on the 1st, 4th
        /// and 7th qualifying ball.
        /// </summary>
        int skipCount = -1;
        /// <summary>
        /// True on the visit after the replay, which shows the result instead of leaving for the
        /// replay again.
        /// </summary>
        bool isReplayVisit;
        BallData ballData;

        public IGS_ThirdUmpire(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_ThirdUmpire);
        }
        public override void DoBeforeEntering()
        {

            // Multiplayer, tutorials, special modes, automatic sessions, declared innings, story,
            // beach and series modes never refer to the third umpire.
            if (SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer
                || GameManager.Instance.IsTutorialActive
                || SingleTon<GameManager>.Instance.IsSpecialMode()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsInningsDeclared
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Story
                || GameManager.Instance.IsBeachMode
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Series)
            {
                EndState(); return;
            }
            ballData = GameMechanics.Instance._ballData;
            // A referral needs ball data with wicket info, a stumping, and CanShowThirdUmpire to
            // agree. Anything else ends the state, which routes to IGS_Umpire.
            if (ballData != null && ballData.WicketInfo != null
                && GameMechanics.Instance.IsStumped
                && GameMechanics.Instance.CanShowThirdUmpire())
            {
                // The skip counter applies only to new referrals. The visit after the replay
                // already has IsGivenToThirdUmpire set and always proceeds.
                if (!InGameManager.Instance.IsGivenToThirdUmpire)
                {
                    if (skipCount != -1)
                        skipCount++;
                    if (skipCount >= 3 || skipCount == -1)
                    {
                        skipCount = 0;
                    }
                    else
                    {
                        EndState();
                        return;
                    }
                }
                if (!InGameManager.Instance.IsGivenToThirdUmpire)
                {
                    PlayerManagement.Instance.ShowThirdUmpireDecision();
                    InGameManager.Instance.IsGivenToThirdUmpire = true;
                    stateDisplayTime = 8.3f;
                    umpireCamTime = 2.5f;
                    isReplayVisit = false;
                }
                else
                {
                    // On the visit after the replay, umpireCamTime still holds 2.5 from the first
                    // visit, so the remaining time is 8.3 - 2.5 = 5.8 seconds. Setting
                    // umpireCamTime to 0 shows the hoarding on the first frame.
                    stateDisplayTime = 8.3f - umpireCamTime;
                    umpireCamTime = 0f;
                    isReplayVisit = true;
                }
            }
            else
            {
                EndState();return;
            }
            // The bottom bar is hidden for the referral; EndState restores it outside Dominator
            // mode.
            timer = 0f;
            HUD.Instance.SetBottomBarActive(false);

            if (SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
            }
            else  HUD.Instance.EnableSkip(true);
            CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.Default);
        }
        /// <summary>
        /// Returns a Default camera to perspective with its animator on, then restores the skip
        /// button, the bottom bar (hidden during tutorials) and the hoarding. The first visit with
        /// replays allowed goes to IGS_Replay; every other end goes to IGS_Umpire.
        /// </summary>
        public void EndState()
        {
            if(CameraManager.Instance.currentCamera.camType == GameConsts.Enums.CameraID.Default)
            {
                CameraManager.Instance.currentCamera.assosiatedCamera.orthographic = false;
                CameraManager.Instance.currentCamera.assosiatedAnimator.enabled = true;
            }
            HUD.Instance.EnableSkip(false);
            if (SingleTon<GameManager>.Instance.GameMode != GameConsts.Enums.GameMode.Dominator)
                HUD.Instance.SetBottomBarActive(!GameManager.Instance.IsTutorialActive);
            GameMechanics.Instance.PlayThirdUmpireHoardingAnim(false);
            if (GameManager.Instance.ProjectSettings.allowReplaySystem
                && InGameManager.Instance.IsGivenToThirdUmpire
                && !isReplayVisit)
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Replay);
                return;
            }
            else _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Umpire);
        }
        /// <summary>
        /// Finds the popup under the UI screen manager once and caches it. Showing it sets the
        /// pending-decision text; hiding it leaves the text unchanged.
        /// </summary>
        private void DisplayUmpireDecisionPopup(bool value)
        {
            if (umpireDecisionPopup == null)
            {
                umpireDecisionPopup = GlobalHelper.FindChildGameObject(Privador.UI.UIScreenManager.Instance.transform, "ThirdUmpireDecisionPopUp", true);
            }
            if (value == true)
            {
                GlobalHelper.FindChildGameObject(umpireDecisionPopup.transform, "Message", true).GetComponent<UnityEngine.UI.Text>().text = TextUtils.Get(Locale.DECISION_PENDING);
            }
            umpireDecisionPopup.SetActive(value);
        }
        /// <summary>
        /// Shows OUT only for a Runout wicket type and NOT_OUT for any other. It writes to
        /// umpireDecisionPopup, which DisplayUmpireDecisionPopup caches.
        /// </summary>
        void ShowUmpireDecisionResult()
        {
            string decisionResult = string.Empty;
            if (ballData.WicketInfo.WicketType == Privador.GameConsts.Enums.WicketType.Runout)
                decisionResult = TextUtils.Get(Locale.OUT);
            else
                decisionResult = TextUtils.Get(Locale.NOT_OUT);
            GlobalHelper.FindChildGameObject(umpireDecisionPopup.transform, "Message", true).GetComponent<UnityEngine.UI.Text>().text = decisionResult;
        }
        public override void UpdateState()
        {
            timer += UnityEngine.Time.deltaTime;
            // umpireCamTime also acts as a one-shot guard. After the hoarding view is set up it is
            // raised to 100, so this block does not run again before stateDisplayTime ends the
            // state.
            if (timer > umpireCamTime)
            {
                // On a first visit with replays allowed, the state leaves for the replay at 2.5
                // seconds, before the hoarding is shown.
                if (GameManager.Instance.ProjectSettings.allowReplaySystem 
                    && _inGameManager.IsGivenToThirdUmpire
                    && !isReplayVisit)
                {
                    EndState();return;
                }

                if(CameraManager.Instance.currentCamera.camType == GameConsts.Enums.CameraID.Default)
                {
                    CameraManager.Instance.currentCamera.assosiatedAnimator.enabled = false;
                    UnityEngine.Vector3 targetPos = GameMechanics.Instance.GetThirdumpireHoarding.transform.position;
                    // The orthographic camera is placed 20 units along +z from the hoarding and
                    // turned to face -z. An orthographic size of 9 frames a view 18 units tall.
                    targetPos.z += 20;
                    CameraManager.Instance.currentCamera.transform.position = targetPos;
                    CameraManager.Instance.currentCamera.transform.eulerAngles = new UnityEngine.Vector3(0,180,0);
                    CameraManager.Instance.currentCamera.assosiatedCamera.orthographic = true;
                    CameraManager.Instance.currentCamera.assosiatedCamera.orthographicSize = 9;
                }

                GameMechanics.Instance.PlayThirdUmpireHoardingAnim(true);
                
                umpireCamTime = 100;
            }
            // Example: on a first visit without replays the hoarding appears at 2.5 s and the
            // state ends at 8.3 s. On the visit after a replay it ends at 5.8 s.
            if (timer > stateDisplayTime)
            {
                EndState();
                timer = 0f;
            }
        }
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }
    }


    //--------------------------------
    //IGS_FielderCelebrations
    //--------------------------------
    public class IGS_FielderCelebrations : FSMState
    {
        /// <summary>
        /// Fielding celebration after a catch, played when a selected fielder exists and
        /// InGameManager allows one celebration. The catcher celebrates with a partner fielder
        /// brought alongside, and the camera copies CelebrationCamHolder's pose each frame. The
        /// state ends after 5.5 seconds or on skip, moving to the third umpire when replays are
        /// allowed, or to the cheerleaders otherwise.
        /// </summary>
        InGameManager _inGameManager;
        float timer;
        float delay = 5.5f;
        int otherPlayersCount;
        MyPlayer[] other;
        bool isCelebrating;
        int animationVariationVarable = 0;
        int totalAnimationVariations = 2;
        /// <summary>
        /// Animator parameter hash for RandomFactor, computed once per instance and set on
        /// CelebrationCamHolder's animator to choose the camera move.
        /// </summary>
        int RandomFactor_AnimID = UnityEngine.Animator.StringToHash("RandomFactor");
        UnityEngine.GameObject celebrationCamHolder;

        public IGS_FielderCelebrations(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_FielderCelebrations);
            animationVariationVarable = UnityEngine.Random.Range(0, 1);
        }
        public override void DoBeforeEntering()
        {
            // Multiplayer, tutorials, special modes, automatic sessions, declared innings, story
            // and series modes skip the celebration.
            if (SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer
                || GameManager.Instance.IsTutorialActive
                || SingleTon<GameManager>.Instance.IsSpecialMode()
                || SessionManager.Instance.IsAutoSessionInProgress
                || SessionManager.Instance.IsInningsDeclared
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Story
                || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Series)
            {
                EndState(); return;
            }
            if (GameMechanics.Instance._ballData != null && GameMechanics.Instance._ballData.WicketInfo.WicketType == Enums.WicketType.Caught)
            {
                HUD.Instance.EnableSkip(true);
                timer = 0f;
                delay = 5.5f;
                animationVariationVarable = 0;
                // CanFielderCelebrate is cleared here, so a celebration plays at most once until
                // InGameManager sets it again.
                if (PlayerManagement.Instance.SelectedPlayer != null && InGameManager.Instance.CanFielderCelebrate)
                {
                    InGameManager.Instance.CanFielderCelebrate = false;
                    isCelebrating = true;
                    PlayerManagement.Instance.SelectedPlayer.transform.GetComponent<ReleaseTheBall>().EnableFakeBall(true);
                    if (animationVariationVarable == 0)
                    {
                        // Variation 0 brings one other fielder to the catcher's position and
                        // facing, plays the paired celebration on both, and sets the partner's
                        // animator to AlwaysAnimate. DoBeforeLeaving sets it back to
                        // CullUpdateTransforms.
                        otherPlayersCount = 1;
                        other = PlayerManagement.Instance.ChooseFielderOtherThanSelected(otherPlayersCount);
                        UnityEngine.Vector3 CamPosDir = new UnityEngine.Vector3(1.814f, 0.0261f, 11.33f);
                        float magnitude = (CamPosDir).magnitude;
                        other[0].transform.position = PlayerManagement.Instance.SelectedPlayer.transform.position;
                        other[0].transform.forward = PlayerManagement.Instance.SelectedPlayer.transform.forward;
                        PlayerManagement.Instance.SelectedPlayer.PlayerAnimationSys.SetCelebration(true, false, animationVariationVarable);
                        other[0].PlayerAnimationSys.SetCelebration(true, true, animationVariationVarable);
                        other[0].gameObject.GetComponent<UnityEngine.Animator>().cullingMode = UnityEngine.AnimatorCullingMode.AlwaysAnimate;
                        if (PlayerManagement.Instance.SelectedPlayer != null)
                        {
                            UnityEngine.Vector3 pos = other[0].transform.position
                                 + PlayerManagement.Instance.SelectedPlayer.transform.right * 16f;
                            pos.y = 2.5f;
                            InGameManager.Instance.CelebrationCamHolder.GetComponent<UnityEngine.Animator>().SetInteger(RandomFactor_AnimID, 0);
                            CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.FielderCelebrations);
                        }
                    }
                    else if (animationVariationVarable == 1)
                    {
                        if (PlayerManagement.Instance.SelectedPlayer != null)
                        {
                            PlayerManagement.Instance.SelectedPlayer.PlayerAnimationSys.SetCelebration(true, false, animationVariationVarable);
                            InGameManager.Instance.CelebrationCamHolder.GetComponent<UnityEngine.Animator>().SetInteger(RandomFactor_AnimID, 1);
                            CameraManager.Instance.SetCamStateTo(GameConsts.Enums.CameraStates.FielderCelebrations);
                        }
                    }
                    animationVariationVarable++;
                    if (animationVariationVarable >= totalAnimationVariations)
                    {
                        animationVariationVarable = 0;
                    }

                    // The camera copies the holder's pose now and again every frame in
                    // UpdateState, so the holder's animation drives the shot.
                    CameraManager.Instance.currentCamera.transform.position = InGameManager.Instance.CelebrationCamHolder.transform.position;
                    CameraManager.Instance.currentCamera.transform.rotation = InGameManager.Instance.CelebrationCamHolder.transform.rotation;
                }
                else
                {
                    EndState();
                    return;
                }
            }
            else EndState();
        }
        public void EndState()
        {
            PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.PlayQuitHit();
            HUD.Instance.EnableSkip(false);
            if (celebrationCamHolder != null)
            {
                celebrationCamHolder.GetComponent<UnityEngine.Animator>().SetInteger(RandomFactor_AnimID, 2);
                celebrationCamHolder.GetComponent<UnityEngine.Animator>().enabled = false;
                celebrationCamHolder.transform.SetParent(CameraManager.Instance.transform);
            }
            // Routing depends on the replay setting: with replays the next stop is the third
            // umpire, without them the cheerleaders.
            if (GameManager.Instance.ProjectSettings.allowReplaySystem)
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_ThirdUmpire);
            }
            else
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_Cheerleaders);
            }
        }
        public override void UpdateState()
        {
            timer += UnityEngine.Time.deltaTime;
            // The timer keeps running even when the camera or holder is missing, but the timeout
            // check below is skipped in those frames.
            if (CameraManager.Instance.currentCamera == null)
            {
                return;
            }
            if(InGameManager.Instance.CelebrationCamHolder == null)
            {
                return;
            }
            CameraManager.Instance.currentCamera.transform.position = InGameManager.Instance.CelebrationCamHolder.transform.position;
            CameraManager.Instance.currentCamera.transform.rotation = InGameManager.Instance.CelebrationCamHolder.transform.rotation;
            if (timer > delay)
            {
                EndState();
                timer = 0f;
            }
        }
        /// <summary>
        /// Undoes the celebration only if one started. Both animations are stopped, the partner's
        /// culling is restored, the fake ball is hidden and the partner array is dropped.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            if (isCelebrating)
            {
                PlayerManagement.Instance.SelectedPlayer.PlayerAnimationSys.SetCelebration(false, false, animationVariationVarable);
                if (other != null)
                {
                    for (int i = 0; i < otherPlayersCount; i++)
                    {
                        other[i].PlayerAnimationSys.SetCelebration(false, true, animationVariationVarable);
                        other[i].gameObject.GetComponent<UnityEngine.Animator>().cullingMode = UnityEngine.AnimatorCullingMode.CullUpdateTransforms;
                    }
                }
                isCelebrating = false;
                other = null;
                PlayerManagement.Instance.SelectedPlayer.transform.GetComponent<ReleaseTheBall>().EnableFakeBall(false);
            }
        }
    }

    //------------------------------------
    //IGS_UI
    //------------------------------------
    public class IGS_UI : FSMState
    {
        /// <summary>
        /// Shows the screens queued in InGameManager.ScreensToDisplay one at a time, in key
        /// enumeration order, passing each key's bool value to GoToScreen. Next advances through
        /// them; after the last screen, or with an empty queue, the state goes to gameplay.
        /// </summary>
        InGameManager _inGameManager;
        /// <summary>
        /// Index of the screen currently shown, or -1 when none is showing.
        /// </summary>
        int stateType = -1;
        public IGS_UI(InGameManager inGameManager)
        {
            _inGameManager = inGameManager;
            stateID = (int)(InGameManager.InGameStateType.IGS_UI);
        }
        public override void DoBeforeEntering()
        {
            stateType = -1;
            // With nothing queued, the state goes straight to gameplay and stateType stays -1.
            if (InGameManager.Instance.ScreensToDisplay.Count == 0)
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_GamePlay);
            }
            else
            {
                stateType = 0;
                // The key list is rebuilt on each step, and the order follows the key enumeration
                // of ScreensToDisplay.
                Privador.UI.UIEnums.UIScreenID key = _inGameManager.ScreensToDisplay.Keys.ToList()[stateType];
                Privador.UI.UIScreenManager.Instance.GoToScreen(key, _inGameManager.ScreensToDisplay[key]);
            }
        }
        /// <summary>
        /// Example: with three queued screens, entry shows index 0, two calls show 1 and 2, and a
        /// third call moves to IGS_GamePlay.
        /// </summary>
        public void Next()
        {
            stateType++;
            if (_inGameManager.ScreensToDisplay.Count > stateType)
            {
                if (_inGameManager.ScreensToDisplay.Count > stateType)
                {
                    Privador.UI.UIEnums.UIScreenID key = _inGameManager.ScreensToDisplay.Keys.ToList()[stateType];
                    Privador.UI.UIScreenManager.Instance.GoToScreen(key, _inGameManager.ScreensToDisplay[key]);
                }
            }
            else
            {
                _inGameManager.SetStateTo(InGameManager.InGameStateType.IGS_GamePlay);
            }
        }
        public override void UpdateState()
        {
            
        }
    }
}
