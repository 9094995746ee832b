/*
 * Caches the ads manager in Start; its click handler has an empty body.
 */
using UnityEngine;

public class ShowAdsOnLevelDismiss : MonoBehaviour 
{
	private AdsManager _adsManager;
	
	void Start()
	{
		_adsManager = AdsManager.GetAdsController();
	}
	
	void Update () 
	{
		
	}
	
	void OnClick() 		
	{
	}
}
