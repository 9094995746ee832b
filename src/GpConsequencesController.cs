/*
 * Pop-up that offers a sign-in. OpenGpConsequencesWindow instantiates the prefab from Resources
 * and stores the callback. Start then parents the window under "UI Root", plays the open sound and
 * runs the base open. SignIn closes the window with a flag set; when the close finishes,
 * DestroyWindow starts GpController.InitAndConnect with the callback before destroying the pop-up.
 * Any other close only destroys it.
 */
using UnityEngine;

public class GpConsequencesController : UIWindow {

    public System.Action<bool> CallBack;
	private const string PREFAB_PATH = "Prefabs/GpConsequencesPrefab";
		bool _needSignIn;
	// Use this for initialization
	void Start ()
	{
		CreateUiWindow ();
	}
	
	public static void OpenGpConsequencesWindow(System.Action<bool> callBack)
	{
		var prefab = Instantiate (Resources.Load (PREFAB_PATH)) as GameObject;
		// The callback is assigned right after Instantiate, before Start runs on the new window.
		prefab.GetComponent<GpConsequencesController> ().CallBack = callBack;
	}

	public override void CreateUiWindow (bool needAnimation = true)
	{
		transform.parent = GameObject.Find("UI Root").transform;
		// Scale and position are reset after reparenting so the window sits centred at its
		// authored size inside the root.
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
        base.CreateUiWindow ();
	}

	public void SignIn()
	{
		_needSignIn = true;
		CloseUiWindow ();
	}

	public override void CloseUiWindow()
	{
		WindowClosedCallBack = DestroyWindow;
		base.CloseUiWindow();
	}
	private void DestroyWindow()
	{
		if (_needSignIn)
			GpController.InitAndConnect (CallBack);
		Destroy (gameObject);
	}
}
