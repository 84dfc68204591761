/// <summary>
/// Constant identifiers for the streak achievements at 10, 20, 30, 40 and 50 and for one streak
/// leaderboard, used as lookup keys.
/// </summary>
public static class GPGSIds
{
	public const string achievement_streak_20 = "ACHIEVEMENT_STREAK_20_ID";
	public const string achievement_streak_10 = "ACHIEVEMENT_STREAK_10_ID";
	public const string achievement_streak_50 = "ACHIEVEMENT_STREAK_50_ID";
	public const string leaderboard_streak = "LEADERBOARD_STREAK_ID";
	public const string achievement_streak_40 = "ACHIEVEMENT_STREAK_40_ID";
	public const string achievement_streak_30 = "ACHIEVEMENT_STREAK_30_ID";
}
