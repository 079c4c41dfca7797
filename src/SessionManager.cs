/*
 * Keeps the state of a two-team cricket match and moves it from ball to ball, innings to innings,
 * and into a save string. Awake builds two team sessions, either fresh from team rosters or
 * restored from a PlayerPrefs string, and subscribes to ball-completed and over-completed events.
 * Each ball updates the over strip, the HUD and the hat-trick counters. Each over ends with a
 * maiden or sixes achievement check. Update polls the team sessions: the first one to end sets the
 * chase target, and the second ends the match. CompleteSession can also simulate the rest of an
 * innings with random balls queued through the same ball event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using static Sessions;

/// <summary>
/// Singleton that owns both team sessions and routes match events between them, the HUD and the
/// game-mode managers.
/// </summary>
public class SessionManager : SingleTon<SessionManager>
{
    /// <summary>
    /// Player profile component found by object name in Awake; it is only saved after a null check.
    /// </summary>
    public PlayerStats ps;
    #region fields

    /// <summary>
    /// Holds the two team sessions, in the order given to InitSessions or InitSavedSessions. Index
    /// 0 and index 1 are compared directly when the result is decided.
    /// </summary>
    public List<Sessions.TeamSession> sessions;

    /// <summary>
    /// Set only by SetBattingTeam. Most getters return -1, null or an empty value until it is set.
    /// SerializeData, ForceEndSession and the IsXxxDone checks need it to be non-null.
    /// </summary>
    private Sessions.TeamSession _currentBattingTeamSession = null;
    private Sessions.TeamSession _currentBowlingTeamSession = null;
    /// <summary>
    /// First team session that Update saw finish. A non-null value means a target exists.
    /// </summary>
    private Sessions.TeamSession _completedSession = null;

    public bool isCurrentBallWicket { get; private set; }

    /// <summary>
    /// Latches once a team session has ended, so Update does not count the same end on later
    /// frames. StartSecondSession clears it.
    /// </summary>
    private bool _isSessionEnded;
    /// <summary>
    /// Makes Update save the player profile at most once when the match completes.
    /// </summary>
    private bool savedata;

    private bool _isInitialSession = false;

    /// <summary>
    /// Lets CreateMatchCompleteEvent update win stats once; it is cleared after the first update.
    /// </summary>
    public bool UpdatePlayerStats = true;

    /// <summary>
    /// Counts ended innings seen by Update. 1 means the chase is on; 2 means the match is complete.
    /// </summary>
    private int _sessionCount = 0;
    /// <summary>
    /// Runs from the first innings. The target is this value plus one.
    /// </summary>
    private int _sessonCompletedScore = 0;

    public bool IsInitialSession
    {
        get { return _isInitialSession; }
        set { _isInitialSession = value; }
    }


    public bool IsAutoSessionInProgress { get; private set; }

    public bool IsInningsDeclared { get; set; }

    /// <summary>
    /// Sixes in the current over, recounted by CHeckSixes and zeroed at every over end.
    /// </summary>
    public int SixesCount = 0;
    /// <summary>
    /// Consecutive qualifying wickets for the hat-trick achievement. OnOverCompleted zeroes it, so
    /// all three must fall within one over.
    /// </summary>
    public int WicketsCount = 0;
    public int maidenData = 0;
    /// <summary>
    /// Consecutive qualifying wickets for audio. Unlike WicketsCount it survives over ends and is
    /// saved in the session string.
    /// </summary>
    public int Wickets = 0;

    /// <summary>
    /// One short text record per ball of the current over, for example "1lb" or "W", built by
    /// UpdateCurrentOverData and saved in the session string.
    /// </summary>
    public List<string> currentOverInfo = new List<string>();

    /// <summary>
    /// Raw ball data of the current over, read by the maiden and sixes checks and cleared at each
    /// over end.
    /// </summary>
    private List<BallData> _prevOverInfo = new List<BallData>();

    public bool IsSessionCompletedByWatchingVideo { get; set; }

    [SerializeField]
    public static bool Shownextchallenge = false;

    #endregion

    #region public functions
    private bool isLastSavedSession = false;
    public bool IsLastSavedSession
    {
        get
        {
            return isLastSavedSession;
        }
    }

    private bool isUserBattingInLastSession = false;

    public bool IsUserBattingInLastSession
    {
        get
        {
            return isUserBattingInLastSession;
        }
    }
    #endregion

    /// <summary>
    /// The order matters here: sessions must exist before listeners fire and before each team
    /// session is initialised. In Test Match mode a non-empty saved string restores the match; an
    /// empty or short string falls back to fresh rosters.
    /// </summary>
    void Awake()
    {
        IsInningsDeclared = false;
        UpdatePlayerStats = true;
        SixesCount = 0;
        WicketsCount = 0;
        CheckForAppQuitting = false;
        ps = GameObject.Find("PlayerStats").GetComponent<PlayerStats>();
        if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch)
        {
            string testSessionData = PlayerPrefs.GetString("Se$$ion", string.Empty);
            if (!InitSavedSessions(testSessionData))
            {
                InitSessions(GameManager.Instance.TeamA, GameManager.Instance.TeamB);
            }

        }
        else
        {
            InitSessions(GameManager.Instance.TeamA, GameManager.Instance.TeamB);
        }
        // Listeners registered here are removed in OnDisable.
        EventManager.Instance.AddListener<BallCompleted>(OnBallCompleted);
        EventManager.Instance.AddListener<OverCompletedEvent>(OnOverCompleted);
        foreach (TeamSession s in sessions)
        {
            s.Initialize();
        }

        // Clears any target left over from a previous match. Update sets the new one when the
        // first innings ends.
        GameManager.Instance.SetTargetScore(null);
        SessionManager.Instance.IsSessionCompletedByWatchingVideo = false;
    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Builds the result event from sessions 0 and 1 by RunsScored. On a tie, session 0 is reported
    /// as the winner. Profile stats change only when TeamA is on either side and UpdatePlayerStats
    /// is still true. A TeamA win adds to the win count, to the cup count when a tournament is
    /// complete, and to the leaderboard and achievement. A TeamA loss only saves the profile. With
    /// fewer than two sessions the event comes back with no fields filled.
    /// </summary>
    private MatchCompletedEvent CreateMatchCompleteEvent()
    {
        MatchCompletedEvent winnerEvent = new MatchCompletedEvent();
        if (null != sessions && sessions.Count > 1)
        {
            int currSessionIndex = 0;
            TeamSession winnerTeam, loserTeam;

            if (sessions[currSessionIndex].RunsScored > sessions[currSessionIndex + 1].RunsScored)
            {
                winnerTeam = sessions[currSessionIndex];
                loserTeam = sessions[currSessionIndex + 1];
            }
            else if (sessions[currSessionIndex].RunsScored < sessions[currSessionIndex + 1].RunsScored)
            {
                winnerTeam = sessions[currSessionIndex + 1];
                loserTeam = sessions[currSessionIndex];
            }
            else
            {
                winnerTeam = sessions[currSessionIndex];
                loserTeam = sessions[currSessionIndex + 1];
            }
            winnerEvent.winningTeam = winnerTeam.Country;
            winnerEvent.winnerWicketsCount = winnerTeam.WicketsFallen;
            winnerEvent.winnerScore = winnerTeam.RunsScored;
            winnerEvent.winnersBallsPlayed = winnerTeam.BallsFaced;

            winnerEvent.loosingTeam = loserTeam.Country;
            winnerEvent.looserWicketsCount = loserTeam.WicketsFallen;
            winnerEvent.looserScore = loserTeam.RunsScored;
            winnerEvent.looserBallsPlayed = loserTeam.BallsFaced;
            if (winnerTeam.Country == GameManager.Instance.TeamA && UpdatePlayerStats)
            {
                if (ps != null)
                {
                    if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Tournament
                        && InGameManager.Instance.GameCompleteType == GameConsts.Enums.GameCompleteType.TournamentComplete)
                    {
                        PlayerStats.TotalNoOf_TournamentCupWins++;
                    }
                    PlayerStats.TotalNoOfWins++;
                    ps.SaveUserDetails();

                    if (SingleTon<LeaderboardTracker>.Instance)
                    {
                        PluginController.CallLeaderBoardID(LeaderboardNames.Wins, PlayerStats.TotalNoOfWins);
                    }
                    if (SingleTon<AchievementTracker>.Instance)
                    {
                        PluginController.CallAchivementID(AchievementNames.Immortality, true);
                    }
                }
                // Clearing the flag keeps a second call from counting the same win again.
                UpdatePlayerStats = false;
            }
            else if (loserTeam.Country == GameManager.Instance.TeamA && UpdatePlayerStats)
            {
                if (ps != null)
                {
                    ps.SaveUserDetails();
                }
                UpdatePlayerStats = false;
            }
        }
        return winnerEvent;
    }

    /// <summary>
    /// Writes the match to one '$'-separated string and also stores it under the session key. The
    /// layout is ten header fields (the two team codes, whether TeamA bats, Wickets, WicketsCount,
    /// SixesCount, the first-innings score, the session count, the ended flag and the team count),
    /// then one field per team session, then the over-record count and its records, then a final
    /// wicket flag with no trailing separator. For example, two teams at the start of an over give
    /// 14 fields.
    /// </summary>
    public string SerializeData()
    {
        string data = string.Format("{0}${1}${2}${3}${4}${5}${6}${7}${8}${9}$",
                                                            (int)GameManager.Instance.TeamA,
                                                            (int)GameManager.Instance.TeamB,
                                                            _currentBattingTeamSession.Country == GameManager.Instance.TeamA ? 1 : 0,
                                                            Wickets,
                                                            WicketsCount,
                                                            SixesCount,
                                                            _sessonCompletedScore,
                                                            _sessionCount,
                                                            _isSessionEnded ? 1 : 0,
                                                            sessions.Count);
        // Each team session's output has to be free of '$', because DeserializedData reads exactly
        // one split field per team.
        foreach (TeamSession session in sessions)
        {
            data += session.SerializeData() + "$";
        }

        //serialize over info
        if (_currentBowlingTeamSession.NumOfBallsBowledInThisOver == 0)
        {
            data += "0$";
        }
        else
        {
            data += currentOverInfo.Count + "$";
            foreach (string info in currentOverInfo)
            {
                data += info + "$";
            }
        }
        data += isCurrentBallWicket ? '1' : '0';
        PlayerPrefs.SetString("Se$$ion", data);
        return data;
    }

    /// <summary>
    /// Blanks the saved string, so the next Test Match Awake starts fresh.
    /// </summary>
    public void ClearLastSession()
    {
        PlayerPrefs.SetString("Se$$ion", string.Empty);
    }

    /// <summary>
    /// Reverses SerializeData from field 3 onward; fields 0 to 2 are read by InitSavedSessions. It
    /// needs more than ten fields, and team data is applied only when the saved team count matches
    /// the live sessions list. Over records are appended to currentOverInfo, not swapped in.
    /// </summary>
    public void DeserializedData(string data)
    {
        if (data == null || data.Equals(string.Empty))
        {
            return;
        }

        string[] playerSessiondata = data.Split('$');
        if (playerSessiondata != null && playerSessiondata.Length > 10)
        {
            Wickets = int.Parse(playerSessiondata[3]);
            WicketsCount = int.Parse(playerSessiondata[4]);
            SixesCount = int.Parse(playerSessiondata[5]);
            _sessonCompletedScore = int.Parse(playerSessiondata[6]);
            _sessionCount = int.Parse(playerSessiondata[7]);
            _isSessionEnded = int.Parse(playerSessiondata[8]) == 1;
            int teamscount = int.Parse(playerSessiondata[9]);

            // Overrides the two values just parsed. A restored match always resumes with no ended
            // innings counted.
            _sessionCount = 0;
            _isSessionEnded = false;

            if (teamscount == sessions.Count)
            {
                int index = 10;
                for (int teamIndex = 0; teamIndex < teamscount; teamIndex++)
                {
                    sessions[teamIndex].DeserializeData(playerSessiondata[index]);
                    index++;
                }

                // index now points to the over-record count. For example, with two teams it is
                // field 12, and the wicket flag follows the records.
                int overDataCount = int.Parse(playerSessiondata[index++]);
                for (int i = 0; i < overDataCount; i++)
                {
                    currentOverInfo.Add(playerSessiondata[index]);
                    index++;
                }
                isCurrentBallWicket = int.Parse(playerSessiondata[index]) == 1;
            }
        }
    }

    /// <summary>
    /// Returns the team session's roster list itself, or null when the requested side is not
    /// assigned yet.
    /// </summary>
    public List<int> GetTeamPlayersList(GameConsts.Enums.SessionType sessionType)
    {
        if (sessionType == SessionType.Batting && null != _currentBattingTeamSession)
        {
            return _currentBattingTeamSession.PlayerIDs;
        }

        if (sessionType == SessionType.Bowling && null != _currentBowlingTeamSession)
        {
            return _currentBowlingTeamSession.PlayerIDs;
        }
        return null;
    }

    /// <summary>
    /// Runs every frame: it advances each team session, then reacts to the first session found
    /// ended while the latch is open. The first end records the score, sets target = score + 1 (150
    /// runs gives 151) and hands off to the active mode's challenge or queues TeamSessionComplete.
    /// The second end queues the match-complete event.
    /// </summary>
    void Update()
    {
        foreach (Sessions.TeamSession session in sessions)
        {
            session.UpdatePlayerSeesion();
            // The _isSessionEnded latch means each innings end is counted once, even though
            // IsTeamSessionEnded stays true on later frames.
            if (session.IsTeamSessionEnded() && !_isSessionEnded)
            {
                _sessionCount++;
                if (_sessionCount >= 2)
                {
                    EventManager.Instance.QueueEvent(CreateMatchCompleteEvent());
                    if (!savedata)
                    {
                        if (ps != null)
                            ps.SaveUserDetails();

                        savedata = true;
                    }
                    _isSessionEnded = true;

                    // Stops the loop, so the other session cannot raise a second match event in
                    // the same frame.
                    break;
                }

                 _completedSession = session;
                 // A session ending while it bowled reports the runs it conceded; a batting
                 // session reports its own runs scored.
                 _sessonCompletedScore = session.activeSession == GameConsts.Enums.SessionType.Bowling
                     ? session.RunsGiven
                     : session.RunsScored;

                IsInitialSession = true;
                GameManager.Instance.SetTargetScore(_sessonCompletedScore + 1);

                if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Challenge)
                {
                    if (SingleTon<ChallengeManager>.Instance)
                        SingleTon<ChallengeManager>.Instance.currentChallenge.FinishChallenge();
                }
                else if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Story)
                {
                    if (SingleTon<StoryModeManager>.Instance)
                        SingleTon<StoryModeManager>.Instance.currentStoryChallenge.FinishChallenge();
                }
                else if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Series)
                {
                    if (SingleTon<SeriesModeManager>.Instance)
                        SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.FinishChallenge();
                }
                else if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.DailyChallenge)
                {
                    if (SingleTon<DailyTaskManager>.Instance)
                        SingleTon<DailyTaskManager>.Instance.currentTask.FinishChallenge();
                }
                else if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Dominator)
                {
                    if (SingleTon<DominatorModeManager>.Instance)
                        SingleTon<DominatorModeManager>.Instance.currentChallenge.FinishChallenge();
                }
                else if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.HitSixer)
                {
                    if (SingleTon<SuperSixesModeManager>.Instance)
                        SingleTon<SuperSixesModeManager>.Instance.currentChallenge.FinishChallenge();
                }
                else
                {
                    // Test Match ends both team sessions explicitly before announcing the innings
                    // change.
                    if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch)
                    {
                        SingleTon<SessionManager>.Instance.ForceEndSession();
                    }
                    EventManager.Instance.QueueEvent(new TeamSessionComplete());
                }

                _isSessionEnded = true;
            }
        }
    }

    /// <summary>
    /// Clears the over display and unsubscribes, checking first that EventManager still exists,
    /// since it may be gone during teardown. Then it tears down each team session.
    /// </summary>
    void OnDisable()
    {
        InGameManager.Instance.SetCurrentOverData(null, true);

        if (EventManager.Instance)
        {
            EventManager.Instance.RemoveListener<BallCompleted>(OnBallCompleted);
            EventManager.Instance.RemoveListener<OverCompletedEvent>(OnOverCompleted);
        }

        foreach (TeamSession session in sessions)
        {
            session.Destroy();
        }
    }

    /// <summary>
    /// Reopens the latch so Update can detect the end of the chasing innings.
    /// </summary>
    public void StartSecondSession()
    {
        _isSessionEnded = false;
        SingleTon<SessionManager>.Instance.IsSessionCompletedByWatchingVideo = false;
    }

    /// <summary>
    /// True once one innings has ended.
    /// </summary>
    public bool IsSecondSession()
    {
        return _sessionCount >= 1;
    }

    /// <summary>
    /// -1 until an innings has finished; after that, first-innings runs plus one.
    /// </summary>
    public int GetTargetScore()
    {
        if (null != _completedSession)
        {
            return _sessonCompletedScore + 1;
        }
        return -1;
    }

    /// <summary>
    /// The session whose Country matches bats. Every other session bowls and becomes the bowling
    /// pointer. If no session matches, the batting pointer keeps its previous value.
    /// </summary>
    public void SetBattingTeam(GameConsts.Enums.Nation team)
    {
        if (null != sessions)
        {
            Debug.Log("Session is not null");
        }
        else
        {
            Debug.Log("Session is null");
        }

        foreach (TeamSession session in sessions)
        {
            if (session.Country == team)
            {
                session.SetSessionAvailable(SessionType.Batting);
                _currentBattingTeamSession = session;
            }
            else
            {
                session.SetSessionAvailable(SessionType.Bowling);
                _currentBowlingTeamSession = session;
            }
        }
    }

    /// <summary>
    /// Batting asks the batting team for batting info; Bowling asks the bowling team for bowling
    /// info. Null if that side is unset.
    /// </summary>
    public List<string> GetTeamInfo(GameConsts.Enums.SessionType sessionType)
    {
        if (sessionType == SessionType.Batting && null != _currentBattingTeamSession)
        {
            return _currentBattingTeamSession.GetTeamBattingInfo();
        }

        if (sessionType == SessionType.Bowling && null != _currentBowlingTeamSession)
        {
            return _currentBowlingTeamSession.GetTeamBowlingInfo();
        }
        return null;
    }

    /// <summary>
    /// Skipped during the tutorial. Otherwise the over strip, HUD and ball history are updated
    /// before the hat-trick checks. The achievement hat-trick counts only when a human is batting.
    /// </summary>
    public void OnBallCompleted(BallCompleted ballCompletedEvent)
    {
        if (GameManager.Instance.IsTutorialActive)
            return;
        InGameManager.Instance.SetCurrentOverData(ballCompletedEvent.Balldata, false);

        UpdateCurrentOverData(ballCompletedEvent.Balldata);
        RefreshHUD();
        _prevOverInfo.Add(ballCompletedEvent.Balldata);

        //For Hat Trick Audio
        CheckHatrickAudio(ballCompletedEvent.Balldata);

        if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer())
        {
            CheckHatrick(ballCompletedEvent.Balldata);
        }
    }

    /// <summary>
    /// Counts consecutive dismissals that are not run-outs, come off legal deliveries and are not
    /// on a ball where 4 or 6 was scored; any other ball resets the count. The third in a row plays
    /// commentary, saves the stat, reports the achievement and restarts the count. Example: wickets
    /// on balls 2 and 3 and a dot on ball 4 gives counts 1, 2, 0.
    /// </summary>
    public void CheckHatrick(BallData balldata)
    {
        if (null == balldata || null == balldata.WicketInfo)
        {
            return;
        }

        if (balldata.WicketInfo.WicketType != WicketType.None &&
           balldata.WicketInfo.WicketType != WicketType.Runout &&
           balldata.ScoreInfo.PlayerScored != 6 &&
           balldata.ScoreInfo.PlayerScored != 4 &&
           balldata.BallType != BallType.HighNoBall &&
           balldata.BallType != BallType.LegNoBall)
            WicketsCount++;
        else
            WicketsCount = 0;

        if (WicketsCount >= 3)
        {
            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.HATTRICK, true);
            PlayerStats.TotalNoOf_HatTrickWickets++;

            if (ps != null)
            {
                ps.SaveUserDetails();
            }
            PluginController.CallAchivementID(AchievementNames.Three_is_a_treat, false);
            WicketsCount = 0;
        }
    }

    /// <summary>
    /// Same qualifying rule as CheckHatrick, kept on a separate counter that runs for AI batting
    /// too and wraps to zero at three with no other effect here.
    /// </summary>
    private void CheckHatrickAudio(BallData balldata)
    {
        if (null == balldata || null == balldata.WicketInfo)
        {
            return;
        }

        if (balldata.WicketInfo.WicketType != WicketType.None &&
           balldata.WicketInfo.WicketType != WicketType.Runout &&
           balldata.ScoreInfo.PlayerScored != 6 &&
           balldata.ScoreInfo.PlayerScored != 4 &&
           balldata.BallType != BallType.HighNoBall &&
           balldata.BallType != BallType.LegNoBall)
            Wickets++;
        else
            Wickets = 0;

        if (Wickets >= 3)
        {
            Wickets = 0;
        }
    }

    /// <summary>
    /// An AI batsman means the user is bowling, so the maiden-wicket check runs; otherwise the
    /// six-sixes check runs. Then every per-over counter, list and display is reset for the next
    /// over.
    /// </summary>
    public void OnOverCompleted(OverCompletedEvent eventData)
    {
        if (PlayerManagement.Instance.currentBatsman.IsAIPlayer())
            CHeckMaiden();
        else
            CHeckSixes();
        ResetCurrentOverData();
        SixesCount = 0;
        WicketsCount = 0;
        _prevOverInfo.Clear();
        InGameManager.Instance.SetCurrentOverData(null, true);
    }

    /// <summary>
    /// Sums TotalScore over the over's balls and counts dismissals that are not run-outs. Zero runs
    /// with at least one such wicket reports the maiden-wicket achievement. Extras count toward the
    /// total, so a wide spoils it.
    /// </summary>
    public void CHeckMaiden()
    {
        int wickets = 0;
        int score = 0;
        for (int i = 0; i < _prevOverInfo.Count; i++)
        {
            if (_prevOverInfo[i] != null)
            {
                score += _prevOverInfo[i].ScoreInfo.TotalScore;
            }
        }
        for (int i = 0; i < _prevOverInfo.Count; i++)
        {
            if (_prevOverInfo[i] != null && (_prevOverInfo[i].WicketInfo.WicketType != WicketType.None && _prevOverInfo[i].WicketInfo.WicketType != WicketType.Runout))
                wickets++;
        }
        if (score == 0 && wickets > 0)
        {
            PluginController.CallAchivementID(AchievementNames.Maiden_Wicket, false);
        }
    }

    /// <summary>
    /// Counts balls in the finished over where the batsman scored 6. Six or more reports the
    /// achievement. Extra deliveries are in the list too, so a six can come from any of them.
    /// </summary>
    public void CHeckSixes()
    {
        SixesCount = 0;
        for (int i = 0; i < _prevOverInfo.Count; i++)
        {
            if (_prevOverInfo[i] != null && _prevOverInfo[i].ScoreInfo.PlayerScored == 6)
            {
                SixesCount++;
            }
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>> Sixes count = " + SixesCount);
        if (SixesCount >= 6)
        {
            PluginController.CallAchivementID(AchievementNames.Superman, false);
            Debug.Log("Superman" + SixesCount);
        }
    }

    /// <summary>
    /// Same result as GetTeamPlayersList, written with a single return.
    /// </summary>
    public List<int> GetAllTeamPlayers(GameConsts.Enums.SessionType sessionType)
    {
        List<int> playerIDs = null;
        if (sessionType == SessionType.Batting && null != _currentBattingTeamSession)
        {
            playerIDs = _currentBattingTeamSession.PlayerIDs;
        }
        else if (sessionType == SessionType.Bowling && null != _currentBowlingTeamSession)
        {
            playerIDs = _currentBowlingTeamSession.PlayerIDs;
        }
        return playerIDs;
    }

    /// <summary>
    /// Passes the side through to the team session, which decides availability; null if that side
    /// is unset.
    /// </summary>
    public List<int> GetAvailablePlayers(GameConsts.Enums.SessionType sessionType)
    {
        List<int> playerIds = null;
        if (sessionType == SessionType.Batting && null != _currentBattingTeamSession)
        {
            playerIds = _currentBattingTeamSession.GetAvailablePlayers(sessionType);
        }
        else if (sessionType == SessionType.Bowling && null != _currentBowlingTeamSession)
        {
            playerIds = _currentBowlingTeamSession.GetAvailablePlayers(sessionType);
        }
        return playerIds;
    }

    /// <summary>
    /// Writes both IDs, then lets the batting team refresh its player sessions. CompleteSession
    /// calls this with the current IDs only to trigger that refresh.
    /// </summary>
    public void SetActiveBatsmanIDs(int batsmanID, int runnerId)
    {
        if (null != _currentBattingTeamSession)
        {
            _currentBattingTeamSession.activeBatsmanID = batsmanID;
            _currentBattingTeamSession.runnerBatsmanID = runnerId;

            _currentBattingTeamSession.UpdatePlayer();
        }
    }

    public void SetActiveBowlerID(int bowlerID)
    {
        if (null != _currentBowlingTeamSession)
        {
            _currentBowlingTeamSession.activebowlerID = bowlerID;
            _currentBowlingTeamSession.UpdatePlayer();
        }
    }

    public bool IsBattingSessionDone()
    {
        return _currentBattingTeamSession.IsSessionEnded(GameConsts.Enums.SessionType.Batting);
    }

    public bool IsBowlingSessionDone()
    {
        return _currentBowlingTeamSession.IsSessionEnded(GameConsts.Enums.SessionType.Bowling);
    }

    /// <summary>
    /// -1 means no player is assigned, which reads as not done instead of being looked up.
    /// </summary>
    public bool IsPlayerBattibgSessionDone(int playerID)
    {
        if (-1 == playerID)
        {
            return false;
        }
        return _currentBattingTeamSession.GetPlayerSession(playerID).IsSessionEnded(GameConsts.Enums.SessionType.Batting);
    }

    public bool IsOverCompleted()
    {
        if (null != _currentBowlingTeamSession)
        {
            return _currentBowlingTeamSession.IsOverCompleted();
        }
        return false;
    }


    /// <summary>
    /// -1 when no batting team is assigned. The setter is private and used only by SwapBatsmen.
    /// </summary>
    public int ActiveBatsmanID
    {
        get
        {
            if (null != _currentBattingTeamSession)
                return _currentBattingTeamSession.activeBatsmanID;
            return -1;
        }
        private set
        {
            if (null != _currentBattingTeamSession)
                _currentBattingTeamSession.activeBatsmanID = value;
            else
                _currentBattingTeamSession.activeBatsmanID = -1;
        }
    }

    public int RunnerBatsmanID
    {
        get
        {
            if (null != _currentBattingTeamSession)
                return _currentBattingTeamSession.runnerBatsmanID;
            return -1;
        }
        private set
        {
            if (null != _currentBattingTeamSession)
                _currentBattingTeamSession.runnerBatsmanID = value;
            else
                _currentBattingTeamSession.runnerBatsmanID = -1;
        }
    }

    public int ActiveBowlerID
    {
        get
        {
            if (null != _currentBowlingTeamSession)
                return _currentBowlingTeamSession.activebowlerID;
            return -1;
        }
    }

    public bool IsSessionEnded
    {
        get
        {
            return _isSessionEnded;
        }
    }

    /// <summary>
    /// Text form of overs bowled, taken from the bowling team; empty if none is assigned.
    /// GetNumberOfOvers returns the same value.
    /// </summary>
    public string GetTotalOversBowled()
    {
        if (null != _currentBowlingTeamSession)
        {
            return _currentBowlingTeamSession.GetOversBowled();
        }
        return string.Empty;
    }

    /// <summary>
    /// Ball count of the bowling side, or -1 with no bowling team.
    /// </summary>
    public int GetNumberOfBallsBowled()
    {
        if (null != _currentBowlingTeamSession)
        {
            return _currentBowlingTeamSession.NoOfBallsBowled;
        }
        return -1;
    }

    public string GetNumberOfOvers()
    {
        if (null != _currentBowlingTeamSession)
        {
            return _currentBowlingTeamSession.GetOversBowled();
        }
        return string.Empty;
    }

    public Nation GetCurrentBattingTeam()
    {
        if (null != _currentBattingTeamSession)
        {
            return _currentBattingTeamSession.Country;
        }
        return Nation.None;
    }

    public Nation GetCurrentBowlingTeam()
    {
        if (null != _currentBowlingTeamSession)
        {
            return _currentBowlingTeamSession.Country;
        }
        return Nation.None;
    }

    public int GetCurrentBattingTeamScore()
    {
        if (null != _currentBattingTeamSession)
        {
            return _currentBattingTeamSession.RunsScored;
        }
        return -1;
    }

    /// <summary>
    /// In Test Match mode this counts whole overs left in the match, not from this innings.
    /// Example: Day 2, 90 overs per day and 40 left today give days left 5 - 2 - 1 = 2, so (2*90 +
    /// 40) * 6 = 1320 balls. Other modes give numberOfOvers * 6 minus balls bowled; 20 overs with
    /// 45 bowled leaves 75. -1 with no bowling team.
    /// </summary>
    public int GetRemainingBalls()
    {
        if (null != _currentBowlingTeamSession)
        {
            if (GameManager.Instance.GameMode == GameMode.TestMatch)
            {
                int nDaysLeft = 5 - TestMatchData.Instance.Day - 1;
                int nOvers = (nDaysLeft * TestMatchData.Instance.OversLimitPerDay) + TestMatchData.Instance.OversLeftForThisDay;
                int balls = nOvers * 6;
                return balls;
            }
            else
            {
                int balls = GameManager.Instance.numberOfOvers * 6 - _currentBowlingTeamSession.NoOfBallsBowled;
                return balls;
            }
        }
        return -1;
    }

    /// <summary>
    /// Swaps striker and non-striker through the private setters, which write straight into the
    /// batting team session.
    /// </summary>
    public void SwapBatsmen()
    {
        int temp = RunnerBatsmanID;
        RunnerBatsmanID = ActiveBatsmanID;
        ActiveBatsmanID = temp;
    }

    /// <summary>
    /// In BattingChallenges mode the result comes from the chase alone. Runs at or above target
    /// return the first fixed name, runs below target - 1 return the second, and runs exactly
    /// target - 1 return "DRAW". With target 151: 151 or more, 149 or less, 150. Other modes
    /// compare sessions 0 and 1 once an innings has completed; before that the result is empty.
    /// </summary>
    public string GetWinningTeamName()
    {
        if (GameManager.Instance.GameMode == GameMode.BattingChallenges)
        {
            if (GameManager.Instance.TartgetScore != null && _currentBattingTeamSession.RunsScored >= GameManager.Instance.TartgetScore)
            {
                return "India";
            }
            else if (GameManager.Instance.TartgetScore != null && _currentBattingTeamSession.RunsScored < GameManager.Instance.TartgetScore - 1)
            {
                return "Australia";
            }
            else
            {
                return "DRAW";
            }
        }
        else
        {
            if (null != _completedSession)
            {
                if (sessions[0].RunsScored > sessions[1].RunsScored)
                {
                    return sessions[0].Country.ToString();
                }
                else if (sessions[0].RunsScored < sessions[1].RunsScored)
                {
                    return sessions[1].Country.ToString();
                }
                return "DRAW";
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Records whether the finish came from watching a video, then starts the simulation by
    /// coroutine name unless one is already running.
    /// </summary>
    public void CompleteCurrentSession(bool byWatchingVideo = false)
    {
        IsSessionCompletedByWatchingVideo = byWatchingVideo;
        if (!IsAutoSessionInProgress)
            StartCoroutine("CompleteSession");
    }

    /// <summary>
    /// Both teams receive the same totals; each team session decides how to apply them to its side.
    /// </summary>
    public void SetMatchStats(int teamScore, int oversBowled, int wicketsFallen)
    {
        if (null != _currentBattingTeamSession)
        {
            _currentBattingTeamSession.SetMatchStats(teamScore, oversBowled, wicketsFallen);
        }
        if (null != _currentBowlingTeamSession)
        {
            _currentBowlingTeamSession.SetMatchStats(teamScore, oversBowled, wicketsFallen);
        }
    }
    #region private functions

    /// <summary>
    /// Reads the team codes and the batting flag from fields 0 to 2 into GameManager, then rebuilds
    /// both rosters and applies the rest through DeserializedData. A tournament uses the stored
    /// custom team for side one when one loads. Returns false on an empty string or one with three
    /// fields or fewer, leaving the caller to build fresh sessions.
    /// </summary>
    private bool InitSavedSessions(string data)
    {
        if (data == null || data.Equals(string.Empty))
        {
            return false;
        }

        string[] sessionData = data.Split('$');

        if (sessionData != null && sessionData.Length > 3)
        {
            GameManager.Instance.TeamA = (GameConsts.Enums.Nation)int.Parse(sessionData[0]);
            GameManager.Instance.TeamB = (GameConsts.Enums.Nation)int.Parse(sessionData[1]);
            // Field 2 records whether TeamA was batting when the string was written.
            isUserBattingInLastSession = int.Parse(sessionData[2]) == 1 ? true : false;
        }
        else
        {
            return false;
        }


        Nation team1 = GameManager.Instance.TeamA;
        Nation team2 = GameManager.Instance.TeamB;

        List<int> team1Aplayers = new List<int>();

        List<int> team2Aplayers = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team2);
        if (GameManager.Instance.GameMode == GameMode.Tournament)
        {
            if (SingleTon<DataManager>.Instance.LoadCustomTeam(WorldCup.currentTournament))
            {
                for (int i = 0; i < SingleTon<DataManager>.Instance.CustomMembers.Length; i++)
                    team1Aplayers.Add(SingleTon<DataManager>.Instance.CustomMembers[i]);
            }
            else
            {
                team1Aplayers = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team1);
            }
        }
        else
        {
            team1Aplayers = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team1);
        }
        sessions = new List<TeamSession>()
        {
            new Sessions.TeamSession(team1, team1Aplayers),
            new Sessions.TeamSession(team2, team2Aplayers)
        };

        DeserializedData(data);
        isLastSavedSession = true;
        return true;
    }

    /// <summary>
    /// Builds both rosters from DataManager, then reshapes them by mode. Daily, Story, Dominator
    /// and Series apply the challenge's player order to side one. MultiPlayer replaces side two
    /// with the networked players. A Custom TeamA loads the stored custom team or creates a default
    /// one first.
    /// </summary>
    private void InitSessions(GameConsts.Enums.Nation team1, GameConsts.Enums.Nation team2)
    {
        List<int> team1Aplayers = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team1);
        List<int> team2Aplayers = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team2);

        if (GameManager.Instance.GameMode == GameMode.DailyChallenge
            || GameManager.Instance.GameMode == GameMode.Story
            || GameManager.Instance.GameMode == GameMode.Dominator)
        {
            List<int> orderIds = null;
            bool isBattingChallenge;
            if (GameManager.Instance.GameMode == GameMode.DailyChallenge)
            {
                orderIds = SingleTon<DailyTaskManager>.Instance.currentTask.playerOrderList;
                isBattingChallenge = SingleTon<DailyTaskManager>.Instance.currentTask.IsBattingChallenge();
            }
            else if (GameManager.Instance.GameMode == GameMode.Story)
            {
                orderIds = SingleTon<StoryModeManager>.Instance.currentStoryChallenge.playerOrderList;
                isBattingChallenge = SingleTon<StoryModeManager>.Instance.currentStoryChallenge.IsBattingChallenge();
            }
            else if (GameManager.Instance.GameMode == GameMode.Dominator)
            {
                orderIds = SingleTon<DominatorModeManager>.Instance.currentChallenge.playerOrderList;
                isBattingChallenge = SingleTon<DominatorModeManager>.Instance.currentChallenge.IsBattingChallenge();
            }
            else
            {
                orderIds = null;
                isBattingChallenge = false;
            }
            // For a batting challenge, each ordered player is moved into slot i, swapping with
            // whoever held it, or written over slot i if absent. Example: [10,11,12] with order
            // [12,10] becomes [12,11,10], then [12,10,11]. For a bowling challenge only absent
            // players overwrite slot i. Slots past the order list stay untouched.
            if (null != orderIds)
            {
                for (int i = 0; i < team1Aplayers.Count; i++)
                {
                    if (i < orderIds.Count)
                    {
                        if (isBattingChallenge)
                        {
                            if (team1Aplayers.Contains(orderIds[i]))
                            {
                                int temp = team1Aplayers[i];
                                int index = team1Aplayers.FindIndex(x => x.Equals(orderIds[i]));
                                team1Aplayers[i] = team1Aplayers[index];
                                team1Aplayers[index] = temp;
                            }
                            else
                            {
                                team1Aplayers[i] = orderIds[i];
                            }
                        }
                        else
                        {
                            if (!team1Aplayers.Contains(orderIds[i]))
                            {
                                team1Aplayers[i] = orderIds[i];
                            }
                        }
                    }
                }
            }
        }
        else if (GameManager.Instance.GameMode == GameMode.Series)
        {
            // Same ordering rule as above, for the series challenge. Here the order list is used
            // without a null check.
            List<int> orderIds = SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.playerOrderList;
            bool isBattingChallenge = SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.IsBattingChallenge();
            for (int i = 0; i < team1Aplayers.Count; i++)
            {
                if (i < orderIds.Count)
                {
                    if (isBattingChallenge)
                    {
                        if (team1Aplayers.Contains(orderIds[i]))
                        {
                            int temp = team1Aplayers[i];
                            int index = team1Aplayers.FindIndex(x => x.Equals(orderIds[i]));
                            team1Aplayers[i] = team1Aplayers[index];
                            team1Aplayers[index] = temp;
                        }
                        else
                        {
                            team1Aplayers[i] = orderIds[i];
                        }
                    }
                    else
                    {
                        if (!team1Aplayers.Contains(orderIds[i]))
                        {
                            team1Aplayers[i] = orderIds[i];
                        }
                    }
                }
            }
        }
        else if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
        {
            // Side two becomes the other players' IDs from NetworkEventManager.
            team2Aplayers.Clear();
            team2Aplayers.AddRange(SingleTon<NetworkEventManager>.Instance.OtherPlayers.ToArray());
        }
        else if (GameManager.Instance.TeamA == GameConsts.Enums.Nation.Custom)
        {
            team1Aplayers.Clear();
            if (GameManager.Instance.GameMode == GameMode.Tournament)
            {
                if (!SingleTon<DataManager>.Instance.LoadCustomTeam(WorldCup.currentTournament))
                {
                    SingleTon<DataManager>.Instance.SetDefaultCustomTeam(WorldCup.currentTournament);
                }
            }
            else
            {
                if (!SingleTon<DataManager>.Instance.LoadCustomTeam(WorldCup.TournamentType.WorldCup))
                {
                    SingleTon<DataManager>.Instance.SetDefaultCustomTeam(WorldCup.TournamentType.WorldCup);
                }
            }
            team1Aplayers = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(team1);
        }
        sessions = new List<TeamSession>()
        {
            new Sessions.TeamSession(team1, team1Aplayers),
            new Sessions.TeamSession(team2, team2Aplayers)
        };
    }

    /// <summary>
    /// Searches the batting team first and then the bowling team. Null when either side is
    /// unassigned or the ID is in neither team.
    /// </summary>
    public Sessions.PlayerSession GetPlayerSession(int id)
    {
        Sessions.PlayerSession _session = null;
        if (null == _currentBattingTeamSession || null == _currentBowlingTeamSession)
        {
            return null;
        }
        _session = _currentBattingTeamSession.GetPlayerSession(id);
        if (null == _session)
        {
            _session = _currentBowlingTeamSession.GetPlayerSession(id);
        }

        return _session;
    }

    /// <summary>
    /// Builds the over-strip text as runs, then a delivery mark ("N" for either no-ball, "Wd" for a
    /// wide), then "W" when the wicket info has a description. Byes add "b" and leg-byes "lb" when
    /// runs are above zero and the ball is not a wide. A dismissal for zero runs shows only "W".
    /// Examples: two leg-byes give "2lb"; a dot ball gives "0".
    /// </summary>
    private void UpdateCurrentOverData(BallData ballData)
    {
        if (null == ballData || null == ballData.ScoreInfo)
        {
            return;
        }

        int score = ballData.ScoreInfo.TotalScore;

        string secPart = string.Empty;

        if (ballData.BallType == BallType.HighNoBall || ballData.BallType == BallType.LegNoBall)
        {
            secPart = "N";
        }
        else if (ballData.BallType == BallType.Wide)
        {
            secPart = "Wd";
        }

        string wicketMade = string.IsNullOrEmpty(ballData.WicketInfo.GetDescription()) ? string.Empty : "W";

        string scoreText = score.ToString();

        if (score > 0 && ballData.ScoreInfo.byesType != ByesType.None && ballData.BallType != BallType.Wide)
        {
            scoreText += ballData.ScoreInfo.byesType == ByesType.Bye ? "b" : "lb";
        }

        if (score == 0 && ballData.WicketInfo.WicketType != WicketType.None)
        {
            scoreText = string.Empty;
        }

        string ballRecord = scoreText + secPart + wicketMade;
        currentOverInfo.Add(ballRecord);
        if (CurrentOverInfoUI.Instance)
        {
            CurrentOverInfoUI.Instance.ShowBallData(ballRecord);
        }
    }

    /// <summary>
    /// Pushes overs and the "runs/wickets" text to the HUD when one exists. It then sets the
    /// batsman intro: wicket counts 3, 5 and 7 choose intro 0, 1 and 2, and any other count turns
    /// the intro flag off.
    /// </summary>
    public void RefreshHUD()
    {
        if (HUD.Instance != null)
        {
            HUD.Instance.UpdateOversInfo(GetTotalOversBowled());
            HUD.Instance.UpdateScoreInfo(GetCurrentBattingTeam(), GetScoreInfo());
        }
        if (_currentBattingTeamSession == null)
            return;

        if (_currentBattingTeamSession.WicketsFallen == 3)
        {
            GameMechanics.Instance.intro = 0;
            GameMechanics.Instance.playbatmanspecificintro = true;
        }
        else if (_currentBattingTeamSession.WicketsFallen == 5)
        {
            GameMechanics.Instance.intro = 1;
            GameMechanics.Instance.playbatmanspecificintro = true;
        }
        else if (_currentBattingTeamSession.WicketsFallen == 7)
        {
            GameMechanics.Instance.intro = 2;
            GameMechanics.Instance.playbatmanspecificintro = true;
        }
        else
        {
            if (_currentBattingTeamSession.WicketsFallen != 3
                && _currentBattingTeamSession.WicketsFallen != 5
                && _currentBattingTeamSession.WicketsFallen != 7)
            {
                GameMechanics.Instance.playbatmanspecificintro = false;
            }
        }
    }

    public int GetBattingTeamWicketsFallenCount()
    {
        if (null == _currentBattingTeamSession)
        {
            return 0;
        }
        return _currentBattingTeamSession.WicketsFallen;
    }
    /// <summary>
    /// The list is cleared only when the over-strip UI exists, so without that UI the records keep
    /// growing across overs.
    /// </summary>
    public void ResetCurrentOverData()
    {
        if (CurrentOverInfoUI.Instance)
        {
            currentOverInfo.Clear();
            CurrentOverInfoUI.Instance.Reset();
        }
    }

    /// <summary>
    /// Formats the score as runs/wickets, for example "150/4".
    /// </summary>
    private string GetScoreInfo()
    {
        if (null != _currentBattingTeamSession)
        {
            return string.Format("{0}/{1}", _currentBattingTeamSession.RunsScored, _currentBattingTeamSession.WicketsFallen);
        }

        return string.Empty;

    }

    private void ResetAllTeamPlayerSessions()
    {
        foreach (Sessions.TeamSession session in sessions)
        {
            session.ResetAllSessions();
        }
    }

    /// <summary>
    /// Plays out the rest of the innings with fake balls. It pauses the game, shows the
    /// auto-complete panel, and queues one BallCompleted per frame, which flows into
    /// OnBallCompleted. A wicket comes every numOversPerWicket * 6 balls. Example: 75 balls is 12
    /// overs; with 7 wickets left, 12/7 = 1, so a wicket every 6 balls. 120 balls with 10 left
    /// gives 2, so one every 12. The loop stops early once Update latches the innings end. A Test
    /// innings left open afterwards is declared.
    /// </summary>
    private IEnumerator CompleteSession()
    {
        int i = 0;
        int remainingBalls = SingleTon<SessionManager>.Instance.GetRemainingBalls();

        GameMechanics.Instance.ResetPlayerStates();

        IsAutoSessionInProgress = true;

        if (GameManager.Instance.GameMode == GameMode.TestMatch)
        {
            // Test Match simulation is capped at two days of overs, so one auto-complete does not
            // replay the rest of the match.
            if (remainingBalls > TestMatchData.Instance.OversLimitPerDay * 6 * 2)
                remainingBalls = TestMatchData.Instance.OversLimitPerDay * 6 * 2;
        }
        yield return new WaitForSeconds(0.5f);

        SingleTon<GameManager>.Instance.Pause(true);
        HUD.Instance.EnableFreeHIT(false);
        HUD.Instance.EnableAutoCompletePanel(true);
        yield return new WaitForEndOfFrame();
        int overs = remainingBalls / 6;
        int wicketsLeft = 10 - GetBattingTeamWicketsFallenCount();
        int wicketsToFall = 0;
        int numOversPerWicket = 1;
        // With no wickets left, numOversPerWicket stays 1; otherwise integer division can reach 0
        // and is raised to 1.
        if (wicketsLeft != 0)
        {
            numOversPerWicket = overs / wicketsLeft;
            if (numOversPerWicket <= 1)
            {
                numOversPerWicket = 1;
            }
        }

        int ballFacedFromLastWicket = 0;

        bool isWicket = false;
        // Runs up to remainingBalls + 1 times. The final pass is flagged as the last ball and can
        // never be a wicket.
        while (i <= remainingBalls && !_isSessionEnded)
        {
            i++;
            ballFacedFromLastWicket++;
            if (ballFacedFromLastWicket >= numOversPerWicket * 6)
            {
                isWicket = true;
                ballFacedFromLastWicket = 0;
            }
            EventManager.Instance.QueueEvent(new BallCompleted(GetFakeBallData(isWicket, (i > remainingBalls))));
            isWicket = false;
            yield return new WaitForEndOfFrame();

            SetActiveBatsmanIDs(ActiveBatsmanID, RunnerBatsmanID);
            SetActiveBowlerID(ActiveBowlerID);
        }
        // Puts camera, ball and bowler back to a playable state before unpausing.
        CameraManager.Instance.currentCamera.assosiatedAnimator.enabled = false;
        GameMechanics.Instance._ballData = null;
        GameMechanics.Instance.SetToDirectionSelection();
        GameMechanics.Instance._ballMovementScriptObj.BowlerBackToBowlingMark();
        SingleTon<GameManager>.Instance.Pause(false);

        yield return new WaitForSeconds(0.2f);
        IsAutoSessionInProgress = false;
        HUD.Instance.EnableAutoCompletePanel(false);
        Debug.Log("Test Match : " + _isSessionEnded);
        if (GameManager.Instance.GameMode == GameMode.TestMatch && !_isSessionEnded)
        {
            Debug.Log("Test Match : 33333");
            SingleTon<SessionManager>.Instance.IsInningsDeclared = true;
            SingleTon<SessionManager>.Instance.ForceEndSession();
            EventManager.Instance.QueueEvent(new TeamSessionComplete());
        }
        Debug.Log("Test Match : 4444444");
    }

    /// <summary>
    /// Makes a valid delivery from the current bowler to the current batsman with a random score.
    /// On a wicket that is not the last ball, a roll below 0.2 gives LBW, below 0.4 gives Caught by
    /// a random bowling-side player, below 0.8 gives Bowled, and anything else leaves Run-out. Only
    /// Caught passes a player ID; the others pass -1.
    /// </summary>
    private BallData GetFakeBallData(bool wicket, bool isLastBall)
    {
        BallData data = new BallData();
        data.SetBallData(SingleTon<SessionManager>.Instance.ActiveBowlerID, GameConsts.Enums.BallType.Valid, false);
        data.SetBattingData(SingleTon<SessionManager>.Instance.ActiveBatsmanID, Vector3.zero, Vector3.zero, 2f);
        data.SetScoreInfo(GetRandomScore(), 0, GameConsts.Enums.ByesType.None);
        GameConsts.Enums.WicketType type = GameConsts.Enums.WicketType.None;
        if (wicket && !isLastBall)
        {
            int _bowlerId = -1;
            type = GameConsts.Enums.WicketType.Runout;
            float val = UnityEngine.Random.value;
            if (val < 0.2f)
            {
                type = GameConsts.Enums.WicketType.LBW;
            }
            else if (val < 0.4f)
            {
                _bowlerId = _currentBowlingTeamSession.PlayerIDs[UnityEngine.Random.Range(0, _currentBowlingTeamSession.PlayerIDs.Count)];
                type = GameConsts.Enums.WicketType.Caught;
            }
            else if (val < 0.8f)
            {
                type = GameConsts.Enums.WicketType.Bowled;
            }
            data.SetWicketsInfo(type, SingleTon<SessionManager>.Instance.ActiveBatsmanID, _bowlerId);
        }
        else
            data.SetWicketsInfo(type, -1, -1);
        return data;
    }

    /// <summary>
    /// Closes both sides with the forced flag. Both team pointers must be set.
    /// </summary>
    public void ForceEndSession()
    {
        _currentBattingTeamSession.EndSession(SessionType.Batting, true);
        _currentBowlingTeamSession.EndSession(SessionType.Bowling, true);
    }

    /// <summary>
    /// Run values the simulation can produce; indices 4 and 5 are the boundaries.
    /// </summary>
    int[] _availableScores = new int[] { 0, 1, 2, 3, 4, 6 };
    /// <summary>
    /// Picks a boundary chance from the striker's star rating: 0.4, 0.2 or 0.1 on Hard, and 0.2,
    /// 0.1 or 0.05 otherwise, for three stars, two stars and the rest. Random.Range with ints
    /// excludes its upper bound, so a boundary roll picks 4 or 6 and any other roll picks 0 to 3.
    /// </summary>
    private int GetRandomScore()
    {
        int score = 0;

        if (GameManager.Instance.GameDifficulty == GameDiffulty.Hard)
        {
            float boundaryProbability = 0.0f;
            GameConsts.Enums.StarType star = GameManager.Instance.GetStarsByRating(SingleTon<DataManager>.Instance.GetPlayerData(ActiveBatsmanID).battingParam1);
            if (GameConsts.Enums.StarType.ThreeStar == star)
            {
                boundaryProbability = 0.4f;
            }
            else if (GameConsts.Enums.StarType.TwoStar == star)
            {
                boundaryProbability = 0.20f;
            }
            else
            {
                boundaryProbability = 0.10f;
            }
            if (UnityEngine.Random.value < boundaryProbability)
            {
                score = _availableScores[UnityEngine.Random.Range(4, _availableScores.Length)];
            }
            else
            {
                score = _availableScores[UnityEngine.Random.Range(0, 4)];
            }
        }
        else
        {
            float boundaryProbability = 0.0f;
            GameConsts.Enums.StarType star = GameManager.Instance.GetStarsByRating(SingleTon<DataManager>.Instance.GetPlayerData(ActiveBatsmanID).battingParam1);
            if (GameConsts.Enums.StarType.ThreeStar == star)
            {
                boundaryProbability = 0.20f;
            }
            else if (GameConsts.Enums.StarType.TwoStar == star)
            {
                boundaryProbability = 0.10f;
            }
            else
            {
                boundaryProbability = 0.05f;
            }
            if (UnityEngine.Random.value < boundaryProbability)
            {
                score = _availableScores[UnityEngine.Random.Range(4, _availableScores.Length)];
            }
            else
            {
                score = _availableScores[UnityEngine.Random.Range(0, 4)];
            }
        }
        return score;
    }
    #endregion
}
