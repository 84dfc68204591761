/*
 * Whether an event is hidden or revealed, numbered from one.
 */
namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed = 2,
	}
}
