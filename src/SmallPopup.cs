/*
 * Base behaviour for small centred popups: it registers Draw for orientation changes, starts
 * hidden, and lays out a background and a close button for each orientation. The close button only
 * deactivates the popup, without navigating back to another screen.
 */
using System;
using UnityEngine;

public class SmallPopup : MonoBehaviour
{
    #region Properties

    public SpriteRenderer background;
    protected Rect backgroundRect;
    public SpriteWidgetController buttonClose;

    public UIManager.SmallPopupType smallPopupType;

    /// <summary>
    /// Depth of a small popup's content, as SmallPopupNoMoney places its own: in front of the
    /// background (0) and the close button (-1), behind the rune icons (-1.3).
    /// </summary>
    public const float zOffset = -1.2f;

    #endregion

    #region Methods

    protected void Awake()
    {
        InitRedrawEvent();
        gameObject.SetActive(false);
    }


    public void InitRedrawEvent()
    {
        OrientationController.OnChangeOrientationEvent += Draw;
    }


    public virtual void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }


    protected void Draw(OrientationController.Orientations orientation)
    {
        SpriteToRect.ChangeCameraSize(100);

        if (orientation == OrientationController.Orientations.portrait)
        {
            // Portrait: 76% of screen width centred, starting 25.5% down, half the screen tall; on
            // 1080 by 1920 that is (129.6, 489.6, 820.8, 960). backgroundRect stays this outer
            // frame for the close button, while the sprite is drawn into the inset rect below.
            backgroundRect = new Rect(
                Screen.width/2 - Screen.width * 0.38f,
                Screen.height * 0.255f,
                Screen.width * 0.76f,
                Screen.height * 0.500f);

            // Centred horizontally with 3.5% margins, 1% from the top and 4.5% from the bottom.
            var back = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.035f,
                backgroundRect.yMin + backgroundRect.height * 0.010f,
                backgroundRect.width * 0.93f,
                backgroundRect.height * 0.945f);

            SpriteToRect.Convert(back, 0, background);

            /* Buttons */
            var closeRect = new Rect(
                (backgroundRect.xMax - backgroundRect.height * 0.12f),
                (backgroundRect.yMin - backgroundRect.height * 0.015f),
                (backgroundRect.height * 0.12f),
                (backgroundRect.height * 0.12f));
            
            // The close button is a square 12% of the frame height, flush with the frame's right
            // edge and 1.5% above its top: 115.2 wide at (835.2, 475.2) in the example.
            buttonClose.AllowOverrideData();
            buttonClose.InitButton(buttonClose.inactive, buttonClose.hover, buttonClose.active, buttonClose.active, closeRect, -1f,
                                          () =>
                                          {
                                              gameObject.SetActive(false);
                                          });
        }

        if (orientation == OrientationController.Orientations.landscape)
        {
            // Landscape: width and height both come from the screen width (0.3976 and 0.472 of
            // it), so the popup keeps one aspect ratio on any landscape screen, about 0.199 of the
            // width on each side of centre.
            backgroundRect = new Rect(
                Screen.width/2 - Screen.width * 0.199f, 
                Screen.height * 0.08f,
                Screen.width * 0.3976f,
                Screen.width * 0.472f);

            SpriteToRect.Convert(backgroundRect, 0, background);

            /* Buttons */
            var closeRect = new Rect(
                (backgroundRect.xMax - backgroundRect.width * 0.114f),
                (backgroundRect.yMin - backgroundRect.height * 0.0252f),
                (backgroundRect.width * 0.154f),
                (backgroundRect.width * 0.154f));

            // A square 15.4% of the frame width that overhangs the right edge by 4% of the width.
            buttonClose.AllowOverrideData();
            buttonClose.InitButton(buttonClose.inactive, buttonClose.hover, buttonClose.locked, buttonClose.active, closeRect, -1f,
                                          () =>
                                          {
                                              gameObject.SetActive(false);
                                          });
        }
    }

    #endregion
}
