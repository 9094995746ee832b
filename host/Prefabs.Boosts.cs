// The prefab table's boosts part (see Prefabs.cs): the level's boosts panel and the effects the six
// powers play (used by Prefabs.Level.cs), the boosts shop and the single-boost offer, and the window
// for a power that can't be used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        // A slot of the level's boosts panel: the power's icon, the recovery cover and the count.
        static Obj BoostSlot(int number)
        {
            // The slot's objects are all named from this one string: for number 3 it is
            // "BoostSlot3", and the four children are BoostSlot3Icon, BoostSlot3Back,
            // BoostSlot3Cover and BoostSlot3Count. The "find:" values below are built from the
            // same string, so the references and the children always agree.
            string name = "BoostSlot" + number;
            // SlotNumber is zero-based, so BoostSlot(1) sets 0 and BoostSlot(6) sets 5.
            // LockedSprite points at the Cover child and BackLockedSprite at the Back child. The
            // FUE message key is given as an empty string and the depth list as an empty list.
            return O(name, "UISprite", "BoostLinkInGame", "UIElementFUE", "ChangeAllElementsDepth")
                .Set("UIElementFUE", "messageKey", "").Set("ChangeAllElementsDepth", "_otheElements", new List<GameObject>())
                .Set("BoostLinkInGame", "SlotNumber", number - 1)
                .Set("BoostLinkInGame", "Icon", "find:" + name + "Icon")
                .Set("BoostLinkInGame", "LockedSprite", "find:" + name + "Cover")
                .Set("BoostLinkInGame", "BackLockedSprite", "find:" + name + "Back")
                .Set("BoostLinkInGame", "CounterLabel", "find:" + name + "Count")
                .Kids(O(name + "Icon", "UITexture"), O(name + "Back", "UISprite"), O(name + "Cover", "UISprite"), O(name + "Count", "UILabel"));
        }

        // The level's boosts panel (BoostsToolsPanel) with its six slots, and the button that opens the boosts shop.
        static Obj BoostsPanel()
        {
            // The BoostSlots value names the six slots in order, 1 to 6, and it must match the
            // BoostSlot calls in Kids. Adding or removing a slot means changing both the name list
            // and the calls. BoostsArrow sits beside the slots inside BoostsPanel. The shop button
            // is a sibling of BoostsPanel under "Boosts", not one of its children.
            return O("Boosts", "UIWidget").Kids(
                O("BoostsPanel", "UIWidget", "BoostsToolsPanel")
                    .Set("BoostsToolsPanel", "BoostSlots", "find:BoostSlot1,BoostSlot2,BoostSlot3,BoostSlot4,BoostSlot5,BoostSlot6")
                    .Set("BoostsToolsPanel", "Arrow", "find:BoostsArrow")
                    .Kids(BoostSlot(1), BoostSlot(2), BoostSlot(3), BoostSlot(4), BoostSlot(5), BoostSlot(6), O("BoostsArrow", "UISprite")),
                O("BoostsShopButton", "UISprite", "OpenBoostsMenuButton", "UIElementFUE", "ChangeAllElementsDepth")
                    .Set("UIElementFUE", "_ElementType", "InGameBoostsShopButton").Set("UIElementFUE", "messageKey", "")
                    .Set("ChangeAllElementsDepth", "_otheElements", new List<GameObject>()));
        }

        // An effect the grid turns on and off itself.
        static Obj Effect(string name, params string[] components)
        {
            // The collection initializer adds "FxController" after the caller's components.
            // Effect("X") therefore gives just FxController, and Effect("X",
            // "AnimationController") gives AnimationController followed by FxController.
            var list = new List<string>(components) { "FxController" };
            // Every effect starts inactive and gets an empty FxList, so it has no particle systems
            // to drive.
            return O(name, list.ToArray()).Inactive().Set("FxController", "FxList", new List<ParticleSystem>());
        }

        // The grid's boost effects and indicators: lightning bolts, waves, the multiplier effects, the
        // x2 timers (the freeze timer is in TwoMatchTime, which the grid finds by name); the bomb is a prefab placed at the blast.
        static Obj BoostEffects(Obj grid)
        {
            // Each of these names does two jobs: it is the GridController field being set and the
            // name of the child created for it. Renaming one changes both.
            string[] lightnings = { "LightningPrefab", "LightningX2Prefab1", "LightningX2Prefab2" };
            // The wave names are both GridController field names and child object names, the same
            // as the lightning names above.
            string[] waves = { "OneWavePrefab", "TwoWavePrefab1", "TwoWavePrefab2" };
            // For each lightning name, the field is set to "find:" plus that name, and an inactive
            // child with the same name is added. Each child carries a LightningEffect with
            // alwaysAnimate set to true.
            foreach (string name in lightnings)
            {
                // For "LightningX2Prefab1" this sets GridController.LightningX2Prefab1 to
                // "find:LightningX2Prefab1" and adds the inactive object of that name under the
                // grid.
                grid.Set("GridController", name, "find:" + name)
                    .Kids(O(name, "LightningEffect").Inactive().Set("LightningEffect", "alwaysAnimate", true));
            }
            // The waves follow the same pattern as the lightning, but each child carries an
            // AnimationController and a WaveFxController instead.
            foreach (string name in waves)
            {
                // AnimController is set to "find:" plus the wave's own name, so each
                // WaveFxController refers to the object it sits on.
                grid.Set("GridController", name, "find:" + name)
                    .Kids(O(name, "AnimationController", "WaveFxController").Inactive().Set("WaveFxController", "AnimController", "find:" + name));
            }
            // BlowBoostPrefab uses "prefab:FX_Prefabs/BombBlow", which is a key of the table built
            // in BoostsPrefabs. TwoMatchTime and FreezeTimer are not among the children added
            // here. The two x2 indicators start inactive, each with its timer label as a child.
            // MultyMatchBoostEffect gets an AnimationController before its FxController.
            return grid
                .Set("GridController", "SpeedMatchBoostEffect", "find:SpeedMatchBoostEffect")
                .Set("GridController", "MultyMatchBoostEffect", "find:MultyMatchBoostEffect")
                .Set("GridController", "BlowBoostPrefab", "prefab:FX_Prefabs/BombBlow")
                .Set("GridController", "repaintBonusIndicator", "find:TwoMatchTime")
                .Set("GridController", "repaintBonusLabel", "find:FreezeTimer")
                .Set("GridController", "x2SMIndicator", "find:X2SpeedMatch")
                .Set("GridController", "x2SMLabel", "find:X2SpeedMatchTimer")
                .Set("GridController", "x2MMIndicator", "find:X2MultiMatch")
                .Set("GridController", "x2MMLabel", "find:X2MultiMatchTimer")
                .Kids(
                    Effect("SpeedMatchBoostEffect"),
                    Effect("MultyMatchBoostEffect", "AnimationController"),
                    O("X2SpeedMatch", "UISprite").Inactive().Kids(O("X2SpeedMatchTimer", "UILabel")),
                    O("X2MultiMatch", "UISprite").Inactive().Kids(O("X2MultiMatchTimer", "UILabel")));
        }

        // The level's UI effects the powers show: the added time ("FROZEN"), the score multiplier and the added score.
        static Obj BoostUiEffects()
        {
            // Each effect is referenced twice: AddTimeEffect and AddTimeFX, for example, both
            // resolve to the object named AddTimeEffect. Each label is a child of its own effect,
            // and those effects start inactive. ScoreEffect and TimeEffect are plain inactive
            // sprites with no FxController.
            return O("UIEffects", "UIEffectsController")
                .Set("UIEffectsController", "AddTimeEffect", "find:AddTimeEffect")
                .Set("UIEffectsController", "AddTimeLabel", "find:AddTimeLabel")
                .Set("UIEffectsController", "AddTimeFX", "find:AddTimeEffect")
                .Set("UIEffectsController", "ScoreMultiplierEffect", "find:ScoreMultiplierEffect")
                .Set("UIEffectsController", "ScoreMultiplierLabel", "find:ScoreMultiplierLabel")
                .Set("UIEffectsController", "ScoreMultiplierFX", "find:ScoreMultiplierEffect")
                .Set("UIEffectsController", "AddScoreEffect", "find:AddScoreEffect")
                .Set("UIEffectsController", "AddScoreLabel", "find:AddScoreLabel")
                .Set("UIEffectsController", "AddScoreFX", "find:AddScoreEffect")
                .Set("UIEffectsController", "ScoreEffect", "find:ScoreEffect")
                .Set("UIEffectsController", "TimeEffect", "find:TimeEffect")
                .Kids(
                    Effect("AddTimeEffect").Kids(O("AddTimeLabel", "UILabel")),
                    Effect("ScoreMultiplierEffect").Kids(O("ScoreMultiplierLabel", "UILabel")),
                    Effect("AddScoreEffect").Kids(O("AddScoreLabel", "UILabel")),
                    O("ScoreEffect", "UISprite").Inactive(),
                    O("TimeEffect", "UISprite").Inactive());
        }

        // A power of the boosts shop: icon, name, description, price and count; a click takes or buys it.
        static Obj BoostShopItem()
        {
            // The click target "BoostItem.InputItem" and _ThisButton ("find:BoostItem") both name
            // the item's root object. The icon, locked marker, free label and info block start
            // hidden, while BoostCover is visible. BoostPrice is inactive inside the already
            // inactive BoostInfo. BoostCount is anchored to its parent, BoostCountBadge.
            // _iconAnimationsControllers is given an empty array.
            return O("BoostItem", "UISprite", "UIButton", "UIDragScrollView", "boostItemController")
                .Set("UIButton", "onClick", "call:BoostItem.InputItem")
                .Set("boostItemController", "_boosIcon", "find:BoostIcon")
                .Set("boostItemController", "BoostLockedIcon", "find:BoostCover")
                .Set("boostItemController", "LockedSprite", "find:BoostLocked")
                .Set("boostItemController", "itemInfoContainer", "find:BoostInfo")
                .Set("boostItemController", "_labelName", "find:BoostName")
                .Set("boostItemController", "_labelDescription", "find:BoostDescription")
                .Set("boostItemController", "priceContainer", "find:BoostPrice")
                .Set("boostItemController", "priceLabel", "find:BoostPriceLabel")
                .Set("boostItemController", "LabelCount", "find:BoostCount")
                .Set("boostItemController", "_iconAnimationsControllers", new BoostIconAnimationsController[0])
                .Set("boostItemController", "labelFree", "find:BoostFree")
                .Set("boostItemController", "_ThisButton", "find:BoostItem")
                .Kids(
                    O("BoostIcon", "UISprite").Inactive(),
                    O("BoostCover", "UISprite"),
                    O("BoostLocked", "UISprite").Inactive(),
                    O("BoostFree", "UILabel").Inactive(),
                    O("BoostInfo").Inactive().Kids(
                        O("BoostName", "UILabel"),
                        O("BoostDescription", "UILabel"),
                        O("BoostPrice").Inactive().Kids(O("BoostPriceLabel", "UILabel")),
                        O("BoostCountBadge", "UISprite").Kids(
                            O("BoostCount", "UILabel", "UIAnchor").Set("UIAnchor", "container", "find:BoostCountBadge"))));
        }

        /// <summary>
        /// Keys are prefab paths, not object names. "BoostLingGlow", for example, yields an object
        /// named "BoostGlow", so lookups must use the key exactly as written, apart from letter
        /// case.
        /// </summary>
        static Dictionary<string, Obj> BoostsPrefabs()
        {
            // Lookups ignore case (OrdinalIgnoreCase). Entries refer to each other by key:
            // BuyBoostsWindow's shopItemPrefab is "Prefabs/BoostShopItem", and
            // BuySingleBoostWindow uses "Prefabs/SingleBoostItem" and "Prefabs/BundleBoostIcon",
            // all from this table. In the shop, grid, _ScrollView and _UiGrid all point at
            // BoostItems, which carries both UIScrollView and UIGrid. The pack positions are
            // symmetric around zero: ±40 for two items, and −80, 0, 80 for three.
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                ["BoostLingGlow"] = O("BoostGlow", "ParticleSystem"),
                ["FX_Prefabs/BombBlow"] = O("BombBlow", "CubesAnimController"),
                // The boosts shop (OpenBoostsMenuButton): a row per power, the player's coins and the close button.
                ["Prefabs/BuyBoostsWindowPrefab"] = O("BuyBoostsWindow", "UIPanel", "ByBoostsControllerInGame")
                    .Set("ByBoostsControllerInGame", "shopItemPrefab", "prefab:Prefabs/BoostShopItem")
                    .Set("ByBoostsControllerInGame", "grid", "find:BoostItems")
                    .Set("ByBoostsControllerInGame", "_UserCoinsLabel", "find:BoostsShopCoins")
                    .Set("ByBoostsControllerInGame", "_ScrollView", "find:BoostItems")
                    .Set("ByBoostsControllerInGame", "_UiGrid", "find:BoostItems")
                    .Set("ByBoostsControllerInGame", "dialogObject", "find:ShopFueDialog")
                    .Set("ByBoostsControllerInGame", "dialog", "find:ShopFueText")
                    .Set("ByBoostsControllerInGame", "firstItemPos", new Vector3(-120f, 150f, 0f))
                    .Set("ByBoostsControllerInGame", "gap", new Vector3(240f, -110f, 0f))
                    .Kids(
                        O("BoostsShopCoins", "UILabel"),
                        O("BoostItems", "UIScrollView", "UIGrid"),
                        O("BoostsShopClose", "UISprite", "UIButton").Set("UIButton", "onClick", "call:BuyBoostsWindow.CloseUiWindow"),
                        // The tutorial's spirit: once it has faded in, the hint FUEMANAGER chose shows its first dialog here.
                        O("ShopSpirit", "UITexture", "TweenAlpha").Set("TweenAlpha", "onFinished", "call:BuyBoostsWindow.CompletedSpiritAnimation"),
                        O("ShopFueDialog").Inactive().Kids(O("ShopFueText", "UILabel"))),
                ["Prefabs/BoostShopItem"] = BoostShopItem(),
                // The offer for one power (BuySingleBoostController, packs and bundle from the Fuse config).
                ["Prefabs/BuySingleBoostWindow"] = O("BuySingleBoostWindow", "UIPanel", "BuySingleBoostController")
                    .Set("BuySingleBoostController", "ItemPrefab", "prefab:Prefabs/SingleBoostItem")
                    .Set("BuySingleBoostController", "BundleIconPrefab", "prefab:Prefabs/BundleBoostIcon")
                    .Set("BuySingleBoostController", "ItemsParent", "find:Packs")
                    .Set("BuySingleBoostController", "BundleIconsParent", "find:BundleIcons")
                    .Set("BuySingleBoostController", "LabelName", "find:SingleBoostName")
                    .Set("BuySingleBoostController", "BundleTag", "find:BundleName")
                    .Set("BuySingleBoostController", "BundlePrice", "find:BundlePrice")
                    .Set("BuySingleBoostController", "BuyBundleButton", "find:BuyBundle")
                    .Set("BuySingleBoostController", "BundlePackSale", "find:BundleSale")
                    .Set("BuySingleBoostController", "BundleSaleLabel", "find:BundleSaleLabel")
                    .Set("BuySingleBoostController", "Gap", -80f)
                    .Set("BuySingleBoostController", "PossFor2Items", new List<Vector3> { new Vector3(-40f, 0f, 0f), new Vector3(40f, 0f, 0f) })
                    .Set("BuySingleBoostController", "PossFor3Items", new List<Vector3> { new Vector3(-80f, 0f, 0f), Vector3.zero, new Vector3(80f, 0f, 0f) })
                    .Kids(
                        O("SingleBoostName", "UILabel"),
                        O("Packs", "UIWidget"),
                        O("BundleName", "UILabel"),
                        O("BundleIcons", "UIWidget"),
                        O("BundleSale", "UISprite").Kids(O("BundleSaleLabel", "UILabel")),
                        O("BuyBundle", "UISprite", "UIButton").Set("UIButton", "onClick", "call:BuySingleBoostWindow.BuyBundlePack")
                            .Kids(O("BundlePrice", "UILabel")),
                        O("SingleBoostClose", "UISprite", "UIButton").Set("UIButton", "onClick", "call:BuySingleBoostWindow.CloseWindow")),
                ["Prefabs/SingleBoostItem"] = O("Pack", "UISprite", "SingleBoostItemController")
                    .Set("SingleBoostItemController", "IconSprite", "find:Pack")
                    .Set("SingleBoostItemController", "CountLabel", "find:PackCount")
                    .Set("SingleBoostItemController", "PriceLabel", "find:PackPrice")
                    .Set("SingleBoostItemController", "SalesLabel", "find:PackSaleLabel")
                    .Kids(O("PackCount", "UILabel"), O("PackPrice", "UILabel"), O("PackSale", "UISprite").Kids(O("PackSaleLabel", "UILabel"))),
                ["Prefabs/BundleBoostIcon"] = O("BundleBoost", "UISprite").Kids(O("BundleBoostCount", "UILabel")),
                // WindowCantUsePower: a tag, the reason and Ok.
                ["UI/CantUsePower"] = O("CantUsePower", "UIPanel", "WindowCantUsePower")
                    .Set("WindowCantUsePower", "LableTag", "find:CantUseTag")
                    .Set("WindowCantUsePower", "LabelDescription", "find:CantUseDescription")
                    .Kids(
                        O("CantUseTag", "UILabel"),
                        O("CantUseDescription", "UILabel"),
                        O("CantUseOk", "UISprite", "UIButton").Set("UIButton", "onClick", "call:CantUsePower.CloseUiWindow")),
            };
        }
    }
}
