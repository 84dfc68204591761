/*
 * Internal result that adds a callback ID string to the common result fields.
 */
namespace Facebook.Unity
{
	internal interface IInternalResult : IResult
	{
		string CallbackId { get; }
	}
}
