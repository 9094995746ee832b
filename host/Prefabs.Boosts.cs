// The prefab table's boosts part (see Prefabs.cs).
using System;
using System.Collections.Generic;

namespace Host
{
    public static partial class Prefabs
    {
        static Dictionary<string, Obj> BoostsPrefabs()
        {
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
