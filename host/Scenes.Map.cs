// The scene table's map part (see Scenes.cs): the map (MapResizer places a marker from the marker
// prefab on each spot; the spots stand where params/mom puts them), the top panel with coins, stars
// and lives, and the map's controllers; the comic shown before the first level.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static Obj[] MainMap()
        {
            Obj[] spots = MarkerSpots();
            var mapKids = new List<Obj>
            {
                O("map1", "UITexture"), O("map2", "UITexture"), O("map3", "UITexture"), O("map4", "UITexture"),
                O("Water").Inactive(),
                O("Markers"),
                O("MapCamera", "Camera", "UIDraggableCamera"),
                // The bird: its seventh tap leaves a blot on the map and gives 5 coins.
                O("Bird", "UISprite", "JokeBird")
                    .Set("JokeBird", "Parent", "find:Bird")
                    .Set("JokeBird", "BloodParent", "find:Map")
                    .Set("JokeBird", "BloodPrefab", "prefab:Prefabs/BirdBlood"),
            };
            mapKids.AddRange(spots);
            return new[]
            {
                O("UI Root", "UIPanel", "FUEHelperUIRoot").Set("FUEHelperUIRoot", "_UIRootType", "UIRootMainMap").Kids(
                    O("Camera", "Camera"),
                    // Facebook: the login button, the gift button (shown while the server allows a gift) and the inbox.
                    O("FBLoginButton", "UISprite", "buttonFBLogin"),
                    O("Gifts", "GiftsavailabilityController").Set("GiftsavailabilityController", "GiftsButton", "find:GiftsButton").Kids(
                        O("GiftsButton", "UISprite", "OpenGiftWindowButton")
                            .Set("OpenGiftWindowButton", "GiftWindow", "prefab:Prefabs/GiftWindow").Set("OpenGiftWindowButton", "_UIRoot", "find:UI Root")),
                    O("Messenges", "MessengesController")
                        .Set("MessengesController", "UIRootForMessengesWindow", "find:UI Root")
                        .Set("MessengesController", "MessengesPrefab", "prefab:Prefabs/MessengesWindow")
                        .Set("MessengesController", "MessengesButton", "find:MessengesButton")
                        .Set("MessengesController", "MessengesCount", "find:MessengesCount")
                        .Kids(O("MessengesButton", "UISprite", "UIButton").Inactive().Set("UIButton", "onClick", "call:Messenges.InputMessengesButton")
                            .Kids(O("MessengesCount", "UILabel"))),
                    O("Map", "MapResizer", "mainMapUI")
                        .Set("MapResizer", "mapsPaths", "find:map1,map2,map3,map4")
                        .Set("MapResizer", "_markers", "find:" + string.Join(",", System.Array.ConvertAll(spots, spot => spot.Name)))
                        .Set("MapResizer", "markerPrefab", "prefab:Prefabs/LevelMarker")
                        .Set("MapResizer", "Parent", "find:Markers")
                        .Set("MapResizer", "DraggableCamera", "find:MapCamera")
                        .Set("MapResizer", "_scrollCamera", "find:MapCamera")
                        .Set("MapResizer", "_mainUiCamera", "find:Camera")
                        .Set("MapResizer", "allCoef", 0.5625f)
                        .Set("mainMapUI", "BoostUnlockPrefab", "prefab:Prefabs/BoostUnlockWindow")
                        .Set("mainMapUI", "BoostUpRangPrefab", "prefab:Prefabs/BoostUpRangWindow")
                        .Kids(mapKids.ToArray()),
                    O("TopPanel").Kids(
                        O("CoinsCounter", "UILabel", "labelCoins").Set("labelCoins", "IsCounterOnMap", true),
                        O("StarsCounter", "UILabel", "labelStars"),
                        O("LivesCounter", "UILabel", "UIAnchor", "LivesLabel"),
                        O("LivesTimer", "UILabel", "LiveslLabelTimer"),
                        O("OpenShopButton", "UISprite", "openShopButton").Set("openShopButton", "ShopPrefab", "prefab:Prefabs/ShopWindow"),
                        O("OptionsButton", "UISprite", "ShowOptionsButton").Set("ShowOptionsButton", "_options", null),
                        // Play Games achievements, shown while signed in.
                        O("AchievementsButton", "UITexture", "GpConnectButtonOnMap")),
                    // Daily bonus and deal (Prefabs.Daily.cs), started by MapResizer past level 1; the reward for a start from a notification.
                    Prefabs.DailyBonus(),
                    Prefabs.DailyDeal(),
                    O("RewardFromNotification", "RewardFromNotificationManager")
                        .Set("RewardFromNotificationManager", "WindowPrefab", "prefab:Prefabs/NotificationBonusWindow")
                        .Set("RewardFromNotificationManager", "Parent", "find:UI Root")),
                O("UI Root Settings", "UIPanel"),
            };
        }

        // The marker spots on the first map image, one per marker position of params/mom.
        static Obj[] MarkerSpots()
        {
            var spots = new List<Obj>();
            TextAsset mom = Resources.Load<TextAsset>("params/mom");
            foreach (JsonElement p in JsonDocument.Parse(mom.text).RootElement.GetProperty("poss").EnumerateArray())
            {
                var at = new Vector3(p.GetProperty("x").GetSingle(), p.GetProperty("y").GetSingle(), 0f);
                spots.Add(O("Spot" + (spots.Count + 1)).Inactive().Set("Transform", "localPosition", at));
            }
            return spots.ToArray();
        }

        // The comic: three pages over the last one, a text back per page, and the Next button that
        // turns them and then starts the first level.
        static Obj[] Comix()
        {
            return new[]
            {
                O("UI Root", "UIPanel").Kids(
                    O("Camera", "Camera"),
                    O("Page4", "UISprite").Set("UISprite", "spriteName", "comix_4"),
                    O("Page3", "UISprite", "ComixAtlasAnimation").Set("UISprite", "spriteName", "comix_3"),
                    O("Page2", "UISprite", "ComixAtlasAnimation").Set("UISprite", "spriteName", "comix_2"),
                    O("Page1", "UISprite", "ComixAtlasAnimation").Set("UISprite", "spriteName", "comix_1"),
                    O("TextBack1", "UISprite", "ComixAnimateAlpha").Set("UISprite", "spriteName", "comix_text_1"),
                    O("TextBack2", "UISprite", "ComixAnimateAlpha").Set("UISprite", "spriteName", "comix_text_2").Inactive(),
                    O("TextBack3", "UISprite", "ComixAnimateAlpha").Set("UISprite", "spriteName", "comix_text_3").Inactive(),
                    O("TextBack4", "UISprite", "ComixAnimateAlpha").Set("UISprite", "spriteName", "comix_text_4").Inactive(),
                    O("ComixNextButton", "UISprite", "UIButton", "ComixNextButton")
                        .Set("UISprite", "spriteName", "comix_next")
                        .Set("ComixNextButton", "Sprites", "find:Page1,Page2,Page3")
                        .Set("ComixNextButton", "ComixsTextBacks", "find:TextBack1,TextBack2,TextBack3,TextBack4")),
                O("UI Root Settings", "UIPanel"),
            };
        }
    }
}
