using UnityEngine;
using Facebook.Unity;

public class buttonFBLogin : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// NGUI calls OnClick on this button; an existing login skips the connect step and goes
	/// straight to the preloader.
	/// </summary>
	private void OnClick() {
	    if (!FB.IsLoggedIn){
		    var socialNetManager = SocialNetManager.GetSocialNetManager();
	        SocialNetManager.TryConnectToFb();
		} else {
			var socialNetManager = SocialNetManager.GetSocialNetManager();
		    socialNetManager.IsLogin = true;
		    Messenger.Broadcast("startPreLoader");
		}
	}
}
