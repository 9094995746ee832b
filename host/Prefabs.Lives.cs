// The prefab table's lives part (see Prefabs.cs).
using System;
using System.Collections.Generic;

namespace Host
{
    public static partial class Prefabs
    {
        static Dictionary<string, Obj> LivesPrefabs()
        {
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
