/*
 * Shows one in-app product in the shop. Start records the item's position, registers the item with
 * the shop controller and fills its labels from the store product. The remove-ads product is
 * hidden once it has been bought, which is detected from a receipt or a saved flag. Other products
 * show a coin count that a positive remote configuration value can override. If the product lookup
 * throws, a connection window is shown at most once per shop and the shop is destroyed.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

public class ShopItemIAPController : MonoBehaviour
{

    public UILabel Price;
    public UILabel ItemName;

    public String IapKey;

    public int KeyNumber;

    public Vector3 LocalPosOnStart;

    void Start()
    {

        LocalPosOnStart = transform.localPosition;
        ObjectsManager.ShopController.AddItem(this);
        ApplyData();
    }


    private void ApplyData()
    {
        Product product = null;
        try
        {
            product = ObjectsManager.IapManager.GetProductDataById(this.IapKey);
        }
        catch (Exception ex)
        {
            newShopController shop = GameObject.FindObjectOfType<newShopController>();
            if(!shop.NeedConnectionInstantiated)
            {
                shop.NeedConnectionInstantiated = true;
                ObjectsManager.UiManager.CreateNeedConnectionWindow();
            }
            Destroy(shop.gameObject);
            return;
        }
        if (product != null)
        {
            // The label shows the store's localized price followed by the ISO currency code.
            Price.text = product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode;
            if (this.IapKey == "productkey.remove_ads")
            {
                IapManager.BuyRemoveAdsCb = BuyRemoveAdsCompleted;
                if (product.hasReceipt || SavesManager.LoadValueAsInt(AdsManager.AdsBlockerbuyingKey) == 1)
                {
                    HideItem();
                    gameObject.SetActive(false);
                }
                else
                {
                    ItemName.text = "Remove Ads";
                }
            }
            else
            {
                StoreProductData productLocalData = ObjectsManager.IapManager.GetLocalProductDataById(this.IapKey);
                if (FuseSDK.Connected())
                {
                    int coinsFromConfig = 0;
                    // Only a value that parses as an integer above zero replaces RewardValue;
                    // otherwise the local reward stays.
                    if (Int32.TryParse(FuseSDK.GetGameConfigurationValue(productLocalData.KeyForRewardCoins), out coinsFromConfig))
                    {
                        if (coinsFromConfig > 0)
                        {
                            productLocalData.RewardValue = coinsFromConfig;
                        }                        
                    }
                }
                ItemName.text = productLocalData.RewardValue + "  coins";
            }
        }
    }

    

    private void HideItem()
    {
        if (this.IapKey == "productkey.remove_ads")
        {
            ObjectsManager.ShopController.RestructItems();
        }
        IapManager.BuyRemoveAdsCb = null;

        IapManager.BuyRemoveAdsCb = null;
    }

    /// <summary>
    /// Points the shared remove-ads callback at this item each time it is enabled; HideItem clears
    /// it.
    /// </summary>
    void OnEnable()
    {
        IapManager.BuyRemoveAdsCb = this.BuyRemoveAdsCompleted;
    }


    public void BuyRemoveAdsCompleted()
    {
        gameObject.SetActive(false);
    }


    public void ClickButton()
    {
        ObjectsManager.IapManager.BuyProductID(this.IapKey);
    }
}
