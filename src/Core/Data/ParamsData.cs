/*
 * Game-wide tuning values: coin, star and life amounts, difficulty factors, speed and multi-match
 * bonus settings, and score rates. Boost slot and associate pair lists are included too. The
 * collections and the score-values object start initialized, so they are not null unless replaced.
 */
using System.Collections.Generic;

namespace Core.Data
{
    public class ParamsData
    {
        public long coins;
        public int stars;
        public int startLives;
        public int defaultDimenstion;
        public int easyFactor;
        public int mediumFactor;
        public int hardFactor;
        public int SpeedMatchDelaySeconds;
        public int SpeedMatchMultiplierCount;
        public int SpeedMatchMatchLimit;
        public int MultiMatchDelaySeconds;
        public int MultiMatchMultiplierCount;
        public int MultiMatchMatchLimit;
        public int ScoreForOneMoney;

        public int ScoreFromOneTime;
        public int ScoreFromOneStep;

        public int startStars;
        public int startMoney;

        public int NLivesForBuy;
        public int PriceForNLives;

        public List<BoostSlot> boostSlots = new List<BoostSlot>();
        public List<string> associatePairs = new List<string>();
        public Dictionary<string, int> _DailyBonusParams = new Dictionary<string, int>();
        public ScoreValuesForMatchs _ValuesForScoreMatch = new ScoreValuesForMatchs();
    }

    /// <summary>
    /// One boost slot: its id, a state string and an unlocking level.
    /// </summary>
    public class BoostSlot
    {
        public int id;
        public string state;
        public int unlockingLevel;
    }
}
