using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

namespace MeldeLia
{
    /// <summary>
    /// Facebook log-in, sharing and invites for the game's screens. Each call reports its outcome
    /// once through the callback it was given.
    /// </summary>
    public class PrivadorFb : MonoBehaviour
    {
        private static PrivadorFb _instance = null;

        private List<string> readPermissions = new List<string>() { "public_profile", "email", "user_friends" };
        private bool isLoggingIn = false;
        private string userId = string.Empty;
        private UnityAction<bool> inviteCallback;

        /// <summary>
        /// The first instance wins and later copies destroy their whole GameObject.
        /// </summary>
        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
                return;
            }

            if (!FB.IsInitialized)
            {
                FB.Init(null, null, null);
            }
        }

        public static PrivadorFb GetInstance()
        {
            return _instance;
        }

        public bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        /// <summary>
        /// Logs in with read permissions unless already logged in; the callback hears whether the
        /// player is logged in afterwards.
        /// </summary>
        public void CallFBLogin(UnityAction<bool> callback)
        {
            if (FB.IsLoggedIn)
            {
                if (callback != null)
                {
                    callback(true);
                }
                return;
            }

            isLoggingIn = true;
            FB.LogInWithReadPermissions(readPermissions, (ILoginResult result) =>
            {
                isLoggingIn = false;
                bool success = IsSuccess(result) && FB.IsLoggedIn;
                Debug.Log("PrivadorFb - login " + (success ? "done" : "failed: " + result.Error));
                if (success)
                {
                    FetchUserId();
                }
                if (callback != null)
                {
                    callback(success);
                }
            });
        }

        public void LogOut()
        {
            FB.LogOut();
            userId = string.Empty;
        }

        /// <summary>
        /// The player's profile picture; empty until the player's id is known after log-in.
        /// </summary>
        public string GetImageURl()
        {
            if (string.IsNullOrEmpty(userId))
            {
                return string.Empty;
            }
            return "https://graph.facebook.com/" + userId + "/picture?type=large";
        }

        /// <summary>
        /// Logs in first when needed, then opens the invite dialog; the callback hears whether
        /// invites were sent unless ResetInviteCallBack drops it first.
        /// </summary>
        public IEnumerator FBInvite(UnityAction<bool> callback)
        {
            inviteCallback = callback;
            if (!FB.IsLoggedIn)
            {
                CallFBLogin(null);
                while (isLoggingIn)
                {
                    yield return null;
                }
                if (!FB.IsLoggedIn)
                {
                    OnInviteDone(false);
                    yield break;
                }
            }

            FB.AppRequest("Come and play Cricket Fever with me!", null, null, null, 0, string.Empty, "Cricket Fever", (IAppRequestResult result) =>
            {
                OnInviteDone(IsSuccess(result));
            });
        }

        /// <summary>
        /// Posts the image to the player's photos; the callback, when given, hears whether it was
        /// posted.
        /// </summary>
        public void PostImageData(Texture2D image, UnityAction<bool> callback)
        {
            if (image == null)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            WWWForm form = new WWWForm();
            form.AddBinaryData("image", image.EncodeToPNG(), "ScreenShot.png");
            FB.API("me/photos", HttpMethod.POST, (IGraphResult result) =>
            {
                bool success = IsSuccess(result);
                Debug.Log("PrivadorFb - photo post " + (success ? "done" : "failed: " + result.Error));
                if (callback != null)
                {
                    callback(success);
                }
            }, form);
        }

        /// <summary>
        /// Logs in first when needed, then shares the link with its title, description and
        /// picture.
        /// </summary>
        public IEnumerator FBShare(string link, string title, string description, string pictureURL)
        {
            if (!FB.IsLoggedIn)
            {
                CallFBLogin(null);
                while (isLoggingIn)
                {
                    yield return null;
                }
                if (!FB.IsLoggedIn)
                {
                    yield break;
                }
            }

            Uri picture = string.IsNullOrEmpty(pictureURL) ? null : new Uri(pictureURL);
            FB.ShareLink(new Uri(link), title, description, picture, (IShareResult result) =>
            {
                Debug.Log("PrivadorFb - share " + (IsSuccess(result) ? "done" : "failed: " + result.Error));
            });
        }

        public void ResetInviteCallBack()
        {
            inviteCallback = null;
        }

        private void OnInviteDone(bool success)
        {
            if (inviteCallback != null)
            {
                UnityAction<bool> callback = inviteCallback;
                inviteCallback = null;
                callback(success);
            }
        }

        private void FetchUserId()
        {
            FB.API("/me?fields=id", HttpMethod.GET, (IGraphResult result) =>
            {
                if (IsSuccess(result) && !string.IsNullOrEmpty(result.RawResult))
                {
                    userId = JSON.Parse(result.RawResult)["id"];
                }
            });
        }

        private static bool IsSuccess(IResult result)
        {
            return result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled;
        }
    }
}
