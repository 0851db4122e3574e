/*
 * Tells the panel it sits on when the player swipes across it.
 */
using System;
using UnityEngine;

public class SwipeOnPanelScript : MonoBehaviour
{
	public event Action<SwipeDirection> Swipe;
}
