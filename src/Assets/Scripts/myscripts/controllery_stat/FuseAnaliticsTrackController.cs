/*
 * Builds and sends analytics events for play, power use, coin spending, purchases, ads, rating and
 * social actions. Each event carries player counters held in public static int fields.
 * LoadAllVariables fills those counters from SavesManager, and SaveVariables writes all eleven
 * back under the same keys. Each Track method that sends an event builds a fresh Hashtable of
 * parameters and passes it to FuseSDK.RegisterEvent with an event name and two strings. Most of
 * them first refresh the play-time and days-since-install counters, which also persists every
 * counter. TrackBuyIap and TrackRateApp also log a smaller event to FlurryAnalytics.
 */
using System.Collections;
using Selrelia;
using global::Assets.Scripts.myscripts.controllery_stat;
using TORVONO;
using UnityEngine;

namespace Assets.Scripts.myscripts.controllery_stat
{
    public static class FuseAnaliticsTrackController
    {
        #region Keys

        /// <summary>
        /// Each of these strings does two jobs: it is the SavesManager key for the counter and the
        /// parameter name sent with events. Renaming one changes the reported name and also makes
        /// LoadAllVariables read a different saved slot, so the earlier stored value is no longer
        /// loaded.
        /// </summary>
        private const string KeyTotalAmountOfCoinsEarned = "Total Amount of Coins Earned";
        private const string KeyTotalAmountOfCoinsSpend = "Total Amount of Coins Spent";
        private const string KeyTotalCoinsSpendForPowers = "Total coins spent on Powers";
        private const string KeyTotalSecondsSpendInGame = "Total Time Spent in Game (sec)";
        private const string KeyTotalDaysSinceInstall = "Total Days Since Install";
        private const string KeyTotalSessionsPlayed = "Total Sessions Played";
        private const string KeySpender = "Spender Yes/No";
        private const string KeyTotalNumberOfIaps = "Total Number of IAPs";
        private const string KeyTotalCoinsSpentOnLives = "Total coins spent on Lives";
        private const string KeyTotalAmountOfCoinsSpentOnUpgrades = "Total Amount of Coins spent on Upgrades";
        private const string KeyTotalAmountOfTeamsBought = "Total Amount of Teams Bought";
        /// <summary>
        /// Prefix for per-level attempt counts; the level number is appended to it, so each level
        /// has its own saved slot.
        /// </summary>
        public const string KeyForSaveAttemsToCompleteLevel = "KeyForSaveAttemsToCompleteLevel";
        /// <summary>
        /// Read as an int and used as the level for events whose methods take no level argument.
        /// </summary>
        private const string KEY_FOR_LAST_NEW_LEVEL = "KEY_FOR_LAST_NEW_LEVEL";
        /// <summary>
        /// Saved as 1 by TrackFirstIap, which then returns early on every later call.
        /// </summary>
        private const string KEY_FOR_FIRST_IAP = "KEY_FOR_FIRST_IAP321";
        /// <summary>
        /// Read here as text and parsed as a Unix timestamp; a missing or unparseable value counts
        /// as no install date.
        /// </summary>
        public const string KEY_FOR_FIRST_START_DATE = "KEY_FOR_FIRST_START_DATE123";

        #endregion

        #region Variables

        /// <summary>
        /// Counters sent as event parameters. This class loads, saves and reports them, but among
        /// them it only recomputes TotalSecondsSpendInGame and TotalDaysSinceInstall.
        /// </summary>
        public static int TotalAmountOfCoinsEarned;
        public static int TotalAmountOfCoinsSpend;
        public static int TotalCoinsSpendForPowers;
        public static int TotalSecondsSpendInGame;
        public static int TotalDaysSinceInstall;
        public static int TotalSessionsPlayed;
        public static int Spender;
        public static int TotalNumberOfIaps;
        public static int TotalCoinsSpentOnLives;
        public static int TotalAmountOfCoinsSpentOnUpgrades;
        public static int TotalAmountOfTeamsBought;

        /// <summary>
        /// Set once LoadAllVariables has read every counter from storage.
        /// </summary>
        private static bool _isInit;

        #endregion

        #region Methods


        /// <summary>
        /// Writes every counter under its key. GetTotalSecondsInGame calls this, so most Track
        /// calls persist all counters as a side effect.
        /// </summary>
        public static void SaveVariables()
        {
            SavesManager.SaveParameter(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            SavesManager.SaveParameter(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);
            SavesManager.SaveParameter(KeyTotalAmountOfCoinsSpentOnUpgrades, TotalAmountOfCoinsSpentOnUpgrades);
            SavesManager.SaveParameter(KeySpender, Spender);
            SavesManager.SaveParameter(KeyTotalAmountOfTeamsBought, TotalAmountOfTeamsBought);
            SavesManager.SaveParameter(KeyTotalCoinsSpendForPowers, TotalCoinsSpendForPowers);
            SavesManager.SaveParameter(KeyTotalCoinsSpentOnLives, TotalCoinsSpentOnLives);
            SavesManager.SaveParameter(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            SavesManager.SaveParameter(KeyTotalNumberOfIaps, TotalNumberOfIaps);
            SavesManager.SaveParameter(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            SavesManager.SaveParameter(KeyTotalSessionsPlayed, TotalSessionsPlayed);
        }

        /// <summary>
        /// Overwrites the in-memory counters with stored values, so any counter changed in memory
        /// since the last SaveVariables is replaced by its saved value.
        /// </summary>
        public static void LoadAllVariables()
        {
            TotalAmountOfCoinsEarned = SavesManager.LoadValueAsInt(KeyTotalAmountOfCoinsEarned);
            TotalAmountOfCoinsSpend = SavesManager.LoadValueAsInt(KeyTotalAmountOfCoinsSpend);
            TotalAmountOfCoinsSpentOnUpgrades = SavesManager.LoadValueAsInt(KeyTotalAmountOfCoinsSpentOnUpgrades);
            Spender = SavesManager.LoadValueAsInt(KeySpender);
            TotalAmountOfTeamsBought = SavesManager.LoadValueAsInt(KeyTotalAmountOfTeamsBought);
            TotalCoinsSpendForPowers = SavesManager.LoadValueAsInt(KeyTotalCoinsSpendForPowers);
            TotalCoinsSpentOnLives = SavesManager.LoadValueAsInt(KeyTotalCoinsSpentOnLives);
            TotalDaysSinceInstall = SavesManager.LoadValueAsInt(KeyTotalDaysSinceInstall);
            TotalNumberOfIaps = SavesManager.LoadValueAsInt(KeyTotalNumberOfIaps);
            TotalSecondsSpendInGame = SavesManager.LoadValueAsInt(KeyTotalSecondsSpendInGame);
            TotalSessionsPlayed = SavesManager.LoadValueAsInt(KeyTotalSessionsPlayed);
            _isInit = true;
        }

        private static void GetTotalSecondsInGame()
        {
            // The cast truncates toward zero, so 125.9 seconds is stored as 125.
            TotalSecondsSpendInGame = (int) ObjectsManager.MainController.TotalSecondsInGame;
            SaveVariables();
        }

        private static void GetTotalDaysSinceStart()
        {
            long installTime = 0;
            // long.TryParse sets installTime to 0 when parsing fails, so a missing or malformed
            // date takes the zero branch below.
            long.TryParse(SavesManager.SelectParameter(KEY_FOR_FIRST_START_DATE), out installTime);
            // This branch returns before SaveVariables, so the 0 stays in memory only. In the
            // Track methods, GetTotalSecondsInGame has already saved all counters just before this
            // call.
            if (installTime == 0)
            {
                TotalDaysSinceInstall = 0;
                return;
            }
            var installDate = installTime.UnixTimeStampToDateTime();
            // TimeSpan.Days counts whole days only, so an install 2 days and 23 hours ago gives 2.
            TotalDaysSinceInstall = (System.DateTime.Now - installDate).Days;

            SaveVariables();
        }
        
        public static void TrackPlayLevel(int level)
        {
            // Hashtable.Add throws on a repeated key, so each constant can be added at most once
            // per table.
            var customParameters = new Hashtable();
            customParameters.Add(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            customParameters.Add(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);
            customParameters.Add(KeyTotalCoinsSpendForPowers, TotalCoinsSpendForPowers);
            // Must run before the seconds value is added, otherwise the table would carry the
            // previous stored value instead of the current play time.
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);
            customParameters.Add(KeySpender, Spender);
            customParameters.Add(KeyTotalNumberOfIaps, TotalNumberOfIaps);

            var evendName = "Play Level";
            var eventPrimaryParam = LevelToString(level);
            // This event has no secondary value, so an empty string is sent in that slot.
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        /// <summary>
        /// Pads levels to three digits so they sort as text: 7 gives "007", 42 gives "042", and 100
        /// or more is left as is. A negative level takes the "00" branch, so -5 gives "00-5".
        /// </summary>
        static string LevelToString(int level)
        {
            if (level < 100 && level >= 10)
            {
                return "0" + level;
            }
            else if (level < 10)
            {
                return "00" + level;
            }
            else
            {
                return level.ToString();
            }
        }

        public static void TrackCompletedLevel(int level, int stars)
        {
            var customParameters = new Hashtable();
            customParameters.Add(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            customParameters.Add(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);

            // The key is the prefix plus the level number, so level 12 reads
            // "KeyForSaveAttemsToCompleteLevel12".
            var attemts = SavesManager.LoadValueAsInt(KeyForSaveAttemsToCompleteLevel + level);
            Mlog.Log("attempts to complete level: " + level + "; stars: " + stars + "; attempts: " + attemts);
            // This parameter name is a literal rather than one of the key constants, and it is not
            // saved by SaveVariables.
            customParameters.Add("Total attempts to complete", attemts);

            customParameters.Add(KeyTotalCoinsSpentOnLives, TotalCoinsSpentOnLives);
            customParameters.Add(KeyTotalCoinsSpendForPowers, TotalCoinsSpendForPowers);
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);
            customParameters.Add(KeySpender, Spender);
            customParameters.Add(KeyTotalNumberOfIaps, TotalNumberOfIaps);

            var evendName = "First Time Complete Level";
            var eventPrimaryParam = LevelToString(level);
            // The star count is sent as the secondary string, for example 3 becomes "3".
            var eventSecondaryParam = stars.ToString();

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackUnlockPower(string name, int rang)
        {
            var customParameters = new Hashtable();
            customParameters.Add(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            customParameters.Add(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);
            customParameters.Add(KeySpender, Spender);
            customParameters.Add(KeyTotalNumberOfIaps, TotalNumberOfIaps);

            var evendName = "Unlock Power";
            // The power name and rank are combined into one primary string, so one event name
            // covers every power.
            var eventPrimaryParam = PowerDataToString(name, rang);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackUsePower(string name, int rang, int level)
        {
            var customParameters = new Hashtable();
            customParameters.Add(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            customParameters.Add(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);
            customParameters.Add(KeySpender, Spender);
            customParameters.Add(KeyTotalNumberOfIaps, TotalNumberOfIaps);

            var evendName = "Use Power";
            var eventPrimaryParam = PowerDataToString(name, rang);
            // The level where the power was used goes in the secondary slot, padded by
            // LevelToString.
            var eventSecondaryParam = LevelToString(level);

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }
        
        static string PowerDataToString(string name, int rang)
        {
            // A power named "Shield" at rank 2 gives "Shield_R2".
            return name + "_R" + rang;
        }

        public static void TrackSpendCoinsOnLives(int tramsAmount)
        {
            // The level comes from storage rather than from a parameter, so the event reports the
            // last stored value.
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            var customParameters = new Hashtable();
            // Only the amount and the spender value are sent. Play time and days are not
            // refreshed, so this method saves nothing.
            customParameters.Add("Transaction amount", tramsAmount);
            customParameters.Add(KeySpender, Spender);

            var evendName = "Spend Coins (Life)";
            var eventPrimaryParam = LevelToString(lastNewLevel);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackSpendCoinsOnPower(int tramsAmount, int level)
        {
            var customParameters = new Hashtable();
            customParameters.Add("Transaction amount", tramsAmount);
            customParameters.Add(KeySpender, Spender);

            var evendName = "Spend Coins (Power)";
            var eventPrimaryParam = LevelToString(level);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackBuyIap(string productId)
        {
            var customParameters = new Hashtable();
            customParameters.Add(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            customParameters.Add(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);
            // This event reports teams bought and upgrade spending. The level events do not send
            // these counters.
            customParameters.Add(KeyTotalAmountOfTeamsBought, TotalAmountOfTeamsBought);
            customParameters.Add(KeyTotalAmountOfCoinsSpentOnUpgrades, TotalAmountOfCoinsSpentOnUpgrades);
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);
            customParameters.Add(KeyTotalNumberOfIaps, TotalNumberOfIaps);

            var evendName = "Buy IAP";
            var eventPrimaryParam = productId;
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
            
		    // Flurry receives only the product id, as a string dictionary, and none of the
		    // counters.
		    FlurryAnalytics.Instance.LogEventWithParameters("Buy IAP", new System.Collections.Generic.Dictionary<string, string>(){
				    {"IAP Product ID",productId},
		    });
        }

        public static void TrackWatchNonRewardedAds()
        {
            // This and the following ad and Facebook methods share one shape. Each sends only
            // seconds, days and sessions, with the stored level as the primary string.
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            var customParameters = new Hashtable();
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);

            var evendName = "Watch Non-Rewarded";
            var eventPrimaryParam = LevelToString(lastNewLevel);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackRemoveAdsFromVideo()
        {
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            var customParameters = new Hashtable();
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);

            var evendName = "Remove Ads (Video)";
            var eventPrimaryParam = LevelToString(lastNewLevel);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackRemoveAdsPurchasing()
        {
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            var customParameters = new Hashtable();
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);

            var evendName = "Remove Ads (Purchase)";
            var eventPrimaryParam = LevelToString(lastNewLevel);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackConnectToFb()
        {
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            var customParameters = new Hashtable();
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);

            var evendName = "Connect to Facebook";
            var eventPrimaryParam = LevelToString(lastNewLevel);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackWatchRewardedVideoForLives()
        {
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            var customParameters = new Hashtable();
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);

            var evendName = "Watch Rewarded (Life)";
            var eventPrimaryParam = LevelToString(lastNewLevel);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackFirstIap(string iapProductId)
        {
            // A stored value of 1 means the first purchase was already reported. Any other value
            // lets the method continue.
            var firstIap = SavesManager.LoadValueAsInt(KEY_FOR_FIRST_IAP);
            if (firstIap == 1) return;
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            // The flag is saved before the event is built or sent. A later call therefore returns
            // early even if this call stops after this point.
            SavesManager.SaveParameter(KEY_FOR_FIRST_IAP, 1);
            var customParameters = new Hashtable();
            customParameters.Add(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            customParameters.Add(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);
            customParameters.Add(KeyTotalCoinsSpendForPowers, TotalCoinsSpendForPowers);
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);

            var evendName = "First Time Buy IAP";
            var eventPrimaryParam = iapProductId;
            // Here the level goes in the secondary slot and the product id in the primary, which
            // is the reverse of the other level-tagged events.
            var eventSecondaryParam = LevelToString(lastNewLevel);

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);
        }

        public static void TrackRateApp()
        {
            var lastNewLevel = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);
            var customParameters = new Hashtable();
            customParameters.Add(KeyTotalAmountOfCoinsEarned, TotalAmountOfCoinsEarned);
            customParameters.Add(KeyTotalAmountOfCoinsSpend, TotalAmountOfCoinsSpend);
            customParameters.Add(KeyTotalCoinsSpendForPowers, TotalCoinsSpendForPowers);
            customParameters.Add(KeyTotalCoinsSpentOnLives, TotalCoinsSpentOnLives);
            GetTotalSecondsInGame();
            customParameters.Add(KeyTotalSecondsSpendInGame, TotalSecondsSpendInGame);
            GetTotalDaysSinceStart();
            customParameters.Add(KeyTotalDaysSinceInstall, TotalDaysSinceInstall);
            customParameters.Add(KeyTotalSessionsPlayed, TotalSessionsPlayed);
            customParameters.Add(KeySpender, Spender);

            var evendName = "Rate App";
            var eventPrimaryParam = LevelToString(lastNewLevel);
            var eventSecondaryParam = string.Empty;

            FuseSDK.RegisterEvent(evendName, eventPrimaryParam, eventSecondaryParam, customParameters);

            // Sends the same padded level string to Flurry under its own parameter name, without
            // the counters.
            FlurryAnalytics.Instance.LogEventWithParameters("Rate App", new System.Collections.Generic.Dictionary<string, string>(){
				    {"Highest Reached Level",LevelToString(lastNewLevel)},
		    });
        }

        #endregion
    }
}
