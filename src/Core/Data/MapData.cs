/*
 * Plain data for maps: the name, path, position, open flag and markers of a map, marker ids with
 * float positions, and fog entries.
 */
using System.Collections.Generic;

namespace Core.Data
{
    public class MapData
    {
        public string name;
        public string path;
        public int x;
        public int y;
        public bool mapIsOpen;
        public List<markers> markerData = new List<markers>();

    }

    public class markers
    {
        public int id;
        public float x;
        public float y;
    }

	public class Fogs
	{
		public string id;
		public string FogPath;
		public UnityEngine.Vector2 fogPosition = new UnityEngine.Vector2();
	}
}
