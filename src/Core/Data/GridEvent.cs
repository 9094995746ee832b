/*
 * Names grid and cube events as lowercase strings: solving and creating a grid, removing,
 * selecting or deselecting a cube, selecting a freeze cube and completing a match.
 */
namespace Core.Data
{
    public struct GridEvent
    {
        public const string GRID_SOLVED = "grid_solved";
        public const string GRID_CREATED = "grid_created";
        public const string CUBE_REMOVED = "cube_removed";
        public const string CUBE_SELECTED = "cube_selected";
        public const string CUBE_DESELECTED = "cube_deselected";
        public const string FREEZE_CUBE_SELECTED = "freeze_cube_selected";
        public const string MATCH_COMPLETE = "match_complete";
    }
}
