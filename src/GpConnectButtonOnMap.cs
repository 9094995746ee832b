/*
 * Hides itself at start unless GpController reports a connection. On click, it opens the
 * achievements screen through Unity's Social API.
 */
using UnityEngine;

public class GpConnectButtonOnMap : MonoBehaviour
{
	bool _connectedSessionStarted;
	UITexture _texture;
	void Start () 
    {
		_texture = GetComponent<UITexture> ();
		if (!GpController.Connected)
    		gameObject.SetActive (false);

	}

	public void OnClick()
	{
			Social.ShowAchievementsUI();
	}
}
