using UnityEngine;

/// <summary>
/// Empty component, likely only a marker or attach point for the game root object.
/// </summary>
public class GameRoot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
