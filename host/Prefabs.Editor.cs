// The prefab table's editor part (see Prefabs.cs): the level editor's cells, axis handles and placed tiles, which
// gridsEditorController and emptyCell get linked (no Resources path of the code names them).
using System;
using System.Collections.Generic;

namespace Host
{
    public static partial class Prefabs
    {
        static Dictionary<string, Obj> EditorPrefabs()
        {
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                ["Editor/emptyCell"] = O("emptyCell", "BoxCollider", "MeshRenderer", "emptyCell")
                    .Set("emptyCell", "CubePrefab", "prefab:Editor/cubeInEditor")
                    .Set("emptyCell", "_meshRenderer", "find:emptyCell")
                    .Set("emptyCell", "InstantiatedCube", null),
                ["Editor/cubeInEditor"] = O("cubeInEditor", "BoxCollider", "MeshRenderer", "cubeInEditor"),
                ["Editor/AxisCube"] = O("AxisCube", "BoxCollider", "MeshRenderer", "AxisCubeController"),
            };
        }
    }
}
