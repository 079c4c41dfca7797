using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Privador;
using SimpleJSON;
using Privador.GameConsts.Enums;

/// <summary>
/// A tournament of the user's team: a league (two pools for the World Cups, one pool for the
/// others), then knock-outs: quarter-finals for the World Cups, semi-finals and the final; the IPL
/// and Big Bash play-offs instead (see AdvanceStage). Leauges
/// holds the fixtures of the current stage and Results their results in the same order. Matches
/// between other teams are settled at random; before each of the user's matches GameManager's
/// TeamA and TeamB are set to it. A win earns 2 points, a tie 1. The tournament is saved after
/// every match, as JSON text in PlayerPrefs.
/// </summary>
public class WorldCup
{
    public enum TournamentType
    {
        WorldCup,
        BigBash,
        IPL,
        WorldT20Cup,
        AsiaCup
    }

    public enum Stage
    {
        None,
        Leauges,
        Quarters,
        SemiFinals,
        Finals,
        League,
        Completed
    }

    public static class TournamentState
    {
        public const Stage None = Stage.None;
    }

    public static class TournamentStates
    {
        public const Stage TOURNAMENT_COMPLETED = Stage.Completed;
    }

    [Serializable]
    public class League
    {
        public Nation teamA;
        public Nation teamB;
    }

    [Serializable]
    public class TeamStats
    {
        public int matchesPlayed;
        public int matchesWon;
        public int matchesLost;
        public int matchesTie;
        public int points;
        /// <summary>
        /// Net run rate: runs per over scored minus runs per over conceded.
        /// </summary>
        public float average;
        public int runsScored;
        public int ballsFaced;
        public int runsConceded;
        public int ballsBowled;
    }

    [Serializable]
    public class TeamResult
    {
        public Nation team;
        public int score;
        public int wickets;
        public int ballsPlayed;
        public bool isLooser;
    }

    [Serializable]
    public class MatchResult
    {
        public TeamResult WinnerTeam = new TeamResult();
        public TeamResult LooserTeam = new TeamResult();

        public void SetWinnerDetails(Nation team, int score, int wickets, int ballsPlayed, bool isLooser)
        {
            WinnerTeam = new TeamResult { team = team, score = score, wickets = wickets, ballsPlayed = ballsPlayed, isLooser = isLooser };
        }

        public void SetLooserDetails(Nation team, int score, int wickets, int ballsPlayed, bool isLooser)
        {
            LooserTeam = new TeamResult { team = team, score = score, wickets = wickets, ballsPlayed = ballsPlayed, isLooser = isLooser };
        }
    }

    const string SavePrefsKey = "WorldCupTournament";

    public static TournamentType currentTournament = TournamentType.WorldCup;

    static WorldCup _instance;

    public static WorldCup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WorldCup();
                _instance.Load(false);   // a tournament saved before this start is there from the first use
            }
            return _instance;
        }
    }

    int _overs;

    public Stage CurrentState { get; private set; }
    public Nation UserNation { get; private set; }
    public List<League> Leauges = new List<League>();
    public List<MatchResult> Results = new List<MatchResult>();
    public List<Nation> PoolATeamList = new List<Nation>();
    public List<Nation> PoolBTeamList = new List<Nation>();
    public Dictionary<Nation, TeamStats> PoolATable = new Dictionary<Nation, TeamStats>();
    public Dictionary<Nation, TeamStats> PoolBTable = new Dictionary<Nation, TeamStats>();
    public Nation[] Quarters;
    public Nation[] Semifinals;
    public List<Nation> WinningTeams = new List<Nation>();

    bool HasTwoPools
    {
        get { return currentTournament == TournamentType.WorldCup || currentTournament == TournamentType.WorldT20Cup; }
    }

    bool HasPlayOffs
    {
        get { return currentTournament == TournamentType.IPL || currentTournament == TournamentType.BigBash; }
    }

    /// <summary>
    /// Draws the pools from the tournament's teams (the user's team first in pool A), makes the
    /// league fixtures and sets up the user's first match.
    /// </summary>
    public void StartTournament(Nation userTeam, int overs)
    {
        UserNation = userTeam;
        _overs = overs;
        List<Nation> teams = new List<Nation>(GameManager.Instance.GetCurrentTournamentTeams(false) ?? new List<Nation>());
        teams.Remove(userTeam);
        teams = teams.OrderBy(t => UnityEngine.Random.value).ToList();
        teams.Insert(0, userTeam);

        PoolATeamList = new List<Nation>();
        PoolBTeamList = new List<Nation>();
        for (int i = 0; i < teams.Count; i++)
        {
            if (HasTwoPools && i % 2 == 1)
            {
                PoolBTeamList.Add(teams[i]);
            }
            else
            {
                PoolATeamList.Add(teams[i]);
            }
        }
        PoolATable = PoolATeamList.ToDictionary(t => t, t => new TeamStats());
        PoolBTable = PoolBTeamList.ToDictionary(t => t, t => new TeamStats());
        Quarters = null;
        Semifinals = null;
        WinningTeams = new List<Nation>();

        Leauges = new List<League>();
        AddRoundRobin(PoolATeamList);
        AddRoundRobin(PoolBTeamList);
        Results = new List<MatchResult>();
        CurrentState = Stage.Leauges;
        PlayUntilUserMatch();
        Save();
    }

    void AddRoundRobin(List<Nation> pool)
    {
        for (int i = 0; i < pool.Count; i++)
        {
            for (int j = i + 1; j < pool.Count; j++)
            {
                Leauges.Add(new League { teamA = pool[i], teamB = pool[j] });
            }
        }
    }

    public void ContinueTournament()
    {
        Load(true);
    }

    /// <summary>
    /// Reads the saved tournament, if any; resuming also makes its type current and sets up the
    /// user's next match.
    /// </summary>
    void Load(bool resume)
    {
        string json = SaveManager.GetString(SavePrefsKey, string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        JSONNode data = JSON.Parse(json);
        if (resume) currentTournament = (TournamentType)data["type"].AsInt;
        CurrentState = (Stage)data["stage"].AsInt;
        UserNation = (Nation)data["user"].AsInt;
        _overs = data["overs"].AsInt;
        PoolATeamList = Nations(data["poolA"]);
        PoolBTeamList = Nations(data["poolB"]);
        PoolATable = new Dictionary<Nation, TeamStats>();
        PoolBTable = new Dictionary<Nation, TeamStats>();
        for (int i = 0; i < data["stats"].Count; i++)
        {
            List<int> s = Ints(data["stats"][i]);
            TeamStats stats = new TeamStats { matchesPlayed = s[1], matchesWon = s[2], matchesLost = s[3], matchesTie = s[4], points = s[5], runsScored = s[6], ballsFaced = s[7], runsConceded = s[8], ballsBowled = s[9] };
            stats.average = stats.ballsFaced == 0 ? 0f : stats.runsScored * 6f / stats.ballsFaced - stats.runsConceded * 6f / stats.ballsBowled;
            (PoolATeamList.Contains((Nation)s[0]) ? PoolATable : PoolBTable)[(Nation)s[0]] = stats;
        }
        Leauges = new List<League>();
        for (int i = 0; i < data["fixtures"].Count; i++)
        {
            List<Nation> f = Nations(data["fixtures"][i]);
            Leauges.Add(new League { teamA = f[0], teamB = f[1] });
        }
        Results = new List<MatchResult>();
        for (int i = 0; i < data["results"].Count; i++)
        {
            List<int> r = Ints(data["results"][i]);
            MatchResult result = new MatchResult();
            result.SetWinnerDetails((Nation)r[0], r[1], r[2], r[3], false);
            result.SetLooserDetails((Nation)r[4], r[5], r[6], r[7], true);
            Results.Add(result);
        }
        Quarters = data["quarters"].Count > 0 ? Nations(data["quarters"]).ToArray() : null;
        Semifinals = data["semifinals"].Count > 0 ? Nations(data["semifinals"]).ToArray() : null;
        WinningTeams = Nations(data["winners"]);
        if (resume) SetUserMatchTeams();
    }

    public void DeleteTournamentData()
    {
        PlayerPrefs.DeleteKey(SavePrefsKey);
        PlayerPrefs.Save();
        CurrentState = Stage.None;
        Leauges = new List<League>();
        Results = new List<MatchResult>();
    }

    public bool IsUserInWorldCup()
    {
        if (CurrentState == Stage.None || CurrentState == Stage.Completed)
        {
            return false;
        }
        return NextUserFixture() >= 0;
    }

    /// <summary>
    /// The user's place in his pool, 1 for the top, by points then net run rate.
    /// </summary>
    public int GetUserPositionInPool()
    {
        Dictionary<Nation, TeamStats> table = PoolATable.ContainsKey(UserNation) ? PoolATable : PoolBTable;
        List<Nation> order = Standings(table);
        return order.IndexOf(UserNation) + 1;
    }

    /// <summary>
    /// Records the user's match, settles the other matches up to the user's next one and moves to
    /// the next stage when this one is over.
    /// </summary>
    public void OnMatchComplete(MatchResult result)
    {
        if (result == null || CurrentState == Stage.None || CurrentState == Stage.Completed)
        {
            return;
        }
        int index = NextUserFixture();
        if (index >= 0)
        {
            Record(index, result);
        }
        PlayUntilUserMatch();
        Save();
    }

    int NextUserFixture()
    {
        for (int i = Results.Count; i < Leauges.Count; i++)
        {
            if (Leauges[i].teamA == UserNation || Leauges[i].teamB == UserNation)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Settles fixtures in order until the user's next one; when a stage runs out, the next stage
    /// is drawn. Ends with the user's teams set for his match, or the tournament complete.
    /// </summary>
    void PlayUntilUserMatch()
    {
        while (CurrentState != Stage.Completed)
        {
            while (Results.Count < Leauges.Count)
            {
                League fixture = Leauges[Results.Count];
                if (fixture.teamA == UserNation || fixture.teamB == UserNation)
                {
                    SetUserMatchTeams();
                    return;
                }
                Record(Results.Count, SimulateMatch(fixture));
            }
            AdvanceStage();
        }
    }

    void SetUserMatchTeams()
    {
        int index = NextUserFixture();
        if (index < 0)
        {
            return;
        }
        League fixture = Leauges[index];
        GameManager.Instance.TeamA = UserNation;
        GameManager.Instance.TeamB = fixture.teamA == UserNation ? fixture.teamB : fixture.teamA;
    }

    MatchResult SimulateMatch(League fixture)
    {
        int balls = Mathf.Max(1, _overs) * 6;
        int winnerScore = UnityEngine.Random.Range(balls, balls * 2);
        int looserScore = UnityEngine.Random.Range(balls / 2, winnerScore);
        bool isAWinner = UnityEngine.Random.value < 0.5f;
        MatchResult result = new MatchResult();
        result.SetWinnerDetails(isAWinner ? fixture.teamA : fixture.teamB, winnerScore, UnityEngine.Random.Range(0, 10), balls, false);
        result.SetLooserDetails(isAWinner ? fixture.teamB : fixture.teamA, looserScore, UnityEngine.Random.Range(3, 11), balls, true);
        return result;
    }

    /// <summary>
    /// Stores the result at its fixture's place; in the league it also updates both teams' table
    /// rows.
    /// </summary>
    void Record(int index, MatchResult result)
    {
        while (Results.Count < index)
        {
            Results.Add(SimulateMatch(Leauges[Results.Count]));
        }
        if (index < Results.Count)
        {
            Results[index] = result;
        }
        else
        {
            Results.Add(result);
        }
        if (CurrentState != Stage.Leauges)
        {
            return;
        }
        bool isTie = result.WinnerTeam.score == result.LooserTeam.score;
        UpdateStats(result.WinnerTeam, result.LooserTeam, isTie ? 1 : 2, !isTie, false);
        UpdateStats(result.LooserTeam, result.WinnerTeam, isTie ? 1 : 0, false, !isTie);
        // The points table shows the tables in their order, so they are kept in standings order.
        PoolATable = Standings(PoolATable).ToDictionary(t => t, t => PoolATable[t]);
        PoolBTable = Standings(PoolBTable).ToDictionary(t => t, t => PoolBTable[t]);
    }

    void UpdateStats(TeamResult team, TeamResult opponent, int points, bool isWin, bool isLoss)
    {
        Dictionary<Nation, TeamStats> table = PoolATable.ContainsKey(team.team) ? PoolATable : PoolBTable;
        TeamStats stats;
        if (!table.TryGetValue(team.team, out stats))
        {
            return;
        }
        stats.matchesPlayed++;
        stats.matchesWon += isWin ? 1 : 0;
        stats.matchesLost += isLoss ? 1 : 0;
        stats.matchesTie += !isWin && !isLoss ? 1 : 0;
        stats.points += points;
        stats.runsScored += team.score;
        stats.ballsFaced += Mathf.Max(1, team.ballsPlayed);
        stats.runsConceded += opponent.score;
        stats.ballsBowled += Mathf.Max(1, opponent.ballsPlayed);
        stats.average = stats.runsScored * 6f / stats.ballsFaced - stats.runsConceded * 6f / stats.ballsBowled;
    }

    static List<Nation> Standings(Dictionary<Nation, TeamStats> table)
    {
        return table.OrderByDescending(p => p.Value.points).ThenByDescending(p => p.Value.average).Select(p => p.Key).ToList();
    }

    List<Nation> StageWinners()
    {
        return Results.Select(r => r.WinnerTeam.team).ToList();
    }

    void AdvanceStage()
    {
        List<Nation> next;
        switch (CurrentState)
        {
            case Stage.Leauges:
                if (HasTwoPools)
                {
                    List<Nation> topA = Standings(PoolATable).Take(4).ToList();
                    List<Nation> topB = Standings(PoolBTable).Take(4).ToList();
                    Quarters = topA.Concat(topB).ToArray();
                    StartKnockout(Stage.Quarters, Quarters, Quarters.Length / 2);
                }
                else if (HasPlayOffs)
                {
                    // The play-offs open with 1st against 2nd and 3rd against 4th.
                    Quarters = Standings(PoolATable).Take(4).ToArray();
                    StartKnockout(Stage.Quarters, Quarters, 1);
                }
                else
                {
                    Semifinals = Standings(PoolATable).Take(4).ToArray();
                    StartKnockout(Stage.SemiFinals, Semifinals, 1);
                }
                break;
            case Stage.Quarters:
                if (HasPlayOffs)
                {
                    // The winner of 1st against 2nd waits in the final; its loser gets a second
                    // chance against the winner of 3rd against 4th.
                    WinningTeams = new List<Nation> { Results[0].WinnerTeam.team };
                    Semifinals = new[] { Results[0].LooserTeam.team, Results[1].WinnerTeam.team };
                }
                else
                {
                    Semifinals = StageWinners().ToArray();
                }
                StartKnockout(Stage.SemiFinals, Semifinals, 1);
                break;
            case Stage.SemiFinals:
                // Only the play-offs have a finalist already waiting here.
                WinningTeams = WinningTeams.Concat(StageWinners()).ToList();
                next = WinningTeams;
                StartKnockout(Stage.Finals, next.ToArray(), 1);
                break;
            default:
                WinningTeams = StageWinners();
                CurrentState = Stage.Completed;
                break;
        }
    }

    /// <summary>
    /// Pairs the teams for a knock-out stage: team i meets team i + offset within each block of
    /// twice the offset (quarter-finals: 1st of pool A with 1st of pool B...; semi-finals and
    /// final: neighbours). Fewer than two teams completes the tournament.
    /// </summary>
    void StartKnockout(Stage stage, Nation[] teams, int offset)
    {
        Leauges = new List<League>();
        Results = new List<MatchResult>();
        if (teams == null || teams.Length < 2)
        {
            CurrentState = Stage.Completed;
            return;
        }
        for (int block = 0; block + offset < teams.Length; block += offset * 2)
        {
            for (int i = block; i < block + offset && i + offset < teams.Length; i++)
            {
                Leauges.Add(new League { teamA = teams[i], teamB = teams[i + offset] });
            }
        }
        CurrentState = stage;
    }

    /// <summary>
    /// Teams, stages and numbers are saved as integers; each table row, fixture and result as an
    /// array of them.
    /// </summary>
    void Save()
    {
        string json = "{\"type\":" + (int)currentTournament + ",\"stage\":" + (int)CurrentState + ",\"user\":" + (int)UserNation + ",\"overs\":" + _overs
            + ",\"poolA\":" + JsonArray(PoolATeamList) + ",\"poolB\":" + JsonArray(PoolBTeamList)
            + ",\"stats\":" + JsonArray(PoolATable.Concat(PoolBTable).Select(p => JsonArray(new[] { (int)p.Key, p.Value.matchesPlayed, p.Value.matchesWon, p.Value.matchesLost, p.Value.matchesTie, p.Value.points, p.Value.runsScored, p.Value.ballsFaced, p.Value.runsConceded, p.Value.ballsBowled })))
            + ",\"fixtures\":" + JsonArray(Leauges.Select(f => JsonArray(new[] { f.teamA, f.teamB })))
            + ",\"results\":" + JsonArray(Results.Select(r => JsonArray(new[] { (int)r.WinnerTeam.team, r.WinnerTeam.score, r.WinnerTeam.wickets, r.WinnerTeam.ballsPlayed, (int)r.LooserTeam.team, r.LooserTeam.score, r.LooserTeam.wickets, r.LooserTeam.ballsPlayed })))
            + ",\"quarters\":" + JsonArray(Quarters ?? new Nation[0]) + ",\"semifinals\":" + JsonArray(Semifinals ?? new Nation[0]) + ",\"winners\":" + JsonArray(WinningTeams) + "}";
        SaveManager.SetString(SavePrefsKey, json);
        PlayerPrefs.Save();
    }

    static string JsonArray<T>(IEnumerable<T> items)
    {
        return "[" + string.Join(",", items.Select(i => i is Enum ? Convert.ToInt32(i).ToString() : i.ToString())) + "]";
    }

    static List<int> Ints(JSONNode array)
    {
        return Enumerable.Range(0, array.Count).Select(i => array[i].AsInt).ToList();
    }

    static List<Nation> Nations(JSONNode array)
    {
        return Ints(array).Select(i => (Nation)i).ToList();
    }
}
