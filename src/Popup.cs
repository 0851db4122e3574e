/*
 * Base behaviour for full-screen popups: it registers Draw with OrientationController's change
 * event, hides itself, and on each enable records the screen it was opened from. Draw lays out a
 * screen-wide fade, a background sized per orientation, and a close button whose handler returns
 * to the recorded screen through UIManager.OpenPrevious. The public Draw is virtual and forwards
 * the current orientation to the protected overload.
 */
using System;
using UnityEngine;

public class Popup : MonoBehaviour
{
    #region Properties

    public SpriteRenderer background;
    public SpriteRenderer backgroundFade;
    protected Rect backgroundRect;
    public SpriteWidgetController buttonClose;
    public string calledFrom;
    public string calledFromBuf;

    public UIManager.PopupType popupType;

    #endregion

    #region Methods

    private void OnEnable()
    {
        // The close handler reads this field when pressed, so it reflects the screen current at
        // the last enable rather than when Draw ran.
        this.calledFrom = UIManager.Instance.currentPrevious;
    }

    private void OnDisable()
    {
    }


    protected void Awake()
    {
        // Subscribing before deactivating keeps the popup laid out for orientation changes while
        // hidden, so it is ready when shown.
        this.InitRedrawEvent();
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
        /* Backgroung fade */
        SpriteToRect.Convert(new Rect(0, 0, Screen.width, Screen.height), 5.1f, this.backgroundFade);

        if (orientation == OrientationController.Orientations.portrait)
        {
            
            // Portrait: 94% of screen width centred, starting 3.3% down, 93% tall; on 1080 by 1920
            // that is (32.4, 63.36, 1015.2, 1785.6). The close button is a square 7.5% of that
            // height, sticking out 1.7% of the height past the background's right edge and 1.5%
            // above its top.
            this.backgroundRect = new Rect(Screen.width/2  - Screen.width * 0.47f, 
                                          Screen.height * 0.033f,
                                          Screen.width * 0.94f,
                                          Screen.height * 0.93f);
            SpriteToRect.Convert(this.backgroundRect, 5, this.background);

            /* Buttons */
            var closeRect = new Rect(backgroundRect.xMax - backgroundRect.height * 0.058f,
                                        backgroundRect.yMin - backgroundRect.height * 0.015f,
                                        backgroundRect.height * 0.075f,
                                        backgroundRect.height * 0.075f);
            this.buttonClose.AllowOverrideData();
            this.buttonClose.InitButton(this.buttonClose.inactive,
                                        this.buttonClose.hover,
                                        this.buttonClose.active,
                                        this.buttonClose.active,
                                        closeRect,
                                        3.0f,
                                        () =>
                                        {
                                            UIManager.Instance.OpenPrevious(calledFrom, gameObject.name);
                                        });
        }

        if (orientation == OrientationController.Orientations.landscape)
        {
            // Landscape: 96.5% of screen width centred (0.482 each side), starting 5% down, 91.8%
            // tall. The close button is sized from the background width instead: a square 6.36%
            // wide that overhangs the right edge by 1.17% of the width.
            backgroundRect = new Rect(
                Screen.width/2 - Screen.width * 0.482f,
                Screen.height * 0.05f,
                Screen.width * 0.965f,
                Screen.height * 0.918f);

            SpriteToRect.Convert(backgroundRect, 5.0f, background);

            /* Buttons */
            var closeRect = new Rect(
                (backgroundRect.xMax - backgroundRect.width * 0.051910f),
                (backgroundRect.yMin - backgroundRect.height * 0.0300f),
                (backgroundRect.width * 0.0636f),
                (backgroundRect.width * 0.0636f));

            buttonClose.AllowOverrideData();
            buttonClose.InitButton(buttonClose.inactive, buttonClose.hover, buttonClose.locked, buttonClose.active, closeRect, 3,
                                   () =>
                                   {
                                       UIManager.Instance.OpenPrevious(calledFrom, gameObject.name);
                                   });
        }
    }

    #endregion
}
