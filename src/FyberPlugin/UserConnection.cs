/*
 * Describes a user's network connection as either wifi or 3G.
 */
namespace FyberPlugin
{
	public enum UserConnection
	{
		wifi,
		three_g,
	}
}
