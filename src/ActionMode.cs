/// <summary>
/// Lists four action modes: RECORD, PLAY, PAUSED and STOPPED.
/// </summary>
public enum ActionMode
{
	RECORD,
	PLAY,
	PAUSED,
	STOPPED
}
