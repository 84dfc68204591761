/*
 * Result of an app request, giving its ID and the recipients it targeted.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }

		IEnumerable<string> To { get; }
	}
}
