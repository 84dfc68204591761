/*
 * Parameterless callback signature, typed for initialization notification.
 */
namespace Facebook.Unity
{
	public delegate void InitDelegate();
}
