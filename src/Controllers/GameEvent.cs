/*
 * Holds event name strings for level loading, rounds, data and menus; the value, not the field
 * name, is the string, so StartGame is "GameDataReady".
 */
namespace Controllers
{
    public struct GameEvent
    {
        public const string LevelIsLoad = "LevLoad";
        public const string StartRound = "StartRound";
        public const string ScalingOnStart = "ScalingOnStart";
        public const string ApplyData = "ApplyData";
        public const string StartGame = "GameDataReady";
        public const string FindLevels = "FindLevels";
        public const string BackToMenu = "BackToMainMenu";
    }
}
