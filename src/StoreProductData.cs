/*
 * Plain data holder for one store product: separate store keys, a Unity Purchasing product type, a
 * reward kind and an amount, with no behavior.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreProductData
{
    public string ProductKey;
    public string GpKey;
    public string IosKey;
    public ProductType ProductType;
    public StoreProductCurrency ProductCurrency;
    public int RewardValue;
    public string KeyForRewardCoins;

    public enum StoreProductCurrency{
        coins,
        remove_ads
    }

}
