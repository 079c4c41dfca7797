using UnityEngine;

/// <summary>
/// Log lines of the game's own screens, passed to the Unity log.
/// </summary>
public static class DebugHelper
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
