using UnityEngine;
using Privador;
using Privador.GameEvents;

/// <summary>
/// Progress of a five-day test match: the day, the overs of each day and the result. It counts the
/// balls of the match from TestMatchBallEvent and raises TestDayComplete when a day's overs are
/// done. The state is saved, so a match can be continued later.
/// </summary>
public class TestMatchData
{
    public enum WinningCondition
    {
        NONE,
        WON,
        LOST,
        DRAW
    }

    const int MaxDays = 5;
    const string SavePrefsKey = "TestMatchData";

    static TestMatchData _instance;

    public static TestMatchData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TestMatchData();
            }
            return _instance;
        }
    }

    int _ballsFromDay1;
    int _ballsAtDayStart;
    int _lastInningsBalls;
    bool _isListening;

    public int Day { get; private set; }
    public int OversLimitPerDay { get; private set; }
    public bool IsUserBatting { get; private set; }

    public int OversLeftForThisDay
    {
        get { return Mathf.Max(0, OversLimitPerDay - (_ballsFromDay1 - _ballsAtDayStart) / 6); }
    }

    public int TotalOversFromDay1
    {
        get { return _ballsFromDay1 / 6; }
    }

    /// <summary>
    /// Read from the session scores: WON when the user's team (TeamA) leads, NONE before any
    /// innings has been completed.
    /// </summary>
    public WinningCondition Result
    {
        get
        {
            if (SessionManager.Instance == null)
            {
                return WinningCondition.NONE;
            }
            string winner = SessionManager.Instance.GetWinningTeamName();
            if (string.IsNullOrEmpty(winner))
            {
                return WinningCondition.NONE;
            }
            if (winner == "DRAW")
            {
                return WinningCondition.DRAW;
            }
            return winner == GameManager.Instance.TeamA.ToString() ? WinningCondition.WON : WinningCondition.LOST;
        }
    }

    public void StartTestMatch(int oversPerDay)
    {
        Day = 1;
        OversLimitPerDay = oversPerDay;
        // An innings ends on the overs of the whole match, not of one day (a retry sets the day's overs back).
        GameManager.Instance.numberOfOvers = oversPerDay * MaxDays;
        _ballsFromDay1 = 0;
        _ballsAtDayStart = 0;
        _lastInningsBalls = 0;
        IsUserBatting = SessionManager.Instance != null && SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA;
        Listen(true);
        Save();
    }

    public void ContinueLastTestMatch()
    {
        string[] parts = PlayerPrefs.GetString(SavePrefsKey, string.Empty).Split('_');
        if (parts.Length == 6)
        {
            Day = int.Parse(parts[0]);
            OversLimitPerDay = int.Parse(parts[1]);
            _ballsFromDay1 = int.Parse(parts[2]);
            _ballsAtDayStart = int.Parse(parts[3]);
            _lastInningsBalls = int.Parse(parts[4]);
            IsUserBatting = parts[5] == "1";
            GameManager.Instance.numberOfOvers = OversLimitPerDay * MaxDays;
        }
        Listen(true);
    }

    public bool IsPreviousMatchAvailable()
    {
        return !string.IsNullOrEmpty(PlayerPrefs.GetString(SavePrefsKey, string.Empty));
    }

    /// <summary>
    /// Starts counting the innings overs again from the scoreboard, as at the start of a session.
    /// </summary>
    public void ResetOversCompleted()
    {
        _lastInningsBalls = 0;
    }

    public void StopTestMatch()
    {
        Listen(false);
        PlayerPrefs.DeleteKey(SavePrefsKey);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Brings the ball count up to date with the current innings; a new innings (fewer balls than
    /// last read) starts its count from zero.
    /// </summary>
    public void CalculateScores()
    {
        if (SessionManager.Instance == null)
        {
            return;
        }
        int inningsBalls = Mathf.Max(0, SessionManager.Instance.GetNumberOfBallsBowled());
        if (inningsBalls < _lastInningsBalls)
        {
            _lastInningsBalls = 0;
        }
        _ballsFromDay1 += inningsBalls - _lastInningsBalls;
        _lastInningsBalls = inningsBalls;
        IsUserBatting = SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA;
    }

    void OnTestMatchBall(TestMatchBallEvent eventData)
    {
        CalculateScores();
        if (OversLimitPerDay > 0 && OversLeftForThisDay == 0 && Day < MaxDays)
        {
            Day++;
            _ballsAtDayStart = _ballsFromDay1;
            EventManager.Instance.QueueEvent(new TestDayComplete());
        }
        Save();
    }

    void Listen(bool val)
    {
        if (EventManager.Instance == null || _isListening == val)
        {
            return;
        }
        _isListening = val;
        if (val)
        {
            EventManager.Instance.AddListener<TestMatchBallEvent>(OnTestMatchBall);
        }
        else
        {
            EventManager.Instance.RemoveListener<TestMatchBallEvent>(OnTestMatchBall);
        }
    }

    void Save()
    {
        PlayerPrefs.SetString(SavePrefsKey, string.Join("_", Day, OversLimitPerDay, _ballsFromDay1, _ballsAtDayStart, _lastInningsBalls, IsUserBatting ? 1 : 0));
        PlayerPrefs.Save();
    }
}
