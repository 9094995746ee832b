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
    }

    /// <summary>
    /// Neither callback is ever invoked here, so callers waiting on one of them get no answer.
    /// </summary>
    public void CheckAndLoadSaves(Action<JSONObject> succesCallBack, Action errorCallBack)
    {
       
    }
	
}
