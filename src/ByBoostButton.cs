using UnityEngine;

/// <summary>
/// Button on a shop item, linked to it through _parent.
/// </summary>
public class ByBoostButton : MonoBehaviour {

	public boostItemController _parent;

	// Use this for initialization
	void Start () {
	    
	}

	// Update is called once per frame
	void Update () {
	    
	}
    
	private void OnClick()
	{
	    
	}
}
