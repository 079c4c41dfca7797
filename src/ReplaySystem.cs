/*
 * Provides a static front end to EZReplayManager for recording and replaying gameplay. Each call
 * is skipped when the project's allowReplaySystem setting is off. criticalPoints holds one cursor
 * position per ReplayType, indexed by the enum value. StartRecording resets the points,
 * RecordCriticalPoint stores the cursor at an event, and StopRecording stores the Stop point.
 * Callers read these positions to choose the from and to values passed to Replay.
 */
using Privador;
public class ReplaySystem
{
    public enum ReplayType
    {
        Default,
        NoBall,
        Shot,
        Catch,
        Boundary,
        Stop,
        RunOut
    }

    /// <summary>
    /// The seven entries match the seven ReplayType values in order. Default starts at 0 and every
    /// other entry at 1000 until a point is recorded, and ResetCritialPoints restores these values.
    /// </summary>
    static int[] criticalPoints = new int[] { 0, 1000, 1000, 1000, 1000, 1000,1000 };
    static bool isRecorded = false;

    private static UnityEngine.GameObject _superParent;
    public static UnityEngine.GameObject superParent
    {
        get
        {
            // The lookup is cached, but it is retried on every access while the object is still
            // not found.
            if (_superParent == null)
                _superParent = UnityEngine.GameObject.Find("EZReplayM_sParent");
            return _superParent;
        }
    }

    public static UnityEngine.GameObject GetChildByName(string name)
    {
        if (superParent != null)
            foreach (UnityEngine.Transform child in superParent.transform)
            {
                // Matches by substring and returns the first child in hierarchy order; for
                // example, "Ball" would also match a child named "BallShadow".
                if (child.name.Contains(name))
                {
                    return child.gameObject;
                }
            }
        return null;
    }

    public static int[] CriticalPoints
    {
        get
        {
            return criticalPoints;
        }
    }
    public static bool IsRecorded
    {
        get {  return isRecorded; }
        set { isRecorded = value; }
    }

    private static void ResetCritialPoints()
    {
        for (int i = 0; i < criticalPoints.Length; i++)
        {
            criticalPoints[i] = i == 0 ? 0 : 1000;
        }
    }

    public static int GetCriticalPointPosition(ReplayType type)
    {
        return criticalPoints[(int)type];
    }

    public static void RecordCriticalPoint(ReplayType type)
    {
        int cursorPos = GetCursorPosition();
        // A zero cursor, or -1 when replay is disabled, leaves the stored point unchanged.
        if (cursorPos > 0)
            criticalPoints[(int)type] = cursorPos;
    }

    public static int GetCursorPosition()
    {
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
            return EZReplayManager.get.getCurrentPosition();

        // -1 tells callers that replay is turned off.
        return -1;
    }

    public static void RecordGameObject(UnityEngine.GameObject go, bool isWorldPos)
    {
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
            EZReplayManager.get.mark4Recording(go, string.Empty, ChildIdentificationMode.IDENTIFY_BY_NAME, isWorldPos);
    }

    public static void StartRecording()
    {
        // The user's opt-out returns before the reset, so the critical points from the previous
        // recording are kept.
        if (GameManager.Instance.IsUserSelected_DisableReplay)
            return;

        // The reset runs even when allowReplaySystem is off.
        ResetCritialPoints();
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
        {
            IsRecorded = true;
            EZReplayManager.get.record();
        }
    }

    public static void StopRecording()
    {
        RecordCriticalPoint(ReplayType.Stop); // To which point the game will play till the end.
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
            EZReplayManager.get.stop();
    }

    public static void Replay(int speed, int from = 0, int to = -1)
    {
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
            EZReplayManager.get.play(speed, true, false, true, from, to);
    }

    public static void StopReplay()
    {
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
        {
            EZReplayManager.get.stop();
            EZReplayManager.get.switchModeTo(ViewMode.LIVE);
        }
    }

    public static bool IsRecording()
    {
        // Any action other than STOPPED counts, so this is also true during playback.
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
            return EZReplayManager.get.getCurrentAction() != ActionMode.STOPPED;
        return false;
    }

    public static bool IsReplay()
    {
        if (GameManager.Instance.ProjectSettings.allowReplaySystem)
            return EZReplayManager.get.getCurrentAction() == ActionMode.PLAY;
        return false;
    }
}
