/// <summary>
/// Selects whether input comes from the mouse or from touch.
/// </summary>
public enum InputModule
{
	Mouse,
	Touch,
}
