/*
 * Keeps per-team and per-player cricket statistics for a match and persists them as delimited
 * strings. A TeamSession owns one PlayerSession per player ID and subscribes to BallCompleted when
 * it is constructed. On each ball it updates its own counters and those of the striker,
 * non-striker or bowler. On a wicket or a completed over it picks the next batsman or bowler from
 * GetAvailablePlayers. Team data is saved as '#'-separated fields, with each player's
 * '_'-separated string embedded as one field, so both layouts must change together. Destroy must
 * be called to drop the event subscription.
 */
using Privador;
using System;
using System.Linq;
using System.Collections.Generic;
using Privador.GameConsts;
using UnityEngine;
using Privador.GameConsts.Enums;
using Privador.GameEvents;

// For general use
public class Sessions
{
    /// <summary>
    /// Session
    /// --- Team Session
    /// --- Player Session
    /// </summary>
    /// 
    [Serializable]
    public class TeamSession : GameSession
    {
        /// <summary>
        /// Player IDs currently at the crease and bowling; -1 means no player has been chosen.
        /// </summary>
        [Space(5)]
        public int activeBatsmanID = -1;
        public int runnerBatsmanID = -1;
        public int activebowlerID = -1;
        [Space(5)]
        public List<PlayerSession> playerSessions = new List<PlayerSession>();
        /// <summary>
        /// Counted separately from WicketsTaken and compared against _maxNumberOfWickets to decide
        /// when the batting innings ends.
        /// </summary>
        [SerializeField]
        private int _wicketsFallen;
        private Nation _country;
        private List<int> _playerIDs = new List<int>();
        /// <summary>
        /// Bowler of the last completed over; GetAvailablePlayers skips this ID so one bowler never
        /// gets two consecutive overs.
        /// </summary>
        private int _prevBowlerID = -1;
        private const int _maxNumberOfWickets = 10;

        /// <summary>
        /// Player sessions are built before Initialize, so by the time the listener is registered
        /// every session exists for OnBallCompleted to look up.
        /// </summary>
        public TeamSession(Nation country, List<int> playerIDs)
        {
            _country = country;
            _playerIDs = playerIDs;
            name = country+" Session";
            InitPlayerSessions();
            Initialize();
        }

        public List<int> PlayerIDs
        {
            get { return _playerIDs; }
        }
        public Nation Country
        {
            get { return _country; }
        }
        public int WicketsFallen
        {
            get { return _wicketsFallen; }
        }

        /// <summary>
        /// Linear scan in list order; returns null for -1 or for any ID with no session, so callers
        /// must check the result before using it.
        /// </summary>
        public PlayerSession GetPlayerSession(int playerID)
        {
            for (int i = 0; i < playerSessions.Count; i++)
            {
                PlayerSession session = playerSessions[i];
                if (session.PlayerID == playerID)
                {
                    return session;
                }
            }

            return null;
        }

        #region SerializeData

        /// <summary>
        /// Fields 0 to 22 are fixed-position header values, then one PlayerSession string per
        /// player, then the wickets count last. With 11 players that is 35 fields: players at
        /// indices 23 to 33 and wickets at 34. The name field is written as is, so the layout
        /// relies on it containing no '#'.
        /// </summary>
        public string SerializeData()
        {
            string data = string.Empty;

            data += activeBatsmanID + "#"
                + runnerBatsmanID + "#"
                + activebowlerID + "#"
                + _prevBowlerID + "#"
                + (int)_country + "#" // 4
                + BallsFaced + "#" //5
                + FoursGiven + "#" // 6
                + MaindenOvers + "#" // 7
                + name + "#" // 8
                + NextTarget + "#" // 9
                + NoBalls + "#" // 10
                + _noOfBallsBowled + "#" // 11
                + NoOfFours + "#" // 12
                + NoOfSixes + "#" // 13
                + OversBowled + "#" // 14
                + _runsGiven + "#" // 15
                + RunsScored + "#"// 16
                + SixesGiven + "#" // 17
                + WicketsTaken + "#" // 18
                + Wides + "#" // 19
                + Zeros + "#" // 20
                + _prevOvers + "#" // 21
                + playerSessions.Count + "#"; // 22

            for (int i = 0; i < playerSessions.Count; i++)
            {
                PlayerSession session = playerSessions[i];
                data += session.SerializeData() + "#";
            }

            data += _wicketsFallen;

            return data;
        }

        /// <summary>
        /// Reads fields by index in the same order SerializeData writes them. Most counters go
        /// straight into backing fields, so any logic in the property setters does not run on load.
        /// RunsScored, Zeros and NextTarget are the exceptions and go through their properties.
        /// </summary>
        public void DeserializeData(string data)
        {
            string[] sub = data.Split('#');
            if (sub != null && sub.Length > 17)
            {
                activeBatsmanID = int.Parse(sub[0]);
                runnerBatsmanID = int.Parse(sub[1]);
                activebowlerID = int.Parse(sub[2]);
                _prevBowlerID = int.Parse(sub[3]);
                _country = (Nation)int.Parse(sub[4]);
                _ballsFaced = int.Parse(sub[5]);
                _foursGiven = int.Parse(sub[6]);
                _maindenOvers = int.Parse(sub[7]);
                name = sub[8];
                NextTarget = int.Parse(sub[9]);
                _noBalls = int.Parse(sub[10]);
                _noOfBallsBowled = int.Parse(sub[11]);
                _noOfFours = int.Parse(sub[12]);
                _noOfSixes = int.Parse(sub[13]);
                _oversBowled = int.Parse(sub[14]);
                _runsGiven = int.Parse(sub[15]);
                RunsScored = int.Parse(sub[16]);
                _sixesGiven = int.Parse(sub[17]);
                _wicketsTaken = int.Parse(sub[18]);
                _wides = int.Parse(sub[19]);
                Zeros = int.Parse(sub[20]);
                _prevOvers = int.Parse(sub[21]);

                // After a load, the previous-overs marker is realigned to the restored over count.
                if (_prevOvers != OversBowled)
                {
                    _prevOvers = OversBowled;
                }

                // Player data is applied by position onto the existing sessions, and only when the
                // saved count matches the current list. On a mismatch the players and the wickets
                // count keep their current values.
                int _playersCount = int.Parse(sub[22]);
                if (_playersCount == playerSessions.Count)
                {
                    // i walks past the 23 header fields. After the loop it points at the trailing
                    // wickets field, e.g. index 34 for 11 players.
                    int i = 23;
                    for (int j = 0; j < _playersCount; j++)
                    {
                        playerSessions[j].DeserializeData(sub[i]);
                        i++;
                    }

                    _wicketsFallen = int.Parse(sub[i]);
                }
            }
        }

        #endregion

        public override void EndSession(SessionType sessionType, bool raiseEvent = true)
        {
            base.EndSession(sessionType, raiseEvent);

            Debug.Log(sessionType + " Event : " + raiseEvent);
        }

        /// <summary>
        /// Starts the team session every time. Player availability and the default batsmen or
        /// bowler are reset only when the session is not being resumed from a saved state, because
        /// a resumed state already carries them. IsInitialSession is set in both cases.
        /// </summary>
        public override void SetSessionAvailable(SessionType sessionType)
        {
            base.SetSessionAvailable(sessionType);

            StartSession(sessionType);

            if (!SessionManager.Instance.IsLastSavedSession)
            {
                foreach (PlayerSession session in playerSessions)
                {
                    session.SetSessionAvailable(sessionType);
                }
                SetDefaultPlayers();
            }
            SessionManager.Instance.IsInitialSession = true;
        }

        /// <summary>
        /// For batting, returns every available player in squad order. For bowling, returns only
        /// bowlers and all-rounders, or anyone when the bowling team is Custom, minus the previous
        /// over's bowler. The bowlers are sorted by the integer value of their bowling style.
        /// OrderBy is stable, so players with equal styles keep squad order. Dictionary.Add throws
        /// if two sessions share a player ID.
        /// </summary>
        public List<int> GetAvailablePlayers(SessionType sessionType)
        {
            List<int> availablePlayerIDs = new List<int>();

            Dictionary<int, int> tempPlayerList = new Dictionary<int, int>();

            foreach (PlayerSession session in playerSessions)
            {
                if (session.IsSessionAvailable(sessionType))
                {
                    if (sessionType == SessionType.Bowling)
                    {
                        if (session.IsBowler() ||
                            SessionManager.Instance.GetCurrentBowlingTeam() == Nation.Custom)
                        {
                            if (session.PlayerID != _prevBowlerID)
                            {
                                BowlingStyle bowlingStyle = DataManager.Instance.GetPlayerData(session.PlayerID).bowlingStyle;
                                tempPlayerList.Add(session.PlayerID, (int)bowlingStyle);
                            }
                        }
                    }
                    else
                    {
                        availablePlayerIDs.Add(session.PlayerID);
                    }
                }
            }
            if (sessionType == SessionType.Bowling)
            {
                foreach (KeyValuePair<int, int> pair in tempPlayerList.OrderBy((i) => i.Value))
                {
                    availablePlayerIDs.Add(pair.Key);
                }
            }

            return availablePlayerIDs;
        }

        public void UpdatePlayer()
        {
            // Starts the batting or bowling session of each selected player. The selected IDs must
            // match existing sessions, because GetPlayerSession returns null otherwise.
            if (activeSession == SessionType.Batting)
            {
                // Active batsman
                GetPlayerSession(activeBatsmanID).StartSession(SessionType.Batting);

                // Runner batsman
                GetPlayerSession(runnerBatsmanID).StartSession(SessionType.Batting);
            }
            else if (activeSession == SessionType.Bowling)
            {
                GetPlayerSession(activebowlerID).StartSession(SessionType.Bowling);
            }
        }

        public void OnBallCompleted(BallCompleted ballCompletedEvent)
        {
            // Tutorial balls never affect the scorecard.
            if(GameManager.Instance.IsTutorialActive) {
                return;
            }

            BallData data = ballCompletedEvent.Balldata;

            if (data == null || data.BattingInfo == null)
            {                
                return;
            }

            Debug.LogWarning("BallData fired >>>>>>>>>>>>>>>>>>>>>>>>>>>>>");

            // The striker is taken from the ball data rather than from activeBatsmanID. The
            // non-striker and the bowler come from the stored IDs.
            PlayerSession batsmenSession = GetPlayerSession(data.BattingInfo.BatsmanID);
            PlayerSession runnerSession = GetPlayerSession(runnerBatsmanID);
            PlayerSession bowlerSession = GetPlayerSession(activebowlerID);
            if (activeSession == SessionType.Batting)
            {
                if (batsmenSession == null || runnerSession == null)
                {
                    Debug.Log("Batsman OR runner session is null");
                    return;
                }

                // Per-ball values are passed through the GameSession property setters for both the
                // team and the striker. Whatever those setters do with each value decides the
                // resulting totals.
                BallsFaced = 1;
                RunsScored = data.ScoreInfo.PlayerScored;
                RunsScored = data.ScoreInfo.ExtrasScored; // Score given to the batsman includes extra runs given.

                batsmenSession.BallsFaced = 1;
                batsmenSession.RunsScored = data.ScoreInfo.PlayerScored;

                // Any wicket type other than None counts as a dismissal.
                if (data.WicketInfo.WicketType != WicketType.None)
                {
                    // Special mode handling
                    if (GameManager.Instance.IsSpecialMode())
                    {
                        // In special mode a dismissal only changes the team score: -4 when
                        // RunsScored is above 4, otherwise 0. It then returns, so no wicket is
                        // counted, nobody leaves the crease, and batsmen are not swapped.
                        if(RunsScored > 4) {
                            RunsScored = -4;
                        }
                        else {
                            RunsScored = 0;
                        }

                        return;
                    }

                    // Increase the wicket count
                    _wicketsFallen++;

                    if (data.WicketInfo.BatsmanID == batsmenSession.PlayerID)
                    {
                        // Batsmen is OUT
                        batsmenSession.WicketInfo = data.WicketInfo.GetDescription();
                        // The out event is raised only while fewer than 10 wickets have fallen.
                        // For the tenth wicket the session ends silently.
                        batsmenSession.EndSession(SessionType.Batting, _wicketsFallen < _maxNumberOfWickets);

                        if (GetAvailablePlayers(SessionType.Batting).Count > 0)
                        {
                            // The replacement is the first available player in squad order. The
                            // warning below fires if that player is already the non-striker.
                            activeBatsmanID = GetAvailablePlayers(SessionType.Batting)[0];

                            if (activeBatsmanID == runnerBatsmanID)
                            {
                                Debug.LogWarning("Runner and Batsman IDS ARE SAME -- Batsman");
                            }
                        }
                    }
                    else
                    {
                        // Runner is OUT
                        runnerSession.WicketInfo = data.WicketInfo.GetDescription();
                        // Same handling as for the striker, but the dismissed player is the
                        // non-striker and the replacement goes into runnerBatsmanID.
                        runnerSession.EndSession(SessionType.Batting, _wicketsFallen < _maxNumberOfWickets);

                        if (GetAvailablePlayers(SessionType.Batting).Count > 0)
                        {
                            runnerBatsmanID = GetAvailablePlayers(SessionType.Batting)[0];

                            if (activeBatsmanID == runnerBatsmanID)
                            {
                                Debug.LogWarning("Runner and Batsman IDS ARE SAME -- Runner");
                            }

                            Debug.Log("Runner OUT");
                        }
                    }
                }

                // Odd runs mean the batsmen crossed: 1 or 3 runs trigger a swap, 0, 2, 4 or 6 do
                // not. Special mode never swaps.
                int points = data.ScoreInfo.PlayerScored;
                if (points % 2 != 0 && !GameManager.Instance.IsSpecialMode())
                {
					SessionManager.Instance.SwapBatsmen();
                    Debug.Log ("Swapped Players");
                }
            }
            else if (activeSession == SessionType.Bowling)
            {
                if (bowlerSession == null)
                {
                    Debug.Log("Active bowler session is null");
                    return;
                }

                // Only legal deliveries count towards the over. Wides and no-balls add to their
                // own counters.
                if (data.BallType == BallType.Valid)
                {
                    NoOfBallsBowled = 1;
                    bowlerSession.NoOfBallsBowled = 1;
                    if (bowlerSession.IsOverCompleted() && !GameManager.Instance.IsSpecialMode())
                    {
                        // The previous bowler is recorded before the next bowler is picked, so
                        // GetAvailablePlayers already leaves out the bowler who just finished.
                        _prevBowlerID = activebowlerID;
                        // IsTeamSessionEnded is evaluated after this ball's counters are updated.
                        // Its result is passed into the over-completed event.
                        bowlerSession.EndOver(IsTeamSessionEnded());

                        // The next bowler is chosen automatically only during auto sessions and in
                        // Story, Series and DailyChallenge modes. In other modes activebowlerID
                        // keeps the finished bowler until it is changed elsewhere.
                        if (SessionManager.Instance.IsAutoSessionInProgress || GameManager.Instance.GameMode == GameMode.Story || GameManager.Instance.GameMode == GameMode.Series || GameManager.Instance.GameMode == GameMode.DailyChallenge)
                        {
                            if (GetAvailablePlayers(SessionType.Bowling).Count > 0)
                            {
                                activebowlerID = GetAvailablePlayers(SessionType.Bowling)[0];
                            }
                        }

                        // In Story and DailyChallenge challenges of type PlayerWickets, the
                        // challenge's designated player overrides any automatic choice and bowls
                        // every over.
                        if (((GameManager.Instance.GameMode == GameMode.Story && StoryModeManager.Instance.currentStoryChallenge.challengeType == ChallengeType.PlayerWickets) || (GameManager.Instance.GameMode == GameMode.DailyChallenge && DailyTaskManager.Instance.currentTask.challengeType == ChallengeType.PlayerWickets)))
                        {
                            int id = 0;
                            if (GameManager.Instance.GameMode == GameMode.Story)
                            {
                                id = StoryModeManager.Instance.currentStoryChallenge.GetSpecificPlayerId();
                            }
                            else if (GameManager.Instance.GameMode == GameMode.DailyChallenge)
                            {
                                id = DailyTaskManager.Instance.currentTask.GetSpecificPlayerId();
                            }
                            activebowlerID = id;
                        }
                    }

                }
                else if (data.BallType == BallType.Wide)
                {
                    Wides = 1;
                    bowlerSession.Wides = 1;
                }
                else if (data.BallType == BallType.HighNoBall || data.BallType == BallType.LegNoBall)
                {
                    NoBalls = 1;
                    bowlerSession.NoBalls = 1;
                }

                // Every dismissal counts for the team, but run-outs are not credited to the
                // bowler.
                if (data.WicketInfo.WicketType != WicketType.None)
                {
                    WicketsTaken = 1;

                    if (data.WicketInfo.WicketType != WicketType.Runout)
                    {
                        bowlerSession.WicketsTaken = 1;
                    }
                }

                // The chained assignments pass the same per-ball values to both the team and the
                // bowler setters. The scored runs go in first, then the extras.
                bowlerSession.RunsGiven = RunsGiven = data.ScoreInfo.PlayerScored;
                bowlerSession.RunsGiven = RunsGiven = data.ScoreInfo.ExtrasScored; // Note: Bowler charged for the extra runs given
            }

            // Queued on every ball that reaches this point in a Test match, in both batting and
            // bowling.
            if (GameManager.Instance.GameMode == GameMode.TestMatch)
            {
                EventManager.Instance.QueueEvent(new TestMatchBallEvent());
            }
        }

        public bool IsTeamSessionEnded()
        {
            if (activeSession == SessionType.Batting)
            {
                // The batting side is finished at 10 wickets, or once a target exists and
                // RunsScored has reached it. Example: with a target of 150, a score of 150 ends
                // the session and 149 does not.
                if (WicketsFallen < _maxNumberOfWickets && (!GameManager.Instance.TartgetScore.HasValue || RunsScored < GameManager.Instance.TartgetScore))
                {
                    return false;
                }

                return true;
            }
            else if (activeSession == SessionType.Bowling)
            {
                // The bowling side ends only on overs, never on wickets. Test matches compare the
                // running total of overs across days with numberOfOvers. Other modes compare this
                // team's OversBowled with numberOfOvers.
                if (GameManager.Instance.GameMode == GameMode.TestMatch)
                {
                    if (TestMatchData.Instance.TotalOversFromDay1 >= GameManager.Instance.numberOfOvers)
                    {
                        return true;
                    }
                }
                else if (OversBowled >= GameManager.Instance.numberOfOvers)
                {
                    return true;
                }
            }

            return false;
        }

        public void Initialize()
        {
            // Called from the constructor, so every TeamSession receives BallCompleted until
            // Destroy removes the listener.
            EventManager.Instance.AddListener<BallCompleted>(OnBallCompleted);
        }

        private void SetDefaultPlayers()
        {
            if (activeSession == SessionType.Batting)
            {
                List<int> availablePlayerIDs = GetAvailablePlayers(SessionType.Batting);
                // The first two available players open the batting. If there are fewer than two,
                // the missing slot is set to -1.
                activeBatsmanID = availablePlayerIDs.Count > 0 ? availablePlayerIDs[0] : -1;
                runnerBatsmanID = availablePlayerIDs.Count > 1 ? availablePlayerIDs[1] : -1;
            }
            else if (activeSession == SessionType.Bowling)
            {
                List<int> availablePlayerIDs = GetAvailablePlayers(SessionType.Bowling);
                activebowlerID = availablePlayerIDs.Count > 0 ? availablePlayerIDs[0] : -1;
            }
        }

        public void Destroy()
        {
            // The existence check lets Destroy run during shutdown, after the event manager object
            // has been destroyed.
            if (EventManager.Instance)
            {
                EventManager.Instance.RemoveListener<BallCompleted>(OnBallCompleted);
            }
        }

        public List<string> GetTeamBattingInfo()
        {
            List<string> battingInfo = new List<string>();

            foreach (PlayerSession session in playerSessions)
            {
                // Each entry is "ID_name_" followed by the player's batting fields. Readers must
                // split on '_' and know the field count.
                battingInfo.Add(string.Format("{0}_{1}_{2}", session.PlayerID, session.name, session.GetBattingInfo()));
            }

            return battingInfo;
        }

        public List<string> GetTeamBowlingInfo()
        {
            // Unlike GetAvailablePlayers, this keeps the previous bowler and ignores availability.
            // The scorecard therefore lists every eligible bowler, ordered by bowling style.
            Dictionary<PlayerSession, int> tempBowlerList = new Dictionary<PlayerSession, int>();
            foreach (PlayerSession session in playerSessions)
            {
                if (session.IsBowler() || SessionManager.Instance.GetCurrentBowlingTeam() == Nation.Custom)
                {
                    BowlingStyle bowlingStyle = DataManager.Instance.GetPlayerData(session.PlayerID).bowlingStyle;
                    tempBowlerList.Add(session, (int)bowlingStyle);
                }
            }

            List<string> bowlingInfo = new List<string>();
            foreach (KeyValuePair<PlayerSession, int> pair in tempBowlerList.OrderBy((i) => i.Value))
            {
                bowlingInfo.Add(string.Format("{0}_{1}_{2}", pair.Key.PlayerID, pair.Key.name, pair.Key.GetBowlingInfo()));
            }

            return bowlingInfo;
        }

        private void InitPlayerSessions()
        {
            // Sessions are created only for exactly 11 IDs. With any other count the list stays
            // empty and every player lookup returns null.
            if (_playerIDs.Count == 11)
            {
                foreach (int id in _playerIDs)
                {
                    playerSessions.Add(new PlayerSession(id));
                }
            }
            else
            {
                Debug.Log("Error: Could not create player sessions, Not enough players...");
            }
        }

        /// <summary>
        /// Ends whatever session each player has active. Through PlayerSession.EndSession this
        /// queues a PlayerOutEvent for batters and an OverCompletedEvent for bowlers.
        /// </summary>
        public void ResetAllSessions()
        {
            foreach (PlayerSession session in playerSessions)
            {
                session.EndSession(session.activeSession);
            }
        }

        public void UpdatePlayerSeesion()
        {
            foreach (PlayerSession session in playerSessions)
            {
                session.UpdateSession();
            }
        }

        /// <summary>
        /// Seeds the scorecard with a match already in progress. For batting, balls faced is
        /// derived from whole overs, e.g. 3 overs gives 18 balls.
        /// </summary>
        public void SetMatchStats(int teamScore, int oversCompleted, int wicketsFallen)
        {
            if (activeSession == SessionType.Batting)
            {
                RunsScored = teamScore;
                WicketsTaken = wicketsFallen;
                _wicketsFallen = wicketsFallen;
                BallsFaced = oversCompleted * 6;

                // Marks wicketsFallen players as out without raising events. It walks the squad in
                // order and skips players in the current mode's playerOrderList. Example: with 2
                // wickets and the order list holding squad positions 0 and 1, positions 2 and 3
                // are ended. In other modes num never grows, so the loop just runs out at 11.
                for (int i = 0, num = 0; num != wicketsFallen && i < 11; i++)
                {
                    if(GameManager.Instance.GameMode == GameMode.DailyChallenge)
                    {
                        if(!DailyTaskManager.Instance.currentTask.playerOrderList.Contains(playerSessions[i].PlayerID)) {
                            playerSessions[i].EndSession(SessionType.Batting, false);
                            num++;
                        }
                    }
                    else if(GameManager.Instance.GameMode == GameMode.Story)
                    {
                        if(!StoryModeManager.Instance.currentStoryChallenge.playerOrderList.Contains(playerSessions[i].PlayerID)) {
                            playerSessions[i].EndSession(SessionType.Batting, false);
                            num++;
                        }
                    }
                    else if(GameManager.Instance.GameMode == GameMode.Series)
                    {
                        if(!SeriesModeManager.Instance.currentSeriesChallenges.playerOrderList.Contains(playerSessions[i].PlayerID)) 
                        {
                            playerSessions[i].EndSession(SessionType.Batting, false);
                            num++;
                        }
                    }
                }
            }
            else
            {
                // For bowling only the team totals are set. No player session is changed.
                RunsGiven = teamScore;
                OversBowled = oversCompleted;
                WicketsTaken = wicketsFallen;
            }
        }
    }

    [Serializable]
    public class PlayerSession : GameSession
    {
        [SerializeField]
        private int _playerID = -1;

        private string _wicketInfo = string.Empty;

        private PlayerType _playerType;

        /// <summary>
        /// Name and player type come from DataManager when the session is created. GetPlayerData
        /// must return data for this ID here.
        /// </summary>
        public PlayerSession(int playerID)
		{
            _playerID = playerID;
            name = DataManager.Instance.GetPlayerName(_playerID);
            _playerType = DataManager.Instance.GetPlayerData(_playerID).playerType;
        }

        public int PlayerID { get { return _playerID; } }
        public string WicketInfo { get { return _wicketInfo; } set { _wicketInfo = value; } }

        public PlayerType PlayerType
        {
            get { return _playerType; }
        }

        #region SerializeData

        /// <summary>
        /// Writes 23 '_'-separated fields in the order DeserializeData reads them. The name and the
        /// wicket description are embedded as is, so the layout relies on neither containing '_'.
        /// </summary>
        public string SerializeData()
        {
            // Sessions here resolves to the status lookup inherited from GameSession, which member
            // lookup finds before the enclosing Sessions class.
            string data = string.Format(
                                "{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}_{11}_{12}_{13}_{14}_{15}_{16}_{17}_{18}_{19}_{20}_{21}_{22}",
                (int)activeSession,
                PlayerID,
                (int)PlayerType,
                BallsFaced,
                FoursGiven,
                MaindenOvers,
                name,
                NextTarget,
                NoBalls,
                _noOfBallsBowled,
                NoOfFours,
                NoOfSixes,
                OversBowled,
                RunsGiven,
                RunsScored,
                SixesGiven,
                WicketsTaken,
                Wides,
                Zeros,
                _prevOvers,
                (int)Sessions[SessionType.Batting],
                (int)Sessions[SessionType.Bowling],
                WicketInfo);

            return data;
        }

        public void DeserializeData(string data)
        {
            string[] sub = data.Split('_');

            // At least 22 fields are required. The wicket description at index 22 is optional and
            // keeps its current value when absent.
            if (sub.Length > 21)
            {
                activeSession = (SessionType)int.Parse(sub[0]);
                _playerID = int.Parse(sub[1]);
                _playerType = (PlayerType)int.Parse(sub[2]);
                _ballsFaced = int.Parse(sub[3]);
                _foursGiven = int.Parse(sub[4]);
                _maindenOvers = int.Parse(sub[5]);
                name = sub[6];
                NextTarget = int.Parse(sub[7]);
                _noBalls = int.Parse(sub[8]);
                _noOfBallsBowled = int.Parse(sub[9]);
                _noOfFours = int.Parse(sub[10]);
                _noOfSixes = int.Parse(sub[11]);
                _oversBowled = int.Parse(sub[12]);
                _runsGiven = int.Parse(sub[13]);
                RunsScored = int.Parse(sub[14]);
                _sixesGiven = int.Parse(sub[15]);
                _wicketsTaken = int.Parse(sub[16]);
                _wides = int.Parse(sub[17]);
                Zeros = int.Parse(sub[18]);
                _prevOvers = int.Parse(sub[19]);
                Sessions[SessionType.Batting] = (SessionStatus)int.Parse(sub[20]);
                Sessions[SessionType.Bowling] = (SessionStatus)int.Parse(sub[21]);

                if(sub.Length > 22) {
                    WicketInfo = sub[22];
                }
            }
        }
            #endregion

        /// <summary>
        /// A session type with no entry counts as unavailable.
        /// </summary>
        public bool IsSessionAvailable(SessionType sessionType)
        {
            SessionStatus status = SessionStatus.None;

            if (Sessions.TryGetValue(sessionType, out status))
            {
                return status == SessionStatus.Available;
            }

            return false;
        }

        #region Accessing Definitive Scorecard Property

        public string GetBattingInfo()
        {
            // Produces "wicket_balls_runs_fours_sixes_strikeRate". An empty wicket description
            // leaves the first field empty.
            return string.Format(
                "{0}_{1}_{2}_{3}_{4}_{5}",
                WicketInfo,
                BallsFaced.ToString(),
                RunsScored.ToString(),
                NoOfFours.ToString(),
                NoOfSixes.ToString(),
                GetStrikeRate());
        }

        public string GetBowlingInfo()
        {
            DataManager.PlayerData playerData = DataManager.Instance.GetPlayerData(_playerID);

            // Stays null when no player data exists; string.Format then writes nothing for the
            // last field.
            string bowlingStyle = null;
            if (playerData != null)
            {
                bowlingStyle = playerData.bowlingStyle.ToString();
            }

            return string.Format(
                "{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}",
                GetOversBowled().ToString(),
                MaindenOvers.ToString(),
                RunsGiven.ToString(),
                WicketsTaken.ToString(),
                GetEcon(),
                Zeros.ToString(),
                FoursGiven.ToString(),
                SixesGiven.ToString(),
                GetExtras(),
                bowlingStyle);
        }

        /// <summary>
        /// Batting and bowling parts are joined with '@', since both already use '_' internally.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}@{1}", GetBattingInfo(), GetBowlingInfo());
        }

        public bool IsBowler()
        {
            return _playerType == PlayerType.AllRounder || _playerType == PlayerType.Bowler;
        }

        /// <summary>
        /// Runs per 100 balls, e.g. 45 runs off 30 balls gives "150.00". With no balls faced it
        /// returns "00.00" instead of dividing by zero.
        /// </summary>
        private string GetStrikeRate()
        {
            if (BallsFaced > 0)
            {
                return ((float)RunsScored / (float)BallsFaced * 100).ToString("0.00");
            }

            return "00.00";
        }

        /// <summary>
        /// Runs conceded per over, e.g. 30 runs in 4 overs gives "7.50". With no overs bowled it
        /// returns "00.00".
        /// </summary>
        private string GetEcon()
        {
            if (OversBowled > 0)
            {
                return ((float)RunsGiven / OversBowled).ToString("0.00");
            }

            return "00.00";
        }

        /// <summary>
        /// Wides come first, then no-balls, with no separator between them. For example, 2 wides
        /// and 1 no-ball give "w 2n 1".
        /// </summary>
        private string GetExtras()
        {
            string result = string.Empty;

            if (Wides == 0 && NoBalls == 0)
            {
                return string.Empty;
            }

            result = Wides > 0 ? "w " + Wides.ToString() : result;
            result += NoBalls > 0 ? "n " + NoBalls.ToString() : string.Empty;

            return result;
        }

        #endregion
        // Raise events like batsmen out, complete over
        public override void EndSession(SessionType sessionType, bool raiseEvent = true)
        {
            // The base always receives true. For batting, raiseEvent only decides whether a
            // PlayerOutEvent is queued. For bowling, it is passed into OverCompletedEvent as the
            // team-ended flag.
            base.EndSession(sessionType, true);

            if (sessionType == SessionType.Batting && raiseEvent)
            {
                EventManager.Instance.QueueEvent(new PlayerOutEvent());
            }
            else if (sessionType == SessionType.Bowling)
            {
                EventManager.Instance.QueueEvent(new OverCompletedEvent(raiseEvent));
            }
        }

        public void EndOver(bool isTeamSessionCompleted)
        {
            // A bowler's limit is a fifth of the match overs, rounded up: 20 overs gives 4, 6
            // overs gives 2. Either branch queues exactly one OverCompletedEvent. At the limit the
            // bowling session is ended; otherwise the bowler is made available again.
            if(OversBowled >= Mathf.CeilToInt(GameManager.Instance.numberOfOvers / 5.0f)) {
                EndSession(SessionType.Bowling, isTeamSessionCompleted);
            }
            else {
                SetSessionAvailable(SessionType.Bowling);
                EventManager.Instance.QueueEvent(new OverCompletedEvent(isTeamSessionCompleted));
            }
        }
    }
}
