/*
 * Bit flags that combine scale, alpha and position effects; for example, 1|4 = 5 means XScale plus
 * Alpha.
 */
using System;

namespace ZALTANO
{
	[Flags]
	public enum AppearStyle
	{
		XScale = 1,
		YScale = 2,
		Alpha = 4,
		XPos = 8,
		YPos = 16,
	}
}
