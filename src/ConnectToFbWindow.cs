/*
 * A popup that asks for a Facebook login over the level-completed window. On Start it pauses that
 * window's animation, registers itself in ObjectsManager, raises the login button's depth to 12000
 * and fades in the spirit. OnDestroy resumes the animation. Logging in or closing notifies the
 * owning ShowFBLoginWindowController and destroys this object.
 */
using Core.Data;
using UnityEngine;

public class ConnectToFBWindow : MonoBehaviour {

    public UISprite DialogSprite;
    public UISprite SpiritSprite;
    public TweenAlpha SpiritTween;
    public TweenAlpha DialogTween;
    private bool tweenStarted;

    public UIAnchor[] _Anchors;
    
    public ShowFBLoginWindowController controller;
    public UIButton ButtonForTap;
    private levelCompletedWinManager _levelCompletedWinManager;

	// Use this for initialization
	void Start ()
	{
	    _levelCompletedWinManager = FindObjectOfType<levelCompletedWinManager>();
	    _levelCompletedWinManager.StartOrStopAnimation(true);
	    ObjectsManager.ConnectToFbWindow = this;
        ObjectsManager.FBLogInButtonDepthController.ChangeDepth(12000);
	    StartSpiritAnimation();
	}

    public static string keySaveFirstFBLogin = "keySaveFirstFBLogin";

    /// <summary>
    /// Reparents the popup under Container and resets its local scale and position to the
    /// container's origin. Each anchor is then pointed at Container so anchoring follows the new
    /// parent.
    /// </summary>
    public void SetUIRoot(GameObject Container)
    {
        transform.parent = Container.transform;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        foreach (var anchor in _Anchors)
        {
            anchor.container = Container;
        }
    }

	public void StartSpiritAnimation()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.SpawnSpirit);
        // The spirit and dialog fades both use 0.7 s before playing forward.
        SpiritTween.duration = 0.7f;
        SpiritTween.PlayForward();
	}
    
    public void StartDialogAnimation()
    {
        DialogTween.duration = 0.7f;
        DialogTween.PlayForward();
    }

	public void ClosePopUp()
	{
		controller.DestroyPrefabCB();
		Destroy(gameObject);
	}

    private void ActivatebuttonForTap()
    {
        ButtonForTap.isEnabled = true;
    }

    /// <summary>
    /// Starts the connection attempt before the popup closes.
    /// </summary>
    public void FBLogIn()
    {
        SocialNetManager.TryConnectToFb();
        ClosePopUp();
    }

    void OnDestroy()
    {
        _levelCompletedWinManager.StartOrStopAnimation(false);
    }
}
