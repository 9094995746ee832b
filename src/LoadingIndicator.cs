/*
 * Shows a full-screen GUITexture backdrop and draws a wait label every OnGUI. It also has a
 * coroutine that fetches an asset bundle through Unity's cache, keyed by url and version.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadingIndicator : MonoBehaviour
{
	string LoadStatus;

	public string url;
	
	public string AssetName;
	
	public int version;

	public GUISkin skin;

	#region Mono

	void Start()
	{
		// The inset is centered on the object's position. On an 800x600 screen it becomes (-400,
		// -300, 800, 600).
		Rect place = new Rect((-Screen.width) / 2, (-Screen.height) / 2, Screen.width, Screen.height);
		GetComponent<GUITexture>().pixelInset = place;
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnGUI()
	{
		GUI.skin = skin;
		GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.height * 0.2f), "PleaseWait,LoadingData");
	}

	#endregion


	/// <summary>
	/// LoadFromCacheOrDownload reuses the cached bundle when url and version match. A download
	/// error throws out of the coroutine. The bundle's main asset is instantiated only when
	/// AssetName is empty.
	/// </summary>
	IEnumerator DownloadAndCache()
	{
		using(WWW www = WWW.LoadFromCacheOrDownload(url, version))
		{
			LoadStatus = "Level Data loading...";
			yield return www;
			if (www.error != null)
			{
				throw new Exception("WWW download had an error:" + www.error);
			}
			AssetBundle bundle = www.assetBundle;
			if (AssetName == string.Empty)
				Instantiate(bundle.mainAsset);
			// Unload(false) releases the bundle but keeps objects already instantiated from it.
			bundle.Unload(false);
			LoadStatus = "Completed";
		} // memory is freed from the web stream (www.Dispose() gets called implicitly)
	}

}
