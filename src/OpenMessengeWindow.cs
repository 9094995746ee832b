using UnityEngine;

/// <summary>
/// Shows the assigned window when this object is clicked.
/// </summary>
public class OpenMessengeWindow : MonoBehaviour {

    public GameObject MessengeWindow;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        MessengeWindow.SetActive(true);
    }
}
