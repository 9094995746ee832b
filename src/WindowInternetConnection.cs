/*
 * A popup that registers itself on Start, muting map particles and playing the open sound. Closing
 * routes through DestroyWindow, which destroys it and restores particles once no windows remain
 * active.
 */
using UnityEngine;

public class WindowInternetConnection : UIWindow
{
	void Start() 
	{
	   CreateUiWindow();
	}
	public override void CreateUiWindow(bool needAnimation = true)
	{
		ObjectsManager.DeActiveParticlesOnMap();
		base.CreateUiWindow ();
	
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
	}
	public override void CloseUiWindow()
	{
		WindowClosedCallBack = DestroyWindow;
		
		base.CloseUiWindow();
	}
	private void DestroyWindow()
	{
		Destroy(gameObject);
		if(ObjectsManager.UiManager.ActiveWindowsInGame.Count == 0)
			ObjectsManager.ActivateParticlesOnMap();

	}
}
