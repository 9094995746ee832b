using UnityEngine;

public class ClearBoostSlot : MonoBehaviour {

	public boostSlot _parent;

	// Use this for initialization
	void Start () {
	    
	}

	// Update is called once per frame
	void Update () {
	    
	}
    
	/// <summary>
	/// Empties the slot through its owning boostSlot.
	/// </summary>
	private void OnClick()
	{
	    _parent.RemoveBoost();
	}
}
