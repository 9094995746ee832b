// The prefab table's shop part (see Prefabs.cs): the coin shop with a row per product of StoreProductsData
// and the remove-ads window AdsManager opens.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        // The coin shop (openShopButton.ShopPrefab): the coins label, the store wait panel, a row per
        // product (named after its key without "productkey."; a click buys it) and the close button.
        static Obj Shop()
        {
            var kids = new List<Obj>
            {
                O("UserCoins", "UILabel"),
                O("WaitForStorePanel", "UISprite").Inactive(),
                O("CloseShopButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:ShopWindow.CloseShop"),
            };
            TextAsset data = Resources.Load<TextAsset>("StoreProductsData");
            foreach (JsonElement p in JsonDocument.Parse(data.text).RootElement.GetProperty("ProductsData").EnumerateArray())
            {
                string key = p.GetProperty("productKey").GetString();
                string row = key.Substring(key.IndexOf('.') + 1);
                kids.Add(O(row, "UISprite", "UIButton", "ShopItemIAPController")
                    .Set("ShopItemIAPController", "IapKey", key)
                    .Set("ShopItemIAPController", "KeyNumber", kids.Count - 2)
                    .Set("UIButton", "onClick", "call:" + row + ".ClickButton"));
            }
            return O("ShopWindow", "UIPanel", "newShopController", "FUEHelperUIRoot").Set("FUEHelperUIRoot", "_UIRootType", "UIRootShop")
                .Set("newShopController", "userCoins", "find:UserCoins")
                .Set("newShopController", "WaitForStorePanel", "find:WaitForStorePanel")
                .Kids(kids.ToArray());
        }

        static Dictionary<string, Obj> ShopPrefabs()
        {
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                ["Prefabs/ShopWindow"] = Shop(),
                // The remove-ads window (AdsManager.AdsControllWindow, found by its clone name): buy
                // remove-ads, watch a rewarded video for an ad-free time, or go on with ads.
                ["Prefabs/AdsSelectedWindowPrefab"] = O("AdsSelectedWindowPrefab", "UIPanel", "BuyingAdsBlock")
                    .Set("BuyingAdsBlock", "_byAdsBlockLabel", "find:BuyAdsBlockLabel")
                    .Set("BuyingAdsBlock", "_rewardedButtonLabel", "find:RewardedLabel")
                    .Set("BuyingAdsBlock", "BuyAdsBlockButton", "find:BuyAdsBlockButton")
                    .Set("BuyingAdsBlock", "RewardedButton", "find:RewardedButton")
                    .Set("BuyingAdsBlock", "_buyAdsBlockAnchor", "find:BuyAdsBlockButton")
                    .Set("BuyingAdsBlock", "_enableAdsAnchor", "find:DefaultAdsButton")
                    .Set("BuyingAdsBlock", "WaitForStorePanel", "find:AdsWaitForStorePanel")
                    .Kids(
                        O("BuyAdsBlockButton", "UISprite", "UIAnchor", "UIButton")
                            .Set("UIButton", "onClick", "call:AdsSelectedWindowPrefab.BuyAdsBlock")
                            .Kids(O("BuyAdsBlockLabel", "UILabel")),
                        O("RewardedButton", "UISprite", "UIButton")
                            .Set("UIButton", "onClick", "call:AdsSelectedWindowPrefab.ShowRewerdedVideo")
                            .Kids(O("RewardedLabel", "UILabel")),
                        O("DefaultAdsButton", "UISprite", "UIAnchor", "UIButton")
                            .Set("UIButton", "onClick", "call:AdsSelectedWindowPrefab.ShowDefaultAds"),
                        O("AdsWaitForStorePanel", "UISprite").Inactive()),
                // The settings window with its restore button ("Prefabs/SettingsPanel") is in Prefabs.Daily.cs.
            };
        }
    }
}
