/*
 * Runs the level map scene. Awake stores the cameras and instance in static fields, starts map
 * audio, sets the UI game state, and scales and stacks the map sections to the screen's aspect
 * ratio. Start builds one marker per GameDataManager marker and calls LoadSaves. LoadSaves sets
 * statuses and stars from SavesManager, records first-time openings, scrolls to the newly opened
 * marker and adds glows and popups. It also runs on each "loadSaves" message, whose listener is
 * added while building and removed in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Data;
using Core.Managers;
using TORVONO;
using SimpleJSON;
using ui;
using UnityEngine;

public class MapResizer : MonoBehaviour
{
    /// <summary>
    /// Save key holding the highest markerId recorded as opened for the first time; LoadSaves
    /// compares against it so first-time tracking fires once per level.
    /// </summary>
    public const string KEY_FOR_LAST_NEW_LEVEL = "KEY_FOR_LAST_NEW_LEVEL";

    private UIManager _uiManager;

    #region Public
    public static MapResizer Instance;

    [SerializeField] private Transform _mainUiCamera;
    [SerializeField] private Transform _scrollCamera;

    public static Transform MainUiCamera;
    public static Transform ScrollCamera;

    public GameObject[] mapsPaths;

    public GameObject Water;

    public List<Transform> _markers;

    public GameObject markerPrefab;
    public List<markers> allMarkers = new List<markers>();
    public List<levelPointerController> markers = new List<levelPointerController>();
    public List<GameObject> markerPrefabs = new List<GameObject>();

    public float allCoef;

    public Vector3 LastMarkerPosition;

    public float coefForResize;

    public Transform Parent;

    public GameObject UnlockLevelWindowPrefab;

    #endregion

    void Awake()
    {
        MainUiCamera = _mainUiCamera;
        ScrollCamera = _scrollCamera;

        Instance = this;
        ObjectsManager.AudioManager.LoadMapSounds();

        Mlog.Log("map res name objct: " + this.gameObject.name);
        ObjectsManager.AudioManager.PlayMusik();

        _uiManager = ui.UIManager.GetUiManager();
        _uiManager.GameStateNow = UIManager.GameState.InMainMap;

        iteratorForSaveMarkers = 1;

        float f = Screen.width;
        float w = Screen.height;

        // Screen aspect divided by allCoef. Example: 1920 x 1080 gives 1.778; with allCoef 1.778
        // the scale is 1, and each section sits at y = 134 plus its index times its texture
        // height.
        coefForResize = f / w / allCoef;

        int i = 0;
        foreach (var v in mapsPaths)
        {
            v.transform.localScale = Vector3.one * (coefForResize);
            v.transform.localPosition = new Vector3(0, 134f + ((coefForResize - 1f) / 0.258263f) * (120f) +  v.GetComponent<UITexture>().height * coefForResize*i, 0);

            i++;
        }


    }

    /// <summary>
    /// Keys are 1-based level numbers, and a key at or past markers.Count goes to the last marker.
    /// Example: with 100 markers, key 5 reaches markers[4] and key 150 reaches markers[99].
    /// </summary>
    public void ApplyFriendsLevels(Dictionary<int, string> friends)
    {
        foreach (KeyValuePair<int, string> kvp in friends)
        {
            if (kvp.Key >= markers.Count)
            {
                markers[markers.Count - 1].CheckFBFriend(kvp.Value);
            }
            else {
                markers[kvp.Key - 1].CheckFBFriend(kvp.Value);
            }
        }
    }


    /// <summary>
    /// Parses the JSON resource on every call and returns posY of entry markerID - 1.
    /// </summary>
    private float GetMapPositionForMarker(int markerID)
    {
        float Y = 0;
        TextAsset asset = Resources.Load("params/mapPositionsForMarkers") as TextAsset;
        var result = SimpleJSON.JSONNode.Parse(asset.text);

        Y = result["markersPoss"][markerID - 1]["posY"].AsFloat;

        return Y;
    }

    void OnDestroy()
    {
		Messenger.RemoveListener ( "loadSaves", LoadSaves );
        _uiManager.GameStateNow = UIManager.GameState.Nothing;
    }

    /// <summary>
    /// An average of 0 also enables water, since GetInt returns 0 when nothing was saved; water is
    /// only ever turned on here.
    /// </summary>
    private void CheckForEnableWater()
    {
        int fps = 0;
        fps = PlayerPrefs.GetInt("KEY_FOR_SAVE_AVERAGE_FPS");
        if (fps>=27 || fps == 0)
        {
            Water.SetActive(true);
        }
    }

    void Start()
    {
        SavesManager.SaveParameter(MainController.ZeroFueLevelIsCompleted, 1);
        PlayerPrefs.SetInt(MainController.ZeroFueLevelIsCompleted, 1);

        GameLoaderSceneController.CloseLoader();

        CheckForEnableWater();
		AheadFriendController.PassFriendData = null;
        ReadAndInstatianceMapData();
		Messenger.Broadcast (AdsManager.messangeShowFuseAds);
    }

    /// <summary>
    /// When either argument is null the window is still created, but StartInit is not called.
    /// </summary>
    public void InstantiateUnlockLevelWindow(levelPointerController _levelPointerController, LevelData _levelData)
    {
        GameObject unlockLevelWind = UnityEngine.GameObject.Instantiate(UnlockLevelWindowPrefab) as GameObject;

        unlockLevelWind.transform.parent = GameObject.Find("UI Root").transform;
        unlockLevelWind.transform.localScale = Vector3.one;

        AdditionalUnlockLevelController unlockwLevelController = unlockLevelWind.GetComponent<AdditionalUnlockLevelController>();

        if (_levelData != null && _levelPointerController != null)
        {
            unlockwLevelController._LevelData = _levelData;

            unlockwLevelController._LevelPointerController = _levelPointerController;
            unlockwLevelController.StartInit();
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// The previous marker's saved completed flag, not its status, decides unlocking. A locked
    /// marker after one flagged completed becomes NewOpen and sets lastCompletedI to its index. An
    /// ":open:" value of "opn" or "cmptd" then overrides the status. A locked first marker is
    /// opened.
    /// </summary>
    private void LoadSaves()
    {
        ObjectsManager.RaltaRixController.TrackCoins(ObjectsManager.MainController.AllUserMoney);
        ObjectsManager.RaltaRixController.TrackLives(ObjectsManager.LivesController.Lives);

        lastCompletedI = 0;

        int iterator = 0;
        foreach (levelPointerController lpc in markers)
        {

            if (lpc != null)
            {
                int StarsCount = 0;
                bool lvlStatus = false;

                string savedBoolStatus = SavesManager.SelectParameter(lpc.level.name + ":completed:");
                if (savedBoolStatus != string.Empty)
                    lvlStatus = bool.Parse(SavesManager.SelectParameter(lpc.level.name + ":completed:"));

                StarsCount = SavesManager.LoadValueAsInt(lpc.level.name + ":stars:");

                lpc.stars = StarsCount;


                if (lvlStatus)
                {
                    lpc.levelPointerStatus = levelPointerController.Status.Completed;
                }

                if (iterator > 0)
                {
                    bool prevCompleted = false;
                    string prevCompletedBoolStatus = SavesManager.SelectParameter(markers[iterator - 1].level.name + ":completed:");
                    if (prevCompletedBoolStatus != string.Empty)
                        prevCompleted = bool.Parse(prevCompletedBoolStatus);

                    if (markers[iterator].levelPointerStatus == levelPointerController.Status.Locked &&
                        prevCompleted)
                    {
                        // Only a markerId above the saved one counts as a first opening. Example:
                        // saved 7 and markerId 8 fires the tracking once and stores 8; later loads
                        // skip it.
                        int levelSavedID = SavesManager.LoadValueAsInt(KEY_FOR_LAST_NEW_LEVEL);

                        if (levelSavedID < lpc.level.markerId)
                        {
                            ObjectsManager.RaltaRixController.TrackMaxLevel(iterator);
							WindowRAteApp.CheckNeedRateApp( iterator, markers[iterator-1].stars );
                            SavesManager.SaveParameter(KEY_FOR_LAST_NEW_LEVEL, lpc.level.markerId);
                            FlurryAnalytics.Instance.LogEventWithParameters("First Time Level Complete", new Dictionary<string, string> { { "Level", lpc.level.markerId.ToString() } });
                        }
                        lpc.levelPointerStatus = levelPointerController.Status.NewOpen;

                        // Ads are allowed on every such unlock, not only first-time ones.
                        AdsManager.GetAdsController().adsCanShowed = 1;
						SavesManager.SaveParameter( AdsManager.AdsCanShowedKey, 1 );

						lastCompletedI = iterator;


                    }


                    string currentLvlStatus;
                    currentLvlStatus = SavesManager.SelectParameter(lpc.level.name + ":open:");

                    // When the previous level is completed, "opn" also saves naturallyopen and
                    // "cmptd" writes the completed flag, so later loads take the plain completed
                    // path.
                    if (currentLvlStatus == "opn")
                    {
                        lpc.levelPointerStatus = levelPointerController.Status.NewOpen;
                        if (prevCompleted)
                        {
                            SavesManager.SaveParameter(lpc.level.name + ":naturallyopen:", "true");
                        }

                    }
                    if (currentLvlStatus == "cmptd")
                    {
                        lpc.levelPointerStatus = levelPointerController.Status.Completed;
                        lpc.stars = SavesManager.LoadValueAsInt(lpc.level.name + ":stars:");

                        if (prevCompleted)
                        {
                            SavesManager.SaveParameter(lpc.level.name + ":completed:", true.ToString());
                        }

                    }

                }
                else
                {
                    if (lpc.levelPointerStatus == levelPointerController.Status.Locked)
                        lpc.levelPointerStatus = levelPointerController.Status.NewOpen;
                }

                lpc.ChangeStatus();
            }

            iterator++;
        }


        // Up to 12 only the effect plays; 13 to 94 scroll to that index; 95 and above scroll to
        // 94. GoToMarker starts the effect too, so each branch plays it once.
        if (lastCompletedI <= 12)
        {
            StartCoroutine(LoadLastMarkerEffect());
        }

        if (lastCompletedI > 12 && lastCompletedI < 95)
        {

            GoToMarker(lastCompletedI);
        }
        if (lastCompletedI >= 95)
        {
            GoToMarker(94);
        }
        ApplyEffectsForMarkers();



    }

    /// <summary>
    /// Each marker is parented to the first section so its _markers local position applies in that
    /// space, then reparented to Parent. Unity's parent setter keeps world position, so the marker
    /// stays put. _markers needs at least as many entries as allMarkers.
    /// </summary>
    public void ReadAndInstatianceMapData()
    {

        markers.Clear();
        allMarkers.Clear();
        markerPrefabs.Clear();

        LastMarkerPosition = Vector3.zero;

		Messenger.AddListener ( "loadSaves", LoadSaves );
        GameDataManager dm = GameDataManager.GetInstance();

        allMarkers = dm._allMarkers;

        for (int dzMarkerN = 0; dzMarkerN < allMarkers.Count; dzMarkerN++)
        {
            GameObject dz = Instantiate(markerPrefab, transform.position, Quaternion.identity) as GameObject;
            levelPointerController dzlpc = dz.GetComponent<levelPointerController>();

            dzlpc.DragScrollView.draggableCamera = DraggableCamera;

            dz.transform.parent = mapsPaths[0].transform;

            dz.transform.localPosition = new Vector3(_markers[dzMarkerN].localPosition.x, _markers[dzMarkerN].localPosition.y, 0.0f);

            dz.transform.parent = Parent;

            dz.transform.localScale = Vector3.one;

            markerPrefabs.Add(dz);

            for (int i = 0; i < dm.levels.Count; i++)
            {
                if (dm.levels[i].markerId == allMarkers[dzMarkerN].id)
                {
                    dzlpc.level = dm.levels[i];
                }
            }

            markers.Add(dzlpc);
        }

        LoadSaves();



    }

    public UIDraggableCamera DraggableCamera;

    public int TestMarkerId;

    /// <summary>
    /// markerID is a 0-based index here. The camera springs to that marker's y plus 381 with
    /// strength 10.
    /// </summary>
    public void GoToMarker(int markerID)
    {
        float y = markers[markerID].transform.localPosition.y;
        Vector3 newDraggableCameraPos = new Vector3(DraggableCamera.transform.localPosition.x, y+381f,
                                                    DraggableCamera.transform.localPosition.z);
        SpringPanel.Begin(DraggableCamera.gameObject, newDraggableCameraPos, 10f);

        SocialNetManager snm = SocialNetManager.GetSocialNetManager();
        if (snm.CompletedLoadData)
        {
        }
        StartCoroutine(LoadLastMarkerEffect());



    }

    int lastCompletedI;

    /// <summary>
    /// After half a second, plays the effect of the marker before lastCompletedI; with 0 nothing
    /// plays.
    /// </summary>
    private IEnumerator LoadLastMarkerEffect()
    {
        yield return new WaitForSeconds(0.5f);


        if (lastCompletedI > 0)
        {
            ObjectsManager.UiManager.CheckCanCoinsAndStarsAnimationOnMap(markers[lastCompletedI - 1].InstantiateCompletedLevelEffects);
        }

    }

    /// <summary>
    /// Chooses the section by index: 0-25 first, 26-50 second, 51-80 third, 81-99 fourth; other
    /// indices get no glow. Example: 60 uses mapsPaths[2].
    /// </summary>
    private void LoadGlowForMarkerById(int markerNumber)
    {
        if (markerNumber < 26)
        {
            markers[markerNumber].LoadGlow(mapsPaths[0].transform);
        }
        if (markerNumber >= 26 && markerNumber < 51)
        {
            markers[markerNumber].LoadGlow(mapsPaths[1].transform);

        }
        if (markerNumber >= 51 && markerNumber < 81)
        {
            markers[markerNumber].LoadGlow(mapsPaths[2].transform);
        }
        if (markerNumber >= 81 && markerNumber < 100)
        {
            markers[markerNumber].LoadGlow(mapsPaths[3].transform);
        }

    }

    /// <summary>
    /// Reports three-star levels, then glows boost markers whose news is unshown. These are the
    /// locked unlock level when ActualRang is at most UnlockLevel, and the level of each rank above
    /// ActualRang. TryParse treats a missing flag as unshown.
    /// </summary>
    void ApplyEffectsForMarkers()
    {
        foreach (levelPointerController lpc in markers)
        {
            if(lpc.stars == 3)
            {
                AchievementsManager.AddInfoAboutLevelStarsAndCheckAchiev(lpc.level.markerId, 3);
            }
        }


        int needLevel = 0;

        foreach (BoostData bd in GameDataManager.GetInstance().boostData)
        {
            if (bd.ActualRang <= bd.UnlockLevel)
            {
                if (markers[bd.UnlockLevel - 1].levelPointerStatus == levelPointerController.Status.Locked)
                {
                    string saveStatusReadedNewBoostVal = SavesManager.SelectParameter(bd.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShow);
                    bool boolStatusReadedNewBoost = false;

                    bool.TryParse(saveStatusReadedNewBoostVal, out boolStatusReadedNewBoost);

                    if (!boolStatusReadedNewBoost)
                    {
                        needLevel = bd.UnlockLevel - 1;
                        LoadGlowForMarkerById(needLevel);
                    }
                }
            }
            foreach (BoostRang br in bd.Rangs)
            {
                if (bd.ActualRang < br.Rang)
                {
                    string saveStatusReadedNewBoostVal = SavesManager.SelectParameter(bd.UniqueBoostKey + BoostUnlockedWindowController.BoostUpRangKey + br);
                    bool boolStatusReadedNewBoost = false;
                    bool.TryParse(saveStatusReadedNewBoostVal, out boolStatusReadedNewBoost);

                    if (!boolStatusReadedNewBoost)
                    {
                        needLevel = br.LevelForUpRang - 1;
                        LoadGlowForMarkerById(needLevel);
                    }
                }
            }
        }





        if (GameObject.FindObjectOfType<BuyingAdsBlock>() != null)
        {
            ObjectsManager.DeActiveParticlesOnMap();
        }
        ObjectsManager.SocialNetManager.GetFriendsAndMe();

        // Daily deal and bonus start only once a level above 1 has been opened for the first time.
        if (SavesManager.LoadValueAsInt(MapResizer.KEY_FOR_LAST_NEW_LEVEL) > 1)
        {
            GameObject.FindObjectOfType<DailyDealController>().StartDailyDeal();
            GameObject.FindObjectOfType<DailyBonusController>().StartDailyBonusProcess();
                               
        }

    }

    int iteratorForSaveMarkers;

}
