/*
 * Runs a UI controller that persists across scene loads, registers itself on ObjectsManager, and
 * coordinates popup windows, the level countdown, the pause, retry and quit flows, boost unlock
 * and rank-up popups, and an offers session on mobile. Popups are tracked in ActiveWindowsInGame
 * as a stack: the last live entry is the selected window, and the Escape key closes it or falls
 * back to pause or quit depending on GameStateNow. Scene transitions go through Messenger events
 * wired in Start and through static ParamsManager values such as NeedLevelLoad, NeedTimers and
 * NeedBlockLevels, which the loader and other systems read. LoadCompleted must run after a level
 * scene loads, because it sets the timer label and levelTime that Update counts down, and EndLevel
 * ends that countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using Managers;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
using Boosts;
using Core.Managers;
using DG.Tweening;
using GameAnalyticsSDK.Events;
using JetBrains.Annotations;
using static Offers;
using ui;
using Object = UnityEngine.Object;
using GameDataEditor;

namespace ui
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Save key that stores the marker id of the last level on which the offers UI was shown,
        /// so ShowOffers can space those sessions out.
        /// </summary>
        private const string KEY_FOR_SAVE_LAST_LEVEL_WITH_OFFERS_ADS = "KEY_FOR_SAVE_LAST_LEVEL_WITH_OFFERS_ADS";
        /// <summary>
        /// Each frame Update writes this and coins into the star and coin labels, but only while
        /// coinLabel is set.
        /// </summary>
        public int stars = 99999;
        public int coins = 99999;

        /// <summary>
        /// ClickBackButton switches on this value to decide what Escape does.
        /// </summary>
        public GameState GameStateNow = GameState.InMainMap;
        public GameState PreviousGameState = GameState.InMainMap;

        public GameObject finishWindow;
        public GameObject AskGiftWindows;
        private UILabel coinLabel;

        private UILabel starLabel;
        /// <summary>
        /// Seconds left in the current level. LoadCompleted loads it from the level data, and
        /// Update counts it down. A value of 0 means the level has no timer.
        /// </summary>
        public float levelTime = 0f;
        public bool needTimer = false;
        public GameObject pausePanel;
        private GameObject timeLabel;
        public GameObject UIGamePanel;
        private UILabel _timeLabel;
        private int TimeNow;

        public GameObject mainController;
        public GameObject scoreLabel;
        public GameObject loadAnimation;
        public MainController _mainController;

        private float deltaTime = 0.0f;
        public GameObject _gameUI;
        public bool paused = false;
        public bool loadingComlete = false;
        public bool finishPopUpActivated = false;
        /// <summary>
        /// Set by EndLevel and cleared by LoadCompleted, so the countdown in Update triggers
        /// EndLevel only once per level.
        /// </summary>
        private bool finishPopUpsiShowed = false;
        public GameObject gamePanel;
        public int newScore;
        private int oldScores;
        public bool levelEnded = false;
        public List<Core.Data.BoostData> BoughtBoosts = new List<Core.Data.BoostData>();

        public GameObject anyWindowForBack;
        /// <summary>
        /// Open popups in the order they were added. The last live entry is the selected one, and
        /// destroyed windows show up as Unity-null entries that are pruned before use.
        /// </summary>
        public List<UIWindow> ActiveWindowsInGame = new List<UIWindow>();
        public GameObject BuyBoostPrefab;
        public GameObject NotMoneyPrefab;
        private GameObject levelInfoInstance;
        private GameObject AskQuitInstance;
        private string LevelInfoPrefabPatch = "Prefabs/LevelInfoPopUp";
        public GameObject QuitPrefab;
        private string askQuitPath = "Prefabs/LevelQuitPopUp";
        private string askRetryPath = "Prefabs/LevelRetryPopUp";
        public GameObject PassFriendPrefab;

        public GameObject DarkPrefab;
        /// <summary>
        /// One dark backdrop instance, reused and reparented by CreateDarkBack instead of created
        /// per window.
        /// </summary>
        private GameObject _instanceOfDarkPrefab;
        /// <summary>
        /// Set when ShowOffers opens an offers session, so CloseOffersSession closes it only once.
        /// </summary>
        private bool _offersSessionStarted = false;

        /// <summary>
        /// Pushes a newly created window onto the stack. If an active special notification window
        /// is already open and the new window is not a no-money window, the new window is added
        /// deselected (a daily bonus window also hides its controller) so the notification stays on
        /// top. Otherwise the new window is selected. Existing windows that are not active special
        /// notifications are always deselected.
        /// </summary>
        public void AddWindowToQueue(UIWindow window)
        {
            // Map particles are switched off while any popup is open, and RemoveWindowFromQueue
            // turns them back on when the stack empties.
            ObjectsManager.DeActiveParticlesOnMap();
            // Removes destroyed windows first, so the loop below never touches a Unity-null entry.
            ActiveWindowsInGame.RemoveAll((item) => item == null);
            Mlog.Log("create ui wind: "+window.name);
            bool needDeSelect = false;
            foreach (var item in ActiveWindowsInGame)
            {
                if (item.IsActive && item.ItIsSpecialNotificationWindow && !window.ItIsNoMoneyWindow)
                {
                    needDeSelect = true;
                }
                else
                {
                    item.DeSelectWindowInQueue();
                }

            }

            if (needDeSelect)
            {
                window.DeSelectWindowInQueue();
                if (window.ItIsDailyBonus)
                {
                    ObjectsManager.DailyBonusController.gameObject.SetActive(false);
                }
            }else
                window.SelectWindowInQueue();

            ActiveWindowsInGame.Add(window);
        }

        /// <summary>
        /// Parents the single dark overlay under each active window's parent in turn, so it ends up
        /// behind the last active window in the list. The overlay is reset to zero local position
        /// and unit scale.
        /// </summary>
        private void CreateDarkBack()
        {
            foreach (var item in ActiveWindowsInGame)
            {
                if (item.IsActive)
                {
                    if (_instanceOfDarkPrefab == null)
                    {
                        _instanceOfDarkPrefab = Instantiate(DarkPrefab);
                    }

                    _instanceOfDarkPrefab.transform.parent = item.transform.parent;
                    _instanceOfDarkPrefab.transform.localPosition = Vector3.zero;
                    _instanceOfDarkPrefab.transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Pending map animation callback. Only the most recent one is kept, and
        /// RemoveWindowFromQueue runs it once when the last window closes.
        /// </summary>
        private Action _coinsStarsAnimationOnMapCb;
        /// <summary>
        /// Runs cb at once when no popups are open. Otherwise it defers cb until
        /// RemoveWindowFromQueue empties the stack, replacing any callback already waiting.
        /// </summary>
        public void CheckCanCoinsAndStarsAnimationOnMap(Action cb)
        {
            if (ActiveWindowsInGame.Count > 0)
            {
                _coinsStarsAnimationOnMapCb = cb;
            }
            else
            {
                cb();
            }
        }
        
        /// <summary>
        /// Removes the window without selecting another one or firing stack-empty side effects.
        /// Retry uses this because a scene reload follows.
        /// </summary>
        public void JustRemoveWindowFromQueue(UIWindow window)
        {
            if (ActiveWindowsInGame.Contains(window))
            {
                ActiveWindowsInGame.Remove(window);
            }
        }

        /// <summary>
        /// Pops a window and hands focus to the new top window, re-enabling the daily bonus
        /// controller if that window is the daily bonus. When nothing is left open, it fires the
        /// deferred map callback once and restores map particles.
        /// </summary>
        public void RemoveWindowFromQueue(UIWindow window)
        {
            ActiveWindowsInGame.RemoveAll((item) => item == null);
            JustRemoveWindowFromQueue(window);
            if (ActiveWindowsInGame.Count > 0)
            {
                ActiveWindowsInGame[ActiveWindowsInGame.Count - 1].SelectWindowInQueue();
                if (ActiveWindowsInGame[ActiveWindowsInGame.Count - 1].ItIsDailyBonus)
                {
                    ObjectsManager.DailyBonusController.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_coinsStarsAnimationOnMapCb != null)
                {
                    _coinsStarsAnimationOnMapCb();
                    _coinsStarsAnimationOnMapCb = null;
                }
                ObjectsManager.ActivateParticlesOnMap();
            }
        }


        /// <summary>
        /// Coroutine that waits until the end of the current frame before asking Unity to unload
        /// assets no longer referenced.
        /// </summary>
        private IEnumerator ClearMemory()
        {
            yield return new WaitForEndOfFrame();
            Resources.UnloadUnusedAssets();
        }

        private void ClearListOfUiWindows()
        {
            ActiveWindowsInGame.RemoveAll((item) => item == null);
        }

        /// <summary>
        /// Handles the Escape key from Update. It does nothing while the scene loader is active,
        /// right after a life was granted from a reward, or outside the main map while a lives
        /// popup exists. After that, it dispatches on GameStateNow.
        /// </summary>
        private void ClickBackButton()
        {
            if (GameLoaderSceneController.LoaderActive)
            {
                return;
            }

            if (livespopp.GettedLiveFromRew)
            {
                return;
            }

            if (GameStateNow != GameState.InMainMap)
            {
                if (FindObjectOfType<livespopp>() != null)
                {
                    return;
                }
            }

            switch (GameStateNow)
            {
                case GameState.AdsSelected:
                    break;
                // In a level, Escape closes the top popup if there is one; otherwise it opens the
                // pause panel.
                case GameState.InGame:
                    ClearListOfUiWindows();
                    if (ActiveWindowsInGame.Count > 0)
                    {
                        ActiveWindowsInGame[ActiveWindowsInGame.Count - 1].CloseUiWindow();
                    }
                    else
                    {
                        Pause(true);
                    }

                    break;
                // On the map, Escape closes the top popup if there is one; otherwise it opens the
                // quit confirmation.
                case GameState.InMainMap:
                    ClearListOfUiWindows();
                    if (ActiveWindowsInGame.Count > 0)
                    {
                        ActiveWindowsInGame[ActiveWindowsInGame.Count - 1].CloseUiWindow();
                    }
                    else
                    {
                        InstantiateQuitWindow();
                    }

                    break;
                // On the level result screen, going back to the map is allowed only once the
                // continue button is visible. If the result manager exists but its button is
                // hidden, Escape is ignored.
                case GameState.LevelInfoInGame:

                    if (FindObjectOfType<levelCompletedWinManager>() != null)
                    {
                        if (FindObjectOfType<levelCompletedWinManager>().ContinueButtonAnchor.gameObject.activeInHierarchy)
                        {
                            ParamsManager.NeedLevelLoad = "MainMap";
                            GameLoaderSceneController.LoadScene();
                        }else
                            return;
                    }
                    ParamsManager.NeedLevelLoad = "MainMap";
                    GameLoaderSceneController.LoadScene();
                    break;
            }
        }

        /// <summary>
        /// Registers this instance before any Start runs, so other components can reach it through
        /// ObjectsManager.UiManager or GetUiManager. The SDK controller is created only on Android
        /// and iOS.
        /// </summary>
        private void Awake()
        {
            ObjectsManager.UiManager = this;

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ZalrizoSDKController.GetZalrizoSdkController();
            }
        }

        public static UIManager GetUiManager()
        {
            return ObjectsManager.UiManager;
        }

        void Start()
        {
            // Keeps this manager alive across scene loads. Because of that, the Messenger
            // listeners below are added once for its lifetime.
            DontDestroyOnLoad(this.gameObject);
            // When the "CloseBack" event is broadcast, LoadCompleted runs to set up the level UI.
            Messenger.AddListener("CloseBack", LoadCompleted);
            Messenger.AddListener("BackToMenu", BackToMenu);
            Messenger.AddListener("PauseBack", PauseBack);
            Messenger.AddListener("Pause", PauseFromMessage);
            Messenger.AddListener("Retry", ClickRetryButton);
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// Prepares a level start. For marker ids above 0 it adds the level info popup under the
        /// "GameUI" object; DestroyLevelInfo later removes it. It then enables the timer and closes
        /// the loader.
        /// </summary>
        public void StartGame()
        {
            finishPopUpActivated = false;
            paused = false;
            if (ParamsManager.ActualLevelData.markerId > 0)
            {
                Transform itemTransform = GameObject.Find("GameUI").transform;

                levelInfoInstance = Instantiate(ObjectsManager.GameController.LevelInfoPrefab);
                levelInfoInstance.transform.parent = itemTransform;
                levelInfoInstance.transform.localScale = Vector3.one;
                levelInfoInstance.transform.localPosition = Vector3.zero;
            }

            needTimer = true;
            GameLoaderSceneController.CloseLoader();
        }

        /// <summary>
        /// Called when the level info popup closes. "back" returns to the map, "play" starts
        /// gameplay, and any other status only destroys the popup.
        /// </summary>
        public void DestroyLevelInfo(string status)
        {
            Destroy(levelInfoInstance);
            levelInfoInstance = null;
            switch (status)
            {
                case "back":
                    ParamsManager.NeedLevelLoad = "MainMap";
                    GameLoaderSceneController.LoadScene();
                    break;
                case "play":
                    FuseAnaliticsTrackController.TrackPlayLevel(ObjectsManager.MainController.ActualLevelData.markerId);

                    var attemsOnLevelName = ObjectsManager.MainController.ActualLevelData.name;
                    // The completion flag is stored as a string. If it is empty or unparseable,
                    // the level counts as not completed, so the attempt counter below still goes
                    // up.
                    var levelAttemsTimesTryStatus = SavesManager.SelectParameter(attemsOnLevelName + ":completed:");
                    var levelAttemsTries = false;

                    if (levelAttemsTimesTryStatus != string.Empty)
                    {
                        bool.TryParse(levelAttemsTimesTryStatus, out levelAttemsTries);
                    }

                    if (levelAttemsTries == false)
                    {
                        // Counts a play attempt per marker id. For example, a stored 2 becomes 3.
                        // Once the level is saved as completed, attempts stop being counted.
                        var attempsToCompleteLevel = SavesManager.LoadValueAsInt("KeyForSaveAttemsToCompleteLevel" + ObjectsManager.MainController.ActualLevelData.markerId);
                        attempsToCompleteLevel++;

                        SavesManager.SaveParameter("KeyForSaveAttemsToCompleteLevel" + ObjectsManager.MainController.ActualLevelData.markerId,
                            attempsToCompleteLevel);
                    }
                    Messenger.Broadcast("RunGamePlay");

                    Messenger.Broadcast("LockSlotsForBoosts");

                    break;
            }
        }

        public void InstantiateQuitWindow()
        {
            if (GameObject.Find("quitWindow(Clone)") == null)
            {
                Instantiate(QuitPrefab, transform.position, Quaternion.identity);
            }

        }

     
        /// <summary>
        /// Grants two units of the boost tied to the current level (unlocked or upgraded there) and
        /// records the grant, so it happens only once per boost rank. It returns early when the
        /// current rank's upgrade level is still ahead of this level, when the boost has
        /// UnlockLevel 0 and fue is false, or when the grant flag is already "True".
        /// </summary>
        public void ShowUnlockedBoost(bool fue = false)
        {
            GameDataManager gameDataManager = GameDataManager.GetInstance();


            Core.Data.BoostData _boostData = new Core.Data.BoostData();

            // Stops at the first boost unlocked on this level. The inner break only leaves the
            // rank loop, so a later boost whose rank matches can still replace an earlier rank
            // match.
            foreach (var _boost in gameDataManager.boostData)
            {
                if (_boost.UnlockLevel == ParamsManager.ActualLevelData.markerId)
                {
                    _boostData = _boost;
                    break;
                }else
                foreach (var rang in _boost.Rangs)
                {
                    if (rang.LevelForUpRang == ParamsManager.ActualLevelData.markerId)
                    {
                        _boostData = _boost;
                        break;
                    }
                }
            }

            if (_boostData.ActualRang > 0 && _boostData.Rangs[_boostData.ActualRang - 1].LevelForUpRang > ParamsManager.ActualLevelData.markerId)
            {
                return;
            }
            if (_boostData.UnlockLevel == 0 && !fue)
                return;

            // The grant flag is keyed by boost key, the shared show constant and the current rank.
            // ActualRang is 1-based, so Rangs[ActualRang - 1] is the current rank.
            if (SavesManager.SelectParameter(_boostData.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShowFue + _boostData.Rangs[_boostData.ActualRang - 1].Rang) == bool.TrueString)
                return;

            ObjectsManager.GridController.EnableControl = false;
            ObjectsManager.MainController.AddUserBoost(_boostData.UniqueBoostKey, 2);
            ObjectsManager.UpdatePrices();
            SavesManager.SaveParameter(_boostData.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShowFue + _boostData.Rangs[_boostData.ActualRang - 1].Rang, bool.TrueString);
        }

        /// <summary>
        /// Holds callbacks for boost unlock and rank-up actions. The popup methods below reset it
        /// to null.
        /// </summary>
        private UnlockPowerActions _unlockPowerActions;
        /// <summary>
        /// Boost waiting for its popup. It is filled before the delayed Invoke and cleared by
        /// EndLevel, LoadCompleted and BackToMenu.
        /// </summary>
        private Core.Data.BoostData _dataForBoostUnlock;

        /// <summary>
        /// Invoked by name after a delay. It spawns the unlock popup under "UI Root", slightly
        /// offset, and passes it the pending boost.
        /// </summary>
        private void InstantiateUnlockWindow()
        {
            GameObject _boostUnblocked = Instantiate(ObjectsManager.MapUiController.BoostUnlockPrefab);
            _boostUnblocked.transform.parent = GameObject.Find("UI Root").transform;
            _boostUnblocked.transform.localScale = Vector3.one;
            _boostUnblocked.transform.localPosition = new Vector3(-50, 0, 0);
            
            BoostUnlockedWindowController controller = _boostUnblocked.GetComponent<BoostUnlockedWindowController>();
            controller.ApplyData(_dataForBoostUnlock);
        }

        /// <summary>
        /// Spawns the rank-up popup the same way. It skips the popup if the pending boost was
        /// cleared during the delay, for example because the level ended.
        /// </summary>
        private void InstantiateUpWindow()
        {
            if (_dataForBoostUnlock == null)
            {
                return;
            }
            GameObject _boostUnblocked = Instantiate(ObjectsManager.MapUiController.BoostUpRangPrefab);
            _boostUnblocked.transform.parent = GameObject.Find("UI Root").transform;
            _boostUnblocked.transform.localScale = Vector3.one;
            _boostUnblocked.transform.localPosition = new Vector3(20, 0, 0);

            BoostUnlockedWindowController controller = _boostUnblocked.GetComponent<BoostUnlockedWindowController>();
            controller.ApplyData(_dataForBoostUnlock);
        }

        /// <summary>
        /// Shows the unlock popup for the boost whose UnlockLevel equals _level, unless that popup
        /// was already shown. NeedBlockLevels stays true while the popup is pending and is set
        /// false on every early return.
        /// </summary>
        public void InstantiateBoostUnlockedWindow(int _level)
        {
            Mlog.Log("call instantiate unlock");
            _unlockPowerActions = null;

            GameDataManager gameDataManager = GameDataManager.GetInstance();

            Core.Data.BoostData _boostData = new Core.Data.BoostData();

            foreach (var _boost in gameDataManager.boostData)
            {
                if (_boost.UnlockLevel == _level)
                {
                    _boostData = _boost;
                    break;
                }
            }

            if (_boostData.UnlockLevel == 0)
            {
                ParamsManager.NeedBlockLevels = false;
                return;
            }

            bool _isShow = false;
            // The shown flag counts only when it parses as a boolean. An empty or malformed value
            // leaves _isShow false, so the popup is shown.
            if (bool.TryParse(SavesManager.SelectParameter(_boostData.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShow), out _isShow))
            {
                _isShow = Boolean.Parse(SavesManager.SelectParameter(_boostData.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShow));
            }

            if (_isShow)
            {
                ParamsManager.NeedBlockLevels = false;
                return;
            }

            float timerForShow = 0.1f;

            // When an ad may be shown, the popup waits one second instead of a tenth of a second.
            if (ObjectsManager.AdsManager.MaybeShowAds())
            {
                timerForShow = 1.0f;
            }
            
            _dataForBoostUnlock = _boostData;
            ParamsManager.NeedBlockLevels = true;
            // Invoke looks the method up by its string name, so renaming InstantiateUnlockWindow
            // silently stops the popup.
            Invoke("InstantiateUnlockWindow", timerForShow);
        }



        /// <summary>
        /// Raises the boost one rank when level has passed the current rank's threshold, saves the
        /// rank, removes the boost from the recovery queue, and shows the rank-up popup. For
        /// example, with ActualRang 1 and Rangs[0].LevelForUpRang 12, level 12 changes nothing,
        /// while level 13 sets ActualRang to 2.
        /// </summary>
        public void InstantiateBoostUpRangWindow(Core.Data.BoostData _boostData, int level)
        {
            Mlog.Log("call instantiate up rang");
            _unlockPowerActions = null;
            Mlog.Log("rangs in boost data: " + _boostData.Rangs.Count + " name: " + _boostData.Name);
            if (_boostData.UnlockLevel == 0)
            {
                ParamsManager.NeedBlockLevels = false;
                return;
            }

            if (_boostData.Rangs.Count == 1)
            {
                ParamsManager.NeedBlockLevels = false;
                return;
            }

            // Already at the top rank, so there is nothing to raise.
            if (_boostData.ActualRang == _boostData.Rangs.Count)
            {
                ParamsManager.NeedBlockLevels = false;
                return;
            }

            if (_boostData.Rangs[_boostData.ActualRang - 1].LevelForUpRang >= level)
            {
                ParamsManager.NeedBlockLevels = false;
                return;
            }

            _boostData.ActualRang++;
            SavesManager.SaveParameter(_boostData.UniqueBoostKey + "actualRangKey", _boostData.ActualRang);
            ObjectsManager.BoostsRecoveryManager.RemoveBoostFromRecoveryQueue(_boostData);
            _dataForBoostUnlock = _boostData;
            float timerForShow = 0.1f;

            if (ObjectsManager.AdsManager.MaybeShowAds())
            {
                timerForShow = 1.0f;
            }

            ParamsManager.NeedBlockLevels = true;
            Invoke("InstantiateUpWindow", timerForShow);
        }

        /// <summary>
        /// Destroys a boost popup and turns timers back on.
        /// </summary>
        public void UnloadBoostUnlockedWindow(GameObject go)
        {
            ParamsManager.NeedTimers = true;
            Destroy(go);
        }

        void Update()
        {
            // Exponential moving average of the frame time with weight 0.1. For example, 0.016
            // followed by a 0.026 frame gives 0.017.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                ClickBackButton();
            }

            if (Input.GetKeyUp(KeyCode.Q))
            {
                Mlog.Log("time scale: "+Time.timeScale);
            }


            if (gamePanel != null && finishPopUpActivated)
                gamePanel.SetActive(false);

            if (coinLabel != null)
            {
                coinLabel.text = coins.ToString();

                starLabel.text = stars.ToString();
            }

            // The countdown runs only for timed levels whose label was found by LoadCompleted, and
            // only while timers are allowed (pausing turns them off).
            if (_timeLabel != null && levelTime != 0 && ParamsManager.NeedTimers)
            {
                if (loadingComlete && needTimer)
                {
                    // While the decay boost is active, time stops only at rank 1. At higher ranks
                    // it keeps running.
                    if (!BoostsActionsController.DecayIsActive)
                    {
                        levelTime -= Time.deltaTime;
                    }
                    else
                    {
                        if (BoostsActionsController.DecayMatchPower.ActualRang > 1)
                            levelTime -= Time.deltaTime;
                    }
                }
                // Formats the time as mm:ss. 42.7 shows "00:42", 7.3 shows "00:07", 65.2 shows
                // "01:05" and 75.4 shows "01:15".
                TimeNow = (int) levelTime;
                if (levelTime < 60)
                {
                    _timeLabel.text = "00:" + TimeNow;
                    if (levelTime < 10)
                    {
                        _timeLabel.text = "00:0" + TimeNow;
                    }
                }

                if (levelTime >= 60)
                {
                    if (Mathf.Floor((levelTime) % 60) < 10)
                    {
                        _timeLabel.text = "0" + TimeNow / 60 + ":0" + Mathf.Floor((levelTime) % 60);
                    }
                    else
                    {
                        _timeLabel.text = "0" + TimeNow / 60 + ":" + Mathf.Floor((levelTime) % 60);
                    }
                }

                // Once the time runs out, EndLevel is triggered once. finishPopUpsiShowed blocks
                // repeats until the next LoadCompleted.
                if (levelTime <= 0 && !finishPopUpsiShowed)
                {
                    EndLevel();
                }
            }
        }

        /// <summary>
        /// Ends the level at most once while levelEnded is false. It drops any pending boost popup,
        /// stops boost sounds and effects, zeroes the timer and lets MainController finish the
        /// level.
        /// </summary>
        public void EndLevel()
        {
            if (levelEnded == false)
            {
                _dataForBoostUnlock = null;
                Mlog.Log("level ended 1313213");
                ObjectsManager.AudioManager.StopMultBoostSound();
                ObjectsManager.AudioManager.StopTimeBoostSound();
                ObjectsManager.GridController.EffectsController.TimeEffect.SetActive(false);
                ObjectsManager.GridController.MultyMatchBoostEffect.SetActive(false);
                ObjectsManager.GridController.SpeedMatchBoostEffect.SetActive(false);
                
                levelEnded = true;
                levelTime = 0.0f;
                _mainController.EndLevel();
                finishPopUpsiShowed = true;
            }
        }

        /// <summary>
        /// Returns the bought boosts whose UniqueBoostKey matches sortFactor, in their original
        /// order, or an empty list when none match.
        /// </summary>
        public List<Core.Data.BoostData> SortBoughtBoosts(Core.Data.BoostData sortFactor)
        {
            var returns = new List<Core.Data.BoostData>();
            foreach (var item in BoughtBoosts)
            {
                if (item.UniqueBoostKey == sortFactor.UniqueBoostKey)
                {
                    returns.Add(item);
                }
            }
            return returns;
        }

        /// <summary>
        /// Reloads the current level through the loader, using the scene name mapped from its
        /// marker id.
        /// </summary>
        public void LoadLevel()
        {
            ParamsManager.NeedLevelLoad = ObjectsManager.GetLevelNameForLevelData(ObjectsManager.MainController.ActualLevelData.markerId);
            GameLoaderSceneController.LoadScene();
        }

        /// <summary>
        /// Runs on the "CloseBack" message after a level scene loads. It finds the level's UI
        /// objects by name, shows the timer only when the level has a time limit, and marks the
        /// game as running.
        /// </summary>
        public void LoadCompleted()
        {
            _dataForBoostUnlock = null;
            _mainController.StartLevel();
            finishPopUpsiShowed = false;
            _gameUI = GameObject.Find("UiGame");
            timeLabel = GameObject.Find("Timer");
            levelTime = ParamsManager.ActualLevelData.time;
            if (timeLabel != null)
            {
                _timeLabel = timeLabel.GetComponent<UILabel>();
                // A level time of 0 hides the timer label, and Update then skips the countdown for
                // this level.
                if (levelTime == 0)
                {
                    _timeLabel.enabled = false;
                }
                if (levelTime != 0)
                {
                    _timeLabel.text = levelTime.ToString();
                }
            }

            if (pausePanel != null)
            {
                pausePanel.SetActive(false);
            }
            scoreLabel = GameObject.Find("Scores");


            Messenger.Broadcast("StartTaskData");

            _mainController.inGame = true;
            gamePanel = UIGamePanel;
            UIGamePanel.GetComponent<UIWidget>().alpha = 1;
        }

        /// <summary>
        /// Runs on "BackToMenu". It closes offers on mobile, may show an ad depending on the ad
        /// settings, resets the score and pause state, broadcasts the shutdown events and loads the
        /// main map.
        /// </summary>
        public void BackToMenu()
        {
            _dataForBoostUnlock = null;

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CloseOffersSession();
            }

            AdsManager adsController = AdsManager.GetAdsController();
            if (adsController.dataIsRead && adsController._adsParams.quitgameFlag)
            {
                adsController.ShowAds();
            }

            scoreLabel.GetComponent<scoreLabelSmooth>().score = 0;
            _mainController.inGame = false;
            paused = false;
            ParamsManager.NeedTimers = true;
            Messenger.Broadcast("End");
            Messenger.Broadcast("BackToMainMenu");
            Messenger.Broadcast("loadSaves");
            ParamsManager.NeedLevelLoad = "MainMap";
            GameLoaderSceneController.LoadScene();
            // Marks the zero-level flag in both SavesManager and PlayerPrefs for any non-negative
            // marker id.
            if (_mainController.ActualLevelData.markerId >= 0)
            {
                SavesManager.SaveParameter(MainController.ZeroFueLevelIsCompleted, 1);
                PlayerPrefs.SetInt(MainController.ZeroFueLevelIsCompleted,1);
            }
     
        }

        /// <summary>
        /// Opens the retry confirmation. Its RestartCb leads to Retry.
        /// </summary>
        public void ClickRetryButton()
        {
            AskQuiit(true);
        }

        /// <summary>
        /// Restarts the level only if a life is left. In that case the window is just removed from
        /// the stack, because the scene reload follows. Without lives, the window is closed
        /// properly and the no-lives window opens.
        /// </summary>
        public void Retry(UIWindow window = null)
        {
            if (LivesController.GetLivesController().Lives > 0)
            {
                if (window != null)
                {
                    JustRemoveWindowFromQueue(window);
                }
                StartRetryProcess();
            }
            else
            {
                if (window != null)
                {
                    window.CloseUiWindow();
                }

                ObjectsManager.LivesController.ShowNoLivesWindow();
            }

        }

        /// <summary>
        /// Resets score, stars and pause state, broadcasts the shutdown events, and reloads the
        /// current level scene. It also stores the scene name in NeedLevelLoadAfterLives.
        /// </summary>
        void StartRetryProcess()
        {
            if (MainParams.GetMainParams().isLevelEditorMode == false)
            {
                // Skipped in level editor mode.
                CloseOffersSession();
            }
            scoreLabel.GetComponent<scoreLabelSmooth>().score = 0;
            _mainController.inGame = false;
            paused = false;
            ParamsManager.NeedTimers = true;
            Messenger.Broadcast("End");
            Messenger.Broadcast("BackToMainMenu");
            Messenger.Broadcast("loadSaves");
            _mainController.score = 0;
            _mainController.stars = 0;
            ParamsManager.NeedLevelLoad = ObjectsManager.GetLevelNameForLevelData(ObjectsManager.MainController.ActualLevelData.markerId);
            ParamsManager.NeedLevelLoadAfterLives = ParamsManager.NeedLevelLoad;
            ParamsManager.ActualLevelData = ObjectsManager.MainController.ActualLevelData;
            GameLoaderSceneController.LoadScene();
        }

        /// <summary>
        /// Undoes PauseGamePlay: it re-enables camera and grid input and timers, closes offers on
        /// mobile, removes any quit or retry popup, and shows the game panel again.
        /// </summary>
        public void PauseBack()
        {
            ObjectsManager.CameraController.ControllEnabled = true;
            ObjectsManager.GridController.EnableControl = true;
            ParamsManager.NeedTimers = true;
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                CloseOffersSession();
            }
            paused = false;
            Destroy(AskQuitInstance);
            AskQuitInstance = null;
            ObjectsManager.AudioManager.UnPauseTimeEndSound();
            gamePanel.SetActive(true);
        }

        /// <summary>
        /// Loads the quit popup from Resources, or the retry popup when needRestart is true, and
        /// parents it under the "LevelEndPopups" object. Only the retry popup gets a RestartCb.
        /// </summary>
        public void AskQuiit(bool needRestart = false)
        {
            if (needRestart)
            {
                AskQuitInstance = Object.Instantiate((GameObject)Resources.Load(askRetryPath));
                LevelQuitController controller = AskQuitInstance.GetComponent<LevelQuitController>();
                controller.RestartCb = Retry;
            }
            else
            {
                AskQuitInstance = Object.Instantiate((GameObject)Resources.Load(askQuitPath));
            }
            
            AskQuitInstance.transform.parent = GameObject.Find("LevelEndPopups").transform;
            AskQuitInstance.transform.localScale = Vector3.one;
            AskQuitInstance.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Opens an offers session on mobile only when the remote settings enable it and the
        /// session and completed-level counts meet their minimums. It also requires enough levels
        /// since the last session. For example, with a gap of 3 and a last shown level of 10, level
        /// 12 is skipped but level 13 shows offers and saves 13.
        /// </summary>
        private void ShowOffers()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (FuseParamsController.PopTheOffersEnabled == 0)
                {
                    return;
                }

                var gameSessionCount = SavesManager.LoadValueAsInt(AdsManager.gameSessionCounterKey);
                var levelCompletedCount = SavesManager.LoadValueAsInt(AdsManager.lastCompletedLevelNumberKey);

                if (FuseParamsController.SessionCountBeforeDisplayPopTheOffers > gameSessionCount)
                {
                    return;
                }
                    

                if (FuseParamsController.LevelCountBeforeDisplayPopTheOffers > levelCompletedCount)
                {
                    return;
                }
                   

                int lastLevewWithOffersAds = SavesManager.LoadValueAsInt(KEY_FOR_SAVE_LAST_LEVEL_WITH_OFFERS_ADS);

                // The gap check applies only when the current marker id is above the saved one.
                // Replaying an earlier level skips the check.
                if (FuseParamsController.LevelsBetWeenPopTheOffers > 0
                    && lastLevewWithOffersAds < ObjectsManager.MainController.ActualLevelData.markerId
                    && FuseParamsController.LevelsBetWeenPopTheOffers > ObjectsManager.MainController.ActualLevelData.markerId - lastLevewWithOffersAds)
                {
                    return;
                }
                   

                SavesManager.SaveParameter(KEY_FOR_SAVE_LAST_LEVEL_WITH_OFFERS_ADS, ObjectsManager.MainController.ActualLevelData.markerId);
                
                Mlog.Log("NEED SHOW OFFERS");
                ObjectsManager.ZalrizoSdkController.InitOffersSession();
                ObjectsManager.ZalrizoSdkController.ActivateOffersUI(OffersCornerToDisplayFrom.BOTTOM_RIGHT);
                _offersSessionStarted = true;
            }
        }

        /// <summary>
        /// Closes the offers UI and session only if ShowOffers opened one, so repeated calls do
        /// nothing.
        /// </summary>
        private void CloseOffersSession()
        {
            if (_offersSessionStarted)
            {
                ObjectsManager.ZalrizoSdkController.DeactiveOffersUI();
                ObjectsManager.ZalrizoSdkController.CloseOffersSession();
                _offersSessionStarted = false;
            }
        }

        public void PauseFromMessage()
        {
            Pause();
        }

        /// <summary>
        /// Freezes input and timers without showing any UI. Pause builds on this, and PauseBack
        /// undoes it.
        /// </summary>
        public void PauseGamePlay()
        {
            ObjectsManager.AudioManager.PauseTimeEndSound();
            ObjectsManager.CameraController.ControllEnabled = false;
            ObjectsManager.GridController.EnableControl = false;
            ParamsManager.NeedTimers = false;
            paused = true;
        }

        /// <summary>
        /// Pauses gameplay, plays the popup sound, may open offers, hides the game panel, and opens
        /// the pause window. Marker ids 0, 1, 2, 4, 10 and 30 get SetPauseParamsForFUELevel.
        /// </summary>
        public void Pause(bool needAnim = true)
        {
            PauseGamePlay();

            ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);

            ShowOffers();

            gamePanel.SetActive(false);

            PausePanel controller = pausePanel.GetComponent<PausePanel>();
            controller.CreateUiWindow(needAnim);

            switch (_mainController.ActualLevelData.markerId)
            {
                case 0:
                case 1:
                case 2:
                case 4:
                case 10:
                case 30:
                    controller.SetPauseParamsForFUELevel();
                    break;
            }
        }

        /// <summary>
        /// Screen diagonal from pixel size and dpi. For example, 1080×1920 at 480 dpi gives 2.25 by
        /// 4 inches, which is about 4.59 inches.
        /// </summary>
        public static float GetScreenSizeInInches()
        {
            float widthInches = (float) Screen.width / Screen.dpi;
            float heightInches = (float) Screen.height / Screen.dpi;
            float screenSizeInInches = Mathf.Sqrt(Mathf.Pow(widthInches, 2) + Mathf.Pow(heightInches, 2));

            return screenSizeInInches;
        }

        /// <summary>
        /// Records the previous and new score and optionally starts or stops the label animation.
        /// When forAdd is positive, it adds forAdd to the number currently shown in the label
        /// instead of showing score.
        /// </summary>
        public void AddScore(int score, int forAdd = 0, bool needEffect = false, bool needStopEffect = false)
        {
            oldScores = newScore;
            newScore = score;
            if (needEffect)
            {

                scoreLabelSmooth localScore = scoreLabel.GetComponent<scoreLabelSmooth>();
                localScore.PlayAnimation();
               
            }

            if (needStopEffect)
            {
                scoreLabelSmooth labelSmoth = scoreLabel.GetComponent<scoreLabelSmooth>();
                labelSmoth.StopAnimation();
            }

            UILabel localLabel = scoreLabel.GetComponent<UILabel>();
            if (forAdd > 0)
            {
                // Parses the label text, so the label must already hold a plain integer.
                localLabel.text = (int.Parse(localLabel.text) + forAdd).ToString();
            }
            else
            {
                localLabel.text = score.ToString();
            }
        }

        /// <summary>
        /// Opens the no-money window under "UI Root" unless one is already active.
        /// </summary>
        public void InstantiateNotMoneyPrefab()
        {
            if (NoMoneyWindowController.NoMoneyActive)
            {
                return;
            }

            GameObject go = (GameObject)GameObject.Instantiate(NotMoneyPrefab);
            GameObject UIRoot = GameObject.Find("UI Root");
            go.transform.parent = UIRoot.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// Loads the connection-required window from Resources and parents it under "UI Root
        /// Settings".
        /// </summary>
        public void CreateNeedConnectionWindow()
        {
            GameObject go = Instantiate(Resources.Load("UI/WindowInternetConnection") as GameObject);
            go.transform.parent = GameObject.Find("UI Root Settings").transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
        }

        void OnApplicationPause(bool pauseStatus)
        {
        }

        

        /// <summary>
        /// Names of scene objects kept as constants.
        /// </summary>
        public struct namesUIElements
        {
            public const string MapSelected = "MapSelected";

            public const string Camera = "UICamera";

            public const string BoostPopUp = "BoostsPopUp";

            public const string Background = "Back";

            public const string GameObjects = "GameObjects";

            public const string topPanel = "Panel";

            public const string LevelInfo = "levelInfoWindow";

            public const string finishPopUp = "finishPopUp";

            public const string achievPopUp = "achievs";

            public const string shop = "shop";

            public const string bank = "bank";
        }

        /// <summary>
        /// Explicit values keep each state's number stable. ClickBackButton handles InGame,
        /// InMainMap and LevelInfoInGame, treats AdsSelected as a no-op, and does nothing for the
        /// other states.
        /// </summary>
        public enum GameState
        {
            InMainMap = 0,

            InGame = 1,

            InHelpWindow = 2,

            AdsSelected = 3,

            Nothing = 4,

            LevelInfoInGame = 5
        }
    }

    /// <summary>
    /// Pairs each boost callback with its argument: UnlockBoostAction takes UnlockParametr, and
    /// UpBoostAction takes UpRangParametr.
    /// </summary>
    class UnlockPowerActions
    {
        public Action<int> UnlockBoostAction;
        public Action<Core.Data.BoostData> UpBoostAction;
        public int UnlockParametr;
        public Core.Data.BoostData UpRangParametr;
    }
}
