/*
 * Downloads a managed assembly, loads it into the running app, then downloads a scene asset bundle
 * and switches to a scene from it. LoadDll starts the chain: LoadDLL fetches the bytes, loads
 * them, keeps the assembly's types and starts LoadSceneCoroutine for "Release_Constructor". Awake
 * fills the scene-name map that LoadSceneCoroutine reads. Both coroutines retry on failure by
 * starting a fresh copy of themselves, with no limit on attempts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

public class BundleHolder : MonoBehaviour
{
    public static BundleHolder Instance;
    Type[] types;
    /// <summary>
    /// Maps a scene name to its bundle address; LoadSceneCoroutine throws KeyNotFoundException for
    /// a name not added here.
    /// </summary>
    Dictionary<string, string> sceneData = new Dictionary<string, string>();
    [SerializeField]
    string url = "http://bundles.example/x3Chicken/Constructor/lib.dll";

    void Awake()
    {
        sceneData.Add("Release_Constructor", "http://bundles.example/x3Chicken/Constructor/release_constructor.unity3d");
        sceneData.Add("Release_GameScene", "http://bundles.example/x3Chicken/Constructor/release_gamescene.unity3d");
        sceneData.Add("Lobby", "http://bundles.example/Bundles_WebGL/Lobby.unity3d");
        Instance = this;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {
        }
    }

    public void LoadDll()
    {
        StartCoroutine(LoadDLL());
    }

    public void LoadScene(string scene)
    {
        Application.LoadLevel(scene);
    }

    IEnumerator LoadDLL()
    {
        WWW www = new WWW(url);

        yield return www;
        Debug.Log(www.bytes.Length);
        try
        {
           Assembly assembly = Assembly.Load(www.bytes);
            types = assembly.GetTypes();
            StartCoroutine(LoadSceneCoroutine("Release_Constructor"));
        }
        catch (Exception e)
        {
            Debug.Log(e);
            // Any failure in loading or reading the assembly, including a truncated download,
            // restarts the whole download.
            StartCoroutine(LoadDLL());
        }
  

    }

     IEnumerator LoadSceneCoroutine(string scene)
    {
        // Keeps the holder alive across the scene switch so this coroutine can still unload the
        // bundle and destroy the holder once the new scene has loaded.
        DontDestroyOnLoad(gameObject);
        // Emptying the asset-bundle cache first means LoadFromCacheOrDownload with version 1
        // fetches from the network instead of reusing an earlier copy.
        Caching.CleanCache();
        WWW download = WWW.LoadFromCacheOrDownload(sceneData[scene], 1);

        while (!download.isDone)
        {
            yield return null;
        }
        yield return download;
        AssetBundle ub = download.assetBundle;
        if (ub != null && string.IsNullOrEmpty(download.error))
        {
            Debug.Log("Loaded");

            ub.LoadAllAssets();
            string[] assetnames = ub.GetAllScenePaths();
            for (int i = 0; i < assetnames.Length; i++)
            {
                Debug.Log(assetnames[i]);
            }
            Debug.Log(scene);
   

            AsyncOperation async = Application.LoadLevelAsync(scene);
            yield return async;

            // Passing true also unloads every asset loaded from the bundle.
            ub.Unload(true);
            Destroy(gameObject);
        }
        else
        {
            Debug.Log("Connestion lost. Reconnect.");
            yield return new WaitForSeconds(0.1f);
            // The new coroutine retries the same scene; this one ends after the final yield.
            StartCoroutine(LoadSceneCoroutine(scene));
        }
        yield return null;
    }


}
