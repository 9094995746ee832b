/*
 * On click, shows an ad only once the ads manager has read its data and its postresultsFlag is
 * set.
 */
using UnityEngine;

public class ShowAdsOnLevelQuit : MonoBehaviour 
{
	private AdsManager _adsManager;

	void Start () 
	{
		_adsManager = AdsManager.GetAdsController();
	}

	void Update () 
	{
	
	}
	
	void OnClick() 		
	{
		if (_adsManager.dataIsRead && _adsManager._adsParams.postresultsFlag)
		{
			_adsManager.ShowAds();
	    }
	}
}
