using UnityEngine;

/// <summary>
/// NGUI button holding a gift window controller assigned in the inspector.
/// </summary>
public class SendGiftButton : MonoBehaviour 
{
	public GiftWindowController _GiftWindowController;
	// Use this for initialization
	void Start () 
	{
		 
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnClick() 		
	{
       
	}
}
