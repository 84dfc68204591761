/*
 * Education levels for user profile data, from none up to doctorate, plus other.
 */
namespace FyberPlugin
{
	public enum UserEducation
	{
		other,
		none,
		high_school,
		in_college,
		some_college,
		associates,
		bachelors,
		masters,
		doctorate,
	}
}
