/// <summary>
/// Names the data files the game loads, one member per file.
/// </summary>
internal enum FileName
{
	PlayerProps,
	TeamProps,
	DailyRewards,
	ChallengeModePlayers,
	ChallengeModePlayers_Countries,
	ContestReward,
	DominatorCategory,
	DominatorChallenge,
	Contest,
	IPLChallenges,
	SuperSixesChallenge
}
