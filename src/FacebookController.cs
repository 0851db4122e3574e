/*
 * Starts the Facebook SDK on Awake, or reports an app activation at once if the SDK is already
 * running; after a successful init the callback activates too. While the SDK covers the game, time
 * is frozen by setting timeScale to 0, and it is restored to 1 when the game shows again.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookController : MonoBehaviour {

    void Awake()
    {
        if(FB.IsInitialized)
        {
            FB.ActivateApp();
            Debug.Log("FB ActivateApp");
        }
        else
        {
            // Initialise FB SDK
            FB.Init(InitCallback, OnHideUnity);
            Debug.Log("FB Init");
        }
    }

    void InitCallback()
    {
        if(FB.IsInitialized)
        {
            FB.ActivateApp();
            Debug.Log("FB ActivateApp");
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        if(!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
