// Stand-in for the EZGUI toolkit: a pointer (touch/mouse) event.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		TAP
	}
}
