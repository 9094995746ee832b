using UnityEngine;

/// <summary>
/// Each click moves the shop items by gapCoef.
/// </summary>
public class ShopScrollButton : MonoBehaviour {

    public ShopController _shopController;
    public int gapCoef;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        _shopController.MoveItems(gapCoef);
    }
}
