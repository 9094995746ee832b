using UnityEngine;

/// <summary>
/// Holds a collection number and collections reference; Start and Update are empty.
/// </summary>
public class byCollectionButton : MonoBehaviour 
{
	public int collectionNumber;
	public ui.CollectionsController Collections;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
