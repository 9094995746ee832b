using UnityEngine;

public class categoryElement : MonoBehaviour
{	
	public ShopController _ShopController;
	public string type;
	public UILabel _Label;
	public UISprite _sprite;
	public UIAnchor _anchor;
	public UIAnchor _anchLabel;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnPress()
	{
	
	}
	
	/// <summary>
	/// The type is set before FilterTabs and FilterProcess, which run in that order.
	/// </summary>
	void OnClick()
	{
		_ShopController.ActiveItemsType = type;
		_ShopController.FilterTabs();
		_ShopController.FilterProcess();
	}
}
