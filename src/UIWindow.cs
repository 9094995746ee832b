/*
 * Base for popup windows. CreateUiWindow takes an optional animation controller from the same
 * object, plays its spawn animation and registers the window in the UI manager's queue.
 * CloseUiWindow runs WindowClosedCallBack through the destroy animation or directly, then
 * unregisters the window and plays the close sound. The manager toggles windows with
 * SelectWindowInQueue and DeSelectWindowInQueue, which keep IsActive in step with the object's
 * active state. Special notification windows block levels from create until close.
 */
using UnityEngine;

/// <summary>
/// ui window.
/// </summary>
public abstract class UIWindow : MonoBehaviour
{
	//callback if need
	public delegate void OnWindowClose();
	/// <summary>
	/// Subclasses set this before calling the base close. With an animation controller it is passed
	/// to StartDestroyAnimation; without one it runs at once.
	/// </summary>
	protected OnWindowClose WindowClosedCallBack;
	
	//animation
	protected WindowAnimationsController _windowAnimationsController;
	
	//ui manager
	protected ui.UIManager UiManager;
	
	//settings for needed managers
	public bool IsActive;
	public bool ItIsNoMoneyWindow;
	public bool ItIsDailyBonus;
	public bool ItIsSpecialNotificationWindow;

	/// <summary>
	/// UiManager is assigned only in CreateUiWindow; a close without it skips the queue removal.
	/// </summary>
	public virtual void CloseUiWindow()
	{
		if(_windowAnimationsController)
	    {
	       if(WindowClosedCallBack!=null)
		     _windowAnimationsController.StartDestroyAnimation(WindowClosedCallBack);
	       else
		     _windowAnimationsController.StartDestroyAnimation(null);
	    }
	    else
	    {
		    if(WindowClosedCallBack!=null)
			    WindowClosedCallBack();
	    }
		
	    if(ItIsSpecialNotificationWindow)
		    ParamsManager.NeedBlockLevels = false;

	    Mlog.Log("call close uiwindow: "+gameObject.name);
	    
	    if(UiManager != null)
		   UiManager.RemoveWindowFromQueue(this);
		
	   ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ClosePopUp);
	}

	public virtual void CreateUiWindow(bool needAnimation = true)
	{
		
	    if(ItIsSpecialNotificationWindow)
		 ParamsManager.NeedBlockLevels = true;
		
		if(gameObject.GetComponent<WindowAnimationsController>())
		    _windowAnimationsController = gameObject.GetComponent<WindowAnimationsController>();

		if(_windowAnimationsController && needAnimation)
			_windowAnimationsController.StartSpawnAnimation();
		
		Mlog.Log("call create uiwindow: "+gameObject.name);
	    //register new ui window
	    UiManager = ObjectsManager.UiManager;
	    if(UiManager != null)
		   UiManager.AddWindowToQueue(this);
	}
	
	public void SelectWindowInQueue()
	{
	    ObjectsManager.DeActiveParticlesOnMap();
		
		gameObject.SetActive(true);
		IsActive = true;
	
	}
	public void DeSelectWindowInQueue()
	{
		IsActive = false;
		gameObject.SetActive(false);
	}
}
