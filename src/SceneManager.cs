/*
 * Loads scenes asynchronously behind a preloader and handles the back key. LoadScene records the
 * scene, clears orientation-change listeners, activates and resets the preloader, then starts
 * LoadSceneWithPreloader. That coroutine survives the scene switch, passes load progress to the
 * preloader each frame, shows or hides the in-game UI, and takes one life when entering GameScene.
 * Afterwards it either destroys itself when LoadOnStart is set or plays the preloader's end
 * animation. Finally it unloads unused assets and logs the load time as a Facebook app event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;
using System.Diagnostics;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour
{
    [SerializeField]
    public bool LoadOnStart;
    public Preloader preloader;

    Preloader _currentPreloader;

    UIManager _uiManager;

    private void Awake()
    {
        SpriteToRect.ChangeCameraSize(100);
        // -1 lets the platform use its default frame rate.
        Application.targetFrameRate = -1;
    }

    string _loadedScene = string.Empty;
    public void LoadScene(string scene)
    {
        _loadedScene = scene;

        _uiManager = ApplicationContainer.Instance.UiManager;
        OrientationController.OnChangeOrientationEvent = null;
        InitPreloader(scene);
        StartCoroutine(LoadSceneWithPreloader(scene));
    }

    public IEnumerator LoadSceneWithPreloader(string scene)
    {
        _loadedScene = scene;
        // Kept alive across the scene switch so that the coroutine can finish after the new scene
        // replaces the old one.
        DontDestroyOnLoad(gameObject);

        Stopwatch timer = new Stopwatch();
        timer.Start();
        // A null or empty name falls back to Location_Academy.
        if (string.IsNullOrEmpty(scene))
        {
            scene = "Location_Academy";
        }
        UnityEngine.Debug.Log(string.Format("scene = {0}", scene));
        var loader = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);
        loader.allowSceneActivation = true;
        loader.priority = int.MaxValue;

        yield return null;
        OrientationController.OnChangeOrientationEvent = null;

        // The preloader receives the raw AsyncOperation progress each frame; once loading is done
        // it is set to 1 explicitly further below.
        while (!loader.isDone)
        {
            if (_currentPreloader == null)
                UnityEngine.Debug.Log(string.Format("[{0}][LoadSceneWithPreloader]CurrentPreloader is null", GetType().Name));
            else
                _currentPreloader.SetProgress(loader.progress);
            yield return null;
        }

        if (_uiManager != null)
        {
            _uiManager.HideAllPopups();
            if (scene == "GameScene")
            {
                _uiManager.ShowIngameUI();
                // Entering GameScene costs one life: the current count from TimeManager minus one
                // is written back, so 5 lives become 4.
                int v = PlayerInfoIO.lives - 1;
                PlayerInfoIO.lives = v;
            }
            else
            {
                _uiManager.HideIngameUI();
            }
        }
        else
        {
            UnityEngine.Debug.Log(string.Format("[{0}][LoadSceneWithPreloader]_uiManager is null", GetType().Name));
        }

        yield return null;
        if (_currentPreloader != null)
        {
            _currentPreloader.SetProgress(1);
        }
        yield return null;

        // With LoadOnStart, the container's reference is cleared before the object is destroyed.
        // Otherwise the manager stays alive and the preloader plays its closing animation.
        if (LoadOnStart)
        {
            ApplicationContainer.Instance.SceneManager = null;
            Destroy(gameObject);
        }
        else
        {
            if (_currentPreloader != null)
            {
                _currentPreloader.PlayLoaderEndAnimation();
            }
        }
        Resources.UnloadUnusedAssets();
                
        timer.Stop();
        // LoadTimeMS holds whole milliseconds, while LoadTimeSec holds the elapsed TimeSpan
        // itself.
        Dictionary<string, object> LogEventOptions = new Dictionary<string, object>()
        {
            {"LoadTimeMS", timer.ElapsedMilliseconds},
            {"LoadTimeSec", timer.Elapsed},
        };

        string preloaderName = string.Format("Preloader: {0}", _currentPreloader.name);

        Facebook.Unity.FB.LogAppEvent(preloaderName, null, LogEventOptions);
    }

    /// <summary>
    /// Activates the assigned preloader and resets its progress to 0 before Init, so a reused
    /// preloader starts from empty.
    /// </summary>
    public void InitPreloader(string sceneName)
    {
        preloader.transform.gameObject.SetActive(true);
        preloader.currentProgress = 0f;
        _currentPreloader = preloader;
        if (_currentPreloader != null)
        {
            _currentPreloader.Init();
        }
    }

    private void Update()
    {
        // In GameScene the back key opens the pause popup only when no tutorial wait is pending
        // and no other UI is open. In any other scene it quits the application.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_loadedScene == "GameScene")
            {
                if (TutorialManager.Instance.NeedWaitTutorial == false && ApplicationContainer.Instance.UIController.OpenUI == UIPopupTypes.Default)
                {
                    ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.Pause);
                }
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
