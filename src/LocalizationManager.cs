/*
 * Plain class with empty Start and Update methods and no state.
 */
using UnityEngine;
public class LocalizationManager {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
