/*
 * Relationship status values for user profile data, five in total.
 */
namespace FyberPlugin
{
	public enum UserMaritalStatus
	{
		single,
		relationship,
		married,
		divorced,
		engaged,
	}
}
