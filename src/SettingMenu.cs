/*
 * Settings window for sound and music, Facebook and Google Play sign-in, help, about, quit and
 * purchase restore. Awake registers it in ObjectsManager and caches the audio manager, which
 * SetSoundParams and SetMusicParams then use; Start loads the saved toggles from PlayerPrefs and
 * applies them to the checkboxes, icons and audio. Each toggle click flips its flag, reapplies it
 * and saves both flags. OnEnable refreshes the scene-dependent and sign-in buttons through
 * UpdateParams, which also assigns _socialNetManager for log-out. Closing hands destruction to
 * SettingsPanel and reshows the in-game pause panel if one is linked.
 */
using UnityEngine;
using Facebook.Unity;

public class SettingMenu : UIWindow 
{
    /// <summary>
    /// PlayerPrefs keys; each value is the bool written with ToString, "True" or "False".
    /// </summary>
    public const string KEY_FOR_SAVE_SOUND_SETTING = "SoundEnabledUserSet228";
    public const string KEY_FOR_SAVE_MUSIK_SETTING = "MusikEnabledUserSet228";

    public UISprite SoundCheckBox;
    public UISprite MusicCheckBox;
    public UISprite SoundIcon;
    public UISprite MusicIcon;

    public GameObject QuitButton;
    public GameObject QuitWindow;

    public GameObject _aboutWindow;

    public bool soundIsEnable = false;
    public bool musicISEnable = false;

    public string checkboxActiveName;
    public string checkboxDeActiveName;

    public string soundDeActiveName;
    public string soundActiveName;
    public string musicDeActiveName;
    public string musicActiveName;

    // Use this for initialization
    void Start () 
	{
        // Publishes this window's store wait panel through ObjectsManager.
        ObjectsManager.WaitForStorePanel = WaitForStorePanel;
        CreateUiWindow();
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
        LoadSelectedSoundParams();
        SetSoundParams();
        SetMusicParams();
    }

    void SaveSelectedSoundParams()
    {
        PlayerPrefs.SetString(KEY_FOR_SAVE_MUSIK_SETTING,musicISEnable.ToString());
        PlayerPrefs.SetString(KEY_FOR_SAVE_SOUND_SETTING, soundIsEnable.ToString());
    }

    void LoadSelectedSoundParams()
    {
        // A missing key returns an empty string, which fails TryParse, so first launch defaults
        // both settings to true; a stored "False" yields false.
        string soundKey = PlayerPrefs.GetString(KEY_FOR_SAVE_SOUND_SETTING);
        string musikKEy = PlayerPrefs.GetString(KEY_FOR_SAVE_MUSIK_SETTING);
        bool li1, li2;

        if(bool.TryParse(soundKey, out li1))
        {
            soundIsEnable = bool.Parse(soundKey);
        }
        else
        {
            soundIsEnable = true;
        }

        if (bool.TryParse(musikKEy, out li2))
        {
            musicISEnable = bool.Parse(musikKEy);
        }
        else
        {
            musicISEnable = true;
        }
    }

    void Awake()
    {
        // Runs before Start and OnEnable, so _AudioManager is cached before SetSoundParams uses
        // it.
        ObjectsManager.SettingsMenu = this;
        _AudioManager = ObjectsManager.AudioManager;
    }

    public static SettingMenu GetSettingMenu()
    {
        return ObjectsManager.SettingsMenu;
    }

    public void SetSoundParams()
    {
        if (soundIsEnable)
        {
            SoundCheckBox.spriteName = checkboxActiveName;
            SoundIcon.spriteName = soundActiveName;
        }
        else
        {
            SoundCheckBox.spriteName = checkboxDeActiveName;
            SoundIcon.spriteName = soundDeActiveName;
        }

        // The audio manager receives the flag on every call, not only when it changes.
        _AudioManager.ApplySoundSetting(soundIsEnable);
    }

    public void SetMusicParams()
    {
        if (musicISEnable)
        {
            MusicCheckBox.spriteName = checkboxActiveName;
            MusicIcon.spriteName = musicActiveName;
        }
        else
        {
            MusicCheckBox.spriteName = checkboxDeActiveName;
            MusicIcon.spriteName = musicDeActiveName;
        }

        _AudioManager.ApplyEnabledMusik(musicISEnable);
    }

    public void ClickSoundButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        soundIsEnable = !soundIsEnable;
        SetSoundParams();
        // Both flags are saved together, so a music-only change also rewrites the sound key.
        SaveSelectedSoundParams();
    }

    public void ClickMusicButton()
    {

        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        musicISEnable = !musicISEnable;
        SetMusicParams();
        SaveSelectedSoundParams();
    }

    public GameObject _parent;
    public bool inGame;
    public GameObject pausePanelInGame;

    public GameObject LogInButton;
    public GameObject LogOutButton;
    SocialNetManager _socialNetManager;
    public AudioManager _AudioManager;

    public GameObject HelpScreen;

    public GameObject GpButtonLabelSignIn;
    public GameObject GpButtonLabelSignOut;
    private bool _initConnectionStarted = false;

	public GameObject RestoreButton;
    public GameObject WaitForStorePanel;

    public void ClickHelpButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
      
        HelpScreen.SetActive(true);
        gameObject.SetActive(false);

    }
    public void ClickRestoreButton()
    {
        ObjectsManager.IapManager.RestorePurchases();
    }

    public void UpdateParams()
    {
        bool flagForIap = false;
        // A MapResizer in the scene marks the map screen: the quit button is hidden there, and the
        // restore button is shown only on iPhone or the macOS editor.
        if (FindObjectOfType<MapResizer>()!=null)
        {
            QuitButton.SetActive(false);

            if (Application.platform ==  RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor) 
            {
                RestoreButton.SetActive(true);
            }
            flagForIap = true;
        }

        // Assigned here so ClickLogOutButton has a manager; OnEnable runs this before any click.
        _socialNetManager = SocialNetManager.GetSocialNetManager();
        // Exactly one of the login and logout buttons stays active, chosen by the current Facebook
        // login state.
        if (FB.IsLoggedIn)
        {
            LogInButton.SetActive(false);
            LogOutButton.SetActive(true);
        }else
        {
            LogOutButton.SetActive(false);
            LogInButton.SetActive(true);
        }
        UpdateGpButtonStatus();

        // Registers this window as the target for the back action.
        ui.UIManager.GetUiManager().anyWindowForBack = gameObject;
    }

    void OnEnable()
    {
        UpdateParams();
    }

    public void ClickAboutButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        gameObject.SetActive(false);
        _aboutWindow.SetActive(true);
    }

	public void ClickQuitButton()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		Instantiate(QuitWindow, transform.position, Quaternion.identity);
		// Instantiate names the copy with "(Clone)" at once, so the lookup finds the new window
		// immediately.
		QuitWindowController.GetQuitWindowController().SetLabels(inGame);
    }

    public void ClickLogInButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        SocialNetManager.TryConnectToFb();
        // Refreshes the buttons from the login state at the moment of the call.
        UpdateParams();
    }

    public void ClickLogOutButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        _socialNetManager.FbLogOut();
        UpdateParams();
    }

    public void ClickGpButton()
    {
        if (GpController.Connected)
        {
            GpController.Disconnect();
            UpdateGpButtonStatus();
        }
        else if (FuseSDK.Connected() && !_initConnectionStarted)
        {
            _initConnectionStarted = true;
            GpConsequencesController.OpenGpConsequencesWindow((success) =>
            {
                // The callback clears the flag and refreshes the labels whatever the success
                // value.
                _initConnectionStarted = false;
                UpdateGpButtonStatus();
            });
        }
        else
        {
            ObjectsManager.UiManager.CreateNeedConnectionWindow();
        }
    }

    private void UpdateGpButtonStatus()
    {
        // Exactly one label is shown, taken from the current connection state.
        GpButtonLabelSignIn.SetActive(!GpController.Connected);
        GpButtonLabelSignOut.SetActive(GpController.Connected);
    }

    public override void CloseUiWindow()
    {
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
        // pausePanelInGame is optional and reshown only when linked.
        if (pausePanelInGame!=null)
        {
            pausePanelInGame.SetActive(true);
        }
    }

    public void DestroyWindow()
    {
        // The SettingsPanel found in the scene destroys the whole settings prefab, this window
        // included.
        FindObjectOfType<SettingsPanel>().DestroySettingPanel();
    }

	public void ClickCloseButton()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		CloseUiWindow();
	}

}
