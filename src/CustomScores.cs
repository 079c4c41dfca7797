/*
 * Each submission is appended as a username, score and local date line to one PlayerPrefs string.
 * Every query reparses that whole string with LoadAll, then ranks it with RankBest.
 * GetAllTimeScore and GetDailyTimeScore fill Users and DailyUsers. The two player queries fill
 * Score and Rank for the user named in the last SubmitScore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The contest score board. Scores submitted on this device are kept in PlayerPrefs; the daily
/// board holds today's best score of each user and the all-time board the best ever. A request
/// answers its callback at once.
/// </summary>
public class CustomScores : MonoBehaviour
{
    public class UserScore
    {
        public string username;
        public int score;
        public int rank;
        public string day;
    }

    /// <summary>
    /// Holds lines of username, tab, score, tab, day, joined by newlines.
    /// </summary>
    const string ScoresPrefsKey = "ContestScores";

    public List<UserScore> Users = new List<UserScore>();
    public List<UserScore> DailyUsers = new List<UserScore>();
    public string Username = string.Empty;
    public int Score;
    public int Rank;

    Action<bool> _onAllTime;
    Action<bool> _onDaily;

    public void SubmitScore(int score, string userName, string nickName)
    {
        Username = userName;
        // The whole list is read and written back with the new entry, so the stored string grows
        // by one line per submission and entries are never removed.
        List<UserScore> all = LoadAll();
        all.Add(new UserScore { username = userName, score = score, day = Today() });
        PlayerPrefs.SetString(ScoresPrefsKey, string.Join("\n", all.Select(s => s.username + "\t" + s.score + "\t" + s.day)));
        PlayerPrefs.Save();
    }

    public void GetAllTimeScore(Action<bool> callback)
    {
        _onAllTime = callback;
        Users = RankBest(LoadAll());
        if (_onAllTime != null)
        {
            _onAllTime(true);
        }
    }

    public void GetDailyTimeScore(Action<bool> callback)
    {
        _onDaily = callback;
        DailyUsers = RankBest(LoadAll().Where(s => s.day == Today()));
        if (_onDaily != null)
        {
            _onDaily(true);
        }
    }

    public void GetPlayerDailyScore()
    {
        SetPlayerEntry(RankBest(LoadAll().Where(s => s.day == Today())));
    }

    public void GetPlayerWeeklyScore()
    {
        SetPlayerEntry(RankBest(LoadAll()));
    }

    public void ResetCallbacks()
    {
        _onAllTime = null;
        _onDaily = null;
    }

    void SetPlayerEntry(List<UserScore> board)
    {
        // A user absent from the board gets Score and Rank 0.
        UserScore own = board.FirstOrDefault(s => s.username == Username);
        Score = own != null ? own.score : 0;
        Rank = own != null ? own.rank : 0;
    }

    static List<UserScore> RankBest(IEnumerable<UserScore> scores)
    {
        // Keeps each user's highest score, sorts users by it, and copies them before numbering
        // ranks from 1. Example: A 30, B 50, A 70 gives A 70 rank 1, B 50 rank 2.
        List<UserScore> best = scores.GroupBy(s => s.username)
            .Select(g => g.OrderByDescending(s => s.score).First())
            .OrderByDescending(s => s.score)
            .Select(s => new UserScore { username = s.username, score = s.score, day = s.day })
            .ToList();
        for (int i = 0; i < best.Count; i++)
        {
            best[i].rank = i + 1;
        }
        return best;
    }

    static List<UserScore> LoadAll()
    {
        List<UserScore> all = new List<UserScore>();
        string saved = PlayerPrefs.GetString(ScoresPrefsKey, string.Empty);
        foreach (string line in saved.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = line.Split('\t');
            int score;
            // A line without exactly three fields, or with a score that is not an integer, is
            // skipped; an empty store gives an empty list.
            if (parts.Length == 3 && int.TryParse(parts[1], out score))
            {
                all.Add(new UserScore { username = parts[0], score = score, day = parts[2] });
            }
        }
        return all;
    }

    static string Today()
    {
        // Local-time date as text; the daily board keeps only entries whose stored day string
        // equals this one.
        return DateTime.Now.ToString("yyyy-MM-dd");
    }
}
