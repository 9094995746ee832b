/*
 * Close button of the daily bonus popup. When enabled, it registers its object as the UI manager's
 * anyWindowForBack. When clicked, it plays the button and close-popup sounds, then asks its parent
 * controller to close the popup.
 */
using UnityEngine;

public class DailyBonusClose : MonoBehaviour
{

    public DailyBonusController parent;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        ui.UIManager.GetUiManager().anyWindowForBack = gameObject;
    }

    void OnClick()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ClosePopUp);
        parent.ClosePopUp();
    }

}
