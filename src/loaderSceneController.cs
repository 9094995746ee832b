/*
 * Loads, as soon as it starts, the scene named in ParamsManager.NeedLevelLoad, keeping that name
 * in needLevelLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using ui;

public class loaderSceneController : MonoBehaviour
{
	public string needLevelLoad;

	// Use this for initialization
	private void Start()
	{
		
		UIManager uim = ObjectsManager.UiManager;
		needLevelLoad = ParamsManager.NeedLevelLoad;
		SceneManager.LoadScene(needLevelLoad);
	}

	private IEnumerator ClearMemory()
	{
		yield return new WaitForEndOfFrame();
		Resources.UnloadUnusedAssets();
	}

}
