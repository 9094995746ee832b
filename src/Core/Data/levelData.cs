/*
 * Describes one level: its tile count, unlock requirements, time and step limits, score and star
 * values, and tasks. It also holds lists for associate pairs, locked tiles and rounds. All
 * collection fields and Tasks start non-null.
 */
using System.Collections.Generic;
using fue;
using UnityEngine;

namespace Core.Data
{
    public class LevelData
    {
        public int tiles;
        public int allAssocPairs;
        public string icon;
        public string name;
        public string id;
        public int unlockLevel;
        public int starsForUnlock;
        public int friendsForUnlock;
        public int time;
        public int steps;
        public int markerId;
        public int maxLevelScore;
        public int levelStars;
        public info _info;
        public List<AdditionalTaskData> _AdditionalTaskDatas = new List<AdditionalTaskData>();
        public levelPointerController.Status status;
        public tasks Tasks = new tasks();

        public List<List<int>> associateModeData = new List<List<int>>();
        public List<Dictionary<string,int>> lockedTilesData = new List<Dictionary<string, int>>();
        public List<string> rounds = new List<string>();
    }
}
