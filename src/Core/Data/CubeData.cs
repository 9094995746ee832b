using UnityEngine;

namespace Core.Data
{
    /// <summary>
    /// One tile cell of a grid. ID is the GetKeyForCoords key of its cell: GridData keys its
    /// dictionary by it and the tile object on the board carries it as its name.
    /// </summary>
    public class CubeData
    {
        public int x;
        public int y;
        public int z;
        public int type;
        public bool selectable;
        public bool isLocked;
        /// <summary>
        /// Associate pair id, or -1 for a tile outside any pair.
        /// </summary>
        public int AssociateID = -1;
        /// <summary>
        /// Type the tile had before a boost retyped it, or -1.
        /// </summary>
        public int BoostAffectedId = -1;
        /// <summary>
        /// Boost that has claimed the tile for removal; 0 when none.
        /// </summary>
        public int OwnedBoostId;

        public string ID
        {
            get { return GetKeyForCoords(x, y, z); }
        }

        public Vector3 position
        {
            get { return new Vector3(x, y, z); }
        }

        public static CubeData Create(int x, int y, int z, int type)
        {
            CubeData cube = new CubeData();
            cube.x = x;
            cube.y = y;
            cube.z = z;
            cube.type = type;
            return cube;
        }

        /// <summary>
        /// "x1y-2z3" for (1,-2,3); splitting on 'x', 'y' and 'z' gives "", "1", "-2", "3".
        /// </summary>
        public static string GetKeyForCoords(int x, int y, int z)
        {
            return "x" + x + "y" + y + "z" + z;
        }
    }
}
