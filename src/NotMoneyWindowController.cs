using UnityEngine;

/// <summary>
/// Closes by destroying the assigned parent object, not this window.
/// </summary>
public class NotMoneyWindowController : UIWindow
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



    public GameObject parent;

    public void CloseWindow()
    {
        Destroy(parent);
    }
}
