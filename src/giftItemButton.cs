using UnityEngine;
using ui;

public class giftItemButton : MonoBehaviour {

    /// <summary>
    /// These are set per button in the Inspector.
    /// </summary>
    public int itemNumber;
    public CollectionsController Collections;
    public string itemName;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnClick()
    {
    }
}
