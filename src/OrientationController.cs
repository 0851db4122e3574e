/*
 * Tracks screen size and publishes orientation changes. Awake records the size and orientation;
 * before each render, a size change resets the camera size, updates currentOrientation and raises
 * OnChangeOrientationEvent, which the popups subscribe to in order to redraw.
 */
using System;
using UnityEngine;

public class OrientationController : MonoBehaviour
{
    #region Orientations enum

    public enum Orientations
    {
        landscape,
        portrait
    }

    #endregion

    #region Properties

    public static Orientations currentOrientation;

    private float currentHeight;
    private float currentWidth;


    public static System.Action OnChangeOrientationEvent;

    #endregion

    #region Methods

    private void Awake()
    {
        this.currentWidth = Screen.width;
        this.currentHeight = Screen.height;
        currentOrientation = GetOrientation();
        SpriteToRect.ChangeCameraSize(100);
        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;
    }

    /// <summary>
    /// Unity calls this only on a script attached to a camera, once per render of that camera.
    /// </summary>
    private void OnPreRender()
    {
        if (this.currentWidth != Screen.width || this.currentHeight != Screen.height)
        {
            this.Redraw();
        }
    }


    private void Redraw()
    {
        SpriteToRect.ChangeCameraSize(100);
        // The orientation is updated before the event fires so handlers read the new value; the
        // cached size is stored afterwards, so one change triggers one redraw.
        currentOrientation = GetOrientation();
        OnChangeOrientationEvent.Invoke();
        this.currentWidth = Screen.width;
        this.currentHeight = Screen.height;
    }


    /// <summary>
    /// A square screen counts as portrait.
    /// </summary>
    private Orientations GetOrientation()
    {
        if (Screen.height > Screen.width)
        {
            return Orientations.portrait;
        }
        if (Screen.height < Screen.width)
        {
            return Orientations.landscape;
        }
        return Orientations.portrait;
    }

    #endregion
}
