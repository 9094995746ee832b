// The prefab table: each Resources prefab path the code loads, with the template object it stands for.
// Built once on first load (kept out of the scene: no Awake, not found) and cloned by Instantiate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// A shorthand for new Obj(name, components). Because components is params, a name alone
        /// gives an object with no components, as in O("LeaderBoardRows") or
        /// O("GeneratorContainer").
        /// </summary>
        static Obj O(string name, params string[] components) { return new Obj(name, components); }

        // A sound prefab for AudioManager: OneSound with its type and area.
        static Obj Sound(string type, string area)
        {
            // The type string serves both as the object's name and as OneSound.SountType, and the
            // area goes into SoundArea. For example, Sound("Match", "Game") yields an object named
            // Match with an AudioSource and a OneSound set to type "Match" and area "Game".
            return O(type, "AudioSource", "OneSound").Set("OneSound", "SountType", type).Set("OneSound", "SoundArea", area);
        }

        /// <summary>
        /// Common is declared above Table in this file, so its initializer runs first. Moving Table
        /// above it would hand Merge a null part. The other parts are methods that build their
        /// dictionaries when Table's initializer calls them.
        /// </summary>
        static readonly Dictionary<string, Obj> Common = new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
        {
            ["Prefabs/LoaderAnimation"] = O("LoaderAnimation", "UIPanel", "GameLoaderSceneController")
                .Set("GameLoaderSceneController", "Panel", "find:LoaderAnimation")
                .Set("GameLoaderSceneController", "Label", "find:Label")
                .Kids(O("Background", "UISprite"), O("Label", "UILabel")),
            // The no-connection window (UIManager.CreateNeedConnectionWindow): its text and close button.
            ["UI/WindowInternetConnection"] = O("WindowInternetConnection", "UIPanel", "WindowInternetConnection").Kids(
                O("ConnectionText", "UILabel").Set("UILabel", "text", "No internet connection"),
                O("ConnectionCloseButton", "UISprite", "UIButton").Set("UIButton", "onClick", "call:WindowInternetConnection.CloseUiWindow")),
            ["SoundPrefabs/SoundAll/ButtonStandart"] = Sound("ButtonStandart", "All"),
            ["SoundPrefabs/SoundAll/PopUpOpen"] = Sound("PopUpOpen", "All"),
            ["SoundPrefabs/SoundAll/ClosePopUp"] = Sound("ClosePopUp", "All"),
            ["SoundPrefabs/SoundAll/OpenShop"] = Sound("OpenShop", "All"),
            ["SoundPrefabs/SoundAll/ShopCoins"] = Sound("ShopCoins", "All"),
            ["SoundPrefabs/SoundAll/ButtonSpirit"] = Sound("ButtonSpirit", "All"),
            ["SoundPrefabs/SoundAll/UnlockBoost"] = Sound("UnlockBoost", "All"),
            ["SoundPrefabs/SoundsInGame/Match"] = Sound("Match", "Game"),
            ["SoundPrefabs/SoundsInGame/ClickTile"] = Sound("ClickTile", "Game"),
            ["SoundPrefabs/SoundsInGame/ClickBoost"] = Sound("ClickBoost", "Game"),
            ["SoundPrefabs/SoundsInGame/TimeEnd"] = Sound("TimeEnd", "Game"),
            ["SoundPrefabs/SoundsInGame/StepsEnd"] = Sound("StepsEnd", "Game"),
            ["SoundPrefabs/SoundsOnLevelComleted/StarSound"] = Sound("StarSound", "LevelCompleted"),
            ["SoundPrefabs/SoundsOnLevelComleted/ScoreLoop"] = Sound("ScoreLoop", "LevelCompleted"),
        };

        /// <summary>
        /// Parts are merged in the order listed, so on a duplicate path the later part wins. For
        /// example, a key in DevicePrefabs would override the same key in Common.
        /// </summary>
        public static readonly Dictionary<string, Obj> Table = Merge(Common, MapPrefabs(), LevelPrefabs(), EditorPrefabs(),
            ShopPrefabs(), DailyPrefabs(), SocialPrefabs(), BoostsPrefabs(), DevicePrefabs());

        static Dictionary<string, Obj> Merge(params Dictionary<string, Obj>[] parts)
        {
            // The merged table gets its own OrdinalIgnoreCase comparer, so "prefabs/lbitem" and
            // "Prefabs/LBItem" collide here even if they came from different parts.
            var all = new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in parts)
            {
                // Indexer assignment rather than Add, so a duplicate key replaces the earlier
                // value instead of throwing.
                foreach (var entry in part) all[entry.Key] = entry.Value;
            }
            return all;
        }

        /// <summary>
        /// Looks a path up case-insensitively and returns null when no template matches. Otherwise
        /// it hands the one matching Obj to Builder.Build as a one-element array and returns the
        /// first GameObject of the result. The same spec object from Table is passed on every call
        /// for that path.
        /// </summary>
        public static GameObject Build(string path)
        {
            if (!Table.TryGetValue(path, out Obj spec)) return null;
            return Builder.Build(new[] { spec })[0];
        }
    }
}
