using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Button linked to a LivesController through _LivesController.
/// </summary>
public class ByLifeButton : MonoBehaviour {

	public LivesController _LivesController;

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
