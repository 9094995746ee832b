using UnityEngine;

public class shopItemDescriptionController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick ()
	{
		// Deactivating the whole object also stops this script's Update calls.
		gameObject.SetActive(false);
	}
}
