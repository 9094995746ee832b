/*
 * Hides the invite-friends window on click, or when a "CloseInviteFriends" message is broadcast
 * through Messenger.
 */
using UnityEngine;

public class CloseInviteFriends : MonoBehaviour
{
	public GameObject InviteFriendsWindow;


	void Start () 
	{
		Messenger.AddListener ("CloseInviteFriends", Close);
	}
	
	void Update () 
	{
	}

	public void Close()
	{
		InviteFriendsWindow.SetActive (false);
	}

	void OnClick()
	{
		Close ();
	}
}
