/// <summary>
/// Names a movement or measurement axis, including the combined X and Y case.
/// </summary>
public enum Axis
{
	X,
	Y,
	XY,
	Z,
}
