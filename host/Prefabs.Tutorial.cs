// The prefab table's tutorial part (see Prefabs.cs).
using System;
using System.Collections.Generic;

namespace Host
{
    public static partial class Prefabs
    {
        static Dictionary<string, Obj> TutorialPrefabs()
        {
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
