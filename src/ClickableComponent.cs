/*
 * Runs Action when the player clicks or taps the collider on the same object.
 */
using System;
using UnityEngine;

public class ClickableComponent : MonoBehaviour
{
	public Action Action;

	private void OnMouseUpAsButton()
	{
		if (Action != null)
		{
			Action();
		}
	}
}
