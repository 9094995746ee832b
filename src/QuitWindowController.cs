/*
 * Quit confirmation window that opens itself with a popup sound in Start and destroys its object
 * once the close sequence finishes. CloseGame exits through MainController on Android and through
 * Application.Quit elsewhere.
 */
using UnityEngine;

public class QuitWindowController : UIWindow 
{
    public delegate void QuitEvent();
    public static event QuitEvent AndroidCloseEvent;

    public GameObject labelQuit;
    public GameObject labelInGame;

	// Use this for initialization
	void Start ()
	{
        CreateUiWindow();
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);      
	}

    public void SetLabels(bool inGame)
    {
        // Outside a game the in-game label is hidden; in a game nothing changes.
        if (!inGame)
        {
            labelInGame.SetActive(false);
        }
    }

    public static QuitWindowController GetQuitWindowController()
    {
        // Finds the window by the name Unity gives a clone of the quitWindow prefab; the first
        // match is used and no match throws.
        return GameObject.Find("quitWindow(Clone)").GetComponent<QuitWindowController>();
    }

	public void CloseQuitWindow()
	{                               
		CloseUiWindow();
	}

    public override void CloseUiWindow()
    {
        // Assigned before the base close so the finished close destroys the window.
        WindowClosedCallBack = DestroyWin;
        base.CloseUiWindow();
    }

    void DestroyWin()
    {
        GameObject.Destroy(gameObject); 
    }

	public void CloseGame()
	{             
        if (Application.platform == RuntimePlatform.Android)
        {
            MainController.RealApplicationQuit();
        }
        else
        {
            Application.Quit();
        }
	}

}
