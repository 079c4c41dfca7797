// Stand-in for the Facebook Unity SDK: FB, with no Facebook account unless a test logs one in.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Init succeeds at once. With no account every call answers with an error. Once a test calls
    /// LogInTestUser, log-in succeeds as that user, app requests sent to given ids are kept on this
    /// machine, and the Graph calls the scripts make ("/me", "/me/apprequests", deleting
    /// "/requestId") answer from them. A logged-in user's photo posts ("me/photos"), shared links and
    /// invites without recipients (the friend picker) succeed and are kept in Shared.
    /// </summary>
    public static class FB
    {
        private class Request
        {
            public string Id;
            public string To;
            public string FromId;
            public string FromName;
            public string Message;
            public string Data;
        }

        private static readonly List<Request> _requests = new List<Request>();
        private static int _lastRequestId;
        private static string _userId;
        private static string _userName;

        // What the logged-in user shared: "me/photos" for each photo, each link, each invite's message.
        public static readonly List<string> Shared = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        // A test's own call: the account this machine has, logged in at once.
        public static void LogInTestUser(string userId, string userName)
        {
            _userId = userId;
            _userName = userName;
            IsLoggedIn = true;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(callback);
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        /// <summary>
        /// Without recipients the SDK would open a dialog to pick them: the invite is kept in Shared.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            if (!IsLoggedIn)
            {
                Answer(callback, "Not logged in to Facebook", null);
                return;
            }
            _lastRequestId++;
            string id = _lastRequestId.ToString();
            if (to == null)
            {
                Shared.Add(message);
                to = new string[0];
            }
            List<string> recipients = new List<string>();
            foreach (string recipient in to)
            {
                _requests.Add(new Request { Id = id, To = recipient, FromId = _userId, FromName = _userName, Message = message, Data = data });
                recipients.Add(Quote(recipient));
            }
            Answer(callback, null, "{\"request\":" + Quote(id) + ",\"to\":[" + string.Join(",", recipients) + "]}");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            if (!IsLoggedIn)
            {
                Answer(callback, "Not logged in to Facebook", null);
            }
            else if (method == HttpMethod.GET && query.StartsWith("/me/apprequests"))
            {
                Answer(callback, null, RequestsOfUser());
            }
            else if (method == HttpMethod.GET && (query == "/me" || query.StartsWith("/me?")))
            {
                Answer(callback, null, "{\"id\":" + Quote(_userId) + ",\"name\":" + Quote(_userName) + "}");
            }
            else if (method == HttpMethod.DELETE && _requests.Exists(r => "/" + r.Id == query && r.To == _userId))
            {
                _requests.RemoveAll(r => "/" + r.Id == query && r.To == _userId);
                Answer(callback, null, "{\"success\":true}");
            }
            else if (method == HttpMethod.POST && query == "me/photos" && formData != null)
            {
                Answer(callback, null, "{\"id\":" + Share(query) + "}");
            }
            else
            {
                Answer(callback, "The Facebook Graph API is not reachable for " + method + " " + query, null);
            }
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            if (!IsLoggedIn)
            {
                Answer(callback, "Not logged in to Facebook", null);
                return;
            }
            Answer(callback, null, "{\"postId\":" + Share(contentURL.ToString()) + "}");
        }

        // Keeps what was shared; its place in Shared is its id.
        private static string Share(string what)
        {
            Shared.Add(what);
            return Quote(Shared.Count.ToString());
        }

        private static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            if (_userId == null)
            {
                Answer(callback, "No Facebook account is available", null);
                return;
            }
            IsLoggedIn = true;
            Answer(callback, null, "{\"user_id\":" + Quote(_userId) + "}");
        }

        private static string RequestsOfUser()
        {
            List<string> items = new List<string>();
            foreach (Request r in _requests)
            {
                if (r.To == _userId)
                {
                    items.Add("{\"id\":" + Quote(r.Id) + ",\"from\":{\"id\":" + Quote(r.FromId) + ",\"name\":" + Quote(r.FromName)
                        + "},\"message\":" + Quote(r.Message) + ",\"data\":" + Quote(r.Data) + "}");
                }
            }
            return "{\"data\":[" + string.Join(",", items) + "]}";
        }

        private static string Quote(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in value ?? string.Empty)
            {
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.Append('"').ToString();
        }

        private static void Answer<T>(FacebookDelegate<T> callback, string error, string rawResult) where T : IResult
        {
            if (callback != null)
            {
                callback((T)(IResult)new LocalResult(error, rawResult ?? string.Empty));
            }
        }
    }
}
