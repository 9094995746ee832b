/*
 * Keeps the player's data in one UserData object on a scene object that survives scene loads, and
 * other code reaches it through a lookup by the object name "UserDataManager". UserData groups an
 * inventory of score, stars and boost counts, sound, music and vibration switches, daily-bonus and
 * lives timing, and a per-level bool map. UserDataSerialize has an empty body, and
 * UserDataDeserialize builds and returns a new empty UserData rather than reading anything.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Data;

namespace Core.Managers
{
    public class UserDataManager : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// The initializer creates only the outer object, so _userInventory, _OptionsData and
        /// _TimeData stay null until something assigns them.
        /// </summary>
        public UserData _UserData = new UserData();

        #endregion

        #region Non-Public methods

        public static UserDataManager GetUserData()
        {
            // GameObject.Find matches active objects by exact name, so if no active object is
            // called "UserDataManager", Find returns null and the GetComponent call throws a
            // NullReferenceException.
            UserDataManager _Manager = GameObject.Find("UserDataManager").GetComponent<UserDataManager>();

            return _Manager;
        }

        public void UserDataSerialize()
        {
        }

        void Start()
        {
            // Keeps this object and its _UserData across scene loads, so GetUserData can still
            // find it after the first scene.
            DontDestroyOnLoad(gameObject);
        }


        public UserData UserDataDeserialize()
        {
            UserData _userData = new UserData();

            return _userData;
        }
        
        #endregion
    }

    public class UserData
    {
        public Inventary _userInventory;
        public UserOptionsData _OptionsData;
        public UserTimeData _TimeData;

        public Dictionary<LevelData, bool> _LevelsData = new Dictionary<LevelData, bool>();
    }

    public class Inventary
    {
        public int _score;
        public int _stars;

        public Dictionary<string , int> userBoosts = new Dictionary<string, int>();
        public Dictionary<string, int> shopItemsOrderInfo;
    }

    public class UserOptionsData
    {
        public bool soundIsEnable;
        public bool musicIsEnable;
        public bool vibroIsEnable;
    }

    public class UserTimeData
    {
        public int _DailyBonusNowDay;
        public int _DailyBonusFirstDay;

        public int Lives;

        public long _DateTimeLastExitInTimestamp;

        public double _LivesTimerTime;

        public bool _needTimer;

        public bool _isOnlineOnExit;
    }
}
