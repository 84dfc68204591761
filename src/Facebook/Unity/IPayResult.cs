/*
 * Result of a payment call that adds a numeric error code.
 */
namespace Facebook.Unity
{
	public interface IPayResult : IResult
	{
		long ErrorCode { get; }
	}
}
