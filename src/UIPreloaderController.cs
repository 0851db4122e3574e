/*
 * Starts loading "SplashScene" asynchronously when the object starts, and on each frame copies the
 * load progress into the progress image's fill amount. Copying stops once the operation reports it
 * is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Rendering;

public class UIPreloaderController : MonoBehaviour
{
    public float preloaderTime = 2f;
    private float _timer;
    public UnityEngine.UI.Image progressImage;
    private AsyncOperation async;

    private bool _startPreloaderProgress = true;

    public bool StartPreloaderProgress
    {
        get { return _startPreloaderProgress; }
        set { _startPreloaderProgress = value; }
    }

    IEnumerator Start()
    {
        async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("SplashScene");
        yield return async;
    }

    /// <summary>
    /// Unity runs Start before the first Update, and Start assigns async before its first yield, so
    /// async is already set here.
    /// </summary>
    void Update()
    {
        if (async.isDone)
            return;
        progressImage.fillAmount = async.progress;
    }
}
