/*
 * Wraps the Facebook Unity SDK in a singleton. Awake initializes the SDK once, Login asks for
 * either read or publish permissions, and AppRequest and the Graph calls send requests. Every
 * login, app request and Graph result goes through HandleResult. HandleResult and the init
 * callbacks record outcomes only in Status, LastResponse and the debug log, and no result is
 * returned to the caller. Callers therefore read those properties or IsLoggedIn afterwards.
 */
using Facebook.Unity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Privador.Plugins
{
    public class FBManager : SingleTon<FBManager>
    {
        #region PROPERTIES

        public enum LoginType
        {
            ReadPermissions,
            PublishPermissions,

        }

        /// <summary>
        /// The permissions sent by Login when it is passed LoginType.ReadPermissions.
        /// </summary>
        private List<string> _readPermissions = new List<string>()
        {
            "public_profile",
            "email",
            "user_friends"
        };

        /// <summary>
        /// The permissions sent by Login when it is passed LoginType.PublishPermissions.
        /// </summary>
        private List<string> _publishPermissions = new List<string>()
        {
            "publish_actions"
        };

        private string _message = string.Empty;
        /// <summary>
        /// Each request field holds a comma-separated list or a number as text, and is used by
        /// AppRequest only when it is not empty.
        /// </summary>
        private string _requestTo = string.Empty;
        private string _requestFilter = string.Empty;
        private string _requestExcludes = string.Empty;
        private string _requestMax = string.Empty;
        private string _requestData = string.Empty;
        private string _requestTitle = string.Empty;
        private string _requestObjectID = string.Empty;
        private string _lastResponse;
        private string _status;
        private Texture _lastResponseTex;

        public string LastResponse
        {
            get { return _lastResponse; }
            set { _lastResponse = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public Texture LastResponseTex
        {
            get { return _lastResponseTex; }
            set { _lastResponseTex = value; }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Checks the cases in this order: error, then cancelled, then a non-empty raw result, then
        /// an empty response. A result with both an error and a raw body is reported as an error.
        /// Status is left unchanged for null and empty responses.
        /// </summary>
        private void HandleResult(IResult result)
        {
            if (result == null)
            {
                LastResponse = "Null Response\n";
                Debug.Log("[FB - LastResponce] : " + LastResponse);
                return;
            }

            // Some platforms return the empty string instead of null.
            LastResponseTex = null;
            if (!string.IsNullOrEmpty(result.Error))
            {
                Status = "Error - Check log for details";
                LastResponse = "Error Response:\n" + result.Error;
                Debug.Log("[FB - LastResponce] : " + LastResponse);
            }
            else if (result.Cancelled)
            {
                Status = "Cancelled - Check log for details";
                LastResponse = "Cancelled Response:\n" + result.RawResult;
                Debug.Log("[FB - LastResponce] : " + LastResponse);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Status = "Success - Check log for details";
                LastResponse = "Success Response:\n" + result.RawResult;
                Debug.Log("[FB - LastResponce] : " + LastResponse);
            }
            else
            {
                LastResponse = "Empty Response\n";
                Debug.Log("[FB - LastResponce] : " + LastResponse);
            }
        }

        /// <summary>
        /// Records success and logs the SDK's login and initialization state once initialization
        /// finishes.
        /// </summary>
        private void OnInitComplete()
        {
            Status = "Success - Check log for details";
            LastResponse = "Success Response: OnInitComplete Called\n";
            string logMessage = string.Format(
                "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
                FB.IsLoggedIn,
                FB.IsInitialized);
            Debug.Log("[FB Initialization] : " + logMessage);
        }

        /// <summary>
        /// Only records and logs the visibility flag; the game's state is not changed here.
        /// </summary>
        private void OnHideUnity(bool isGameShown)
        {
            Status = "Success - Check log for details";
            LastResponse = string.Format("Success Response: OnHideUnity Called {0}\n", isGameShown);
            Debug.Log("[FB Initialization] : " + LastResponse);
        }

        private void Awake()
        {
            SingleTon<FBManager>.DoNotDestroyOnLoad = true;
            // Runs in Awake so the SDK starts initializing before other scripts' Start methods.
            Init();
        }

        #endregion

        #region PUBLIC METHODS

        public void Init()
        {
            // A second call only logs a message instead of initializing again.
            if (FB.IsInitialized == false)
            {
                
                FB.Init(this.OnInitComplete, this.OnHideUnity, null);
            }
            else
            {
                Debug.Log("FB is already initialized calling initialize again. Check...");
            }
        }

        public void Login(LoginType loginType )
        {
            switch (loginType)
            {
                case LoginType.ReadPermissions:
                    // The outcome is reported only through HandleResult; a LoginType not listed in
                    // the switch does nothing.
                    FB.LogInWithReadPermissions(_readPermissions, this.HandleResult);
                    break;
                case LoginType.PublishPermissions:
                    FB.LogInWithPublishPermissions(_publishPermissions, this.HandleResult);
                    break;
            }
        }

        public void Logout()
        {
            // The guard makes Logout do nothing when no user is logged in.
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
            }
        }

        #region GETTER METHODS

        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        #endregion

        #region APP_REQUEST METHODS

        public void AppRequest(string title, string message, string data, string requestTo = "")
        {
            this._message = message;
            this._requestData = data;
            this._requestTitle = title;
            this._requestTo = requestTo;
            // Each optional list is passed as null when empty and is otherwise split on commas.
            // For example, requestTo "11,22" becomes { "11", "22" }. An empty max is sent as 0.
            FB.AppRequest(
                this._message,
                string.IsNullOrEmpty(this._requestTo)
                    ? null
                    : this._requestTo.Split(','),
                string.IsNullOrEmpty(this._requestFilter)
                    ? null
                    : this._requestFilter.Split(',').OfType<object>().ToList(),
                string.IsNullOrEmpty(this._requestExcludes)
                    ? null
                    : this._requestExcludes.Split(','),
                string.IsNullOrEmpty(this._requestMax)
                    ? 0
                    : int.Parse(this._requestMax),
                this._requestData,
                this._requestTitle,
                this.HandleResult);
        }

        #endregion

        #region GRAPH_REQUEST METHODS

        public void GetRequests()
        {
            // The list of requests arrives as raw text in LastResponse through HandleResult.
            FB.API("/me/apprequests", HttpMethod.GET, HandleResult);
        }

        public void DeleteRequest(string requestID)
        {
            // Strips double quotes and adds a leading slash so the ID becomes a Graph path; for
            // example, "\"123_456\"" becomes "/123_456".
            requestID = requestID.Replace("\"",string.Empty);
            requestID = "/" + requestID;
            Debug.Log("Request ID : "+ requestID);
           
            FB.API(requestID, HttpMethod.DELETE, HandleResult);
        }

        #endregion
        #endregion
    }
}
