/*
 * Holder that survives scene loads and creates or destroys the settings panel prefab as its child.
 * While a panel exists the pause button is deactivated through a Messenger broadcast, and
 * DestroySettingPanel plays a close sound, removes the panel and reactivates the pause button.
 */
using UnityEngine;

public class SettingsPanel : MonoBehaviour 
{
		public GameObject QuitWindow;

		private GameObject _panel;
		private string settingPanelResourcesPatch = "Prefabs/SettingsPanel";

		// Use this for initialization
		void Start () 
		{
			DontDestroyOnLoad(gameObject);
		}
		
		// Update is called once per frame
		void Update () 
		{		
		}

		public void InstanceSettingPanel()
		{
			_panel = (GameObject)Instantiate(Resources.Load(settingPanelResourcesPatch));
			// The panel is reset to unit scale at the holder's origin after parenting.
			_panel.transform.parent = transform;
			_panel.transform.localScale = Vector3.one;
			_panel.transform.localPosition = Vector3.zero;
            Messenger.Broadcast(Pause.MessageDeActivatePauseBtn);
		}

		public void DestroySettingPanel()
		{
            ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ClosePopUp);
			Destroy(_panel);
			_panel = null;
            Messenger.Broadcast(Pause.MessageActivatePauseBtn);
		}

		public static SettingsPanel GetSettingsPanel()
		{
			// Finds the holder by its object name; a missing object throws.
			return GameObject.Find("UI Root Settings").GetComponent<SettingsPanel>();
		}
	
		public void OpenQuitWindow()
		{

		}
}
