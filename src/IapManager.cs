/*
 * Wraps Unity IAP. Awake registers this component in ObjectsManager, keeps it across scenes and
 * starts initialization. Initialization reads product definitions from a JSON resource into
 * _productsData and registers each one with the store builder under its Apple and Google ids.
 * Unity IAP then reports back through OnInitialized, which stores the controller and lists the
 * products available to buy, or through OnInitializeFailed. BuyProductID shows a wait panel and
 * starts a purchase. ProcessPurchase matches the product key, grants coins or ad removal, sends
 * analytics and hides the panel again.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleJSON;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Random = System.Random;

public class IapManager : MonoBehaviour, IStoreListener
{
    #region Products ids

    /// <summary>
    /// Файл с данными для покупок.
    /// </summary>
    private const string DATA_PATH = "StoreProductsData";

    public const string REMOVE_ADS_KEY = "productkey.remove_ads";

    #endregion

    /// <summary>
    /// These are static, so they are shared by every instance. IsInitialized requires both of them
    /// plus this instance's _productsData.
    /// </summary>
    private static IStoreController _mStoreController;
    private static IExtensionProvider _mStoreExtensionProvider;

    private List<StoreProductData> _productsData;
    private List<Product> _allProducts;

    public delegate void BuingRemoveAds();
    /// <summary>
    /// Static callback raised after an ad-removal purchase; it is null when nothing has subscribed.
    /// </summary>
    public static BuingRemoveAds BuyRemoveAdsCb;

    /// <summary>
    /// Set true only in OnInitialized and never set back to false.
    /// </summary>
    public static bool IsInit = false;

    
    void Awake()
    {
        ObjectsManager.IapManager = this;
        DontDestroyOnLoad(gameObject);
        // If we haven't set up the Unity Purchasing reference
        InitializePurchasing();
    }

    private void ReadProductsData()
    {
        // If the resource is missing, the as-cast gives null and reading .text throws.
        var jsonAsset = Resources.Load(DATA_PATH) as TextAsset;

        JSONNode parsedData = new JSONNode();
        parsedData = JSON.Parse(jsonAsset.text);

        _productsData = new List<StoreProductData>();

        // Each element of the "ProductsData" array becomes one StoreProductData, read from the
        // productKey, gpProductId, iosProductId, productType, rewardKey and rewardValue fields.
        for (int i = 0; i < parsedData["ProductsData"].Count; i++)
        {
            var parsedValues = parsedData["ProductsData"][i].AsObject;

            StoreProductData productData = new StoreProductData();

            productData.ProductKey = parsedValues["productKey"];
            productData.GpKey = parsedValues["gpProductId"];
            productData.IosKey = parsedValues["iosProductId"];

            //Определение типа покупки.
            string type = parsedValues["productType"];

            // A productType string other than these three matches no case, so ProductType is not
            // assigned here.
            switch (type)
            {
                case "consumable":
                    productData.ProductType = ProductType.Consumable;
                    break;
                case "nonconsumable":
                    productData.ProductType = ProductType.NonConsumable;
                    break;
                case "subscription":
                    productData.ProductType = ProductType.Subscription;
                    break;
            }

            //Определение типа для начисления валюты.
            string currency = parsedValues["rewardKey"];
            // Only "coins" and "remove_ads" are mapped. For any other rewardKey, ProcessPurchase
            // grants nothing and only the analytics calls run.
            switch (currency)
            {
                case "coins":
                    productData.ProductCurrency = StoreProductData.StoreProductCurrency.coins;
                    break;
                case "remove_ads":
                    productData.ProductCurrency = StoreProductData.StoreProductCurrency.remove_ads;
                    break;
            }

            productData.RewardValue = parsedValues["rewardValue"].AsInt;

            productData.KeyForRewardCoins = parsedValues["productKey"];

            _productsData.Add(productData);

        }
    }

    public void InitializePurchasing()
    {
        // Until OnInitialized arrives, IsInitialized stays false. A second call in that window
        // reads the data again and calls Initialize again.
        if (IsInitialized())
        {
            return;
        }

        ReadProductsData();
        
        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(module);

        foreach (var data in _productsData)
        {
            // The store-specific ids are mapped per store, while the generic ProductKey is the id
            // that BuyProductID and ProcessPurchase work with.
            builder.AddProduct(data.ProductKey, data.ProductType, new IDs()
            {
                {data.IosKey, AppleAppStore.Name},
                {data.GpKey, GooglePlay.Name }
            });
        }

        // Returns at once; the result comes back asynchronously through OnInitialized or
        // OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
        

    }



    private bool IsInitialized()
    {
        return _mStoreController != null && _mStoreExtensionProvider != null && _productsData != null;
    }

    public void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                // productId must be the generic ProductKey from the JSON, not a Google Play or App
                // Store id.
                Product product = _mStoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    if (ObjectsManager.WaitForStorePanel != null)
                    {
                        // The wait panel shown here is hidden again in ProcessPurchase or
                        // OnPurchaseFailed.
                        ObjectsManager.WaitForStorePanel.SetActive(true);
                    }

                    Mlog.Log(String.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                    _mStoreController.InitiatePurchase(product);
                }
                else
                {
                    Mlog.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Mlog.Log("BuyProductID FAIL. Not initialized.");
            }
            
        }
        catch (Exception e)
        {
            Mlog.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Mlog.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs through the Apple extension and only on iPhone or macOS players; other
        // platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (ObjectsManager.WaitForStorePanel != null)
            {
                ObjectsManager.WaitForStorePanel.SetActive(true);
            }
            Mlog.Log("RestorePurchases started ...");

            var apple = _mStoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The callback only reports whether the restore request went through. Restored
            // products themselves arrive through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                if (ObjectsManager.WaitForStorePanel != null)
                {
                    ObjectsManager.WaitForStorePanel.SetActive(false);
                }
                Mlog.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Mlog.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // //  
    // //  IStoreListener
    // //  
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Rebuilt on every initialization and holds only products with availableToPurchase set.
        _allProducts = new List<Product>();
        
        Mlog.Log("OnInitialized: PASS");

        _mStoreController = controller;
        _mStoreExtensionProvider = extensions;

        foreach (var p in controller.products.all)
        {
            if(p.availableToPurchase)
            {
                _allProducts.Add(p);
                Mlog.Log("product uid:" + p.definition.id + " definition store id: " + p.definition.storeSpecificId + " def type:" + p.definition.type);
                Mlog.Log(string.Join(" - ", new[]{
                    p.metadata.localizedTitle,
                    p.metadata.localizedDescription,
                    p.metadata.isoCurrencyCode,
                    p.metadata.localizedPrice.ToString(),
                    p.metadata.localizedPriceString
                }));
            }
        }

        IsInit = true;

    }


    public void OnInitializeFailed(InitializationFailureReason error) {
        Mlog.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // The loop does not stop at the first match. If two JSON entries shared a productKey, both
        // would grant their reward, for example two coin packs of 500 would add 1000.
        foreach (var data in _productsData)
        {
            if (String.Equals(args.purchasedProduct.definition.id, data.ProductKey, StringComparison.Ordinal))
            {
                FuseAnaliticsTrackController.Spender = 1;
                FuseAnaliticsTrackController.TotalNumberOfIaps += 1;
                FuseAnaliticsTrackController.SaveVariables();
                DailyDealController.TrackIap();
                switch (data.ProductCurrency)
                {
                    case StoreProductData.StoreProductCurrency.coins:
                        // With rewardValue 500, AllUserMoney and TotalAmountOfTeamsBought each
                        // grow by 500.
                        ObjectsManager.MainController.AllUserMoney += data.RewardValue;

                        if (newShopController.UpdateCoins != null)
                        {
                            newShopController.UpdateCoins();
                        }

                        FuseAnaliticsTrackController.TotalAmountOfTeamsBought += data.RewardValue;
                        FuseAnaliticsTrackController.SaveVariables();

                        break;

                    case StoreProductData.StoreProductCurrency.remove_ads:
                        FuseAnaliticsTrackController.TrackRemoveAdsPurchasing();
                        ObjectsManager.IapItemsManager.RemoveAdsWindow();
                        if (BuyRemoveAdsCb != null)
                        {
                            BuyRemoveAdsCb();
                        }
                        // The saved flag of 1 keeps ads blocked after a restart; it is written
                        // only when not already 1.
                        if (SavesManager.LoadValueAsInt(AdsManager.AdsBlockerbuyingKey) != 1)
                        {
                            SavesManager.SaveParameter(AdsManager.AdsBlockerbuyingKey, 1);
                        }

                        break;
                }
                FuseAnaliticsTrackController.TrackBuyIap(args.purchasedProduct.definition.storeSpecificId);
                FuseAnaliticsTrackController.TrackFirstIap(args.purchasedProduct.definition.storeSpecificId);
                ObjectsManager.HasOffersController.TrackIapPurchase(
                args.purchasedProduct.definition.storeSpecificId,
                (int)args.purchasedProduct.metadata.localizedPrice,
                args.purchasedProduct.metadata.isoCurrencyCode);
                Mlog.Log(data.ProductKey + " buy succes");

            }

        }
        if (ObjectsManager.WaitForStorePanel != null)
        {
            ObjectsManager.WaitForStorePanel.SetActive(false);
        }
        // Complete tells Unity IAP the purchase is finished so it is not delivered again. This is
        // returned even when no product key matched.
        return PurchaseProcessingResult.Complete;

    }

    //Ошибка покупка
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (ObjectsManager.WaitForStorePanel != null)
        {
            ObjectsManager.WaitForStorePanel.SetActive(false);
        }
        Mlog.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    public Product GetProductDataById(string productId)
    {
        // Must be called after OnInitialized, because _allProducts is null before then. Returns
        // null for ids not in the available list.
        foreach (Product item in _allProducts)
        {
            if (item.definition.id == productId)
            {
                return item;
            }
        }
        return null;
    }
    public StoreProductData GetLocalProductDataById(string id)
    {
        StoreProductData data = null;
        // With no break, the last entry with a matching key wins; returns null when none matches.
        foreach (var product in _productsData)
        {
            if (product.ProductKey == id)
            {
                data = product;
            }
        }
        return data;
    }
}
