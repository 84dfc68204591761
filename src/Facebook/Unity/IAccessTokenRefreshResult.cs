/*
 * Result of refreshing a token, exposing the access token alongside the common result fields.
 */
namespace Facebook.Unity
{
	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
