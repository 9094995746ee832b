/*
 * A popup that attaches itself under the UI Root, plays its open sound and animates in;
 * CloseUiWindow makes DestroyWindow the closed callback before the base close runs.
 */
using System.Xml.Serialization;
using Core.Managers;
using UnityEngine;

public class FBConsequencesController : UIWindow
{
	private SocialNetManager _socialNetManager;

	private bool _needSignIn;
	
	void Start()
	{
		CreateUiWindow(true);
	}

	public override void CreateUiWindow(bool needAnimation = true)
	{
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
		base.CreateUiWindow(true);

	}

	void Awake()
	{
		_socialNetManager = SocialNetManager.GetSocialNetManager();
	}
	public void SignIn()
	{
		_needSignIn = true;
		CloseUiWindow();
	}

	public override void CloseUiWindow()
	{
		WindowClosedCallBack = DestroyWindow;
		base.CloseUiWindow();
	}


	private void DestroyWindow()
	{
		// Only SignIn sets _needSignIn, so only that close starts FbLogin; any other close clears
		// the post-login action key.
		if (_needSignIn)
		{
			_socialNetManager.FbLogin(false);
		}
		else
		{
			ObjectsManager.SocialNetManager.ActionKeyAfterLogin = string.Empty;
		}
		Destroy(gameObject);
	}
}
