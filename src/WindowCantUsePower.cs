/*
 * Shows a popup saying a boost can't be used here. CreateInstance picks the description by boost
 * type, instantiates the prefab under the settings UI root and fills both labels. Start then
 * registers the window, which mutes map particles and turns off camera control, grid control and
 * timers. Closing sets DestroyWindow as the close callback. After the base close, DestroyWindow
 * restores those controls, clears IsEnable and destroys the object. It re-enables map particles
 * once no windows remain active.
 */
using UnityEngine;

public class WindowCantUsePower : UIWindow
{
    public enum BoostType
    {
        normal, metamorphose
    }

    private const string WINDOW_PATH = "UI/CantUsePower";
    private const string TAG_LOCALIZATION_KEY = "cant_use_destr_tag";
    private const string DESTRUCTIVE_BOOST_LOCALIZATION_KEY = "cant_use_destr_power";
    private const string METAMORPHOSE_LOCALIZATION_KEY = "cant_use_metamorphose";
    /// <summary>
    /// Set before the prefab is instantiated and cleared only in DestroyWindow, so it reads true
    /// for as long as the popup exists.
    /// </summary>
    public static bool IsEnable;
    
    public UILabel LableTag;
    public UILabel LabelDescription;

    private BoostType _windowBoostType;

    public static void CreateInstance(BoostType windowType)
    {
        string metamozTag = Language.Get(TAG_LOCALIZATION_KEY);
        string metamozDescription=string.Empty;
        
        switch (windowType)
        {
            case BoostType.metamorphose:
                metamozDescription = Language.Get(METAMORPHOSE_LOCALIZATION_KEY);
                break;
            case BoostType.normal:
                metamozDescription = Language.Get(DESTRUCTIVE_BOOST_LOCALIZATION_KEY);
                break;
        }
        
        IsEnable = true;
        GameObject currentInstance = (GameObject)Instantiate(Resources.Load(WINDOW_PATH) as GameObject);
        currentInstance.transform.parent = GameObject.Find("UI Root Settings").transform;
        currentInstance.transform.localScale = Vector3.one;
        currentInstance.transform.localPosition = Vector3.zero;

        WindowCantUsePower mWindow = currentInstance.GetComponent<WindowCantUsePower>();
        mWindow.LableTag.text = metamozTag;
        mWindow.LabelDescription.text = metamozDescription;
    }
    
	void Start () 
	{
       CreateUiWindow();
	}

	public override void CreateUiWindow(bool needAnimation = true)
	{
		ObjectsManager.DeActiveParticlesOnMap();
		
		// Called without the argument, so the base always receives needAnimation as true.
		base.CreateUiWindow();

		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);

		ObjectsManager.CameraController.ControllEnabled = false;
		ObjectsManager.GridController.EnableControl = false;
		ParamsManager.NeedTimers = false;
	}
	
	public override void CloseUiWindow()
	{
		WindowClosedCallBack = DestroyWindow;
		base.CloseUiWindow();
	}

	private void DestroyWindow()
	{
		ObjectsManager.CameraController.ControllEnabled = true;
		ObjectsManager.GridController.EnableControl = true;
		ParamsManager.NeedTimers = true;
		IsEnable = false;
		Destroy(gameObject);
        
		if(ObjectsManager.UiManager.ActiveWindowsInGame.Count == 0)
		   ObjectsManager.ActivateParticlesOnMap();
	}
	
}
