// The scene table's level part (see Scenes.cs): a level scene loads its logic and UI from
// Prefabs/GameLogicAndUIPrefab (GameAssetLoader) and its location (Location1/Location2) by marker.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static Obj[] Level(string scene)
        {
            return new[]
            {
                O("UI Root", "UIPanel", "FUEHelperUIRoot").Set("FUEHelperUIRoot", "_UIRootType", "UIRootInGame").Kids(O("Camera", "Camera")),
                O("UI Root Settings", "UIPanel"),
                O("GameAssetLoader", "GameAssetLoader"),
                O("FpsMeterOnTutorial", "FpsMeterOnTutorial"),
                O("ShowFBLoginWindow", "ShowFBLoginWindowController")
                    .Set("ShowFBLoginWindowController", "needUIRoot", "find:UI Root")
                    .Set("ShowFBLoginWindowController", "prefab", "prefab:Prefabs/ConnectToFBWindow"),
            };
        }
    }
}
