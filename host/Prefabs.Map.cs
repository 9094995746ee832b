// The prefab table's map part (see Prefabs.cs): the level marker, the map's effects and windows, and
// the tutorial hint that FUEMANAGER shows on the map.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        // The window that announces a boost unlocked (or ranked up) at a level, closed by its Ok button.
        static Obj BoostWindow(string name, bool upRang)
        {
            return O(name, "UIPanel", "BoostUnlockedWindowController")
                .Set("BoostUnlockedWindowController", "IsUpRangWindow", upRang)
                .Set("BoostUnlockedWindowController", "IconsFolderPath", "boostsIcons/")
                .Set("BoostUnlockedWindowController", "BoostName", "find:BoostName")
                .Set("BoostUnlockedWindowController", "BoostDescriptionController", "find:Description")
                .Set("BoostUnlockedWindowController", "_iconAnimationsControllers", "find:Icon")
                .Kids(
                    O("BoostName", "UILabel"),
                    O("Description", "UILabel", "BoostUnlockDescriptionController")
                        .Set("BoostUnlockDescriptionController", "Text", "find:Description")
                        .Set("BoostUnlockDescriptionController", "Key1", "boost_unlocked_text")
                        .Set("BoostUnlockDescriptionController", "Key2", "boost_rank_up_text"),
                    O("Icon", "UISprite", "BoostIconAnimationsController").Inactive()
                        .Set("BoostIconAnimationsController", "UidsForEffect", new[] { 21, 22, 23, 24, 31, 32, 33, 34, 41, 42, 51, 52, 61, 62 })
                        .Set("BoostIconAnimationsController", "Icon", "find:Icon"),
                    O("OkButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:" + name + ".OkButtonClick"));
        }

        static Dictionary<string, Obj> MapPrefabs()
        {
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                ["Prefabs/FuseSDK"] = O("FuseSDK"),
                // A level marker: its sprite, number, stars and the totem shown on the newly open level.
                ["Prefabs/LevelMarker"] = O("Marker", "UISprite", "UIDragCamera", "levelPointerController")
                    .Set("levelPointerController", "DragScrollView", "find:Marker")
                    .Set("levelPointerController", "_sprite", "find:Marker")
                    .Set("levelPointerController", "_labelNumb", "find:Number")
                    .Set("levelPointerController", "starsSprite", "find:Stars")
                    .Set("levelPointerController", "_starsAnchor", "find:Stars")
                    .Set("levelPointerController", "_totemAnimation", "find:Totem")
                    .Set("levelPointerController", "_spriteAnimation", "find:Totem")
                    .Kids(
                        O("Number", "UILabel"),
                        O("Stars", "UISprite", "UIAnchor"),
                        O("Totem", "UISprite", "UISpriteAnimation2").Inactive()
                            .Set("UISpriteAnimation2", "frames", new[] { "totem_1", "totem_2", "totem_3" })),
                // The glow on the marker where a boost unlocks, the light on a just completed level and
                // the coins and stars that fly from it to the top panel's counters.
                ["Lightbeam Prefab"] = O("Lightbeam", "ParticleSystem"),
                ["LevelCompletedLight"] = O("LevelCompletedLight", "ParticleSystem"),
                ["CoinsFromLevel"] = O("CoinsFromLevel", "UISprite", "TrailFXController").Set("UISprite", "spriteName", "coin"),
                ["StarsFromLevel"] = O("StarsFromLevel", "UISprite", "TrailFXController").Set("UISprite", "spriteName", "star"),
                ["Prefabs/BoostUnlockWindow"] = BoostWindow("BoostUnlockWindow", false),
                ["Prefabs/BoostUpRangWindow"] = BoostWindow("BoostUpRangWindow", true),
                // The quit window the back key opens on the map (found by its clone name "quitWindow(Clone)").
                ["Prefabs/QuitWindow"] = O("quitWindow", "UIPanel", "QuitWindowController").Kids(
                    O("YesButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:quitWindow.CloseGame"),
                    O("NoButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:quitWindow.CloseQuitWindow")),
                // The rate prompt shown when a new level opens (texts from the Fuse config).
                ["UI/RateAppWindow"] = O("RateAppWindow", "UIPanel", "WindowRAteApp")
                    .Set("WindowRAteApp", "AllowLanguages", new[] { "English" })
                    .Kids(
                        O("RateButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:RateAppWindow.Rate"),
                        O("NotNowButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:RateAppWindow.CloseUiWindow")),
                // The no-lives window (LivesController.AddLiveWindow): buy lives for coins, watch a video
                // (its variant shows once an ad is there), ask friends or close.
                ["Prefabs/AddLiveWindow"] = O("AddLiveWindow", "UIPanel", "livespopp")
                    .Set("livespopp", "Parent", "find:AddLiveWindow")
                    .Set("livespopp", "labelPrice", "find:Price")
                    .Set("livespopp", "BuyAnchor", "find:BuyButton")
                    .Set("livespopp", "AskAnchor", "find:AskButton")
                    .Set("livespopp", "_askFiendsButton", "find:AskButton")
                    .Set("livespopp", "AskWindowPrefab", "prefab:Prefabs/AskGiftWindow")
                    .Set("livespopp", "VariantWithRewarded", "find:VariantWithRewarded")
                    .Kids(
                        O("Price", "UILabel"),
                        O("BuyButton", "UISprite", "UIAnchor", "UIButton").Set("UIButton", "onClick", "call:AddLiveWindow.ByLivesButtonClick"),
                        O("AskButton", "UISprite", "UIAnchor", "UIButton").Set("UIButton", "onClick", "call:AddLiveWindow.AskLivesButtonClick"),
                        O("CloseButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:AddLiveWindow.CloseUiWindow"),
                        O("VariantWithRewarded").Kids(
                            O("WatchVideoButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:AddLiveWindow.WatchVideo"))),
                // The window shown when coins are short (UIManager.NotMoneyPrefab): to the shop or close.
                ["Prefabs/NotMoneyWindow"] = O("NotMoneyWindow", "UIPanel", "NoMoneyWindowController", "openShopButton")
                    .Set("openShopButton", "ShopPrefab", "prefab:Prefabs/ShopWindow").Kids(
                    O("ToShopButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:NotMoneyWindow.ClickBuyButton"),
                    O("CloseButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:NotMoneyWindow.CloseNoMoney")),
                ["Prefabs/BirdBlood"] = O("BirdBlood", "UISprite"),
                ["Prefabs/DarkBack"] = O("DarkBack", "UISprite").Set("UISprite", "spriteName", "dark"),
                // A tutorial hint: the character fades in, then the dialog box with its text; a tap on
                // the hint goes on to the next dialog.
                ["Prefabs/FUE"] = O("FUE", "UIWidget").Kids(
                    O("FueController", "UIAnchor", "FUEController")
                        .Set("FUEController", "_parent", "find:FUE")
                        .Set("FUEController", "AllElementsAnchors", "find:Character,DialogBox")
                        .Set("FUEController", "_CharacterSprite", "find:Character")
                        .Set("FUEController", "CharacterTextureController", "find:Character")
                        .Set("FUEController", "_TweenAlphaCharacter", "find:Character")
                        .Set("FUEController", "_DialogBoxSprite", "find:DialogBox")
                        .Set("FUEController", "dialogWindowAnchor", "find:DialogBox")
                        .Set("FUEController", "_TweenAlphaDialogBox", "find:DialogBox")
                        .Set("FUEController", "dialogText", "find:DialogText")
                        .Set("FUEController", "ButtonForTap", "find:TapButton")
                        .Set("FUEController", "LAbelForTap", "find:TapLabel")
                        .Set("FUEController", "SpiritAnimationFx", "find:SpiritFx")
                        .Kids(
                            O("Character", "UITexture", "UIAnchor", "TweenAlpha", "MultiResolutionTextureLoader")
                                .Set("TweenAlpha", "onFinished", "call:FueController.CharacterAnimationOnFinish")
                                .Set("MultiResolutionTextureLoader", "NeedLoadForcibly", true)
                                .Set("MultiResolutionTextureLoader", "TextureType", "UiTexture")
                                .Set("MultiResolutionTextureLoader", "_uiTexture", "find:Character"),
                            O("DialogBox", "UISprite", "UIAnchor", "TweenAlpha")
                                .Set("TweenAlpha", "onFinished", "call:FueController.DialogBoxAnimationOnFinish")
                                .Kids(O("DialogText", "UILabel")),
                            O("TapButton", "UISprite", "UIButton").Inactive().Set("UIButton", "onClick", "call:FueController.ClickNextButton"),
                            O("TapLabel", "UILabel", "TweenAlpha").Inactive(),
                            O("SpiritFx", "FxController").Set("FxController", "FxList", new List<ParticleSystem>()))),
            };
        }
    }
}
