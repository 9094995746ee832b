using UnityEngine;

public class ClearSaves : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    
	}

	// Update is called once per frame
	void Update () {
	    
	}
    
	private void OnClick()
	{
	    // Deletes every PlayerPrefs key, and this cannot be undone.
	    PlayerPrefs.DeleteAll();
	}
}
