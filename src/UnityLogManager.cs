/*
 * Turns Unity's default logger on or off at start, following EnableUnityLog.
 */
using UnityEngine;

public class UnityLogManager : MonoBehaviour
{
    public bool EnableUnityLog;

    void Start()
    {
        Debug.unityLogger.logEnabled = EnableUnityLog;
    }
}
