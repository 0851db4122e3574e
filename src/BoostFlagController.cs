/*
 * Hides the flag icons one after another. Each active icon fades, grows and moves up in small
 * timed steps, then is deactivated. PlayHideFlagAnimation runs this as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class BoostFlagController : MonoBehaviour 
{
	public int boostID;
	public SpriteRenderer[] flagIcons;

	public void PlayHideFlagAnimation()
	{
		StartCoroutine (HideFlagAnimation ());
	}
	IEnumerator HideFlagAnimation()
	{
		float alphaStep = 0.01f;
		float sizeStep = 0.005f;
		float moveUpStep = 0.005f;
		float stepDuration = 0.005f;
		for (int i = 0; i < flagIcons.Length; i++)
		{
			if (flagIcons[i].gameObject.active)
			{
				// At 0.01 alpha per step, an opaque icon takes about 100 steps. The loop ends once
				// alpha drops below zero.
				while (flagIcons[i].color.a >= 0)
				{
					flagIcons[i].color -= new Color(0, 0, 0, alphaStep);
					flagIcons[i].transform.localScale += new Vector3(sizeStep, sizeStep, 0);
					flagIcons[i].transform.position += new Vector3(0, moveUpStep, 0);
					yield return new WaitForSeconds(stepDuration);
				}
				flagIcons[i].gameObject.SetActive(false);
			}
		}

		yield return null;
	}
}
