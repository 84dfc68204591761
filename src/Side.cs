/// <summary>
/// Same members as ZALTANO.Side but a distinct type; convert only by cast.
/// </summary>
public enum Side
{
	Top,
	Bottom,
	Left,
	Right,
}
