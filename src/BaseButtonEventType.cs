/// <summary>
/// Names the click, hover, press-release and drag stages of button input.
/// </summary>
public enum BaseButtonEventType
{
	Drag,
	Click,
	MouseExit,
	MouseEnter,
	MouseUp,
	BeginDrag,
	EndDrag,
}
