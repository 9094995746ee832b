using UnityEngine;
using ui;

/// <summary>
/// Holds references only and has no behaviour.
/// </summary>
public class SelectedTexture : MonoBehaviour {
    public GameObject UIController;
    public UIManager _UiManager;
    public bool one;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
