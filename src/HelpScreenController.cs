/*
 * Paged help screen that shows one element of ComixsArray at a time. Enabling the object opens the
 * window, plays a sound, loads localized button texts and shows page 0. Next and Back change the
 * index i, and ChangeComix activates only that page and updates the buttons. Reaching index 10
 * closes the help, and the close callback deactivates the object.
 */
using UnityEngine;

public class HelpScreenController : UIWindow {

    [SerializeField]private GameObject[] ComixsArray;
    private int i;
    public GameObject BackButton;
    public UILabel NextButtonLabel;
    public UILabel BackButtonLabel;
    private string _backButtonText;
    private string _nextButtonText;
    private string _okButtonText;

    private const string BackButtonTextKey = "In_Help_Back_Button_Text_Key";
    private const string NextButtonTextKey = "In_Help_Next_Button_Text_Key";
    private const string OkButtonTextKey = "In_Help_Ok_Button_Text_Key";

    public GameObject SettingsPanel;

    /// <summary>
    /// Blocks repeated Next clicks until ChangeComix has shown the new page; Back does not check
    /// this flag.
    /// </summary>
    private bool _canInteract;
	void Start ()
	{

	}
	
	void Update ()
	{
	
	}

    void OnEnable()
    {
        CreateUiWindow();
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
        // Texts are reloaded on each enable. The Back label is set once here, while the Next label
        // switches between Next and OK in ChangeComix.
        _backButtonText = Language.Get(BackButtonTextKey);
        _nextButtonText = Language.Get(NextButtonTextKey);
        _okButtonText = Language.Get(OkButtonTextKey);
        BackButtonLabel.text = _backButtonText;
        i = 0;
        ChangeComix();
    }

    void OnDisable()
    {
        CloseUiWindow();
    }


    public override void CreateUiWindow(bool needAnimation = true)
    {
        _canInteract = true;
        base.CreateUiWindow();
    }

    public override void CloseUiWindow()
    {
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }
    void DestroyWindow()
    {
        gameObject.SetActive(false);
    }


    public void CloseHelp()
	{
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        CloseUiWindow();
	}
    private void ChangeComix()
    {
        // Index 10 is one past the last page, so the screen closes instead. ComixsArray needs at
        // least ten entries because indices 0 to 9 are shown.
        if (i == 10)
        {
            // _canInteract stays false on this path until the next OnEnable, where CreateUiWindow
            // sets it back to true.
            CloseHelp();
            return;
        }
        foreach (var comix in ComixsArray)
            comix.SetActive(false);
        ComixsArray[i].SetActive(true);
        // Back is hidden on page 0, which keeps Back clicks from moving i below zero.
        if(i==0)
            BackButton.SetActive(false);
        else
            BackButton.SetActive(true);
        // Example: at i = 9, the tenth page, the button reads OK; pressing Next makes i = 10 and
        // closes the help.
        if (i > 8)
            NextButtonLabel.text = _okButtonText;
        else
            NextButtonLabel.text = _nextButtonText;

        _canInteract = true;
    }
    public void ClickNextButton()
    {
        if (!_canInteract)
            return;
        _canInteract = false;
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        i++;
        ChangeComix();
    }
    public void ClickBackButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        i--;
        ChangeComix();
    }

}
