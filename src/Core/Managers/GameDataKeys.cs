/*
 * Holds lookup keys for game data such as levels, grids, params, tasks, bonuses, boosts, shop,
 * localization and fuekey; each key's value equals its field name.
 */
namespace Core.Managers
{
    public struct GameDataKeys
    {
        public const string leveldatakey = "leveldatakey";
        public const string gridskey = "gridskey";
        public const string paramskey = "paramskey";
        public const string taskskey = "taskskey";
        public const string bonuseskey = "bonuseskey";
        public const string boostskey = "boostskey";
        public const string shopkey = "shopkey";
        public const string localization = "localization";
        public const string fuekey = "fuekey";
    }
}
