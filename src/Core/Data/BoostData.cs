using System.Collections.Generic;

namespace Core.Data
{
    /// <summary>
    /// One boost (power) as read from params/boosts. ActualRang is 1-based and indexes Rangs; 0 in a
    /// BoostData the data has not filled (no boost found).
    /// </summary>
    public class BoostData
    {
        public string UniqueBoostKey;
        public int Id;
        public string Name;
        public string Description;
        public int UnlockLevel;
        public int ActualRang;
        public List<BoostRang> Rangs = new List<BoostRang>();
        public int PriorityOnPanel;
        /// <summary>
        /// False while the boost recovers after use (see BoostsRecoveryManager).
        /// </summary>
        public bool Avaliable = true;
    }

    public class BoostRang
    {
        public string RangName;
        public string IconName;
        public int Rang;
        public int Uid;
        public int Price;
        public int LevelForUpRang;
        public string Description;
        public string DescriptionInFueKey;
        public int LifeTime;
        public int Value;
    }
}
