using UnityEngine;

public class friendOnMapController : MonoBehaviour {

    /// <summary>
    /// The avatar texture is assigned in the Inspector. This component has no behaviour of its own.
    /// </summary>
    public UITexture ava;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
