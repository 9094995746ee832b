/*
 * Handles Google Play Games sign-in on a GameObject made by Create. Init enables saved games in
 * the configuration, activates the platform and starts authentication. Success sets Connected
 * through OnPlayerConnected; failure invokes ErrorAction.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class GpSaveManager : MonoBehaviour {
    //playerPref key
    public const string DETERMINANT_VALUE_KEY = "userStars";

    private const string SAVE_TITLE_DESCRIPTION = "User Stars: ";

    public delegate void ErrorCallBack();

    public delegate void SavesLoadCallBack(Dictionary<string, string> saveData);

    /// <summary>
    /// Invoked on sign-in failure without a null check, so it must be assigned before Init.
    /// </summary>
    public ErrorCallBack ErrorAction;

    public SavesLoadCallBack SaveLoadAction;

    /// <summary>
    /// Set true after successful authentication; SaveProgress returns at once while it is false.
    /// </summary>
    public bool Connected;

    /// <summary>
    /// Only creates the object and component; Init must still be called to sign in.
    /// </summary>
    public static GpSaveManager Create() {
        GameObject m = new GameObject("MobileSavesMaanger");
        return m.AddComponent<GpSaveManager>();
    }

    public void Init()
    {
        DontDestroyOnLoad(gameObject);
        // The configuration is passed to InitializeInstance before Activate, and Activate makes
        // PlayGamesPlatform the active Social platform.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().RequireGooglePlus().Build();
       
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:	
        PlayGamesPlatform.DebugLogEnabled = true;
        
        // Activate PlayGamesPlatform	
        PlayGamesPlatform.Activate();

        // Authenticate and register a ProcessAuthentication callback	
        // This will prompt the user for permission to access their Google Play Games account
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
        {
            if (success) {
                Mlog.Log("connection to gps succes");
                OnPlayerConnected();
            }
            else {
                Mlog.Log("connection to gps failed");
                ErrorAction();
            } 
            
        });

        Mlog.Log("start gp manager");
    }

    void OnDestroy() {
    }

    public void SaveProgress(string saveData, TimeSpan playedTime) {
        if (Connected == false)
            return;
    }

    void LoadSavedGames() {
    }

    void ActionAvailableGameSavesLoaded() {
    }

    void ActionGameSaveLoaded() {
    }

    void ActionGameSaveResult() {
    }

    void OnPlayerDisconnected() {
        Connected = false;
    }

    void OnPlayerConnected() {
        Mlog.Log( "connected");
        Connected = true;
        LoadSavedGames();
    }
}
