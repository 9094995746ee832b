using UnityEngine;

/// <summary>
/// Holds an item number and collections reference; its click handler has no body.
/// </summary>
public class askItemButton : MonoBehaviour 
{
	public int itemNumber;
	public ui.CollectionsController Collections;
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
