using UnityEngine;

public class deActiveTabButton : MonoBehaviour {

    public shopTabsController _ShopTabsController;
    public GameObject activeTexture;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnClick()
    {
        // Switching this texture on after DeActiveAll keeps it on even if DeActiveAll turns it
        // off.
        _ShopTabsController.DeActiveAll();
        activeTexture.SetActive(true);
    }
}
