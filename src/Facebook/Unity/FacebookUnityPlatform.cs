/*
 * Internal list of platforms the Facebook Unity code tells apart, with Unknown first.
 */
namespace Facebook.Unity
{
	internal enum FacebookUnityPlatform
	{
		Unknown,
		Android,
		IOS,
		WebGL,
		WebPlayer,
	}
}
