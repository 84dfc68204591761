/*
 * Result that can carry a list of objects and a Unity texture besides the common fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }

		Texture2D Texture { get; }
	}
}
