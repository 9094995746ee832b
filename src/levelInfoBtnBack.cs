/*
 * Button handler that sets the pending level to MainMap on click and hands off to
 * GameLoaderSceneController.
 */
using UnityEngine;
using ui;

public class levelInfoBtnBack : MonoBehaviour
{
	public UIManager _UiManager;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	void OnClick()
	{
        _UiManager = ObjectsManager.UiManager;

		ParamsManager.NeedLevelLoad = "MainMap";
        GameLoaderSceneController.LoadScene();

	}

}
