/*
 * Names four sides: top, bottom, left and right.
 */
namespace ZALTANO
{
	public enum Side
	{
		Top,
		Bottom,
		Left,
		Right,
	}
}
