/*
 * Internal wrapper for calling static Java methods by name, with or without a typed return.
 */
namespace Facebook.Unity.Mobile.Android
{
	internal interface IAndroidJavaClass
	{
		T CallStatic<T>(string methodName);

		void CallStatic(string methodName, params object[] args);
	}
}
