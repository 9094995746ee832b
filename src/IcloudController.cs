using UnityEngine;
using System;

/// <summary>
/// Persists across scene loads and registers itself with SavesManager in Awake, so SavesManager can
/// reach it before any Start runs.
/// </summary>
public class IcloudController : MonoBehaviour {

    private const string SAVE_KEY = "mahjongfairytiles_usersaves";
	// Use this for initialization
	void Awake () {
        DontDestroyOnLoad(this.gameObject);

        SavesManager.IcloudController = this;
	}

    public void WriteSaves(string jsonString)
    {
        ICloudKeyValueStore.SetString(SAVE_KEY, jsonString);
    }

    /// <summary>
    /// With no saves in iCloud yet, errorCallBack loads the local saves.
    /// </summary>
    public void CheckAndLoadSaves(Action<JSONObject> succesCallBack, Action errorCallBack)
    {
        string json = ICloudKeyValueStore.GetString(SAVE_KEY);
        if (string.IsNullOrEmpty(json))
            errorCallBack();
        else
            succesCallBack(new JSONObject(json));
    }
	
}
