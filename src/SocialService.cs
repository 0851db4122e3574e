/*
 * Wraps Unity's Social API over Google Play Games. The static constructor builds a default
 * configuration and activates the Play Games platform before any member runs, so Social.Active is
 * already Play Games when Profile, Platform or Login are used. Login either passes the sign-in
 * result to the caller or only logs it.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class SocialService {

    static SocialService()
    {
        Activate();
    }

    public static ILocalUser Profile
    {
        get
        {
            return Social.Active.localUser;
        }
    }

    public static ISocialPlatform Platform
    {
        get
        {
            return Social.Active;
        }
    }

    private static void Activate()
    {
        var config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public static void Login(Action<bool> loginCallback)
    {
        Social.Active.localUser.Authenticate(loginCallback);
    }

    public static void Login()
    {
        Social.Active.localUser.Authenticate(ProcessAuthentication);
    }

    static void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated");
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }
}
