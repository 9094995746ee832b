// The prefab table's daily part (see Prefabs.cs): the daily deal's item, the window of the reward
// from a notification, the settings panel with its help and about pages and the level's quit and
// restart questions; and the map's daily bonus and daily deal windows (scene objects of MainMap) and
// the level's pause panel (part of the level's UI prefab), built here beside their prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        // "find:" of the objects named prefix1..prefixN+suffix.
        static string Numbered(string prefix, int count, string suffix = "")
        {
            // The names are 1-based. Numbered("DailyDay", 7, "Coins") gives
            // "find:DailyDay1Coins,DailyDay2Coins,…,DailyDay7Coins".
            var names = new string[count];
            // Index i names item i + 1, so the array holds prefix1 through prefix{count}, with the
            // suffix appended to each.
            for (int i = 0; i < count; i++) names[i] = prefix + (i + 1) + suffix;
            // With a count of 0, the join is empty and the result is just "find:".
            return "find:" + string.Join(",", names);
        }

        /// <summary>
        /// This builds a clickable sprite whose onClick is "call:" plus the given target, such as
        /// "DailyDeal.ClickBuyButton". Any kids become its children.
        /// </summary>
        static Obj Button(string name, string call, params Obj[] kids)
        {
            // When no kids are passed, the params array is empty, so Kids receives zero children.
            return O(name, "UISprite", "UIButton").Set("UIButton", "onClick", "call:" + call).Kids(kids);
        }

        // The map's daily bonus: seven days of coins (the seventh also a life); today's day shines,
        // the coins (and the heart) fly to the top panel's counters; the close button removes it.
        public static Obj DailyBonus()
        {
            // The list holds the seven day items first and then five extra objects. All of them
            // become children of DailyBonusWindow.
            var days = new List<Obj>();
            // Days run from 1 to 7, so the names match the 1-based names that Numbered("DailyDay",
            // 7, …) builds below.
            for (int i = 1; i <= 7; i++)
            {
                // Each day links its Icon and Shine children by name. For i = 7 the icon sprite is
                // "daily_chest" rather than "daily_coins", and the Shine starts inactive. The
                // Coins and Tag labels are what MoneyTextForEveryDay and DaysTags point at.
                days.Add(O("DailyDay" + i, "UISprite", "DailyItem")
                    .Set("UISprite", "spriteName", "daily_day")
                    .Set("DailyItem", "_icon", "find:DailyDay" + i + "Icon")
                    .Set("DailyItem", "_animation", "find:DailyDay" + i + "Shine")
                    .Kids(
                        O("DailyDay" + i + "Icon", "UISprite").Set("UISprite", "spriteName", i < 7 ? "daily_coins" : "daily_chest"),
                        O("DailyDay" + i + "Shine", "UISprite").Inactive().Set("UISprite", "spriteName", "daily_shine"),
                        O("DailyDay" + i + "Coins", "UILabel"),
                        O("DailyDay" + i + "Tag", "UILabel")));
            }
            // The extra objects go into the same list after the seven days. They never enter Items
            // or _dailyItems, because those are built with Numbered rather than from this list.
            days.Add(O("DailyActualItem", "UISprite").Inactive().Set("UISprite", "spriteName", "daily_actual"));
            // The glow starts hidden, like the actual-day marker above it.
            days.Add(O("DailyGlow", "UISprite").Inactive().Set("UISprite", "spriteName", "daily_glow"));
            // The coin and heart flyers stay active and carry TrailFXController. Their flight
            // targets are set on the controller as CoinsCounter and LivesCounter.
            days.Add(O("DailyCoinsFx", "UISprite", "TrailFXController").Set("UISprite", "spriteName", "coin"));
            // This is the heart flyer. Its sprite name is "Heart", with a capital letter, unlike
            // the other sprite names here.
            days.Add(O("DailyHeartFx", "UISprite", "TrailFXController").Set("UISprite", "spriteName", "Heart"));
            // The close button's parent is "find:DailyBonus", which is the root built below rather
            // than the window.
            days.Add(O("DailyBonusCloseButton", "UISprite", "DailyBonusClose").Set("DailyBonusClose", "parent", "find:DailyBonus"));
            // Items and _dailyItems get the same seven objects. DaysKeysForText lists one text key
            // per day, in day order, so it has to stay at seven entries along with the Numbered
            // counts. CoinsCounter and LivesCounter are not created in this tree. The window
            // starts inactive, and its own Parent also points back at the DailyBonus root.
            return O("DailyBonus", "DailyBonusController")
                .Set("DailyBonusController", "BackGround", "find:DailyBonusWindow")
                .Set("DailyBonusController", "AnimationActualItem", "find:DailyActualItem")
                .Set("DailyBonusController", "_glow", "find:DailyGlow")
                .Set("DailyBonusController", "_targetCoin", "find:CoinsCounter")
                .Set("DailyBonusController", "_targetHeart", "find:LivesCounter")
                .Set("DailyBonusController", "_coinsFx", "find:DailyCoinsFx")
                .Set("DailyBonusController", "_heartFx", "find:DailyHeartFx")
                .Set("DailyBonusController", "Items", Numbered("DailyDay", 7))
                .Set("DailyBonusController", "_dailyItems", Numbered("DailyDay", 7))
                .Set("DailyBonusController", "MoneyTextForEveryDay", Numbered("DailyDay", 7, "Coins"))
                .Set("DailyBonusController", "DaysTags", Numbered("DailyDay", 7, "Tag"))
                .Set("DailyBonusController", "DaysKeysForText", new[]
                {
                    "daily_bonus_day_1", "daily_bonus_day_2", "daily_bonus_day_3", "daily_bonus_day_4",
                    "daily_bonus_day_5", "daily_bonus_day_6", "daily_bonus_day_7"
                })
                .Kids(O("DailyBonusWindow", "UISprite", "DailyBonusWindow").Inactive()
                    .Set("UISprite", "spriteName", "daily_bonus_back")
                    .Set("DailyBonusWindow", "Parent", "find:DailyBonus")
                    .Set("DailyBonusWindow", "ItIsDailyBonus", true)
                    .Kids(days.ToArray()));
        }

        // The map's daily deal: the window (hidden with its controller's object when closed) with the
        // bundle's texts, items, price and buy button, and the news button that opens it again.
        public static Obj DailyDeal()
        {
            // The controller sits on "DailyDeal", but NewsButton is its sibling under
            // DailyDealPanel rather than its child, and it starts inactive. Every click target
            // begins with "DailyDeal.", the controller object's name. The price label is a child
            // of the buy button. BlackBack and Window both start inactive.
            return O("DailyDealPanel").Kids(
                O("DailyDeal", "DailyDealController")
                    .Set("DailyDealController", "Window", "find:DealWindow")
                    .Set("DailyDealController", "BlackBack", "find:DealBlackBack")
                    .Set("DailyDealController", "NewsButton", "find:DealNewsButton")
                    .Set("DailyDealController", "ItemsParent", "find:DealItems")
                    .Set("DailyDealController", "BundleName", "find:DealName")
                    .Set("DailyDealController", "BundleDescription", "find:DealDescription")
                    .Set("DailyDealController", "PriceLabel", "find:DealPrice")
                    .Set("DailyDealController", "OldPriceLabel", "find:DealOldPrice")
                    .Set("DailyDealController", "SaleValueLabel", "find:DealSaleValue")
                    .Set("DailyDealController", "Sale", "find:DealSale")
                    .Kids(
                        O("DealBlackBack", "UISprite").Inactive().Set("UISprite", "spriteName", "dark"),
                        O("DealWindow", "UISprite", "DailyDealWindowController").Inactive()
                            .Set("UISprite", "spriteName", "daily_deal_back")
                            .Kids(
                                O("DealName", "UILabel"),
                                O("DealDescription", "UILabel"),
                                O("DealItems"),
                                O("DealOldPrice", "UILabel"),
                                O("DealSale", "UISprite").Set("UISprite", "spriteName", "sale").Kids(O("DealSaleValue", "UILabel")),
                                Button("DealBuyButton", "DailyDeal.ClickBuyButton", O("DealPrice", "UILabel")),
                                Button("DealCloseButton", "DailyDeal.CloseUiWindow"))),
                Button("DealNewsButton", "DailyDeal.ClickOpenWindowButton").Inactive().Set("UISprite", "spriteName", "daily_deal_news"));
        }

        // The level's pause panel (in Prefabs/GameLogicAndUIPrefab; it registers with UIManager and hides
        // itself): continue; replay and back to the map, which ask first; and the settings.
        public static Obj PausePanel()
        {
            // Only Continue has an onClick, which calls "PausePanel.CloseUiWindow". Replay and
            // back-to-map carry the retryButton and pauseAskMenu components instead. fueElement,
            // PauseBack's fueElement and ShowOptionsButton's _options are all set to null
            // explicitly.
            return O("PausePanel", "UIPanel", "PausePanel")
                .Set("PausePanel", "fueElement", null)
                .Set("PausePanel", "buttonContinue", "find:PauseContinue")
                .Set("PausePanel", "buttonReplay", "find:PauseReplay")
                .Set("PausePanel", "buttonBackToMenu", "find:PauseToMap")
                .Set("PausePanel", "buttonSettings", "find:PauseSettings")
                .Kids(
                    O("PauseTitle", "UILabel").Set("UILabel", "text", "Pause"),
                    O("PauseContinue", "UISprite", "UIAnchor", "PauseBack", "UIButton")
                        .Set("PauseBack", "fueElement", null)
                        .Set("UIButton", "onClick", "call:PausePanel.CloseUiWindow"),
                    O("PauseReplay", "UISprite", "UIAnchor", "retryButton"),
                    O("PauseToMap", "UISprite", "UIAnchor", "pauseAskMenu"),
                    O("PauseSettings", "UISprite", "UIAnchor", "ShowOptionsButton").Set("ShowOptionsButton", "_options", null));
        }

        // The question before leaving (or restarting) a level, which costs a life: yes or go on playing.
        static Obj LevelQuitPopUp(string name, string question)
        {
            // The name is used both as the prefix for the children and as the call target. For
            // "LevelRetryPopUp" this gives LevelRetryPopUpText, plus LevelRetryPopUpYes calling
            // "LevelRetryPopUp.GoToMenu" and LevelRetryPopUpNo calling "LevelRetryPopUp.Continue".
            return O(name, "UIPanel", "LevelQuitController").Kids(
                O(name + "Text", "UILabel").Set("UILabel", "text", question),
                Button(name + "Yes", name + ".GoToMenu"),
                Button(name + "No", name + ".Continue"));
        }

        /// <summary>
        /// The keys are prefab paths, and each maps to the tree built for it.
        /// </summary>
        static Dictionary<string, Obj> DailyPrefabs()
        {
            // Key lookups ignore case. ItemDailyDeal and NotificationBonusWindow both use child
            // names "Icon" and "Description", but each set is resolved within a separate prefab.
            // The notification's three arrays run in parallel, in the order power, life, coins:
            // each texture is 8×8 with a reported size of 256×256, and there is one text key per
            // texture. In the settings panel, HelpScreen and AboutWindow start inactive, and so do
            // GpSignOut, RestoreButton and the wait panel. Kids is called twice on HelpScreen,
            // first with the ten pages and then with the three buttons.
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                ["Prefabs/LevelQuitPopUp"] = LevelQuitPopUp("LevelQuitPopUp", "Leave the level? You will lose a life."),
                ["Prefabs/LevelRetryPopUp"] = LevelQuitPopUp("LevelRetryPopUp", "Restart the level? You will lose a life."),
                // One boost (or the life) of the daily deal: its icon and count; the name and text
                // show when the bundle has none of its own.
                ["Prefabs/ItemDailyDeal"] = O("ItemDailyDeal", "UISprite", "DailyDealItem")
                    .Set("UISprite", "spriteName", "daily_deal_item")
                    .Set("DailyDealItem", "SpriteIcon", "find:Icon")
                    .Set("DailyDealItem", "LabelCount", "find:Count")
                    .Set("DailyDealItem", "BoostDescription", "find:Description")
                    .Set("DailyDealItem", "BoostName", "find:Name")
                    .Kids(O("Icon", "UISprite"), O("Count", "UILabel"), O("Description", "UILabel").Inactive(), O("Name", "UILabel").Inactive()),
                // The reward for coming back from a notification (RewardFromNotificationManager.WindowPrefab):
                // a power, a life or coins, with its picture and text, closed by Ok.
                ["Prefabs/NotificationBonusWindow"] = O("NotificationBonusWindow", "UISprite", "NotificationBonusWindow")
                    .Set("UISprite", "spriteName", "notification_bonus_back")
                    .Set("NotificationBonusWindow", "Description", "find:Description")
                    .Set("NotificationBonusWindow", "Icon", "find:Icon")
                    .Set("NotificationBonusWindow", "_textures", new[]
                    {
                        new Texture2D(8, 8) { name = "notification_bonus_power" },
                        new Texture2D(8, 8) { name = "notification_bonus_life" },
                        new Texture2D(8, 8) { name = "notification_bonus_coins" }
                    })
                    .Set("NotificationBonusWindow", "_sizeOfTextures", new[] { new Vector2(256, 256), new Vector2(256, 256), new Vector2(256, 256) })
                    .Set("NotificationBonusWindow", "_keysForText", new[] { "notification_bonus_1", "notification_bonus_2", "notification_bonus_3" })
                    .Kids(O("Icon", "UITexture"), O("Description", "UILabel"), Button("OkButton", "NotificationBonusWindow.OkButtonInput")),
                // The settings panel (SettingsPanel instantiates it): sound and music on/off, help,
                // about, social logins, quit (hidden on the map) and close; the help pages and the
                // about window stand beside the settings window, which hides while they are open.
                ["Prefabs/SettingsPanel"] = O("SettingsPanel", "UIPanel").Kids(
                    O("SettingMenu", "UISprite", "SettingMenu")
                        .Set("UISprite", "spriteName", "settings_back")
                        .Set("SettingMenu", "SoundCheckBox", "find:SoundCheckBox")
                        .Set("SettingMenu", "MusicCheckBox", "find:MusicCheckBox")
                        .Set("SettingMenu", "SoundIcon", "find:SoundIcon")
                        .Set("SettingMenu", "MusicIcon", "find:MusicIcon")
                        .Set("SettingMenu", "checkboxActiveName", "checkbox_on")
                        .Set("SettingMenu", "checkboxDeActiveName", "checkbox_off")
                        .Set("SettingMenu", "soundActiveName", "sound_on")
                        .Set("SettingMenu", "soundDeActiveName", "sound_off")
                        .Set("SettingMenu", "musicActiveName", "music_on")
                        .Set("SettingMenu", "musicDeActiveName", "music_off")
                        .Set("SettingMenu", "QuitButton", "find:SettingsQuitButton")
                        .Set("SettingMenu", "QuitWindow", "prefab:Prefabs/QuitWindow")
                        .Set("SettingMenu", "_aboutWindow", "find:AboutWindow")
                        .Set("SettingMenu", "HelpScreen", "find:HelpScreen")
                        .Set("SettingMenu", "_parent", "find:SettingsPanel")
                        .Set("SettingMenu", "pausePanelInGame", null)
                        .Set("SettingMenu", "LogInButton", "find:FbLogInButton")
                        .Set("SettingMenu", "LogOutButton", "find:FbLogOutButton")
                        .Set("SettingMenu", "GpButtonLabelSignIn", "find:GpSignIn")
                        .Set("SettingMenu", "GpButtonLabelSignOut", "find:GpSignOut")
                        .Set("SettingMenu", "RestoreButton", "find:RestoreButton")
                        .Set("SettingMenu", "WaitForStorePanel", "find:SettingsWaitForStorePanel")
                        .Kids(
                            Button("SoundButton", "SettingMenu.ClickSoundButton", O("SoundCheckBox", "UISprite"), O("SoundIcon", "UISprite")),
                            Button("MusicButton", "SettingMenu.ClickMusicButton", O("MusicCheckBox", "UISprite"), O("MusicIcon", "UISprite")),
                            Button("HelpButton", "SettingMenu.ClickHelpButton"),
                            Button("AboutButton", "SettingMenu.ClickAboutButton"),
                            Button("FbLogInButton", "SettingMenu.ClickLogInButton"),
                            Button("FbLogOutButton", "SettingMenu.ClickLogOutButton"),
                            Button("GpButton", "SettingMenu.ClickGpButton", O("GpSignIn", "UILabel"), O("GpSignOut", "UILabel").Inactive()),
                            Button("RestoreButton", "SettingMenu.ClickRestoreButton").Inactive(),
                            Button("SettingsQuitButton", "SettingMenu.ClickQuitButton"),
                            Button("CloseSettingsButton", "SettingMenu.ClickCloseButton"),
                            O("SettingsWaitForStorePanel", "UISprite").Inactive()),
                    O("HelpScreen", "UISprite", "HelpScreenController").Inactive()
                        .Set("HelpScreenController", "ComixsArray", Numbered("HelpPage", 10))
                        .Set("HelpScreenController", "BackButton", "find:HelpBackButton")
                        .Set("HelpScreenController", "NextButtonLabel", "find:HelpNextLabel")
                        .Set("HelpScreenController", "BackButtonLabel", "find:HelpBackLabel")
                        .Set("HelpScreenController", "SettingsPanel", "find:SettingMenu")
                        .Kids(HelpPages())
                        .Kids(
                            Button("HelpBackButton", "HelpScreen.ClickBackButton", O("HelpBackLabel", "UILabel")),
                            Button("HelpNextButton", "HelpScreen.ClickNextButton", O("HelpNextLabel", "UILabel")),
                            Button("HelpCloseButton", "HelpScreen.CloseHelp")),
                    O("AboutWindow", "UISprite", "WindowAboutController").Inactive()
                        .Set("WindowAboutController", "SettingsWindow", "find:SettingMenu")
                        .Kids(
                            Button("EulaButton", "AboutWindow.ClickEULAButton"),
                            Button("PolicyButton", "AboutWindow.ClickPolicyButton"),
                            Button("TermsButton", "AboutWindow.ClickTermsButton"),
                            Button("AboutCloseButton", "AboutWindow.Close"))),
            };
        }

        /// <summary>
        /// This returns ten help pages. The count must stay equal to the 10 passed to
        /// Numbered("HelpPage", 10) for ComixsArray.
        /// </summary>
        static Obj[] HelpPages()
        {
            // The array size is the page count.
            var pages = new Obj[10];
            // Names and sprites are 1-based. i = 0 gives HelpPage1 with sprite help_1, and i = 9
            // gives HelpPage10 with sprite help_10.
            for (int i = 0; i < 10; i++) pages[i] = O("HelpPage" + (i + 1), "UISprite").Set("UISprite", "spriteName", "help_" + (i + 1));
            // The pages come back in order, page 1 first.
            return pages;
        }
    }
}
