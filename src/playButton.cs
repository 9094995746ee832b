/*
 * On click, plays a button sound, shows the game panel and destroys the level info through the UI
 * manager. Awake destroys parent when the level's markerId is 0.
 */
using UnityEngine;
using ui;

public class playButton : MonoBehaviour
{
	public GameObject parent;
	ui.UIManager _uiManager;
    // Use this for initialization
	void Start ()
	{
		_uiManager = ui.UIManager.GetUiManager();
	}

	void Awake()
	{
		if(MainController.GetMainController().ActualLevelData.markerId == 0)
			Destroy(parent);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnClick()
	{
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		_uiManager.UIGamePanel.SetActive(true);
		_uiManager.DestroyLevelInfo("play");
	}
}
