/*
 * Runs an about window built on UIWindow. Enabling it calls CreateUiWindow and plays a pop-up
 * sound, and each link button plays a click and opens a URL taken from Terms. Closing goes through
 * the base CloseUiWindow with a callback that deactivates the object.
 */
using UnityEngine;

public class WindowAboutController : UIWindow{
    public GameObject SettingsWindow;
	// Use this for initialization
	void Start () 
    {
	}
	
	void Update () 
    {
	}
    
    void OnEnable()
    {
        CreateUiWindow(true);
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
    }

	public void ClickEULAButton ()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        Application.OpenURL(Terms.urlForEULA());
    }

    public void ClickPolicyButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        Application.OpenURL(Terms.urlForPrivacyPolicy());
    }
    public void ClickTermsButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        Application.OpenURL(Terms.urlForTOS());
    }

    override public void CloseUiWindow()
    {
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }
    /// <summary>
    /// Only deactivates the object, so OnEnable runs again and re-creates the window the next time
    /// it is shown.
    /// </summary>
    void DestroyWindow()
    {
        gameObject.SetActive(false);
    }
    public void Close()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        CloseUiWindow();
    }
}
