/*
 * Selects which of three HTTP verbs a request uses.
 */
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}
}
