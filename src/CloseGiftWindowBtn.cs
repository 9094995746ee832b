using UnityEngine;
using ui;

public class CloseGiftWindowBtn : MonoBehaviour {

    public GameObject parent;
	// Use this for initialization
	void Start () {
	    
	}

    private void OnEnable()
    {
        // Each time this becomes active, it registers as the window the back action targets.
        UIManager.GetUiManager().anyWindowForBack = this.gameObject;
    }

	// Update is called once per frame
	void Update () {
	    
	}
    
	private void OnClick()
	{
	    parent.SetActive(false);
	}
}
