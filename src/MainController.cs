/*
 * Holds the player's persistent money, stars and boost counts, and runs the lifecycle of a level.
 * Awake loads total play time, records the first session, registers with ObjectsManager and
 * listens for "ApplyUserData". Start hooks quit and pause events, loads the user data and keeps
 * the object across scene loads. StartLevel resets scores and task flags. While inGame, Update
 * tests each task's condition against _TaskValues and the grid, then CheckForCompleted starts a
 * coroutine once every task is done, ending in GetStars, which computes bonus, stars and coins and
 * saves them. EndLevel records best results and progress keys on success, or shows the failure
 * popup and takes a life. State is persisted through SavesManager keys.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Core.Data;
using Core.Managers;
using Selrelia;

public class MainController : MonoBehaviour {
    private const string KEY_FOR_SAVE_FIRST_SESSION = "KEY_FOR_SAVE_FIRST_SESSION4";
    public List<string> AssenBundlesNames;
    public string url = "http://bundles.example/androidbundl_0.unity3d";
    public int version;

    bool levelCompleted;
    private bool scoreISAdded;

    public GUISkin _skin;

    public static string ZeroFueLevelIsCompleted = "ZeroFueLevelIsCompleted";
    public GameObject GridPrefab;
    public Vector3 GameFieldSize = new Vector3(7, 7, 7);

    public LevelData ActualLevelData;
    public string[] levelNames;

    public tasks _ActualTasks;
    public List<task> ActualLevelTasks = new List<task>();

    public int ScoreForOneStar;
    public int ScoreForTwoStars;
    public int ScoreForThreeStars;
   

    public int stars;
    public int score;
    public int points;

    public int coins;

    public int AllUserStars;
    public int AllUserMoney;

    public int matchBonus;

    public DateTime _DateTime;
    public string[] coinsForStars;


    public GridController _gridController;
    public StarsPanel _Stars;

    public ui.UIManager _uiManager;

    public int MatchValue = 30;


    public bool inGame;
    public GameObject LevelFailed;

    public taskValues _TaskValues = new taskValues();

    public ParamsData _Params;

    public SpeedMatchController _SpeedMatch;
    public SpeedMatchController _MultyMatch;

    public GameObject _scoreLabelPrefab;
    public Transform _scoreLabelPos;

    public levelCompletedController _LevelCompleted;

    public List<AdditionalTaskData> _AdditionalTasks = new List<AdditionalTaskData>();
    public AdditionalTasksValues _AdditionalTasksValues = new AdditionalTasksValues();

    private List<giftItem> allOpenGifts = new List<giftItem>();

    public bool finishPopUpActivated;

    private double timeInMilliSec;
    public string tempString;
    public List<boostItemController> _boostItemsInPanel;

    public List<BoostData> _SelectedBoostsForGame = new List<BoostData>();

    public int MaxBoostsForGameCount = 4;

    //userData:
    public Dictionary<string, int> userBoosts = new Dictionary<string, int>();
    private string testQ;

    private GameDataManager _dataManager;
    private SocialNetManager _socialNetManager;

    /// <summary>
    /// Holds the highest fifth-marker level recorded for Open Graph. The companion key below is
    /// reset to 0 whenever this value rises.
    /// </summary>
    public static string lastCompletedLevelForOpenGraphKey = "lastCompletedLevelForOpenGraphKey";
    public static string lastCompletedLevelSendenToOGSKey = "lastCompletedLevelSendenToOGSKey";


    private ZalrizoSDKController _zalrizoSdkController;

    public bool ZeroLevelCompleted;

    public float TotalSecondsInGame;  

    void Awake() {
        // Play time accumulates in Update and is written back under the same key only when the app
        // pauses.
        TotalSecondsInGame = SavesManager.LoadValueAsFloat("totalPlayedTime12");
        Mlog.Log(TotalSecondsInGame);
        //check first Start
        int isFirstSession = SavesManager.LoadValueAsInt(KEY_FOR_SAVE_FIRST_SESSION);
        // A stored value of 0 counts as the first session. Saving 1 right away means the start
        // timestamp is written only once.
        if (isFirstSession == 0) {
            SavesManager.SaveParameter(KEY_FOR_SAVE_FIRST_SESSION, 1);
            DateTime d = DateTime.Now;
            SavesManager.SaveParameter("KEY_FOR_FIRST_START_DATE123", MyMetods.DateTimeToUnixTimeStamp(d));
        }

        FuseAnaliticsTrackController.LoadAllVariables();
        // Incremented once per Awake, so each launch of this controller counts as one session.
        FuseAnaliticsTrackController.TotalSessionsPlayed++;
        FuseAnaliticsTrackController.SaveVariables();

        ObjectsManager.MainController = this;

        SavesManager.SaveParameter("boosthelp_boost", "true");

        #region SDK
        // The SDK controller is fetched only on Android and iPhone. QuitFromApplication uses it
        // behind the same platform check.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            _zalrizoSdkController = ZalrizoSDKController.GetZalrizoSdkController();
        }
        #endregion SDK

        // Lets any code reload money, stars and boosts by broadcasting "ApplyUserData".
        Messenger.AddListener("ApplyUserData", ApplyUserData);
    }


    void Start() {
        QuitWindowController.AndroidCloseEvent += QuitFromApplication;
        RaltaRixController.PauseFromAdsAction += ApplicationPause; 

        // Needs ObjectsManager.UiManager to be set before this Start runs.
        ObjectsManager.UiManager.mainController = gameObject;
        ObjectsManager.UiManager._mainController = this;

        _socialNetManager = SocialNetManager.GetSocialNetManager();

        ApplyUserData();
        // The controller survives scene loads, so this Start and the Awake subscriptions happen
        // once per instance.
        DontDestroyOnLoad(gameObject);
    }

    public void SetIconsInBoostPanel() {
        Messenger.Broadcast("SetParamsForItems");

    }


    /// <summary>
    /// Writes stars, money and each boost count under its own key, then commits with SaveGame. A
    /// boost key missing from userBoosts is not written, so its last saved value stays in storage.
    /// </summary>
    public void SaveUserData() {
        SavesManager.SaveParameter("userStars", AllUserStars);
        SavesManager.SaveParameter("userMoney", AllUserMoney);

        foreach (KeyValuePair<string, int> boostKeyValue in userBoosts) {
            Mlog.Log("save data: boost id: " + boostKeyValue.Key + " count: " + boostKeyValue.Value);
            SavesManager.SaveParameter(boostKeyValue.Key, boostKeyValue.Value);
        }

        SavesManager.SaveGame();
    }


    /// <summary>
    /// Charges price times boostsCount. For example, price 50 with 3 boosts needs and takes 150
    /// coins. A currency other than "coins" or "stars" charges nothing and still returns true after
    /// saving.
    /// </summary>
    public bool ByUserItem(int price, string valute, int boostsCount) {
        if (valute == "coins") {
            if (AllUserMoney >= price * boostsCount) {
                AllUserMoney -= (price * boostsCount);
                DailyDealController.TrackPurchaiseByCoins();
                FuseAnaliticsTrackController.TotalAmountOfCoinsSpend += price * boostsCount;
                FuseAnaliticsTrackController.SaveVariables();
            } else {
                // Only a coin shortage shows the not-enough-money popup. A star shortage returns
                // false silently, and nothing is saved on either failure.
                _uiManager.InstantiateNotMoneyPrefab();
                return false;               
            }
        }
        if (valute == "stars") {
            if (AllUserStars >= (price * boostsCount)) {
                AllUserStars -= (price * boostsCount);
            } else {
                return false;
            }
        }
        SaveUserData();
        return true;
    }


    /// <summary>
    /// Works like the counted overload with one item, but does not report the purchase to
    /// DailyDealController.
    /// </summary>
    public bool ByUserItem(int price, string valute) {
        if (valute == "coins") {
            if (AllUserMoney >= price) {
                AllUserMoney -= (price * 1);
                FuseAnaliticsTrackController.TotalAmountOfCoinsSpend += price * 1;
                FuseAnaliticsTrackController.SaveVariables();
            } else {
                _uiManager.InstantiateNotMoneyPrefab();
                return false;              
            }
        }
        if (valute == "stars") {
            if (AllUserStars >= (price * 1)) {
                AllUserStars -= (price * 1);
            } else {
                return false;
            }
        }
        SaveUserData();
        return true;
    }


    /// <summary>
    /// Both branches add one per step, so count 3 on a stored 2 gives 5. A count of zero or less
    /// skips the loop, yet the boost flag and the save below still happen.
    /// </summary>
    public void AddUserBoost(string key, int count = 1) {
        Mlog.Log("Add User Boost Process");
        if (count == 1) {
            if (userBoosts.ContainsKey(key)) {
                int value = userBoosts[key];
                userBoosts.Remove(key);
                userBoosts.Add(key, value + 1);
            } else {
                userBoosts.Add(key, 1);
            }
        } else {
            for (int i = 0; i < count; i++) {
                if (userBoosts.ContainsKey(key)) {
                    int value = userBoosts[key];
                    userBoosts.Remove(key);
                    userBoosts.Add(key, value + 1);
                } else {
                    userBoosts.Add(key, 1);
                }
            }
        }
        // Marks the boost as owned under "boost" plus its key, separate from the count key that
        // SaveUserData writes.
        SavesManager.SaveParameter("boost" + key, "true");
        Mlog.Log("key from add boost: " + key);

        SaveUserData();
    }


    /// <summary>
    /// Decrements by one. A stored 1 becomes 0 and is kept, so 0 gets saved. A value already at 0
    /// or below is dropped from the dictionary, and an unknown key is left alone.
    /// </summary>
    public void DeleteUserBoost(string key) {
        if (userBoosts.ContainsKey(key)) {
            int value = userBoosts[key];
            userBoosts.Remove(key);
            if (value > 0) {
                userBoosts.Add(key, value - 1);
            }
        }
        SaveUserData();
    }

    /// <summary>
    /// Rebuilds userBoosts from saves, so any unsaved counts in memory are replaced.
    /// </summary>
    public void ApplyUserData() {
        userBoosts = new Dictionary<string, int>();
        _dataManager = GameDataManager.GetInstance();

        // Any stored value other than exactly "false", including none, counts as a first load.
        // Money and stars are then seeded from the start values in paramData and saved.
        if (string.Compare(SavesManager.SelectParameter("isfirstload"), "false") != 0) {
            SavesManager.SaveParameter("isfirstload", "false");

            //start user money and stars:
            AllUserMoney = _dataManager.paramData.startMoney;
            AllUserStars = _dataManager.paramData.startStars;

            SavesManager.SaveParameter("userStars", AllUserStars);
            SavesManager.SaveParameter("userMoney", AllUserMoney);
        } else {
            AllUserMoney = SavesManager.LoadValueAsInt("userMoney");
            AllUserStars = SavesManager.LoadValueAsInt("userStars");
        }

        List<BoostData> boostsData = _dataManager.boostData;
        foreach (BoostData boostData in boostsData) {
            int count = SavesManager.LoadValueAsInt(boostData.UniqueBoostKey);
            Mlog.Log("boost uid: " + boostData.UniqueBoostKey + " count: " + count);
            // Only boosts with a nonzero saved count get entries, so a missing entry means zero.
            if (count != 0) {
                userBoosts.Add(boostData.UniqueBoostKey, count);
            }
        }
    }

    /// <summary>
    /// Gets the main controller.
    /// </summary>
    /// <returns>The main controller.</returns>
    public static MainController GetMainController() {
        // Returns whatever Awake registered. Before any Awake has run, this can be null.
        return ObjectsManager.MainController;
    }

    /// <summary>
    /// Gets the server time.
    /// </summary>
    public void GetServerTime() {
        // Asynchronous: _DateTime is only set when the request finishes, not when this returns.
        StartCoroutine(waitURL());
    }

    /// <summary>
    /// This method start when game paused.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
    public void ApplicationPause(bool pauseStatus) {
        // Pausing persists play time and user data. Resuming reloads the play time saved at the
        // pause.
        if (pauseStatus) {
            Mlog.Log(TotalSecondsInGame);
            SavesManager.SaveParameter("totalPlayedTime12", TotalSecondsInGame);
            SaveUserData();
        }
        else {
            TotalSecondsInGame = SavesManager.LoadValueAsFloat("totalPlayedTime12");
            Mlog.Log(TotalSecondsInGame);
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        ApplicationPause(pauseStatus);
    }

    private void OnDestroy() {
        // Only the ad pause handler, plus the achievement handler on iPhone, is detached here.
        RaltaRixController.PauseFromAdsAction -= ApplicationPause;     
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            SimpleGC.Instance.AchievementLoaded -= AchievementsManager.AchievementsLoaded;
        }
    }

    private IEnumerator waitURL() {
        WWW www = new WWW("https://gamedata.example/gamedata/fairytiles_fb/params");
        yield return www;
        JSONNode _node = JSONNode.Parse(www.text);
        timeInMilliSec = _node["timestamp"].AsDouble;
        // The timestamp is in milliseconds. Cutting the last three characters of its text gives
        // whole seconds, for example "12345678" becomes "12345".
        tempString = timeInMilliSec.ToString().Substring(0, timeInMilliSec.ToString().Length - 3);
        _DateTime = MyMetods.UnixTimeStampToDateTime(double.Parse(tempString));
    }

  
    public void EndLevel() {

        _gridController.EnableControl = false;
        int userLevelStars = 0;
        int userLevelScore = 0;

        bool completed = false;

        // An empty saved value leaves completed false, because bool.Parse would not accept it.
        if (SavesManager.SelectParameter(ActualLevelData.name + ":completed:") != string.Empty) {
            completed = bool.Parse(SavesManager.SelectParameter(ActualLevelData.name + ":completed:"));
        }

        userLevelStars = SavesManager.LoadValueAsInt(ActualLevelData.name + ":stars:");
        userLevelScore = SavesManager.LoadValueAsInt(ActualLevelData.name + ":score:");

        // Success is decided by all tasks being done, or by the finish popup having started
        // through StartAnimations.
        if (SwitchCompleted() || finishPopUpActivated) {
            #region completedMedal

            // Saved best stars and score only ever rise.
            if (userLevelStars < stars) {
                SavesManager.SaveParameter(ActualLevelData.name + ":stars:", stars);              
            }
            if (userLevelScore < score) {
                SavesManager.SaveParameter(ActualLevelData.name + ":score:", score);
            }

            string open = SavesManager.SelectParameter(ActualLevelData.name + ":open:");

            //complete tutor level achievement
            if (ActualLevelData.markerId == 0) {
                AchievementsManager.AddProgressToAchievement("compltd_tutor", string.Empty);
            }

            // When the level is neither "opn" nor "cmptd", it is marked completed. For markers
            // divisible by 5 that exceed the saved last level, the marker is stored: marker 10
            // with a saved 5 stores 10 and resets the sent flag to 0. The level is sent to Open
            // Graph only if the player is logged in.
            if (open != "opn" && open != "cmptd") {

                if (ActualLevelData.markerId % 5 == 0) {
                    int lastLevel = SavesManager.LoadValueAsInt(lastCompletedLevelForOpenGraphKey);
                    if (ActualLevelData.markerId > lastLevel) {
                        SavesManager.SaveParameter(lastCompletedLevelForOpenGraphKey, ActualLevelData.markerId);
                        SavesManager.SaveParameter(lastCompletedLevelSendenToOGSKey, 0);

                        if (_socialNetManager.IsLogin) {
                            _socialNetManager.PassingLevelToOpenGraph(ActualLevelData.markerId);
                        }
                    }
                }
                SavesManager.SaveParameter(ActualLevelData.name + ":completed:", true.ToString());
            }
            // An open level moves to "cmptd", so a later completion skips the Open Graph block
            // above.
            if (open == "opn") {
                SavesManager.SaveParameter(ActualLevelData.name + ":open:", "cmptd");
            }
            if (SavesManager.SelectParameter(ActualLevelData.name + ":naturallyopen:") == "true") {
                SavesManager.SaveParameter(ActualLevelData.name + ":completed:", true.ToString());
            }
            int lastCompletedLevelCount = SavesManager.LoadValueAsInt(AdsManager.lastCompletedLevelNumberKey);

            // Keeps the highest completed marker for the ads key. Replaying a lower level leaves
            // it unchanged.
            if (lastCompletedLevelCount < ActualLevelData.markerId) {
                SavesManager.SaveParameter(AdsManager.lastCompletedLevelNumberKey, ActualLevelData.markerId);
            }

            #endregion
        } else {
            _gridController.gridCamera.ControllEnabled = false;

            // The first flag becomes true if any task with id 2, 3, 8, 10 or 11 is unfinished. The
            // second is true only for an unfinished task 8. Markers below 5 force the first flag
            // off before both are passed to the failure popup.
            bool timeTask1 = false;
            bool stepsTasks = false;
            bool starsQTask = false;
            foreach (task _task in ActualLevelTasks) {
                if (_task.id == 2) {
                    if (_task.complete == false) {
                        timeTask1 = true;
                    }
                }
                if (_task.id == 3) {
                    if (_task.complete == false) {
                        timeTask1 = true;
                    }
                }
                if (_task.id == 8) {
                    if (_task.complete == false) {
                        timeTask1 = true;
                        starsQTask = true;
                    }
                }
                if (_task.id == 10) {
                    if (_task.complete == false) {
                        timeTask1 = true;
                    }
                }
                if (_task.id == 11) {
                    if (_task.complete == false) {
                        timeTask1 = true;
                    }
                }
            }
            if (ActualLevelData.markerId < 5) {
                timeTask1 = false;
            }
            LevelFailedController.InstantiateLevelFailed(timeTask1, starsQTask);

            // Looks up LivesController on this same GameObject, so that component must be attached
            // here. Failing costs one life.
            LivesController noLives = gameObject.GetComponent<LivesController>();
            noLives.DeleteLive();
        }
    }


    /// <summary>
    /// Runs from the Android close event and from OnApplicationQuit. It closes the offers session
    /// on mobile, then saves.
    /// </summary>
    public void QuitFromApplication() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            _zalrizoSdkController.DeactiveOffersUI();            
            _zalrizoSdkController.CloseOffersSession();
        }        
        SaveUserData();
    }

    void OnApplicationQuit() {        
        QuitFromApplication();
    }

    /// <summary>
    /// Works only on Android with Google Play Games active. It casts Social.Active to
    /// PlayGamesPlatform and calls the activity through the Android Java bridge before quitting.
    /// </summary>
    public static void RealApplicationQuit() {
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        var jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var ao = jo.GetStatic<AndroidJavaObject>("currentActivity");
        ao.Call<bool>("moveTaskToBack", true);
        Application.Quit();
    }

    public void StartLevel() {
        // Clearing levelCompleted lets CheckForCompleted trigger the finish sequence again for the
        // new level.
        levelCompleted = false;
        scoreISAdded = false;

        _AdditionalTasks = ActualLevelData._AdditionalTaskDatas;
        _uiManager = ui.UIManager.GetUiManager();

   
        Messenger.Broadcast("scoreLabelStart");
        _gridController.score = 0;
        _gridController.stars = 0;
        _gridController.points = 0;

        score = 0;
        stars = 0;
        points = 0;
        coins = 0;

        _TaskValues = new taskValues();
        // Task 1 passes when the solve time is at or under its limit, so the large starting time
        // keeps it unmet until a real time is recorded. Tasks 4 and 5 need exact equality with
        // grid counts, so the -94 starts keep them unmet unless those counts equal -94.
        _TaskValues.firstGridSolveTime = 100000;
        _TaskValues.NfromAllAssoc = -94;
        _TaskValues.NfromAllLocked = -94;

        // Resets every task's flag in place on the task objects that ActualLevelTasks holds.
        foreach (task _task in ActualLevelTasks) {
            _task.complete = false;
        }
    }

    /// <summary>
    /// For markers above 0, the result is true only when the list is non-empty and every task is
    /// complete, so an empty list never completes. Marker 0 and below depend only on
    /// ZeroLevelCompleted.
    /// </summary>
    public bool SwitchCompleted() {
        bool completed = false;
        if (ActualLevelData.markerId > 0) {                      
            int count = 0;
            if (ActualLevelTasks.Count > 0) {
                foreach (task _task in ActualLevelTasks) {
                    if (_task.complete == false) {
                        count++;
                    }
                }

                if (count == 0) {
                    completed = true;
                }
            }
        } else {
            if (ZeroLevelCompleted) {
                completed = true;
            }
        }        
        return completed;
    }

    void Update() {
        // Counts play time on every frame, in a level or not.
        TotalSecondsInGame += Time.deltaTime;

        if (inGame) {
            // Tasks are tested only until the level is complete. The complete guard in each case
            // means FUEMANAGER hears about each task once.
            if (SwitchCompleted() == false) {
                foreach (task task in ActualLevelTasks) {
                    switch (task.id) {
                        case 1:
                            // values[0] is a time limit here. For a limit of 30, a first grid
                            // solved in 25 passes and one solved in 40 does not.
                            if (_TaskValues.firstGridSolveTime <= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                    if (ActualLevelData.markerId == 2) {
                                        Messenger.Broadcast(Task_hightlightForFue.hightLightTask1);
                                    }
                                }
                            }
                            break;
                        case 2:
                            if (_TaskValues.MaxScores >= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    // Meeting the score task also hides the target-score display
                                    // if it is showing.
                                    if (ObjectsManager.GridController._targetScore.gameObject.activeSelf) {
                                        ObjectsManager.GridController._targetScore.gameObject.SetActive(false);
                                    }
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 3:
                            if (_TaskValues.speedMatchMaxCount >= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 4:
                            if (_TaskValues.NfromAllLocked == _gridController.allLocedTiles) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 5:
                            if (_TaskValues.NfromAllAssoc == _gridController.allAssocPairs) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 6:
                            // Uses two values: values[0] is the minimum number of grids and
                            // values[1] the time limit. With {3, 60}, at least 3 grids with
                            // TimeForGrids at or under 60 are needed.
                            if (_TaskValues.TimeForGrids <= task.values[1] && _TaskValues.NgridsForTime >= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 7:
                            if (_TaskValues.NForAssociatePairs >= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 8:
                            if (_TaskValues.NForChainAssociate >= task.values[0]) {
                                if (task.complete == false) {
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                    task.complete = true;
                                }
                            }
                            break;
                        case 9:
                            if (_TaskValues.NForUnlockTiles >= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 10:
                            if (_TaskValues.NForChain >= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                        case 11:
                            if (_TaskValues.multiMatchMaxCount >= task.values[0]) {
                                if (task.complete == false) {
                                    task.complete = true;
                                    FUEMANAGER.GetFuemanager().CompletedTask(ActualLevelData.markerId, task.id);
                                }
                            }
                            break;
                    }
                }
            }
            // Called every frame in game. The levelCompleted guard inside keeps the finish
            // coroutine from starting twice.
            CheckForCompleted();
        }
        if (_gridController != null) {
            

            // Score mirrors the grid's score every frame, and MaxScores follows it, which is what
            // task 2 compares against.
            score = _gridController.score;
            _TaskValues.MaxScores = score;
        }
    }

    public void CheckForCompleted() {
        // The coroutine sets levelCompleted straight away, so later frames that still see
        // completion do not start it again.
        if (SwitchCompleted() && levelCompleted == false) {

            StartCoroutine(StartAnimations());
        }
    }

    private IEnumerator StartAnimations() {
        // Input is disabled and the flags are set before the delay, so EndLevel treats the level
        // as won during and after the animation.
        _gridController.EnableControl = false;
        levelCompleted = true;
        finishPopUpActivated = true;

        Messenger.Broadcast(startScoreFinishAnim.PlaytScoreFinishAnim);
        // Waits 0.2 seconds after triggering the finish animation before computing results.
        yield return new WaitForSeconds(0.2f);

        GetStars();
    }    

    public void GetStars() {
        // Negative leftover steps are clamped to 0 so the step bonus cannot go negative.
        if (_gridController.levelSteps < 0) {
            _gridController.levelSteps = 0;
        }
        _gridController.gridCamera.ControllEnabled = false;
                
        score += _gridController.GetScoreFromLastCubes();

        _LevelCompleted.YouScoreVal = score;
        int Bonus = 0;

        // The bonus pays for leftover steps and whole remaining seconds, since the cast truncates.
        // For example, 4 steps at 100 each plus 12.7 seconds at 10 each gives 400 + 120 = 520.
        if (ActualLevelData.steps > 0 && _gridController.levelTime > 0) {
            Bonus += (_gridController.levelSteps * _Params.ScoreFromOneStep + (int)(_gridController.levelTime) * _Params.ScoreFromOneTime);
        } else if (ActualLevelData.steps <= 0 && _gridController.levelTime > 0) {
            Bonus += ((int)(_gridController.levelTime) * _Params.ScoreFromOneTime);
        } else if (ActualLevelData.steps > 0) {
            Bonus += (_gridController.levelSteps * _Params.ScoreFromOneStep);
        }
        _LevelCompleted.YouBonusVal = Bonus;
        score += Bonus;

        
        


        // At least one star is awarded. The tutorial, marker 0, always gets 3. Other levels read
        // entry markerId - 1, so level 1 uses entry 0. With thresholds 5000 and 8000, a score of
        // 6000 ends at 2 stars.
        if (stars < 1) {
            stars = 1;
        }
        if (ActualLevelData.markerId == 0) {
            stars = 3;
        }
        else {
            DataForLevelStars levelStarsData = GameDataManager.GetInstance().LevelsStarsData[ActualLevelData.markerId - 1];
            if (score >= levelStarsData.ScoreForSecondStar) {
                stars++;
            }
            if (score >= levelStarsData.ScoreForThirdStar) {
                stars++;
            }
        }
        _LevelCompleted.InstancePopUP();
        _LevelCompleted.gameObject.SetActive(true);

        if(ActualLevelData.markerId > 0) {
            _LevelCompleted.levelNumber.text = Language.Get("Level_tag") + " " + ActualLevelData.markerId;
        } else {
            _LevelCompleted.levelNumber.text = Language.Get("Tutorial_Level_Tag");
        }
        
        _LevelCompleted.TotalScoreVal = score;

       

        _LevelCompleted.Nstars = stars;
        #region first complete track
        // A saved star count of 0 or below marks the first completion, which is reported to
        // analytics once.
        int currentLevelStars = SavesManager.LoadValueAsInt(ActualLevelData.name + ":stars:");
        if (currentLevelStars <= 0) {
            Mlog.Log("first completed level" + ActualLevelData.markerId);
            FuseAnaliticsTrackController.TrackCompletedLevel(ActualLevelData.markerId, stars);
        }
        #endregion 
        
        // Uses the ":score" key, separate from ":score:" in EndLevel. Coins pay only for
        // improvement with integer division: from 3000 to 4200 with 100 per coin gives 12.
        // ScoreForOneMoney must be nonzero.
        int userScoreOnLevel = SavesManager.LoadValueAsInt(ActualLevelData.name + ":score");
        int deltaAmount = score - userScoreOnLevel;
        if (deltaAmount > 0) {
            SavesManager.SaveParameter(ActualLevelData.name + ":score", score);
            Mlog.Log("score for one money: " + _Params.ScoreForOneMoney);
            AllUserMoney += deltaAmount / _Params.ScoreForOneMoney;
            FuseAnaliticsTrackController.TotalAmountOfCoinsEarned += deltaAmount / _Params.ScoreForOneMoney;
            FuseAnaliticsTrackController.SaveVariables();
            _LevelCompleted.CoinsVal = deltaAmount / _Params.ScoreForOneMoney;
            if (ActualLevelData.markerId > 0) {
                // Map coin animation is queued only for real levels, not the tutorial.
                ParamsManager.CoinsForMapAnimation = deltaAmount / _Params.ScoreForOneMoney;
                
            }
        } else {
            _LevelCompleted.CoinsVal = 0;
        }
        if (ObjectsManager.SocialNetManager.IsLogin) {
            _LevelCompleted.CheckAndShowLeaderBoard();
        } else {
            Messenger.Broadcast("LevCompltdChangeAnchor");
        }

        // Only stars above the saved best are added. Saved 1 and now 3 adds 2 to the total and to
        // the map animation.
        if (stars > currentLevelStars) {
            if (ActualLevelData.markerId > 0) {
                ParamsManager.StarsForMapAnimation = stars - currentLevelStars;
            }

            AllUserStars += stars - currentLevelStars;

            // Any exception from the leaderboard calls is caught and only logged, so a failed
            // report still lets saving and the UI end continue.
            try {
                string lederboardName = string.Empty;
                if (Application.platform == RuntimePlatform.IPhonePlayer) {
                    lederboardName = "YOUR_IOS_STARS_LEADERBOARD_ID";
                    SimpleGC.Instance.LeaderboardSubmission(lederboardName, AllUserStars);
                }
                if (Application.platform == RuntimePlatform.Android) {
                    lederboardName = "YOUR_ANDROID_STARS_LEADERBOARD_ID";
                    if (Social.Active.localUser.authenticated) {
                        Social.ReportScore(AllUserStars, lederboardName, success => {
                            Mlog.Log("report score to social-succes");
                        });
                    }
                }
            }
            catch (Exception) {

                Mlog.Log("error with report social score");
            }
            
           

            
        }



        SavesManager.SaveParameter("userStars", AllUserStars);
        SavesManager.SaveParameter("userMoney", AllUserMoney);
        // SaveUserData writes money and stars again, along with the boosts, and commits everything
        // with SaveGame.
        SaveUserData();

        // Results are saved before the UI manager takes over the end-of-level flow.
        _uiManager.EndLevel();
    }

    public void InstantiateScoreLabel(Vector3 pos, int score) {
        // Each label flies from the hit position to the camera's position over one second. The
        // target is re-read from the camera on every call.
        _scoreLabelPos = ObjectsManager.CameraController.transform;
        
        GameObject Item = Instantiate(_scoreLabelPrefab, pos, Quaternion.identity) as GameObject;

        
        Item.GetComponent<UILabel>().text = score.ToString();
        iTween.MoveTo(Item, _scoreLabelPos.transform.position, 1f);

    }

    public void SplitStarsInfo() {
       
    }
}

/// <summary>
/// Holds the live progress counters that Update compares against each task's values. StartLevel
/// replaces the whole instance when a level begins.
/// </summary>
public class taskValues {
    //timeTask
    public float firstGridSolveTime;

    //speedMatchMaxCount
    public int speedMatchMaxCount;
    public int multiMatchMaxCount;

    //scroreForTimeTask
    public int NscoresForTime;
    public int TimeForScores;
    //gridsCountForTime
    public int NgridsForTime;
    public int TimeForGrids;
    //score
    public int MaxScores;
    //from Associate
    public int NfromAllAssoc;
    public int NfromAllLocked;
    //unlockTiles for match
    public int NForUnlockTiles;
    public int NForAssociatePairs;
    //chain from matches
    public int NForChain;
    //Chain from associate parts
    public int NForChainAssociate;
    //speedMatchMaxCount
    public int speedMatchMaxCountAssociate;

    /// <summary>
    /// Each taskValues owns its own instance, so replacing taskValues in StartLevel also resets
    /// these values.
    /// </summary>
    public AdditionalTasksValues _AdditionalTasksValues = new AdditionalTasksValues();
}

public class AdditionalTasksValues {
    //Complited time in level
    public float Ntime;
    //complited somount steps
    public int Nsteps;
    //complited somount scores
    public int Nscore;
    //matches with multy count
    public int MultyMatchScore;
    //matches with speed match count
    public int SpeedMatchScore;
    //unlock some count tiles with matchs
    public int UnlockTilesCount;
    //match associate pairs
    public int AssocMatchPairs;
    //solve first grid for time
    public float TimeForFirstGrid;
    //solve all count grids for time:
    public float TimeForNGrids;
    public float NgridsForTime;
    //count of chain in every grid
    public float Chain;
    //count of chain from associate
    public float ChainAssociate;
}
