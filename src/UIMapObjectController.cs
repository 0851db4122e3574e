/*
 * Shows a map marker as available or locked. It changes only the alpha of its text and of every
 * image, keeping their colours.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIMapObjectController : MonoBehaviour
{

    public Image[] partsOfObject;
    public Text text;
    [Range(0f, 1f)] public float alphaValue = 0.5f;

    /// <summary>
    /// The GameObject stays enabled; only opacity changes. With the default alphaValue of 0.5, an
    /// inactive marker is drawn at half opacity.
    /// </summary>
    public void SetActive(bool active)
    {
        float value = 0f;

        if (active)
        {
            value = 1f;
        }
        else
        {
            value = alphaValue;
        }

        text.color = new Color(text.color.r, text.color.g, text.color.b, value);

        for (int i = 0; i < partsOfObject.Length; i++)
        {
            partsOfObject[i].color = new Color(partsOfObject[i].color.r, partsOfObject[i].color.g, partsOfObject[i].color.b, value);
        }
    }
}
