/// <summary>
/// Contract for objects that can save and later restore a position.
/// </summary>
public abstract class PositionData
{
	public abstract void Restore();
	public abstract void  Save();
}
