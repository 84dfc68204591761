/*
 * Orientation values for user profile data, with unknown as the last option.
 */
namespace FyberPlugin
{
	public enum UserSexualOrientation
	{
		straight,
		bisexual,
		gay,
		unknown,
	}
}
