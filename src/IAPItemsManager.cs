/*
 * Registers itself in ObjectsManager, survives scene loads, and closes any open BuyingAdsBlock
 * window on request.
 */
using UnityEngine;

public class IAPItemsManager : MonoBehaviour 
{
	public string[] AndroidItems;

	void Start()
	{
        ObjectsManager.IapItemsManager = this;
        DontDestroyOnLoad(gameObject);
	}

	public void RemoveAdsWindow()
	{
		if (FindObjectOfType<BuyingAdsBlock>() != null)
		{
            FindObjectOfType<BuyingAdsBlock>().CloseWindow();
		}
	}
}
