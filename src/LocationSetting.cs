/*
 * Keeps its game object alive across scene loads.
 */
using UnityEngine;

public class LocationSetting : MonoBehaviour {
	
	#region Mono

	void Start () {
		DontDestroyOnLoad (gameObject);
	}
	
	#endregion
}
