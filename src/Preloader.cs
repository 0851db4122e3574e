/*
 * Drives a loading screen made of two background halves and a disk whose mask rises with progress.
 * Init lays the pieces out from the screen size, SetProgress sets a target, and FixedUpdate moves
 * the shown progress toward it in fixed steps. PlayLoaderEndAnimation waits for the shown progress
 * to reach 1, turns the disk, slides the halves apart, restores the Init layout, hides the
 * preloader and opens the level or location popup. PreloaderAnimationEnd stays false for the whole
 * of that sequence.
 */
using System;
using System.Collections;
using JetBrains.Annotations;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;

public class Preloader : MonoBehaviour
{
    #region Properties

    public static bool PreloaderAnimationEnd = true; //This field is used to tell, is our preloader animation end or not

    public SpriteRenderer backgroundBottom;
    public SpriteRenderer backgroundTop;

    public float currentProgress;

    public SpriteRenderer disk;
    public SpriteRenderer diskMask;
    public static bool isAnimationPaused;
    public SpriteRenderer progress;
    public SpriteRenderer progressBackgroundStroke;
    private float rawProgress;

    #endregion

    #region Methods

    public void Init()
    {
        var squareSize = 0.65f;
        // The disk is a square 65% of the screen width, centred on the screen.
        var dickRect = new Rect(Screen.width*.5f - Screen.width*squareSize*.5f,
                                  Screen.height*.5f - Screen.width*squareSize*.5f,
                                  Screen.width*squareSize,
                                  Screen.width*squareSize);

        SetProgress(0);

        this.rawProgress = 0;
        this.currentProgress = 0;

        SpriteToRect.ChangeCameraSize(100);

        this.diskMask.gameObject.SetActive(true);
        this.diskMask.transform.parent = this.disk.transform;
        this.diskMask.transform.localPosition = new Vector3(0, -5f, 0.1f);
        this.diskMask.transform.rotation = Quaternion.identity;

        // The top half ends at the screen's vertical centre and the bottom half starts there, each
        // 0.9 of the screen width tall.
        SpriteToRect.Convert(new Rect(0, Screen.height * 0.5f - Screen.width * .9f, Screen.width, Screen.width * .9f),
                             3, this.backgroundTop);
        SpriteToRect.Convert(new Rect(0, Screen.height*.5f, Screen.width, Screen.width*0.9f), 3, this.backgroundBottom);
        SpriteToRect.Convert(dickRect, 4, this.disk);

        disk.transform.localScale = Vector3.one;
        // Reparenting keeps the world position the mask got under the disk; from here it moves
        // with the top half.
        this.diskMask.transform.parent = this.backgroundTop.transform;

        disk.transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    public void SetProgress(float prog)
    {
        this.rawProgress = prog;
    }

    [UsedImplicitly]
    private void FixedUpdate()
    {
        // A zero target means nothing is loading, so the shown progress and the mask stay put.
        if (this.rawProgress == 0)
        {
            return;
        }

        var difference = this.rawProgress - this.currentProgress;
        var animationTime = 0.025f;

        // Within one step of 1 and with a target of 1, the shown value snaps to 1. Otherwise it
        // rises 0.025 per fixed step only while the gap exceeds 0.025, so target 0.5 from 0.45
        // gives 0.475 and then stays there.
        if (this.currentProgress >= 1 - animationTime && this.rawProgress == 1)
        {
            this.currentProgress = 1;
        }


        if (difference > animationTime)
        {
            this.currentProgress += animationTime;
        }

        // Mask y runs from -10 at progress 0 to 2 at progress 1.
        this.diskMask.transform.localPosition = new Vector3(0, -10f + 12*currentProgress, 1.1f);
    }
    
    public void PlayLoaderEndAnimation()
    {
        StartCoroutine(LoaderEndAnimation());
    }



    private IEnumerator LoaderEndAnimation()
    {
        PreloaderAnimationEnd = false; //Now we know that animation is not end and we are waiting for it
        // Blocks until the shown progress is 1, which needs an earlier SetProgress(1).
        while (this.currentProgress < 1)
        {
            yield return 0;
        }
        yield return null;

        this.diskMask.gameObject.SetActive(false);
        
        // The disk turns in 25 per-frame steps; the last step is i = 24, so it stops at -86.4
        // degrees.
        for (var i = 0; i < 25; i++)
        {
            disk.transform.rotation = Quaternion.Euler(0, 0, -90*i/25f);
            yield return 0;
        }

        yield return new WaitForSeconds(0.1f);

        var animationLength = 20;
        var translationForce = 0.8f;

        // 20 frames of 0.8 units move each half 16 units away; while isAnimationPaused is set the
        // slide waits without skipping steps.
        for (var i = 0; i < animationLength; i++)
        {
            while (isAnimationPaused)
            {
                yield return null;
            }
            backgroundTop.transform.position += Vector3.up * translationForce;
            backgroundBottom.transform.position += Vector3.down * translationForce;
            yield return 0;
        }
        disk.transform.rotation = Quaternion.identity;
        this.diskMask.transform.parent = this.disk.transform;
        this.diskMask.transform.localPosition = new Vector3(0, -5f, 0.1f);
        // The lines after this still run, because the coroutine reaches no further yield after the
        // object is deactivated.
        gameObject.SetActive(false);

        if (ApplicationContainer.Instance.UIController.ShowLevelUI)
        {
            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.Level);
        }
        else
        {
            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.Location);
        }

        PreloaderAnimationEnd = true; //Now we know that animation has ended
    }

    #endregion
}
