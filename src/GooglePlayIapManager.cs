/*
 * Static holder for Android store product ids and coin-pack values. InitSdk, only on Android,
 * fills CoinsPacksData and takes the item keys from the IAP items manager. ApplyRemoveAds shows
 * the remove-ads window and stores the ad-blocker flag. Price lookup and purchase check both the
 * platform and _setupIsFinished, and the price lookup returns an empty string.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GooglePlayIapManager
{
	#region ID NAMES FOR ITEMS
	public const string REMOVE_ADS = "com.zalrizo.mahjongfairytiles.android.gplay.remove_ads";
	public const string COINS_PACK_1 = "com.zalrizo.mahjongfairytiles.android.gplay.50_coins";
	public const string COINS_PACK_2 = "com.zalrizo.mahjongfairytiles.android.gplay.100_coins";
	public const string COINS_PACK_3 = "com.zalrizo.mahjongfairytiles.android.gplay.300_coins";
	public const string COINS_PACK_4 = "com.zalrizo.mahjongfairytiles.android.gplay.500_coins";
	public const string COINS_PACK_5 = "com.zalrizo.mahjongfairytiles.android.gplay.1000_coins";
	#endregion ID NAMES FOR ITEMS

	#region FIELDS
	/// <summary>
	/// Checked by GetItemPriceByKey and PurchaseItem before they do any store work.
	/// </summary>
	public static bool _setupIsFinished = false;

	private static string[] _itemsKeys;
	/// <summary>
	/// Maps each coin-pack product id to its amount, for example COINS_PACK_1 to 1400, up to
	/// COINS_PACK_5 to 22400.
	/// </summary>
	public static Dictionary<string, int> CoinsPacksData = new Dictionary<string,int>();
	#endregion FIELDS

	#region METHODS
	/// <summary>
	/// Uses Dictionary.Add, so a second call on Android throws on the repeated keys. On other
	/// platforms nothing is filled.
	/// </summary>
	public static void InitSdk()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			#region ADD COIN PACKS TO COINS PACKS DATA
			CoinsPacksData.Add(COINS_PACK_1 , 1400);
			CoinsPacksData.Add(COINS_PACK_2 , 2800);
			CoinsPacksData.Add(COINS_PACK_3 , 5600);
			CoinsPacksData.Add(COINS_PACK_4 , 11200);
			CoinsPacksData.Add(COINS_PACK_5 , 22400);
			#endregion ADD COIN PACKS TO COINS PACKS DATA
			_itemsKeys = ObjectsManager.IapItemsManager.AndroidItems;
		}
	}

	private static void OnProductPurchased()
	{
	}

	private static void OnProductConsumed()
	{
	}

	private static void OnProcessingPurchasedProduct()
	{
	}

	/// <summary>
	/// Shows the remove-ads window first, then writes 1 under AdsBlockerbuyingKey only if the
	/// stored value is not already 1.
	/// </summary>
	public static void ApplyRemoveAds()
    {
		if (Application.platform == RuntimePlatform.Android)
		{
			ObjectsManager.IapItemsManager.RemoveAdsWindow();
			if (SavesManager.LoadValueAsInt(AdsManager.AdsBlockerbuyingKey) != 1)
			{
				SavesManager.SaveParameter(AdsManager.AdsBlockerbuyingKey, 1);
			}
		}
	}

	private static void OnProcessingConsumeProduct()
	{
	}

	private static void OnBillingConnected()
	{
	}

	private static void OnRetriveProductsFinised()
	{
    }

	/// <summary>
	/// Every path here ends by returning string.Empty.
	/// </summary>
	public static string GetItemPriceByKey(string key)
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            if (_setupIsFinished)
            {
            }
        }
		return string.Empty;
	}

	public static void PurchaseItem(string key)
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            if (_setupIsFinished)
            {
            }
        }
	}

	private static void CheckItemsStatus()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
	}
	#endregion METHODS
}
