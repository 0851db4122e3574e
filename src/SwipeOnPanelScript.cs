/*
 * Tells the panel it sits on when the player swipes across it. The panel covers the screen while
 * it is open, so a horizontal drag of the mouse or of the first touch, from press to release,
 * counts as a swipe over it.
 */
using System;
using UnityEngine;

public class SwipeOnPanelScript : MonoBehaviour
{
	public event Action<SwipeDirection> Swipe;

	/// <summary>
	/// Shortest horizontal move that makes a swipe, as a part of the screen's width.
	/// </summary>
	private const float MinSwipeLength = 0.1f;

	private Vector2 _startPosition;
	private bool _isPressed;

	void Update()
	{
		bool isTouch = Input.touchSupported && Input.touchCount > 0;
		Vector2 position = isTouch ? Input.touches[0].position : new Vector2(Input.mousePosition.x, Input.mousePosition.y);

		if (isTouch ? Input.touches[0].phase == TouchPhase.Began : Input.GetMouseButtonDown(0))
		{
			_isPressed = true;
			_startPosition = position;
		}
		else if (_isPressed && (isTouch ? Input.touches[0].phase == TouchPhase.Ended : !Input.GetMouseButton(0)))
		{
			_isPressed = false;
			Vector2 delta = position - _startPosition;
			// A move mostly up or down, or shorter than MinSwipeLength, is no swipe.
			if (Mathf.Abs(delta.x) >= Screen.width * MinSwipeLength && Mathf.Abs(delta.x) > Mathf.Abs(delta.y) && Swipe != null)
			{
				Swipe(delta.x < 0 ? SwipeDirection.Left : SwipeDirection.Right);
			}
		}
	}
}
