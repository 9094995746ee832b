/*
 * Loads achievement definitions from a JSON resource, restores their saved completed flags, then
 * records progress as gameplay reports it. Init fills the shared _achievementsData list and
 * subscribes AchievementsLoaded to SimpleGC's loaded event. AddProgressToAchievement calls Init
 * itself when needed, so Init need not run first. Each progress update changes the list, persists
 * through SavesManager, and then pushes unlocks to the platform service. On Android with an
 * authenticated user it goes through Social.LoadAchievements and ReportProgress; on iPhone it goes
 * through SimpleGC. _levelsAndStars counts reported levels to trigger the 10, 25, 50 and 100 level
 * achievements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class AchievementsManager {

    #region Id's

    public const string ACHIEVEMENT_UID_COMPLETE_TUTORIAL = "compltd_tutor";
    public const string ACHIEVEMENT_UID_THREE_STARS_FOR_10_LEVELS = "get_3_stars_for_10_levels";
    public const string ACHIEVEMENT_UID_THREE_STARS_FOR_25_LEVELS = "get_3_stars_for_25_levels";
    public const string ACHIEVEMENT_UID_THREE_STARS_FOR_50_LEVELS = "get_3_stars_for_50_levels";
    public const string ACHIEVEMENT_UID_THREE_STARS_FOR_100_LEVELS = "get_3_stars_for_100_levels";
    public const string ACHIEVEMENT_UID_USE_POWER_OUTSIDE_TUTORIAL = "use_power_outside_tutor";
    public const string ACHIEVEMENT_UID_UNLOCK_FREEZE_POWER = "unlock_freeze_power_achiev";
    public const string ACHIEVEMENT_UID_UNLOCK_DESTRUCT_POWER = "unlock_destruct_power_achiev";
    public const string ACHIEVEMENT_UID_UNLOCK_SM_POWER = "unlock_sm_power_achiev";
    public const string ACHIEVEMENT_UID_UNLOCK_MM_POWER = "unlock_mm_power_achiev";
    public const string ACHIEVEMENT_UID_UNLOCK_METAMORPHOSE_POWER = "unlock_metamorphose_power_achiev";
    public const string ACHIEVEMENT_UID_UNLOCK_EXPLOSIVE_POWER = "unlock_explosive_power_achiev";
    public const string ACHIEVEMENT_UID_REACH_MM_TO_5 = "reach_mm_to_5";
    public const string ACHIEVEMENT_UID_REACH_SM_TO_5 = "reach_sm_to_5";
    #endregion

    #region Other

    

    /// <summary>
    /// These save keys are suffixes added to an achievement's InternalId, so each achievement gets
    /// its own saved entry. For example, the tutorial flag is stored under "compltd_tutor" followed
    /// by this suffix.
    /// </summary>
    private const string KEY_FOR_SAVE_ACHIEV_COMPLETED = "achievcomplt543";
    private const string KEY_FOR_SAVE_ACHIEV_STEPS = "achievsteps987";
    /// <summary>
    /// Used both as the Resources path of the config TextAsset and as the name of the top-level
    /// JSON array that Init walks.
    /// </summary>
    private const string ACHIEVEMENTS_DATA_PATH = "AchievementsData";
    #endregion

    #region Vars

    /// <summary>
    /// Holds one entry per config record, in file order; every progress and sync loop walks this
    /// list.
    /// </summary>
    private static List<AchievementData> _achievementsData = new List<AchievementData>(); 
     /// <summary>
     /// Maps each level number to the last stars reported for it. Only the number of keys decides
     /// which achievement fires.
     /// </summary>
     private static Dictionary<int,int> _levelsAndStars = new Dictionary<int, int>();

    /// <summary>
    /// Set at the end of Init; AddProgressToAchievement checks it to load the config lazily.
    /// </summary>
    private static bool _isInited;
    /// <summary>
    /// Becomes true once SimpleGC reports at least one achievement. Until then, each iOS unlock
    /// also asks SimpleGC to load achievement info.
    /// </summary>
    private static bool _iosAchievementsLoaded;
    #endregion

    #region Methods

    #region AchievementsLoading

    /// <summary>
    /// For each config record this copies name, uid, gpId and iosId, then checks the saved
    /// completed flag. Only a saved value that parses as true marks the entry unlocked with
    /// ActualStep 1. A missing, empty, unparseable or "False" value leaves the default state.
    /// </summary>
    public static void Init()
    {
        SimpleGC.Instance.AchievementLoaded += AchievementsLoaded;

        // If the resource is missing or is not a TextAsset, the cast yields null and reading .text
        // throws.
        var loadAchievementsConfig = Resources.Load(ACHIEVEMENTS_DATA_PATH) as TextAsset;
        JSONNode parsedAchievementsData = JSON.Parse(loadAchievementsConfig.text);
            for (int i = 0; i < parsedAchievementsData[ACHIEVEMENTS_DATA_PATH].Count; i++)
            {
                JSONClass achievement = parsedAchievementsData[ACHIEVEMENTS_DATA_PATH][i].AsObject;
                var ach = new AchievementData();
                ach.AchievementName = (string) achievement["name"];
                ach.InternalId = (string) achievement["uid"];
                ach.GpId = (string)achievement["gpId"];
                ach.IosId = (string)achievement["iosId"];
                var completed = SavesManager.SelectParameter(ach.InternalId + KEY_FOR_SAVE_ACHIEV_COMPLETED);
                if (!String.IsNullOrEmpty(completed))
                {
                    var res = false;
                    // TryParse guards the Parse below, so a corrupt saved value is skipped instead
                    // of throwing.
                    if (Boolean.TryParse(completed, out res))
                    {
                        if (Boolean.Parse(completed))
                        {
                            ach.ActualStep = 1;
                            ach.State = AchievementData.AchievementState.STATE_UNLOCKED;
                        }
                    }
                    
                }
                _achievementsData.Add(ach);
            }
        Mlog.Log("achievements data count:" + _achievementsData.Count);
        _isInited = true;
    }

    /// <summary>
    /// Runs when SimpleGC reports loaded achievements, and only acts on iPhone. For each service
    /// achievement, any locally unlocked entry whose IosId matches is re-sent if the service shows
    /// it below 100 percent. This lets unlocks recorded locally catch up with the service.
    /// </summary>
    public static void AchievementsLoaded()
    {
        for (int i = 0; i < SimpleGC.Instance.Achievements.Length; i++)
        {
            Mlog.Log(SimpleGC.Instance.Achievements[i].id);
            foreach (var achievementData in _achievementsData.Where(o => o.State == AchievementData.AchievementState.STATE_UNLOCKED))
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer &&
                    achievementData.IosId == SimpleGC.Instance.Achievements[i].id)
                {
                    if (SimpleGC.Instance.GetAchievementPercentComplete(achievementData.IosId) < 100.0)
                    {
                        UnlockAchievementForServices(achievementData.IosId);
                    }
                }
            }
        }
        // An empty result keeps the flag false, so later unlocks request the info again.
        if (SimpleGC.Instance.Achievements.Length > 0)
        {
            _iosAchievementsLoaded = true;
        }
    }
    #endregion

    #region Achievements Logic

    /// <summary>
    /// Repeated reports for the same level overwrite its value instead of adding a key, so replays
    /// do not inflate the count. The switch fires on an exact count. For example, nine stored
    /// levels plus a new level gives 10, which unlocks the 10-level achievement. Replaying one of
    /// those levels keeps the count at 10, so the same achievement is reported again.
    /// </summary>
    public static void AddInfoAboutLevelStarsAndCheckAchiev (int level, int stars)
    {
        if (_levelsAndStars.ContainsKey(level))
        {
            _levelsAndStars[level] = stars;
        }
        else
        {
            _levelsAndStars.Add(level, stars);
        }

        var starsCount = _levelsAndStars.Count;

        // The count grows by at most one per call, so each threshold is reached exactly rather
        // than skipped over.
        switch (starsCount)
        {
            case 10: AddProgressToAchievement(ACHIEVEMENT_UID_THREE_STARS_FOR_10_LEVELS);
                break;
            case 25: AddProgressToAchievement(ACHIEVEMENT_UID_THREE_STARS_FOR_25_LEVELS);
                break;
            case 50: AddProgressToAchievement(ACHIEVEMENT_UID_THREE_STARS_FOR_50_LEVELS);
                break;
            case 100: AddProgressToAchievement(ACHIEVEMENT_UID_THREE_STARS_FOR_100_LEVELS);
                break;
        }
    }

	/// <summary>
	/// A matching non-incremental entry is unlocked outright and its completed flag is saved. A
	/// matching incremental entry flags the step with stepId, recounts ActualStep, and unlocks once
	/// ActualStep reaches TotalSteps. iosId is set only in the non-incremental branch, so on iPhone
	/// only such matches are reported here. On Android with an authenticated user, every unlocked
	/// entry is synced instead.
	/// </summary>
	public static void AddProgressToAchievement(string achievementUid, string stepId = "")
	{

	    // Lazy init lets callers record progress before anything has called Init explicitly.
	    if (!_isInited)
	    {
	        Init();
	    }

        var iosId = String.Empty;

        foreach (var achievementData in _achievementsData)
        {
            if (!achievementData.IsIncremental && achievementData.InternalId == achievementUid)
            {
                iosId = achievementData.IosId;
                achievementData.ActualStep = 1;
                if (achievementData.State != AchievementData.AchievementState.STATE_UNLOCKED)
                {
                    Mlog.Log("achievement unlocked: " + achievementData.InternalId);
                }
                achievementData.State = AchievementData.AchievementState.STATE_UNLOCKED;
                SavesManager.SaveParameter(achievementData.InternalId + KEY_FOR_SAVE_ACHIEV_COMPLETED, bool.TrueString);
            }
            else if (achievementData.InternalId == achievementUid)
            {
                // Flags the steps whose Id equals stepId. If none match, only the recount below
                // takes effect.
                foreach (var achievementStep in achievementData.Steps.Where(o => o.Id == stepId))
                {
                    achievementStep.StepUnlocked = true;
                }
                // ActualStep is recounted from the unlocked steps on every call, so each step
                // counts once.
                achievementData.ActualStep = 0;
                foreach (var achievementStep in achievementData.Steps.Where(o => o.StepUnlocked))
                {
                    achievementData.ActualStep++;
                    // The save runs inside the loop, so the stored count ends at the final total.
                    // With three unlocked steps it writes 1, then 2, then 3.
                    SavesManager.SaveParameter(achievementData.InternalId + KEY_FOR_SAVE_ACHIEV_STEPS, achievementData.ActualStep);
                }
                // Using >= means ActualStep 3 with TotalSteps 3 unlocks the achievement.
                if (achievementData.ActualStep >= achievementData.TotalSteps)
                {
                    SavesManager.SaveParameter(achievementData.InternalId + KEY_FOR_SAVE_ACHIEV_COMPLETED, bool.TrueString);
                    achievementData.State = AchievementData.AchievementState.STATE_UNLOCKED;
                }
            }
        }
        // The Android sync needs an authenticated social user; the iPhone branch does not check
        // authentication.
        if (Social.Active.localUser.authenticated && Application.platform == RuntimePlatform.Android)
        {
            GetAndUpdateAchievements();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer && !String.IsNullOrEmpty(iosId))
        {
            UnlockAchievementForServices(iosId);
        }
	}

    /// <summary>
    /// On Android this does nothing unless ParamsManager.CriteriaMet, and otherwise reports 100
    /// percent through Social.Active. On other platforms it asks SimpleGC to complete the
    /// achievement only when it is below 100 percent. It also requests achievement info until a
    /// load has returned results.
    /// </summary>
    private static void UnlockAchievementForServices(string id)
    {
        if (!ParamsManager.CriteriaMet && Application.platform == RuntimePlatform.Android)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            Social.Active.ReportProgress(id, 100, success => { Mlog.Log("achievements unlocked (in services): " + success); });
        }
        else
        {
            if (SimpleGC.Instance.GetAchievementPercentComplete(id) < 100.0)
            {
                SimpleGC.Instance.AchievementCompleted(id);
            }

            if (!_iosAchievementsLoaded)
            {
                SimpleGC.Instance.LoadAchievementInfo();
            }
            
        }
        
    }

    #region Private

    // useless for ios
    private static void GetAndUpdateAchievements()
    {
        // Applies the same CriteriaMet gate as UnlockAchievementForServices, before any network
        // request starts.
        if (!ParamsManager.CriteriaMet && Application.platform == RuntimePlatform.Android)
        {
            return;
        }
        // Loads the service's achievement list asynchronously. For each achievement not yet
        // complete there, every locally unlocked entry with a matching GpId is reported. Only
        // unlocks the service is missing get re-pushed.
        Social.LoadAchievements(gsAchievements =>
        {
            foreach (var gsAchievement in gsAchievements)
            {
                if (gsAchievement.percentCompleted < 100.0 && !gsAchievement.completed)
                {
                    foreach (var achievementData in _achievementsData.Where(o => o.State == AchievementData.AchievementState.STATE_UNLOCKED))
                    {
                        if (Application.platform == RuntimePlatform.Android && achievementData.GpId == gsAchievement.id)
                        {
                            UnlockAchievementForServices(gsAchievement.id);
                            Mlog.Log("loaded achievements from store: " + gsAchievement.id);
                        }
                    }
                }
            }
        });
    }
    #endregion

    #endregion

    #endregion
}
