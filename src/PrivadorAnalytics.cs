/*
 * Starts a Flurry analytics session from the one persistent instance chosen in Awake. It forwards
 * named events to the Flurry singleton, either with optional string parameters or as begin and end
 * pairs.
 */
using UnityEngine;
using MeldeLia;

public class PrivadorAnalytics : MonoBehaviour
{
    private static PrivadorAnalytics _instance;

    public string android_flurryKey = "YOUR_FLURRY_ANDROID_API_KEY";
    public string iOS_flurryKey = string.Empty;
    /// <summary>
    /// Passed to the Android log switch when the session starts.
    /// </summary>
    bool m_Debug = true;//turning this off in live.

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        if (_instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this);
    }

    public static PrivadorAnalytics GetInstance()
    {

        return _instance;
    }

    void Start()
    {
        StartFlurrySession();
    }

    public void StartFlurrySession()
    {
        Analytics.FlurryAndroid.SetLogEnabled(m_Debug);
        // The device's unique identifier is logged as the user id before the session starts, and
        // both platform keys from the inspector fields are passed.
        Analytics.Flurry.Instance.LogUserID(SystemInfo.deviceUniqueIdentifier);
        Analytics.Flurry.Instance.StartSession(iOS_flurryKey, android_flurryKey);
    }

    public void LogEvent(string logevent)
    {
        Analytics.Flurry.Instance.LogEvent(logevent);
    }

    public void LogEvent(string logEvent, System.Collections.Generic.Dictionary<string, string> parameters)
    {
        Analytics.Flurry.Instance.LogEvent(logEvent, parameters);
    }

    /// <summary>
    /// Pair each BeginLogEvent with an EndLogEvent using the same eventName to bracket a timed
    /// event.
    /// </summary>
    public void BeginLogEvent(string eventName)
    {
        Analytics.Flurry.Instance.BeginLogEvent(eventName);
    }

    public void EndLogEvent(string eventName)
    {
        Analytics.Flurry.Instance.EndLogEvent(eventName);
    }
}
