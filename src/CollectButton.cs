using UnityEngine;
using ui;

/// <summary>
/// The click handler is empty, so this button has no effect yet.
/// </summary>
public class CollectButton : MonoBehaviour {

	public ui.UIManager _manager;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
	}
}
