/*
 * Ethnicity categories available for user profile data, including an other option.
 */
namespace FyberPlugin
{
	public enum UserEthnicity
	{
		asian,
		black,
		hispanic,
		indian,
		middle_eastern,
		native_american,
		pacific_islander,
		white,
		other,
	}
}
