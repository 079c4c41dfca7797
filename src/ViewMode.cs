/// <summary>
/// Whether the view shows live play or a replay.
/// </summary>
public enum ViewMode
{
	LIVE,
	REPLAY
}
