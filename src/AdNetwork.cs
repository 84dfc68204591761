/// <summary>
/// Identifies an advertising network by a fixed integer code, starting at one.
/// </summary>
public enum AdNetwork
{
	VUNGLE = 1,
	CHARTBOOST = 2,
	ADMOB = 3,
	REVMOB = 4,
}
