// Stand-in for Unity's Screen and Resolution (UnityEngine): a fixed screen size (settings "screen.width", "screen.height", "screen.dpi").
using System.Globalization;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width => Number("screen.width", 1280);
        public static int height => Number("screen.height", 720);
        /// <summary>
        /// Unity gives 0 for a DPI it cannot tell; here an unset value reads 160.
        /// </summary>
        public static float dpi => Number("screen.dpi", 160);
        public static Resolution currentResolution => new Resolution { width = width, height = height };

        static int Number(string key, int fallback)
        {
            return int.TryParse(Engine.Setting(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : fallback;
        }
    }
}
