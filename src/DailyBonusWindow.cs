/*
 * Destroys the Parent object once the base close sequence has finished. Opening simply defers to
 * the base window.
 */
using UnityEngine;

public class DailyBonusWindow : UIWindow
{
	public GameObject Parent;
	void Start () 
	{
	
	}

	public override void CloseUiWindow()
	{
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }
    void DestroyWindow()
	{
		Destroy (Parent);
	}

	public override void CreateUiWindow (bool needAnimation = true)
	{	
		// needAnimation is not passed on; the base always receives its default.
		base.CreateUiWindow ();
	}
}
