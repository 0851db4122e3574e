/// <summary>
/// Direction of a swipe over a paged panel.
/// </summary>
public enum SwipeDirection
{
	Left,
	Right
}
