/// <summary>
/// Constants holding the IDs of seven achievements and four leaderboards. Because they are const,
/// their values are compiled into every place that uses them.
/// </summary>
public static class PrivadorGPGSIds
{
	public const string achievement_three_is_a_treat = "ACHIEVEMENT_THREE_IS_A_TREAT_ID";

	public const string leaderboard_wins = "LEADERBOARD_WINS_ID";

	public const string leaderboard_sixes = "LEADERBOARD_SIXES_ID";

	public const string achievement_rock_solid = "ACHIEVEMENT_ROCK_SOLID_ID";

	public const string leaderboard_wickets = "LEADERBOARD_WICKETS_ID";

	public const string achievement_two_is_better_than_one = "ACHIEVEMENT_TWO_IS_BETTER_THAN_ONE_ID";

	public const string achievement_immortality = "ACHIEVEMENT_IMMORTALITY_ID";

	public const string achievement_superman = "ACHIEVEMENT_SUPERMAN_ID";

	public const string achievement_maiden_wicket = "ACHIEVEMENT_MAIDEN_WICKET_ID";

	public const string leaderboard_fours = "LEADERBOARD_FOURS_ID";

	public const string achievement_conqueror = "ACHIEVEMENT_CONQUEROR_ID";
}
