// The scene table: each scene the code loads, with the objects its scripts find by name or type.
// Order = build index (Application.LoadLevel(0) loads "Start"). Components are type names resolved in the
// Game assembly, then the stand-ins; a type that is not compiled is skipped with a log line.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each of the twelve names here also has a key in Table, so Build never logs a miss for a
        /// name taken from this list. A scene added to one of the two needs adding to the other as
        /// well.
        /// </summary>
        public static readonly string[] Order =
        {
            "Start", "loadSaves", "preloadDataFromArena", "preloadMain", "MainMap", "Comix",
            "loc1", "Scene_snow", "GameLoader", "loader", "gridsEditor", "gridViewer"
        };

        /// <summary>
        /// A call with no component names, as O("Markers") makes, passes an empty array, so Make
        /// adds no components and the object is a bare GameObject.
        /// </summary>
        static Obj O(string name, params string[] components) { return new Obj(name, components); }

        /// <summary>
        /// The dictionary is filled once, when Scenes is first used, so MainMap reads params/mom
        /// through MarkerSpots at that point and not on each load. Builder.Build makes new
        /// GameObjects from these specs on every call without changing them, so a scene can be
        /// built more than once from the same entries. GameLoader and loader map to empty arrays,
        /// so building them makes no objects and logs nothing.
        /// </summary>
        public static readonly Dictionary<string, Obj[]> Table = new Dictionary<string, Obj[]>
        {
            ["Start"] = new[]
            {
                O("ZalrizoSDKController", "ZalrizoSDKController"),
                O("AudioManager", "AudioManager").Set("AudioManager", "StartVolumeMusik", 0.5f),
                O("SplashScreen", "ZalrizoSplashScreenController"),
                O("HasOffersController", "HasOffersController"),
            },
            ["loadSaves"] = new[]
            {
                O("Entry", "Entry"),
                O("IcloudController", "IcloudController"),
            },
            ["preloadDataFromArena"] = new[]
            {
                O("MainParams", "MainParams").Set("MainParams", "isLevelEditorMode", "setting:levelEditorMode"),
                O("DataLoaderFromArena", "DataLoaderFromArena"),
                O("SyncSavesFromArenaManager", "SyncSavesFromArenaManager"),
                O("FirstDataLoader", "FirstDataLoader"),
            },
            ["preloadMain"] = new[]
            {
                O("UI Root", "UIPanel").Kids(O("Camera", "Camera")),
                O("UI Root Settings", "UIPanel", "SettingsPanel").Set("SettingsPanel", "QuitWindow", "prefab:Prefabs/QuitWindow"),
                O("preloadController", "preloadController"),
                O("SkipFBButton", "SkipFBButton").Set("SkipFBButton", "itIsPreloadScene", true),
                O("NetworkManager", "SocialNetManager", "LANTELIN_OpenGraphStories"),
                O("MainController", "MainController", "LivesController")
                    .Set("LivesController", "RecreateLiveTimeInSeconds", 1800)
                    .Set("LivesController", "AddLiveWindow", "prefab:Prefabs/AddLiveWindow"),
                O("UIManager", "ui.UIManager")
                    .Set("ui.UIManager", "DarkPrefab", "prefab:Prefabs/DarkBack")
                    .Set("ui.UIManager", "QuitPrefab", "prefab:Prefabs/QuitWindow")
                    .Set("ui.UIManager", "NotMoneyPrefab", "prefab:Prefabs/NotMoneyWindow"),
                O("UserDataManager", "UserDataManager"),
                O("FUEMANAGER", "FUEMANAGER").Set("FUEMANAGER", "FUEPrefab", "prefab:Prefabs/FUE"),
                O("AdsManager", "AdsManager").Set("AdsManager", "_RaltaRixController", "find:RaltaRixController")
                    .Set("AdsManager", "AdsControllWindow", "prefab:Prefabs/AdsSelectedWindowPrefab"),
                O("IapManager", "IapManager", "IAPItemsManager"),
                O("LocalNotificationController", "LocalNotificationController")
                    .Set("LocalNotificationController", "KeyForTextDay3", "notification_day_3")
                    .Set("LocalNotificationController", "KeyForTextDay7", "notification_day_7")
                    .Set("LocalNotificationController", "KeyForTextDay14", "notification_day_14"),
                O("BoostsRecoveryManager", "BoostsRecoveryManager"),
                O("RaltaRixController", "RaltaRixController").Set("RaltaRixController", "fuseApiPrefab", "prefab:Prefabs/FuseSDK"),
            },
            ["MainMap"] = MainMap(),
            ["Comix"] = Comix(),
            ["loc1"] = Level("loc1"),
            ["Scene_snow"] = Level("Scene_snow"),
            ["GameLoader"] = new Obj[0],
            ["loader"] = new Obj[0],
            ["gridsEditor"] = GridsEditor(),
            ["gridViewer"] = GridViewer(),
        };

        /// <summary>
        /// Lookup uses the dictionary's default ordinal comparer, so the name must match exactly:
        /// "mainmap" is reported as missing. For example, Build("Comix") makes two roots, UI Root
        /// with ten children and UI Root Settings.
        /// </summary>
        public static void Build(string name)
        {
            // Builder.Build returns the root objects, but the list is dropped here. An unknown
            // name builds nothing and only writes the log line.
            if (Table.TryGetValue(name, out Obj[] objects)) Builder.Build(objects);
            else Engine.Log.WriteLine("[host] scene " + name + " is not in the scene table");
        }
    }
}
