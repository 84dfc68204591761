/*
 * A callback that is told, as a boolean, whether the Unity view is shown.
 */
namespace Facebook.Unity
{
	public delegate void HideUnityDelegate(bool isUnityShown);
}
