// Stand-in for Google Play Games: PlayGamesPlatform, with no Google account on this machine.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// Sign-in fails unless a test sets SignInSucceeds first. Reports succeed only while signed in and
    /// are then kept in the Reported lists; the UI calls show nothing.
    /// </summary>
    public class PlayGamesPlatform
    {
        public static bool SignInSucceeds;

        private static readonly PlayGamesPlatform _instance = new PlayGamesPlatform();
        private bool _authenticated;

        public readonly List<KeyValuePair<string, double>> ReportedProgress = new List<KeyValuePair<string, double>>();
        public readonly List<KeyValuePair<string, int>> ReportedSteps = new List<KeyValuePair<string, int>>();
        public readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        public static PlayGamesPlatform Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The silent flag is ignored and the callback runs before Authenticate returns; the plugin
        /// signs in asynchronously and, with silent set, shows no sign-in UI.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            _authenticated = SignInSucceeds;
            if (callback != null)
            {
                callback(_authenticated);
            }
        }

        public void SignOut()
        {
            _authenticated = false;
        }

        public bool IsAuthenticated()
        {
            return _authenticated;
        }

        /// <summary>
        /// Empty even while signed in, unlike the plugin, which gives the signed-in player's id.
        /// The next three getters are empty in the same way.
        /// </summary>
        public string GetUserId()
        {
            return string.Empty;
        }

        public string GetUserDisplayName()
        {
            return string.Empty;
        }

        public string GetUserEmail()
        {
            return string.Empty;
        }

        public string GetUserImageUrl()
        {
            return string.Empty;
        }

        public IUserProfile[] GetFriends()
        {
            return new IUserProfile[0];
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Report(ReportedProgress, achievementId, progress, callback);
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Report(ReportedSteps, achievementId, steps, callback);
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            Report(ReportedScores, leaderboardId, score, callback);
        }

        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }

        private void Report<T>(List<KeyValuePair<string, T>> reported, string id, T value, Action<bool> callback)
        {
            if (_authenticated)
            {
                reported.Add(new KeyValuePair<string, T>(id, value));
            }
            if (callback != null)
            {
                callback(_authenticated);
            }
        }
    }
}
