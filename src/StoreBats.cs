/// <summary>
/// Lists the seven bats offered in the store.
/// </summary>
public enum StoreBats
{
	CLASSIC_BAT,
	ADVANCED_BAT_1,
	ADVANCED_BAT_2,
	PRO_BAT,
	HOCKEY_STICK,
	MONGOOSE_BAT,
	BASEBALL_BAT
}
