/// <summary>
/// IsReplayBlock hides the action-replay button; replays are not blocked unless set.
/// </summary>
public static class AdsFPSChecker
{
    public static bool IsReplayBlock;
}
