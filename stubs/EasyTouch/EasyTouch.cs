// Stand-in for EasyTouch 3's gesture events; the host raises them in place of a touch screen.
public class EasyTouch
{
	public enum SwipeType { None, Left, Right, Up, Down }

	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SimpleTapHandler(Gesture gesture);
	public delegate void DoubleTapHandler(Gesture gesture);
	public delegate void LongTapHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);

	public static event SwipeHandler On_Swipe;
	public static event SimpleTapHandler On_SimpleTap;
	public static event DoubleTapHandler On_DoubleTap;
	public static event LongTapHandler On_LongTap;
	// no touch goes down without a screen, so its handlers are not kept
	public static event TouchDownHandler On_TouchDown { add { } remove { } }

	static bool sEnabled = true;

	public static void SetEnabled(bool enable)
	{
		sEnabled = enable;
	}

	public static void RaiseSwipe(SwipeType swipe)
	{
		if (sEnabled && On_Swipe != null) On_Swipe(new Gesture { swipe = swipe });
	}

	public static void RaiseSimpleTap()
	{
		if (sEnabled && On_SimpleTap != null) On_SimpleTap(new Gesture());
	}

	public static void RaiseDoubleTap()
	{
		if (sEnabled && On_DoubleTap != null) On_DoubleTap(new Gesture());
	}

	public static void RaiseLongTap()
	{
		if (sEnabled && On_LongTap != null) On_LongTap(new Gesture());
	}
}
