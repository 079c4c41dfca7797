using System;
using System.Collections.Generic;
using Privador.GameConsts.Enums;

/// <summary>
/// Score keeping shared by a team's and a player's session. The counters add up: writing
/// RunsScored = 4 adds four runs, BallsFaced = 1 adds one ball, and so on. A run value of exactly 4
/// or 6 also counts a four or a six (scored or given). Sessions holds the batting and bowling status:
/// Available, Active once started, InActive once ended.
/// </summary>
[Serializable]
public class GameSession
{
    public string name = string.Empty;
    public SessionType activeSession = SessionType.None;
    public Dictionary<SessionType, SessionStatus> Sessions = new Dictionary<SessionType, SessionStatus>
    {
        { SessionType.Batting, SessionStatus.None },
        { SessionType.Bowling, SessionStatus.None },
    };

    protected int _ballsFaced;
    protected int _foursGiven;
    protected int _maindenOvers;
    protected int _noBalls;
    protected int _noOfBallsBowled;
    protected int _noOfFours;
    protected int _noOfSixes;
    protected int _oversBowled;
    protected int _runsGiven;
    protected int _sixesGiven;
    protected int _wicketsTaken;
    protected int _wides;
    protected int _prevOvers;
    int _runsScored;
    int _zeros;
    int _runsGivenAtOverStart;
    bool _isDotBallPending;

    public int NextTarget { get; set; }

    public int BallsFaced
    {
        get { return _ballsFaced; }
        set { _ballsFaced += value; }
    }

    public int RunsScored
    {
        get { return _runsScored; }
        set
        {
            _runsScored += value;
            if (value == 4)
            {
                _noOfFours++;
            }
            else if (value == 6)
            {
                _noOfSixes++;
            }
        }
    }

    public int RunsGiven
    {
        get { return _runsGiven; }
        set
        {
            _runsGiven += value;
            if (value != 0)
            {
                _isDotBallPending = false;
            }
            if (value == 4)
            {
                _foursGiven++;
            }
            else if (value == 6)
            {
                _sixesGiven++;
            }
        }
    }

    /// <summary>
    /// Legal balls bowled. Every sixth ball completes an over.
    /// </summary>
    public int NoOfBallsBowled
    {
        get { return _noOfBallsBowled; }
        set
        {
            CommitDotBall();
            _noOfBallsBowled += value;
            _isDotBallPending = value > 0;
            _oversBowled = _noOfBallsBowled / 6;
        }
    }

    /// <summary>
    /// Adding whole overs also adds their balls.
    /// </summary>
    public int OversBowled
    {
        get { return _oversBowled; }
        set
        {
            _noOfBallsBowled += value * 6;
            _oversBowled = _noOfBallsBowled / 6;
        }
    }

    public int NumOfBallsBowledInThisOver
    {
        get { return _noOfBallsBowled % 6; }
    }

    public int WicketsTaken
    {
        get { return _wicketsTaken; }
        set { _wicketsTaken += value; }
    }

    /// <summary>
    /// A wide or no-ball is a ball of its own, so the legal ball before it is settled first.
    /// </summary>
    public int Wides
    {
        get { return _wides; }
        set
        {
            CommitDotBall();
            _wides += value;
        }
    }

    public int NoBalls
    {
        get { return _noBalls; }
        set
        {
            CommitDotBall();
            _noBalls += value;
        }
    }

    public int NoOfFours
    {
        get { return _noOfFours; }
    }

    public int NoOfSixes
    {
        get { return _noOfSixes; }
    }

    public int FoursGiven
    {
        get { return _foursGiven; }
    }

    public int SixesGiven
    {
        get { return _sixesGiven; }
    }

    public int MaindenOvers
    {
        get { return _maindenOvers; }
    }

    /// <summary>
    /// Dot balls bowled, the ball in progress included once no run has been given off it.
    /// </summary>
    public int Zeros
    {
        get { return _zeros + (_isDotBallPending ? 1 : 0); }
        set { _zeros += value; }
    }

    /// <summary>
    /// Overs as the scoreboard writes them: 3 overs and 2 balls is "3.2".
    /// </summary>
    public string GetOversBowled()
    {
        return _oversBowled + "." + NumOfBallsBowledInThisOver;
    }

    public bool IsOverCompleted()
    {
        return _noOfBallsBowled > 0 && NumOfBallsBowledInThisOver == 0;
    }

    /// <summary>
    /// True once the runs reach NextTarget, which then moves on by 50.
    /// </summary>
    public bool IsNextTargetReached()
    {
        if (NextTarget > 0 && _runsScored >= NextTarget)
        {
            NextTarget += 50;
            return true;
        }
        return false;
    }

    public bool IsSessionEnded(SessionType sessionType)
    {
        SessionStatus status;
        return Sessions.TryGetValue(sessionType, out status) && status == SessionStatus.InActive;
    }

    public void StartSession(SessionType sessionType)
    {
        activeSession = sessionType;
        Sessions[sessionType] = SessionStatus.Active;
    }

    public virtual void SetSessionAvailable(SessionType sessionType)
    {
        Sessions[sessionType] = SessionStatus.Available;
    }

    public virtual void EndSession(SessionType sessionType, bool raiseEvent = true)
    {
        if (sessionType == SessionType.None)
        {
            return;
        }
        CommitDotBall();
        Sessions[sessionType] = SessionStatus.InActive;
    }

    /// <summary>
    /// Closes the over just completed: an over with no run given counts as a maiden.
    /// </summary>
    public void UpdateSession()
    {
        if (_oversBowled > _prevOvers)
        {
            if (_runsGiven == _runsGivenAtOverStart)
            {
                _maindenOvers += _oversBowled - _prevOvers;
            }
            _prevOvers = _oversBowled;
        }
        _runsGivenAtOverStart = _runsGiven;
    }

    void CommitDotBall()
    {
        if (_isDotBallPending)
        {
            _zeros++;
            _isDotBallPending = false;
        }
    }
}
