// Stand-in for the Flurry analytics SDK: Flurry and FlurryAndroid, recording what the game hands them.
using System.Collections.Generic;

namespace Analytics
{
    public static class FlurryAndroid
    {
        public static bool LogEnabled { get; private set; }

        public static void SetLogEnabled(bool enabled)
        {
            LogEnabled = enabled;
        }
    }

    /// <summary>
    /// Nothing is sent anywhere: the session, the user id and every event are kept here for a test to
    /// read. A timed event stays in OpenTimedEvents from BeginLogEvent until EndLogEvent.
    /// </summary>
    public class Flurry
    {
        public class LoggedEvent
        {
            public string Name;
            public Dictionary<string, string> Parameters;
        }

        private static readonly Flurry _instance = new Flurry();

        public readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        public readonly List<string> OpenTimedEvents = new List<string>();

        public static Flurry Instance
        {
            get { return _instance; }
        }

        public string UserId { get; private set; }

        public bool IsSessionStarted { get; private set; }

        public string ApiKey { get; private set; }

        public void LogUserID(string userId)
        {
            UserId = userId;
        }

        // The Android build uses the Android key.
        public void StartSession(string iosApiKey, string androidApiKey)
        {
            ApiKey = androidApiKey;
            IsSessionStarted = true;
        }

        public void LogEvent(string eventName)
        {
            LogEvent(eventName, null);
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Events.Add(new LoggedEvent { Name = eventName, Parameters = parameters });
        }

        public void BeginLogEvent(string eventName)
        {
            OpenTimedEvents.Add(eventName);
            LogEvent(eventName);
        }

        public void EndLogEvent(string eventName)
        {
            OpenTimedEvents.Remove(eventName);
        }
    }
}
