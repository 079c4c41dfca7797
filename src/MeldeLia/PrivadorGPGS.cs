/*
 * Wraps the Google Play Games plugin in one persistent MonoBehaviour. The first instance to wake
 * becomes the shared one returned by GetInstance, and its methods forward sign-in, profile,
 * friend, achievement and leaderboard calls to PlayGamesPlatform.Instance. Activate starts
 * authentication and keeps a flag set until the plugin's callback runs. The Show coroutines call
 * Activate when needed, then poll each frame until the platform reports a signed-in user. The
 * report coroutines check authentication once and otherwise drop the request; AchievementTracker
 * and LeaderboardTracker start them with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi.Events;
using UnityEngine.Events;

namespace MeldeLia
{
    public class PrivadorGPGS : MonoBehaviour
    {		
        /// <summary>
        /// Caches the address fetched by IsEmailRetrived. It stays null until that method runs
        /// while signed in, and once it is set GetUserEmail returns it instead of asking the
        /// plugin.
        /// </summary>
        private string 		userMailid;
        /// <summary>
        /// Set to true only by a successful Activate callback; nothing in this class sets it back
        /// to false, SignOut included.
        /// </summary>
        public bool m_isActivated = false;
        public enum ActionToPerform
        {
            None,
            ShowLeaderboards,
            ShowAchievements
        }

        /// <summary>
        /// Assigned by the first Awake and never replaced afterwards; GetInstance returns null
        /// until some instance has woken.
        /// </summary>
        private static PrivadorGPGS _instance = null;
        /// <summary>
        /// True from the moment Activate starts until the authentication callback runs, whether it
        /// succeeds or fails, so callers can poll IsTryingToLogging.
        /// </summary>
        bool isTryingToLoggingIn = false;

        /// <summary>
        /// Reset to None when sign-in succeeds.
        /// </summary>
        public ActionToPerform actionToPerform = ActionToPerform.None;

        void Awake() 
        {
            if (_instance == null) 
            {
                _instance = this;
            }

            // Any later copy destroys its whole GameObject, so only the first instance is returned
            // by GetInstance.
            if (_instance != this) 
            {
                Destroy(this.gameObject);
            }

            DontDestroyOnLoad(this);
        }

        public static PrivadorGPGS GetInstance() 
        {

            return _instance;
        }

        // Use this for initialization
        void Start()
        {
            isTryingToLoggingIn = false;
        }

        /// <summary>
        /// isSilentAuth is passed straight to the plugin's Authenticate. callbackFunction may be
        /// null; otherwise it receives true on success and false on failure.
        /// </summary>
        public void Activate(UnityAction<bool> callbackFunction = null, bool isSilentAuth = false)
        {
            isTryingToLoggingIn = true;

            // authenticate user:
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("You've successfully logged in");

                    m_isActivated = true;

                    actionToPerform = ActionToPerform.None;
                    isTryingToLoggingIn = false;
                     
                    if(callbackFunction != null)
                    {
                        callbackFunction(true);
                    }
                } else
                {
                    Debug.Log("Login failed for some reason");
                    isTryingToLoggingIn = false;
                    if(callbackFunction != null)
                    {
                        callbackFunction(false);
                    }
                }
                // Clearing the captured callback means that if the plugin runs this lambda again,
                // the caller is not notified a second time.
                callbackFunction = null;
            }, isSilentAuth);

        }

        public bool IsTryingToLogging()
        {
            return isTryingToLoggingIn;
        }

        public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        public bool isLoggedIn()
        {
            return PlayGamesPlatform.Instance.IsAuthenticated();
        }

        public string GetProfilePicUrl()
        {
            return PlayGamesPlatform.Instance.GetUserImageUrl();
        }

        public string GetUserDisplayName()
        {
            return PlayGamesPlatform.Instance.GetUserDisplayName();
        }

        public List<string> GetFriendsList()
        {
            Debug.Log("Google FriendsList... ");

            List<string> FriendsList = new List<string>();

            // Copies each friend's id in the order the plugin returns them; an empty array gives
            // an empty list.
            UnityEngine.SocialPlatforms.IUserProfile[] gplist = PlayGamesPlatform.Instance.GetFriends();
            for(int i = 0; i < gplist.Length; i++)
            {
                FriendsList.Add(gplist[i].id);
                Debug.Log("Google FriendsList Adding : " + gplist[i].id);
            }

            return FriendsList;
        }

        public string GetUserId()
        {
            string userId = PlayGamesPlatform.Instance.GetUserId();
            return userId;
        }
		/// <summary>
		/// Starts sign-in only when not already signed in, then yields one frame at a time until
		/// authenticated, so the achievements screen opens only after a login.
		/// </summary>
		public IEnumerator ShowAchievements ()
		{
	            if (!PlayGamesPlatform.Instance.IsAuthenticated ()) {
	                Activate ( );
	            }
	            while (!PlayGamesPlatform.Instance.IsAuthenticated ()) {
	                yield return null;
	            }
		
	            PlayGamesPlatform.Instance.ShowAchievementsUI();
		}

        public string GetUserEmail()
        {            
            // Returns null while signed out, even if an address was cached earlier.
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {                
                return null;
            }
            if(userMailid != null)
            {
                return userMailid;
            }
            return PlayGamesPlatform.Instance.GetUserEmail();
        }

        /// <summary>
        /// Returns true at once when an address is cached; otherwise, while signed in, it fetches
        /// and caches the address and reports whether it is non-empty.
        /// </summary>
        public bool IsEmailRetrived()
        {
            if(userMailid != null)
            {
                return true;
            }
            if(!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                return false;
            }
            userMailid = PlayGamesPlatform.Instance.GetUserEmail();
            Debug.Log("EMAIL : " + userMailid);
            if(!string.IsNullOrEmpty(userMailid))
            {
                return true;
            } else
            {
                return false;
            }
        }

        //Native api exists
        public IEnumerator UnlockAchievement(string achievementsId)
        {
            if(PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // A progress of 100 asks the plugin to unlock the achievement outright; the result
                // only reaches the log.
                PlayGamesPlatform.Instance.ReportProgress(achievementsId, 100, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("posted");
                    } else
                    {
                    }
                });
            }
            // The single yield lets callers run this through StartCoroutine; the report itself
            // finishes in the plugin callback, not in the coroutine.
            yield return null;
        }

        //Native api exists
        public IEnumerator IncrementAchievement(string achievementsId)
        {
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // Each call adds 5 steps, so an achievement needing 20 steps unlocks after four
                // TrackAchievement calls with isIncremental true.
                PlayGamesPlatform.Instance.IncrementAchievement(achievementsId, 5, (bool success) => 
                {
                    if (success)
                    {
                        Debug.Log("posted");
                    } else
                    {
                    }
                });
            }
            yield return null;
        }


        /// <summary>
        /// Show the leader boards.
        /// </summary>
        /// <returns>IEnumerator</returns>
        public IEnumerator ShowLeaderBoards()
        {
            // Same sign-in-then-wait sequence as ShowAchievements, ending with the leaderboard
            // screen.
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Activate ();
            }
            while (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                yield return null;
            }

            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }

        /// <summary>
        /// LeaderboardTracker passes an int score, which widens to long without loss. Nothing is
        /// sent while signed out.
        /// </summary>
        public IEnumerator PostToLeaderBoards(string leaderboardId, long Score)
        {
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                PlayGamesPlatform.Instance.ReportScore(Score, leaderboardId, (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("posted");
                    }
                    else
                    {
                        Debug.Log("failed");
                    }
                });
            }
            yield return null;
        }

    }
}
