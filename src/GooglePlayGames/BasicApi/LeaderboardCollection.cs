/*
 * Selects the public or the social leaderboard collection, numbered from one.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2,
	}
}
