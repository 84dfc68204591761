/// <summary>
/// Minimal contract for objects that expose a single parameterless Test method.
/// </summary>
public interface ITest
{
	void Test();
}
