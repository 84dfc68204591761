/*
 * Gender values for user profile data: male, female or other.
 */
namespace FyberPlugin
{
	public enum UserGender
	{
		male,
		female,
		other,
	}
}
