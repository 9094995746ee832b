/*
 * Closes the assigned ConnectToFBWindow pop-up when the mouse is pressed on this object.
 */
using UnityEngine;

public class ClickOnUITexture : MonoBehaviour {

	public ConnectToFBWindow Parent;

	void Start () 
	{
	}

	void Update () 
	{

	}

	void OnMouseDown()
	{
	        Parent.ClosePopUp();
	}
}
