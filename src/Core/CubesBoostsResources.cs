namespace Core
{
    /// <summary>
    /// Tile type ranges. Types below NUM_CUBES are ordinary, NUM_CUBES to NUM_CUBES + 18 special,
    /// and from NUM_CUBES + 19 up associate pairs. With 11 the associates start at type 30, where
    /// the grid editor's associate textures start ("Cubes/b" + (type + 5)).
    /// </summary>
    public static class CubesBoostsResources
    {
        public const int NUM_CUBES = 11;

        /// <summary>
        /// Ordinary types used by the level being played; set by the level marker before a level
        /// loads.
        /// </summary>
        public static int NUM_CUBESFORLEVEL = 4;
    }
}
