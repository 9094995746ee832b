/*
 * Closes the level info panel on click by playing the standard button sound and then asking the UI
 * manager, cached in Start, to destroy the panel with "back".
 */
using UnityEngine;

public class CloseLevelInfo : MonoBehaviour {

	private ui.UIManager _uiManager;
	private MainController _mainController;
	
	void Start () {

		_mainController = MainController.GetMainController();
		_uiManager = ui.UIManager.GetUiManager();
	}
	
	void Update () {
		
	}
	private void goBack()
	{
		_uiManager.DestroyLevelInfo("back");
	}
	private void OnClick()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		goBack();
	}
}
