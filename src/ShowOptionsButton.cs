using UnityEngine;

public class ShowOptionsButton : MonoBehaviour {

	public GameObject _options;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Plays the click sound before opening the settings panel.
	/// </summary>
	void OnClick(){
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);

		SettingsPanel.GetSettingsPanel().InstanceSettingPanel();
	}
}
