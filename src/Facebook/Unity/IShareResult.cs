/*
 * Result of a share action, exposing the identifier of the created post.
 */
namespace Facebook.Unity
{
	public interface IShareResult : IResult
	{
		string PostId { get; }
	}
}
