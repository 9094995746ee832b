/*
 * Opens the gift window on click, but only when no GiftWindowController exists in the scene, so
 * repeated clicks never stack windows; the new window is reset to unit scale at _UIRoot's origin.
 */
using UnityEngine;

public class OpenGiftWindowButton : MonoBehaviour 
{
	public GameObject GiftWindow;
	public GameObject _UIRoot;
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClick() 		
	{
		GiftWindowController giftController = FindObjectOfType<GiftWindowController>();

		if (giftController==null)
		{
            ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
            GameObject obj = (GameObject)Instantiate(GiftWindow);
			obj.transform.parent = _UIRoot.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
		}
	}
}
