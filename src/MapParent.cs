/*
 * Holds the markers parent and a map anchor; its methods are empty.
 */
using UnityEngine;

public class MapParent : MonoBehaviour {
	public Transform markersParent;
	public UIAnchor _mapAnchor;

	void Awake () {
	
	}
	
	void Start () {
	}

	void Update () {

	}
}
