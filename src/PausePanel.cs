/*
 * Pause window that is created once in the scene and reused. Awake hands it to the UI manager and
 * hides it; CreateUiWindow shows it, and CloseUiWindow runs the base close with a callback that
 * only deactivates it, then broadcasts "PauseBack". Whenever the panel is disabled, fueElement is
 * switched back on.
 */
using UnityEngine;


public class PausePanel : UIWindow 
{
    public GameObject fueElement;
    public GameObject buttonReplay;
    public GameObject buttonBackToMenu;
    public GameObject buttonContinue;
    public GameObject buttonSettings;

    void Awake()
    {
        ui.UIManager manager = ObjectsManager.UiManager;
        manager.pausePanel = gameObject;
        gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () 
    {
	
	}

    public override void CreateUiWindow(bool needAnimation = true)
    {
        base.CreateUiWindow(needAnimation);
        gameObject.SetActive(true);
    }

    public override void CloseUiWindow()
    {
        // The callback only deactivates the panel, keeping it alive for the next CreateUiWindow
        // call.
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
        Messenger.Broadcast("PauseBack");
    }

    void DestroyWindow()
    {
        gameObject.SetActive(false);
    }

    // настройка параметров кнопок для того, чтобы пауза работала хорошо в первом левеле
    public void SetPauseParamsForFUELevel()
    {
        // The continue and settings buttons take over the replay and back-to-menu positions before
        // those two are hidden, so no gaps are left.
        Vector2 replayOffset = buttonReplay.GetComponent<UIAnchor>().pixelOffset;
        Vector2 backBtnOffset = buttonBackToMenu.GetComponent<UIAnchor>().pixelOffset;

        UIAnchor anchorContinue = buttonContinue.GetComponent<UIAnchor>();
        UIAnchor anchorSettings= buttonSettings.GetComponent<UIAnchor>();

        anchorContinue.pixelOffset = replayOffset;
        anchorSettings.pixelOffset = backBtnOffset;

        buttonReplay.SetActive(false);
        buttonBackToMenu.SetActive(false);
    }

    void OnDisable()
    {
        // fueElement is optional; when set it is re-enabled each time the panel is disabled.
        if (fueElement!=null)
        {
            fueElement.SetActive(true);
        }
    }

    void OnEnable()
    {

    }

	// Update is called once per frame
	void Update () 
    {
	
	}
}
