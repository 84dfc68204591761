/*
 * Result of creating a group, exposing the new group's identifier string.
 */
namespace Facebook.Unity
{
	public interface IGroupCreateResult : IResult
	{
		string GroupId { get; }
	}
}
