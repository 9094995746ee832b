using UnityEngine;

/// <summary>
/// Finds the scene object named "Camera" at start; throws if it is missing.
/// </summary>
public class ScrollElementOnMouse : MonoBehaviour {
    public Camera _cam;
    public Vector3 objectPosOnScreen = new Vector3();
    public int SizeOnScreen = 408;
	// Use this for initialization
	void Start () {
        _cam = GameObject.Find("Camera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

    }
}
