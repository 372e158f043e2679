// Stand-in for EasyTouch 3's Gesture: the data passed to a gesture handler (only the swipe direction here).
public class Gesture
{
	public EasyTouch.SwipeType swipe = EasyTouch.SwipeType.None;
}
