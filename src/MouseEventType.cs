/// <summary>
/// Eleven mouse event kinds, None at 0 through MouseDoubleClick at 10.
/// </summary>
public enum MouseEventType
{
	None,
	MouseDown,
	MouseHold,
	MouseDrag,
	MouseUp,
	MouseClick,
	MouseRelease,
	MouseOut,
	MouseIn,
	MouseOver,
	MouseDoubleClick,
}
