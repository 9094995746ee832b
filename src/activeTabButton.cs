using UnityEngine;

public class activeTabButton : MonoBehaviour
{
	
	public shopTabsController _ShopTabsController;
	public GameObject activeTexture;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Clears every tab first, so only this tab's texture is left shown.
	/// </summary>
	void OnClick()
	{
		_ShopTabsController.DeActiveAll();
		activeTexture.SetActive(true);
	}
	
}
