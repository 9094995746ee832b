/*
 * Quit-confirmation popup. Start plays the open sound and shows the window, and Continue closes
 * and destroys it. GoToMenu costs a life, then hands the window to RestartCb or, without one,
 * removes it from the queue and broadcasts "BackToMenu".
 */
using UnityEngine;

public class LevelQuitController : UIWindow
{
	public RestartLevel RestartCb;

	private void Start()    
	{
		ObjectsManager.AudioManager.InstanceSound( AudioManager.SoundsType.PopUpOpen );
		CreateUiWindow ( true );
	}

	private void Awake() {}


	public void Continue()
	{
		CloseUiWindow ();
	}


	public void GoToMenu()
	{
		ObjectsManager.AudioManager.StopScoreLoopSound();
		ObjectsManager.AudioManager.InstanceSound( AudioManager.SoundsType.ButtonStandart );

        LivesController.GetLivesController().DeleteLive();

		ParamsManager.NeedTimers = true;


        if (RestartCb != null)
        {
            RestartCb(this);
        }
        else
        {
            ObjectsManager.UiManager.JustRemoveWindowFromQueue(this);
            Messenger.Broadcast("BackToMenu");
        }
	}
	
	
	public override void CloseUiWindow ()
	{
		// Assigned before the base close runs, so the callback it uses is DestroyWindow.
		WindowClosedCallBack = DestroyWindow;
		base.CloseUiWindow ();
	}


	private void DestroyWindow()
	{
		Destroy ( gameObject );
	}


	private void Update () {}


    public delegate void RestartLevel(UIWindow window);
}
