/*
 * Result of a login, exposing the resulting access token with the common fields.
 */
namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
