using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Data;
using Core.DataManager;
using Core.Managers;
using Controllers;
using System.Linq;
using ui;
using AddScore;
using System;
using FUE;
using Core.Effects;

/// <summary>
/// Awake stores this instance in ObjectsManager.GridController and in
/// MainController._gridController, so other components reach the grid through those two slots; a
/// second live instance would overwrite both.
/// </summary>
public class GridController : MonoBehaviour
{

    public bool boostsFueShowed = false;
    /// <summary>
    /// Master input gate: GetCubeFromRayCast returns null and Update ignores taps while it is
    /// false. StartRound, roundComplete, the lightning and wave boosts and several FUE steps clear
    /// it. GridBuildCompleted sets it unless the finish pop-up is up, and a boost that finds
    /// nothing to hit sets it back at once.
    /// </summary>
    public bool EnableControl = false;
    /// <summary>
    /// Running level score. Each change is followed by uiManager.AddScore with the new total,
    /// Update copies it into the task values every frame, and StartRound resets it to 0.
    /// </summary>
    public int score = 0;
    public UILabel stepsLabel;
    public UILabel stepsLabelTag;
    public UILabel timeLabelTag;
    public int stars = 0;
    int scoreForStars = 0;
    [HideInInspector]
    public float CubesGap = 1.0f;
    public
        bool DrawBounds = false;
    public GameObject MatchPrefab;
    public GameObject LightningPrefab;
    public GameObject LightningX2Prefab1;
    public GameObject LightningX2Prefab2;
    public GameObject OneWavePrefab;
    public GameObject TwoWavePrefab1;
    public GameObject TwoWavePrefab2;
    public GameObject SpeedMatchBoostEffect;
    public GameObject MultyMatchBoostEffect;
    public GameObject BlowBoostPrefab;
    public GameObject CubePrefab;
    /// <summary>
    /// Names of the grid layouts for this level. ApplyingData fills the list, and ApplyingBoosts
    /// passes the names one at a time to LevelAssets.LoadGridLevel.
    /// </summary>
    public List<string> rounds;
    /// <summary>
    /// Incremented each time a round is loaded, so while a round is played it holds that round's
    /// 1-based number; a check such as roundIndex == 1 therefore means the first round. For levels
    /// with markerId above 0 it wraps back to 0 once every round name has been used.
    /// </summary>
    public int roundIndex = 0;
    private GridData _gridData;
    /// <summary>
    /// Scratch value for the tap handlers in Update, which fill it with the first raycast hit and
    /// clear it again in the same frame. The MagicArrowActionForCube overloads also clear it when
    /// the cube it names is removed.
    /// </summary>
    public ICube _lastDownCube;
    /// <summary>
    /// Cube currently waiting for a partner, or null. ProcessCubeClick sets and clears it,
    /// GetCubeFromRayCast uses it to prefer a compatible hit under the finger, and boost removals
    /// clear it when that cube disappears.
    /// </summary>
    public ICube _selectedCube;
    /// <summary>
    /// Rounds solved since StartRound. The first solve records firstGridSolveTime, and every solve
    /// updates NgridsForTime.
    /// </summary>
    int gridSolvedCount = 0;
    public CameraController gridCamera;
    /// <summary>
    /// Parent object of every cube in the current round. ScalingGrid moves and scales it as a
    /// whole, and StartRound and BuildGrid destroy and recreate it so the old cubes leave along
    /// with it.
    /// </summary>
    GameObject cubesHolder;
    /// <summary>
    /// View-side list of the cubes, kept alongside _dictOfCubes and searched by name, which equals
    /// CubeData.ID. cubeRemovedHandler removes entries from both collections.
    /// </summary>
    List<ICube> icubes;
    /// <summary>
    /// Deferred request to copy GridData state onto the views and rescale. Update consumes it at
    /// most once per frame, however many removals, repaints or boosts set it.
    /// </summary>
    bool adjustCameraFlag = false;
    /// <summary>
    /// Both start negative and are overwritten in ApplyingBoosts from the level data before the
    /// first round is built.
    /// </summary>
    public int allLocedTiles = -4;
    public int allAssocPairs = -4;
    /// <summary>
    /// BuildGrid sets this once cubes exist; until then ScalingGrid returns without doing anything.
    /// </summary>
    public bool levload = false;
    Vector3 gridSize;
    public GameObject root;
    /// <summary>
    /// Target volume the grid must fit, assigned through the LocationBounds setter. ScalingGrid
    /// divides its size by the grid's bounds, so it has to be set before any scaling happens.
    /// </summary>
    Bounds _locationBounds;
    /// <summary>
    /// Chooses how ScalingGrid applies a new scale: false makes it call ScalingGridOnStart to snap
    /// at once, and true tweens with iTween. BuildGrid clears it so each new round snaps first, and
    /// ScalingGridOnStart sets it again.
    /// </summary>
    bool ScalingGreedAnimation = false;
    bool HolderMovs = false;
    float Size;
    public bool GenerateLevel;
    public int maxDim;
    string levelName;
    public int levelNumber;
    UIManager uiManager;
    /// <summary>
    /// Counts "CubAdded" messages through CubsIncrement; the shown code only ever increments it.
    /// </summary>
    int CubsNumber = 0;
    float time = 0;
    /// <summary>
    /// Multi-match combo level. Consecutive matches of the same tile type raise it, it multiplies
    /// match score, and it resets when two matches differ or when WaitTimeMultyMatch passes
    /// multiMatchTimeDelay.
    /// </summary>
    public int multimatchLevel;
    public int multiMatchMaxCount = 4;
    /// <summary>
    /// Speed-match combo level. Matches made in quick succession raise it, it multiplies match
    /// score, and Update resets it when WaitTimeSpeedMatch passes speedMatchTimeDelay.
    /// </summary>
    public int speedMatchLevel;
    public int speedMatchMaxCount = 9;
    private bool mmatchAllowed = false;
    private bool smatchAllowed = false;
    int ScoreForOneStar;
    int ScoreForTwoStars;
    int ScoreForThreeStars;

    /// <summary>
    /// Seconds since the last match. Update advances them at full rate or at 30% rate, and holds
    /// them at 0 while DecayIsActive with a rank above 1. Once either value exceeds its delay,
    /// Update resets the matching combo level.
    /// </summary>
    public float WaitTimeSpeedMatch = 0;
    public float WaitTimeMultyMatch = 0;
    public float speedMatchTimeDelay = 10f;
    public float multiMatchTimeDelay = 4f;
    MainController _mainController;

    /// <summary>
    /// Extra score factor applied to every match. boost_ProcessUseScoreMultiply only raises it, and
    /// StartRound puts it back to 1.
    /// </summary>
    public int MatchBoostMultipler = 1;
    /// <summary>
    /// Two-slot history for the multi-match check. matchNumber's parity chooses which slot the
    /// newest match's type overwrites, so the slots hold the last two match types. Example: types 3
    /// then 3 fill first and second with 3 and raise the combo; a following 5 goes into first,
    /// differs from second, and resets it.
    /// </summary>
    int firstMatchType = 0;
    int secondMatchType = 0;
    int matchNumber = 0;
    /// <summary>
    /// Replaced in Awake by the shared parameters from GameDataManager, then handed to
    /// MainController and to every cube built.
    /// </summary>
    public ParamsData _ParamsData = new ParamsData();

    public int NscoresForTime = 0;
    public int TimeForScores = 0;
    public int NgridsForTime = 0;
    public int TimeForGrids = 0;
    public bool needTimerForGrids = true;
    /// <summary>
    /// Elapsed play time in seconds once StartRound has reset it to 0. Update adds Time.deltaTime
    /// unless timers are paused or DecayIsActive at rank 1 or lower. Start briefly holds the
    /// level's time limit here to format the timer label.
    /// </summary>
    public float levelTime = 0;
    /// <summary>
    /// One-way flags: Update sets each one the first time its comparison between levelTime and the
    /// configured time holds, and nothing in this class sets them back.
    /// </summary>
    public bool timeForScoreend = false;
    public bool timeForGridEnd = false;

    /// <summary>
    /// Sum of base match values without any combo or boost factor, for example 2 × customMatchValue
    /// for each normal pair.
    /// </summary>
    public int points = 0;

    /// <summary>
    /// Maps each CubeData of the current round to its Cube view. Lookups go by the CubeData
    /// reference; BuildGrid rebuilds the map and cubeRemovedHandler trims it.
    /// </summary>
    public Dictionary<CubeData, Cube> _dictOfCubes = new Dictionary<CubeData, Cube>();

    /// <summary>
    /// Double-combo boost state. While a flag is on, each multi-match or speed-match step adds 2
    /// instead of 1, and Update counts the remaining seconds down and switches the boost off once
    /// they round to 0.
    /// </summary>
    bool x2MMisActive = false;
    bool x2SMisActive = false;
    public float x2MMtime = 0f;
    public float x2SMtime = 0f;
    float repaintBonusTime = 0f;

    public UILabel repaintBonusLabel;
    public GameObject repaintBonusIndicator;

    public GameObject x2MMIndicator;
    public UILabel x2MMLabel;
    public GameObject x2SMIndicator;
    public UILabel x2SMLabel;

    public Vector2[] indicatorsAnchors;

    GameObject _gameObject;
    Transform _transform;
    GameController _gameController;
    /// <summary>
    /// Consecutive successful matches; any deselect, mismatch or tap on a non-selectable cube
    /// resets it to 0. chainAssocCounter counts consecutive association matches and is also reset
    /// by a normal match.
    /// </summary>
    public int chainCounter = 0;
    public int chainAssocCounter = 0;
    /// <summary>
    /// Moves left, read from the level data; 0 means the level is timed instead. Each match
    /// subtracts one unless DecayIsActive at rank 1 or lower. The value can go below zero, in which
    /// case the label shows 0.
    /// </summary>
    public int levelSteps = 0;
    /// <summary>
    /// Matches made, counted whether or not a move was subtracted.
    /// </summary>
    public int usingSteps = 0;
    public GameObject fueCubeEffect;

    /// <summary>
    /// Limits the level-start FUE call in BuildGrid to once per controller, although BuildGrid runs
    /// once per round.
    /// </summary>
    bool fueOnStartShowed = false;

    public UILabel _targetScore;

    public UISprite _movesOrTimerIcon;
    public GameObject BackMovesOrTimeGO;
    public GameObject EffectAddTime;
    public GameObject EffectAddScore;
    public GameObject EffectMultiplyScore;
    public GameObject EffectMatchMultiply;

    public GameObject FueArrowForRotate, FueArrowForZoom;

    public Build3dSpiral _CubesSpiralBuilder;

    public int boostIDForTesting = 0;
    /// <summary>
    /// Boost handed from ActivateBoostProcess to StartBoostProcess, which Invoke calls without
    /// arguments after the delay.
    /// </summary>
    BoostData needBoostDataForTest;

    public UISprite _Scale_metamorphozaIndicator;
    public UISprite _Scale_speedMatchIndicator;
    public UISprite _Scale_mmatchIndicator;
    /// <summary>
    /// Full durations captured when each timed boost starts. Update divides the remaining time by
    /// them to get indicator fill amounts; for example, 6 s left of 20 gives 0.3.
    /// </summary>
    float starttime_metamorphosa = 0f;
    float starttime_mm = 0f;
    float starttime_sm = 0f;
    float starttime_freeze1 = 0f;

    public BonusMatchScaleController SmController, MmController, CmController;

    private string stepsDefText = "Steps: ";
    private float timeForEditor = 0f;
    private int stepsForEditor = 0;
    private bool iseditorMode = false;
    private AudioManager _audioManager;
    private flyingEffectsController _flyingEffectsController;
    public UIEffectsController EffectsController;

    bool fuerotateShowed = false, fuezoomShowed = false;
    public bool AfterBoostsFueShowed = false;
    /// <summary>
    /// _buildedCubesCount counts CubeBuilded calls against _actualGridStartCount, the round's tile
    /// count, and GridBuildCompleted runs when they meet. The two boost counters compare the tiles
    /// a destructive boost tagged with the tiles removed so far, and BoostActionCompleted runs when
    /// they meet.
    /// </summary>
    int _actualGridStartCount = 0;
    int _buildedCubesCount = 0;
    int _needCubesCountForBoostAction = 0;
    int _nowCubesCountInBoostAction = 0;

    public GameObject TargetScoreAnimation;

    /// <summary>
    /// Wires the message handlers, registers with ObjectsManager, and copies the combo delays and
    /// caps from the shared parameters, overriding the inspector defaults.
    /// ObjectsManager.MainController, UiManager and AudioManager must already be set when this
    /// runs.
    /// </summary>
    void Awake()
    {
        // Each listener added here has a matching RemoveListener in OnDestroy; adding one without
        // its removal would leave Messenger calling into a destroyed component.
        Messenger.AddListener("End", this.EndGame);
        Messenger.AddListener("CubAdded", this.CubsIncrement);
        Messenger.AddListener("StartRound", StartRound);
        Messenger.AddListener("grid_solved", roundComplete);
        Messenger.AddListener<CubeData>("cube_removed", cubeRemovedHandler);
        Messenger.AddListener("ScalingOnStart", ScalingGridOnStart);
        Messenger.AddListener("ApplyData", ApplyingData);
        ObjectsManager.GridController = this;
        _mainController = ObjectsManager.MainController;
        uiManager = ObjectsManager.UiManager;
        _mainController._gridController = this;
        _ParamsData = GameDataManager.GetInstance().paramData;
        _mainController._Params = _ParamsData;
        _audioManager = ObjectsManager.AudioManager;
        iseditorMode = MainParams.GetMainParams().isLevelEditorMode;
        needTimerForGrids = true;
        speedMatchTimeDelay = _ParamsData.SpeedMatchDelaySeconds;
        multiMatchTimeDelay = _ParamsData.MultiMatchDelaySeconds;
        speedMatchMaxCount = _ParamsData.SpeedMatchMultiplierCount;
        multiMatchMaxCount = _ParamsData.MultiMatchMultiplierCount;
        // Starts true, but BuildGrid clears it before the first scale, so the first grid of a
        // round still snaps into place.
        ScalingGreedAnimation = true;
        if (CubePrefab == null)
        {
        }
    }

    /// <summary>
    /// Level-editor overlay only: shows the editor timer and the match count near the lower right
    /// of the screen.
    /// </summary>
    void OnGUI()
    {
        if (iseditorMode)
        {
            GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.7f, 100, 30),
                      "time: " + timeForEditor);
            GUI.Label(new Rect(Screen.width * 0.8f, Screen.height * 0.85f, 100, 30),
                      "steps: " + stepsForEditor);
        }
    }


    // Use this for initialization
    void Start()
    {
        // Clears the per-level boost state held in the static BoostsActionsController before any
        // boost can start in this level.
        BoostsActionsController.ClearData();
        _mainController.finishPopUpActivated = false;
        _flyingEffectsController = ObjectsManager.FlyingEffectsController;
        // The decay countdown indicator is looked up by object name. GameObject.Find only sees
        // active objects, so the indicator must be active in the scene when Start runs; it is
        // hidden straight away.
        repaintBonusIndicator = GameObject.Find("TwoMatchTime");
        repaintBonusIndicator.SetActive(false);
        _gameController = ObjectsManager.GameController;
        // Moves and time are exclusive: a nonzero step count selects move mode further down, and
        // only a zero count leads to the timer.
        levelSteps = ParamsManager.ActualLevelData.steps;

        int targetScore = 0;
        //Проверяем условие "Очки" в тасках
        foreach (task curTask in _mainController.ActualLevelTasks)
        {
            if (curTask.id == 2)
            {
                targetScore = curTask.values[0];
            }
        }
        if (targetScore > 0)
        {
            _targetScore.text = targetScore.ToString();
            Messenger.Broadcast("ActiveTargetScore");
        }
        else
        {
            Messenger.Broadcast("DeactiveTargetScore");
        }

        // A nonzero step count puts the HUD in move mode, and negative counts display as 0.
        // Otherwise the level is timed, and a time limit of 0 hides the moves-or-time panel and
        // ends setup early.
        if (levelSteps != 0)
        {
            _movesOrTimerIcon.spriteName = "move";
            if (levelSteps < 0)
            {
                stepsLabel.text = 0.ToString();
            }
            else
            {
                stepsLabel.text = levelSteps.ToString();
            }
            GameObject.Find("Timer").SetActive(false);
            timeLabelTag.enabled = false;
            stepsLabelTag.enabled = true;
        }
        else
        {
            UILabel _timerLabel = GameObject.Find("Timer").GetComponent<UILabel>();
            levelTime = _mainController.ActualLevelData.time;
            if (levelTime == 0)
            {
                BackMovesOrTimeGO.SetActive(false);
                return;
            }
            // Formats the limit as minutes:seconds. Examples: 7 gives "00:07", 45 gives "00:45",
            // 65 gives "01:05" (65 / 60 = 1, 65 % 60 = 5), and 75 gives "01:15".
            int actualTime = (int)levelTime;
            if (levelTime < 60)
            {
                _timerLabel.text = "00:" + actualTime;
                // Overwrites the label just set, adding the leading zero for single-digit seconds.
                if (levelTime < 10)
                {
                    _timerLabel.text = "00:0" + actualTime;
                }
            }
            if (levelTime >= 60)
            {
                if (Mathf.Floor(levelTime % 60) < 10)
                {
                    _timerLabel.text = "0" + actualTime / 60 + ":0" + Mathf.Floor(levelTime % 60);
                }
                else
                {
                    _timerLabel.text = "0" + actualTime / 60 + ":" + Mathf.Floor(levelTime % 60);
                }
            }
            stepsLabel.enabled = false;
            stepsLabelTag.enabled = false;
            timeLabelTag.enabled = true;
            _movesOrTimerIcon.spriteName = "time";
        }
    }

    /// <summary>
    /// Mirror of Awake's subscriptions; each removal must use the same message name and handler
    /// that was added.
    /// </summary>
    void OnDestroy()
    {
        Messenger.RemoveListener("End", this.EndGame);
        Messenger.RemoveListener("CubAdded", this.CubsIncrement);
        Messenger.RemoveListener("StartRound", StartRound);
        Messenger.RemoveListener("grid_solved", roundComplete);
        Messenger.RemoveListener<CubeData>("cube_removed", cubeRemovedHandler);
        Messenger.RemoveListener("ScalingOnStart", ScalingGridOnStart);
        Messenger.RemoveListener("ApplyData", ApplyingData);

    }



    void CubsIncrement()
    {
        CubsNumber++;
    }

    /// <summary>
    /// Handler for "ApplyData". It loads the level's round list, step count and tile count into
    /// shared state, zeroes both combo levels and the editor timer, enables the pause button, then
    /// starts the level through StartRound.
    /// </summary>
    public void ApplyingData()
    {
        Mlog.Log("Start Apply Data-POINT");
        // Stored in a static on CubesBoostsResources, so every reader sees this level's tile count
        // from here on.
        CubesBoostsResources.NUM_CUBESFORLEVEL = _mainController.ActualLevelData.tiles;
        timeForEditor = 0;
        Messenger.Broadcast(Pause.MessageActivatePauseBtn);
        rounds = ParamsManager.ActualLevelData.rounds;
        levelName = ParamsManager.ActualLevelData.name;
        levelSteps = ParamsManager.ActualLevelData.steps;
        speedMatchLevel = 0;
        multimatchLevel = 0;
        StartRound();
    }

    //used in beginning and when new levels starts
    void StartRound()
    {
        // Resets all per-level state first, so nothing from a previous level leaks into matching,
        // scoring or selection.
        MatchBoostMultipler = 1;
        EnableControl = false;
        _selectedCube = null;
        _lastDownCube = null;
        icubes = new List<ICube>();
        // Destroying the old holder takes all of the previous level's cube objects with it.
        if (cubesHolder != null)
        {
            Destroy(cubesHolder);
            cubesHolder = null;
        }
        _gridData = new GridData();
        gridSolvedCount = 0;
        roundIndex = 0;
        score = 0;
        points = 0;
        scoreForStars = 0;
        stars = 0;

        // Fresh task counters for the level; everything below writes into this new object.
        _mainController._TaskValues = new taskValues();

        chainCounter = 0;
        chainAssocCounter = 0;

        task chainTask = null;
        task chainAssocTask = null;

        // The last task with id 8 configures the association chain and the last with id 10 the
        // plain chain. A first value of 0 or less leaves that chain display off.
        foreach (task levelTask in _mainController.ActualLevelTasks)
        {
            if (levelTask.id == 8)
            { chainAssocTask = levelTask; }
            if (levelTask.id == 10)
            { chainTask = levelTask; }
        }

        // This method only turns the chain flags on; it does not clear them for a level that lacks
        // such a task.
        if (chainTask != null)
            if (chainTask.values[0] > 0)
            {
                CmController.ItIsChain = true;
                CmController.MaxChain = chainTask.values[0];
            }

        if (chainAssocTask != null)
            if (chainAssocTask.values[0] > 0)
            {
                CmController.ItIsAssociateChain = true;
                CmController.MaxAssociateChain = chainAssocTask.values[0];
            }

        _mainController._TaskValues.NForChain = chainCounter;
        _mainController._TaskValues.NForChainAssociate = chainAssocCounter;
        // Stays at 100000 until roundComplete stores the elapsed time of the first solved grid.
        _mainController._TaskValues.firstGridSolveTime = 100000;
        // The holder and every cube take this object's layer, because GetCubeFromRayCast raycasts
        // only against that layer.
        cubesHolder = new GameObject("cubesHolder");
        cubesHolder.layer = this.gameObject.layer;
        cubesHolder.transform.parent = this.transform;
        gridCamera = ObjectsManager.CameraController;
        levelTime = 0;
        uiManager.levelEnded = false;
        // Loads and builds the first round before "Start" is broadcast and the score label is
        // reset.
        ApplyingBoosts();
        Messenger.Broadcast("Start");
        uiManager.AddScore(score);
    }

    void CheckCompletedOnRoundsEnd()
    {
        uiManager.EndLevel();
    }

    /// <summary>
    /// Despite the name, this loads the next round's GridData, applies its association and
    /// locked-tile settings, and builds it. Levels with markerId 0 load before checking the range,
    /// so once the last name is used, roundIndex reaches rounds.Count, the FUE controller advances
    /// and nothing is built. Other levels wrap to the first round and keep cycling; with 3 rounds,
    /// after round 3 roundIndex goes 3 → 0, rounds[0] loads and roundIndex becomes 1.
    /// </summary>
    void ApplyingBoosts()
    {
        if (_mainController.ActualLevelData.markerId == 0)
        {
            _gridData = LevelAssets.LoadGridLevel(rounds[roundIndex++], maxDim);
            Mlog.Log("Grid Data Count: " + _gridData.data.Count);
        }
        // Reached once roundIndex has moved past the last round name.
        if (roundIndex >= rounds.Count)
        {
            if (_mainController.ActualLevelData.markerId == 0)
            {
                ObjectsManager.FueController.ClickNextButton();
                _mainController.ZeroLevelCompleted = true;
                return;
            }
            else
            {
                roundIndex = 0;
            }
        }
        // roundIndex is 0 here only on the first load or right after a wrap. The task counters get
        // negative starting values, which the unlock and association code replace with 1 on their
        // first increment.
        if (roundIndex == 0)
        {
            _mainController._TaskValues.NfromAllAssoc = -9;
            _mainController._TaskValues.NfromAllLocked = -8;
        }


        if (_mainController.ActualLevelData.markerId > 0)
        {
            _gridData = LevelAssets.LoadGridLevel(rounds[roundIndex++], maxDim);
        }
        List<int> AssociatesPairsList = new List<int>();
        int lockedTilesIn_XXX_Round = 0;
        int lockedTilesIn_YYY_Round = 0;
        int lockedTilesIn_ZZZ_Round = 0;

        // Per-round lists are indexed with roundIndex - 1, the round just loaded, and stored pair
        // ids are shifted down by one before they go into GridData.
        if (ParamsManager.ActualLevelData.associateModeData != null && ParamsManager.ActualLevelData.associateModeData.Count > 0)
        {
            foreach (int assID in ParamsManager.ActualLevelData.associateModeData[roundIndex - 1])
            {
                AssociatesPairsList.Add(assID - 1);
            }
            _gridData.AssociatesPairsIDs = AssociatesPairsList;
        }
        if (ParamsManager.ActualLevelData.lockedTilesData != null && ParamsManager.ActualLevelData.lockedTilesData.Count > 0)
        {
            lockedTilesIn_XXX_Round = ParamsManager.ActualLevelData.lockedTilesData[roundIndex - 1]["custom"];
        }

        // Total of the "custom" locked counts over every round; with fewer than two entries in
        // lockedTilesData it stays 0.
        allLocedTiles = 0;
        if (ParamsManager.ActualLevelData.lockedTilesData.Count > 1)
        {
            for (int i = 0; i < ParamsManager.ActualLevelData.rounds.Count; i++)
            {
                allLocedTiles += ParamsManager.ActualLevelData.lockedTilesData[i]["custom"];
            }
        }

        allAssocPairs = ParamsManager.ActualLevelData.allAssocPairs;

        // Only the custom locked count varies per round; the association and special locked counts
        // are set to 0 here.
        _gridData.lockedAssocCubs = 0;
        _gridData.lockedCustomCubs =  lockedTilesIn_XXX_Round;
        _gridData.lockedSpecialCubs = 0;
        BuildGrid();
    }





    /// <summary>
    /// Handler for "grid_solved". It disables input, clears batched state, zooms the camera back
    /// and records timing for the grid tasks. It then either stops, when SwitchCompleted reports
    /// true on a level with markerId above 0, or loads and builds the next round.
    /// </summary>
    void roundComplete()
    {
        if (ObjectsManager.MainController.ActualLevelData.markerId == 0 && roundIndex == 3)
        {
            ObjectsManager.FueController.ClickNextButton();
        }
        EnableControl = false;
        BatchManager.ClearData();
        gridCamera.ZoomToDefault();
        // Only the first solve records firstGridSolveTime; later solves update the latest elapsed
        // time and the solved count.
        if (gridSolvedCount == 0)
        {
            _mainController._TaskValues.firstGridSolveTime = levelTime;
        }
        _mainController._TaskValues.TimeForGrids = (int)levelTime;
        gridSolvedCount++;
        _mainController._TaskValues.NgridsForTime = gridSolvedCount;
        // SwitchCompleted is consulted on every solve, but for markerId 0 the next round loads
        // whatever it answers.
        if (_mainController.SwitchCompleted() && _mainController.ActualLevelData.markerId > 0)
        {
            return;
        }
        else
            ApplyingBoosts();
    }


    /// <summary>
    /// Handler for "cube_removed". It finds the view under the holder by the data's ID, removes it
    /// from the scene and from both collections, and throws if the view is missing or has no Cube
    /// component. A cube no boost claimed requests a resync and rescale; a boost-claimed one only
    /// has its tag cleared, leaving the resync to BoostActionCompleted.
    /// </summary>
    void cubeRemovedHandler(CubeData cube)
    {
        Transform child = cubesHolder.transform.FindChild(cube.ID);
        if (child == null)
        {
            throw new System.Exception("child is null");
        }
        if (child.GetComponent<Cube>() == null)
        {
            Mlog.Log("error", child);
            throw new System.Exception("not Cube On Child");
        }
        ICube removeCube = child.GetComponent<Cube>().Remove(false);
        _dictOfCubes.Remove(cube);
        icubes.Remove(removeCube);
        if (cube.OwnedBoostId == 0)
        {
            adjustCameraFlag = true;
        }
        else
        {
            cube.OwnedBoostId = 0;
        }
        // Every removal may leave exactly two tiles; the call below clears that case when one of
        // them is locked.
        FixLockedTiles();
    }


    /// <summary>
    /// Sends every live cube back through its animation and reshuffles the data with the flag
    /// opposite to BuildGrid's, then requests a resync so the views pick up the new types.
    /// </summary>
    void reRandomizeGrid()
    {
        foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
        {
            if (entry.Value != null)
            {
                entry.Value.AnimateBack();
            }
        }
        _gridData.RandomizeGrid(false);
        adjustCameraFlag = true;
    }
    /// <summary>
    /// Per-frame order: editor timer and goal flags, level and decay timers, both double-combo
    /// countdowns, task values, combo expiry, input, then the deferred resync. A tap that hits
    /// nothing returns from the method early, so the resync waits until the next frame.
    /// </summary>
    void Update()
    {

        // Debug key that logs the boost tag of every tile in the grid.
        if (Input.GetKeyUp(KeyCode.T))
        {
            Mlog.Log("cubes owneds boost ids:");
            foreach (CubeData cube in _gridData.data)
            {
                Mlog.Log("owned boost id: " + cube.OwnedBoostId);
            }
        }
        timeForEditor += Time.deltaTime;
        if (TimeForScores >= levelTime && !timeForScoreend)
        {
            timeForScoreend = true;
        }
        if (levelTime < TimeForGrids && !timeForGridEnd)
        {
            timeForGridEnd = true;
        }
        // Elapsed time advances only when timers are wanted both globally and for grids.
        // DecayIsActive at rank 1 stops it, while higher ranks let it keep running.
        if (needTimerForGrids && ParamsManager.NeedTimers)
        {
            if (BoostsActionsController.DecayIsActive && BoostsActionsController.DecayMatchPower.ActualRang == 1)
            {
                BoostsActionsController.FreezeTimerVal -= Time.deltaTime;
                _Scale_metamorphozaIndicator.fillAmount = BoostsActionsController.FreezeTimerVal / starttime_freeze1;
                // The label shows whole seconds: 12.4 rounds to 12 and shows "00:12", and 7.6
                // rounds to 8 and shows "00:08". The two integer conditions never both hold.
                if (Mathf.RoundToInt(BoostsActionsController.FreezeTimerVal) > 9)
                {
                    repaintBonusLabel.text = "00:" + Mathf.RoundToInt(BoostsActionsController.FreezeTimerVal).ToString();
                }
                if (Mathf.RoundToInt(BoostsActionsController.FreezeTimerVal) < 10)
                {
                    repaintBonusLabel.text = "00:0" + Mathf.RoundToInt(BoostsActionsController.FreezeTimerVal).ToString();
                }
                // The countdown ends once 0.1 s or less is left, which turns the indicator off and
                // clears the decay flag.
                if ((BoostsActionsController.FreezeTimerVal - 0.1f) <= 0)
                {
                    FrozenBoostEnded();
                }
            }
            if (!BoostsActionsController.DecayIsActive)
            {
                levelTime += Time.deltaTime;
            }
            else if (BoostsActionsController.DecayMatchPower.ActualRang > 1)
            {
                levelTime += Time.deltaTime;
            }
        }
        // Counts down only while timers run. The label turns red below 5 rounded seconds, and the
        // boost ends once the rounded value reaches 0, that is, below 0.5 s left.
        if (x2MMisActive)
        {
            if (ParamsManager.NeedTimers)
            {
                x2MMtime -= Time.deltaTime;
            }
            _Scale_mmatchIndicator.fillAmount = x2MMtime / starttime_mm;

            if (Mathf.RoundToInt(x2MMtime) < 5)
            {
                x2MMLabel.color = Color.red;
            }
            else
            {
                x2MMLabel.color = Color.white;
            }

            if (Mathf.RoundToInt(x2MMtime) > 9)
            {
                x2MMLabel.text = "00:" + Mathf.RoundToInt(x2MMtime).ToString();
            }
            if (Mathf.RoundToInt(x2MMtime) < 10)
            {
                x2MMLabel.text = "00:0" + Mathf.RoundToInt(x2MMtime).ToString();
            }

            if (Mathf.RoundToInt(x2MMtime) <= 0)
            {
                MultyMatchBoostEffect.GetComponent<AnimationController>().StopAnimation();
                MultyMatchBoostEffect.GetComponent<FxController>().StopFX();
                x2MMIndicator.SetActive(false);
                x2MMisActive = false;
                // Both double-combo boosts share one boost sound, so it stops only when neither is
                // active.
                if (!x2SMisActive)
                {
                    ObjectsManager.AudioManager.StopMultBoostSound();
                }
            }
        }
        if (x2SMisActive)
        {
            if (ParamsManager.NeedTimers)
            {
                x2SMtime -= Time.deltaTime;
            }
            _Scale_speedMatchIndicator.fillAmount = x2SMtime / starttime_sm;

            if (Mathf.RoundToInt(x2SMtime) < 5)
            {
                x2SMLabel.color = Color.red;
            }
            else
            {
                x2SMLabel.color = Color.white;
            }

            if (Mathf.RoundToInt(x2SMtime) > 9)
            {
                x2SMLabel.text = "00:" + Mathf.RoundToInt(x2SMtime).ToString();
            }
            if (Mathf.RoundToInt(x2SMtime) < 10)
            {
                x2SMLabel.text = "00:0" + Mathf.RoundToInt(x2SMtime).ToString();
            }

            if (Mathf.RoundToInt(x2SMtime) <= 0)
            {
                SpeedMatchBoostEffect.GetComponent<FxController>().StopFX();
                x2SMIndicator.SetActive(false);
                x2SMisActive = false;
                if (!x2MMisActive)
                {
                    ObjectsManager.AudioManager.StopMultBoostSound();
                }
            }
        }


        // Task values are refreshed every frame, so goal checks elsewhere see the current elapsed
        // time and score.
        _mainController._TaskValues.TimeForScores = (int)levelTime;
        _mainController._TaskValues.NscoresForTime = score;

        // Combo wait timers are held at 0 while DecayIsActive above rank 1, so combos cannot
        // expire. They run at 30% when ParamsManager asks for it and in real time otherwise; for
        // example, a 10 s delay at the slow rate takes about 33 s of play.
        if (ParamsManager.NeedTimers)
        {
            if (BoostsActionsController.DecayMatchPower.ActualRang > 1 && BoostsActionsController.DecayIsActive)
            {
                WaitTimeSpeedMatch = 0;
                WaitTimeMultyMatch = 0;
            }
            else
            if (!ParamsManager.NeedStopMatchsMultTimer)
            {
                WaitTimeSpeedMatch += Time.deltaTime;
                WaitTimeMultyMatch += Time.deltaTime;
            }
            else
            {
                WaitTimeSpeedMatch += Time.deltaTime * 0.3f;
                WaitTimeMultyMatch += Time.deltaTime * 0.3f;
            }
        }
        // Once the wait passes the delay, the speed combo is reset every frame until the next
        // match restarts the timer; DecayIsActive at rank 2 or more keeps it. The ambient colour
        // check sees the old levels before the reset.
        if (WaitTimeSpeedMatch > speedMatchTimeDelay)
        {
            if (!BoostsActionsController.DecayIsActive)
            {
                ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
                speedMatchLevel = 0;
                SmController.ChangeValue(speedMatchMaxCount, speedMatchLevel);
            }
            else if (BoostsActionsController.DecayMatchPower.ActualRang < 2)
            {
                ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
                speedMatchLevel = 0;
                SmController.ChangeValue(speedMatchMaxCount, speedMatchLevel);
            }
        }
        // Same expiry for the multi-match combo, except that the ambient colour check here runs
        // even when decay keeps the level.
        if (WaitTimeMultyMatch > multiMatchTimeDelay)
        {
            ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
            if (!BoostsActionsController.DecayIsActive)
            {
                multimatchLevel = 0;
                MmController.ChangeValue(multiMatchMaxCount, multimatchLevel);
            }
            else if (BoostsActionsController.DecayMatchPower.ActualRang < 2)
            {
                multimatchLevel = 0;
                MmController.ChangeValue(multiMatchMaxCount, multimatchLevel);
            }
        }

        // On mobile, each touch that begins this frame is raycast twice, and the tap counts only
        // when both results are the same cube; a miss ends Update for this frame.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (EnableControl)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        _lastDownCube = GetCubeFromRayCast(i);
                        if (_lastDownCube == null)
                            return;

                        var resultCube = GetCubeFromRayCast(i);
                        if (_lastDownCube != resultCube)
                        {
                            _lastDownCube = null;
                            return;
                        }
                        _lastDownCube = null;
                        ProcessCubeClick(resultCube);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (EnableControl)
            {
                _lastDownCube = GetCubeFromRayCast(0);
                if (_lastDownCube == null)
                    return;

                var resultCube = GetCubeFromRayCast(0);
                if (_lastDownCube != resultCube)
                {
                    _lastDownCube = null;
                    return;
                }
                _lastDownCube = null;
                ProcessCubeClick(resultCube);
            }
        }


        // Copies association id, boost-affected type, type, selectability and lock state from each
        // CubeData to its view, skipping data whose view is gone, then refits the grid to the
        // location bounds.
        if (adjustCameraFlag)
        {
            adjustCameraFlag = false;
            _gridData.data.ForEach(data =>
            {
                ICube c = icubes.Find(o => o.name == data.ID);
                if (c != null)
                {
                    c.AssociateID = data.AssociateID;
                    c.BoostAffectedType = data.BoostAffectedId;
                    c.Type = data.type;
                    c.Selectable = data.selectable;
                    c.IsLocked = data.isLocked;
                }
            });
            ScalingGrid();
        }
    }

    /// <summary>
    /// Same copy as the deferred block in Update, but applied at once, and it expects every
    /// CubeData to have a view in icubes.
    /// </summary>
    void UpdateCubesData()
    {
        _gridData.data.ForEach(data =>
        {
            ICube c = icubes.Find(o => o.name == data.ID);
            c.AssociateID = data.AssociateID;
            c.BoostAffectedType = data.BoostAffectedId;
            c.Type = data.type;
            c.Selectable = data.selectable;
            c.IsLocked = data.isLocked;
        });
        ScalingGrid();
    }

    /// <summary>
    /// Returns the cube under touch i, or under the mouse, with a tolerant hit test that casts rays
    /// at 25 screen points: the centre plus eight directions at 3, 6 and 9 pixels. With no
    /// selection, the first hit in that order wins. With a selection, the first selectable hit that
    /// would pair with it wins, and failing that the cube hit by the most rays. Returns null while
    /// loading is unfinished, while control is off, or when nothing is hit.
    /// </summary>
    ICube GetCubeFromRayCast(int i)
    {

        if (uiManager.loadingComlete && EnableControl)
        {
            ICube resultCube = null;
            RaycastHit hit;
            List<Vector2> points = new List<Vector2>();
            Vector2 hittingPoint = new Vector2();
            float maxRaidius = 9;

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Touch touch = Input.GetTouch(i);
                hittingPoint = touch.position;
            }
            else
            {
                hittingPoint = Input.mousePosition;
            }
            
            points.Add(new Vector2(hittingPoint.x, hittingPoint.y));
            // i1 = 1, 2, 3 gives radii of 3, 6 and 9 pixels, and each radius adds four axis points
            // and four diagonal points.
            for (int i1 = 1; i1 < 4; i1++)
            {

                float radius = i1 * (maxRaidius / 3);
                points.Add(new Vector2(hittingPoint.x, hittingPoint.y + radius));
                points.Add(new Vector2(hittingPoint.x, hittingPoint.y - radius));
                points.Add(new Vector2(hittingPoint.x + radius, hittingPoint.y));
                points.Add(new Vector2(hittingPoint.x - radius, hittingPoint.y));
                points.Add(new Vector2(hittingPoint.x - radius, hittingPoint.y - radius));
                points.Add(new Vector2(hittingPoint.x + radius, hittingPoint.y - radius));
                points.Add(new Vector2(hittingPoint.x + radius, hittingPoint.y + radius));
                points.Add(new Vector2(hittingPoint.x - radius, hittingPoint.y + radius));

            }
            List<Cube> findCubes = new List<Cube>();
            Dictionary<string,int> namesOfCubes = new Dictionary<string, int>();

            foreach (Vector2 point in points)
            {
                Ray ray = gridCamera.selectedCamera.ScreenPointToRay(point);
                // Rays are 1000 units long and hit only this object's layer, which is the layer
                // BuildGrid gives every cube.
                if (Physics.Raycast(ray, out hit, 1000, 1 << gameObject.layer))
                {
                    Cube foundCube = hit.transform.GetComponent<Cube>();
                    findCubes.Add(foundCube);
                    if (namesOfCubes.ContainsKey(foundCube.name))
                    {
                        namesOfCubes[foundCube.name]++;
                    }
                    else
                    {
                        namesOfCubes.Add(foundCube.name, 1);
                    }
                }
            }
            // Name of the cube hit by the most rays; it serves as the fallback when no compatible
            // cube is found below.
            string MaxCube = namesOfCubes.OrderByDescending(p => p.Value).Select(p => p.Key).FirstOrDefault();
            foreach(Cube c in findCubes)
            {
                if (c.name == MaxCube)
                {
                    resultCube = c;
                }
            }

            if (_selectedCube == null)
            {
                if (findCubes.Count > 0)
                    return findCubes[0];
                else return null;
            }



            // Association selection: even types pair with the next type up and odd types with the
            // next type down, so 6 pairs with 7 and 7 with 6.
            if (_selectedCube.AssociateID > -1)
            {
                foreach (Cube cube in findCubes)
                {
                    if (_selectedCube.Type % 2 == 0)
                    {
                        if (_selectedCube.Type + 1 == cube.Type && cube.Selectable)
                        {
                            return cube;
                        }
                    }
                    else if (_selectedCube.Type - 1 == cube.Type && cube.Selectable)
                    {
                        return cube;
                    }
                }
            }
            else
            {

                // Plain selection: any selectable hit of the same type is preferred over the
                // majority cube, so a slightly off tap still completes a match.
                foreach (Cube cube in findCubes)
                {
                    if (_selectedCube.Type == cube.Type && cube.Selectable)
                    {
                        return cube;
                    }
                }
            }
            return resultCube;

        }
        else
            return null;
    }

    /// <summary>
    /// Unlocks every locked tile in the 3×3×3 block around the given tile, the tile included;
    /// around (2, 1, 0) it checks x 1–3, y 0–2 and z -1–1, 27 keys. Each unlock scores by tile
    /// class, bumps the unlock counters, updates the view and recomputes selectability. Null input
    /// does nothing.
    /// </summary>
    void UnlockedCubsBesideMatch(CubeData cubeData)
    {

        if (cubeData == null)
        {
            return;
        }
        int x = cubeData.x;
        int y = cubeData.y;
        int z = cubeData.z;

        for (int xOffset = -1; xOffset <= 1; xOffset++)
        {
            for (int yOffset = -1; yOffset <= 1; yOffset++)
            {
                for (int zOffset = -1; zOffset <= 1; zOffset++)
                {
                    string key = CubeData.GetKeyForCoords(x + xOffset, y + yOffset, z + zOffset);
                    CubeData nextLockedCubeData = _gridData.GetCubeDataByName(key);
                    if (nextLockedCubeData != null && nextLockedCubeData.isLocked)
                    {
                        if (_mainController.ActualLevelData.markerId == 3 && roundIndex == 1 && FUEController.GetFUEControllerInGame() != null)
                        {
                            FUEController.GetFUEControllerInGame().ClickNextButton();
                        }
                        nextLockedCubeData.isLocked = false;
                        // Normal tiles (below NUM_CUBES) and association tiles (NUM_CUBES + 19 and
                        // up) score different unlock values; types in between score nothing but
                        // are still unlocked.
                        if (nextLockedCubeData.type < CubesBoostsResources.NUM_CUBES)
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                            uiManager.AddScore(score);
                        }
                        if (nextLockedCubeData.type >= (CubesBoostsResources.NUM_CUBES + 19))
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                            uiManager.AddScore(score);
                        }
                        _mainController._TaskValues.NForUnlockTiles++;
                        // The counter may hold a negative starting value from ApplyingBoosts; the
                        // first unlock replaces it with 1, and later unlocks add 1.
                        if (_mainController._TaskValues.NfromAllLocked < 0)
                        {
                            _mainController._TaskValues.NfromAllLocked = 1;
                        }
                        else
                        {
                            _mainController._TaskValues.NfromAllLocked++;
                        }
                        // The view is found by scanning the dictionary for the same CubeData
                        // reference.
                        foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
                        {
                            if (entry.Key == nextLockedCubeData)
                            {
                                entry.Value.SetUnlock();
                            }
                        }
                        _gridData.checkSelectable();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards the plain chain count to the chain display only when the level turned chain mode
    /// on; ApplyAssociateChain does the same for association chains.
    /// </summary>
    void ApplyChain(int needVal)
    {
        if (CmController.ItIsChain)
        {
            CmController.ChangeValue(0, needVal);
        }
    }

    void ApplyAssociateChain(int needVal)
    {
        if (CmController.ItIsAssociateChain)
        {
            CmController.ChangeValue(0, needVal);
        }
    }

    /// <summary>
    /// Decides what a tap does, in this order: tapping the selected cube deselects it; a
    /// non-selectable cube resets chains and is only highlighted; association types go to
    /// ProcessAssociationCubeClick; with nothing selected, the cube becomes the selection; a
    /// different type replaces the selection and resets chains; the same type completes a match.
    /// Reordering the checks changes which case wins; for example, a non-selectable association
    /// tile is handled as non-selectable because that test comes first.
    /// </summary>
    void ProcessCubeClick(ICube target)
    {
        _audioManager.InstanceSound(AudioManager.SoundsType.ClickTile);
        if (target == _selectedCube)
        {
            _selectedCube = null;
            target.IsSelected = false;
            chainCounter = 0;
            ApplyChain(chainCounter);
            _mainController._TaskValues.NForChain = chainCounter;

            chainAssocCounter = 0;
            ApplyAssociateChain(chainAssocCounter);
            _mainController._TaskValues.NForChainAssociate = chainAssocCounter;

            Messenger.Broadcast<ICube>("cube_deselected", target);
        }
        else if (!target.Selectable)
        {

            chainCounter = 0;
            ApplyChain(chainCounter);
            _mainController._TaskValues.NForChain = chainCounter;

            chainAssocCounter = 0;
            ApplyAssociateChain(chainAssocCounter);
            _mainController._TaskValues.NForChainAssociate = chainAssocCounter;
            // The cube is highlighted, but it is not stored in _selectedCube, so any current
            // selection stays as it was.
            target.IsSelected = true;

            Messenger.Broadcast<ICube>("freeze_cube_selected", target);
        }
        else if (target.Type >= CubesBoostsResources.NUM_CUBES + 19)
        {
            ProcessAssociationCubeClick(target);
        }
        else if (_selectedCube == null)
        {

            target.IsSelected = true;
            _selectedCube = target;
            Messenger.Broadcast<ICube>("cube_selected", _selectedCube);
        }
        else if (_selectedCube.Type != target.Type)
        {

            chainCounter = 0;
            ApplyChain(chainCounter);
            _mainController._TaskValues.NForChain = chainCounter;

            chainAssocCounter = 0;
            ApplyAssociateChain(chainAssocCounter);
            _mainController._TaskValues.NForChainAssociate = chainAssocCounter;

            _selectedCube.IsSelected = false;

            target.IsSelected = true;
            _selectedCube = target;

            Messenger.Broadcast<ICube>("cube_selected", _selectedCube);
        }
        else
        {
            // Both CubeData entries are looked up before RemoveCubePair removes them from the
            // grid.
            CubeData data1 = _gridData.GetCubeDataByName(target.name);
            CubeData data2 = _gridData.GetCubeDataByName(_selectedCube.name);

            stepsForEditor++;
            // A warning sound plays while 1 to 6 moves remain, before this match's move is
            // subtracted.
            if (levelSteps < 7 && levelSteps > 0)
            {
                ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StepsEnd);
            }
            // While DecayIsActive at rank 1 or lower, matches cost no move; higher ranks still
            // cost one.
            if (!BoostsActionsController.DecayIsActive)
            {
                levelSteps--;
            }
            else if (BoostsActionsController.DecayMatchPower.ActualRang > 1)
            {
                levelSteps--;
            }
            usingSteps++;
            // A normal match breaks any association chain and extends the plain chain.
            chainAssocCounter = 0;
            ApplyAssociateChain(chainAssocCounter);
            chainCounter++;
            ApplyChain(chainCounter);
            _mainController._TaskValues.NForChain = chainCounter;
            if (levelSteps < 0)
            {
                stepsLabel.text = 0.ToString();
            }
            else
            {
                stepsLabel.text = levelSteps.ToString();
            }

            UnlockedCubsBesideMatch(data1);
            UnlockedCubsBesideMatch(data2);
            // In the first round of the markerId 0 level, the FUE controller's next button is
            // clicked after the first match and input is switched off here.
            if (_mainController.ActualLevelData.markerId == 0 && roundIndex == 1 && FUEController.GetFueControllerDef() != null)
            {
                FUEController.GetFueControllerDef().ClickNextButton();
                EnableControl = false;
            }

            if (matchNumber % 2 == 0)
            {
                firstMatchType = data1.type;
            }
            else
            {
                secondMatchType = data1.type;
            }
            matchNumber++;
            // Multi-match needs two recorded matches. Equal last two types raise the combo, and
            // different ones reset it unless DecayIsActive at rank 2 or more.
            if (matchNumber > 1)
            {
                if (firstMatchType == secondMatchType)
                {

                    // The level rises only below the cap and only on levels with markerId above 4,
                    // and with the double boost it can pass the cap by one: cap 4 at level 3 gives
                    // 5. The wait timer and the display are refreshed even when the level does not
                    // rise.
                    if (multimatchLevel < multiMatchMaxCount)
                    {
                        if (ObjectsManager.MainController.ActualLevelData.markerId > 4)
                        {
                            _flyingEffectsController.StartTrailEffect(target.Position, flyingEffectsController.TrailTilesType.ToMultyMatch);
                            _flyingEffectsController.StartTrailEffect(_selectedCube.Position, flyingEffectsController.TrailTilesType.ToMultyMatch);
                            ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
                            multimatchLevel++;
                            if (x2MMisActive)
                            {
                                multimatchLevel++;
                            }
                            // Keeps the best multi-match level reached, for the task checks.
                            if (multimatchLevel > _mainController._TaskValues.multiMatchMaxCount)
                            {
                                _mainController._TaskValues.multiMatchMaxCount = multimatchLevel;
                            }
                        }
                    }
                    WaitTimeMultyMatch = 0;
                    MmController.ChangeValue(multiMatchMaxCount, multimatchLevel);
                }
                else
                {
                    if (!BoostsActionsController.DecayIsActive)
                    {
                        multimatchLevel = 0;
                        ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
                        MmController.ChangeValue(multiMatchMaxCount, multimatchLevel);
                    }
                    else if (BoostsActionsController.DecayMatchPower.ActualRang < 2)
                    {
                        multimatchLevel = 0;
                        ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
                        MmController.ChangeValue(multiMatchMaxCount, multimatchLevel);
                    }
                }
            }


            // Speed-match rises only below its cap and on levels with markerId above 4. From level
            // 0, the first step also needs the previous match to lie within speedMatchTimeDelay
            // seconds. Above 0, every match adds a step, because expiry is handled in Update.
            if (speedMatchLevel < speedMatchMaxCount)
            {
                if (ObjectsManager.MainController.ActualLevelData.markerId > 4)
                {
                    if (speedMatchLevel == 0)
                    {
                        if (WaitTimeSpeedMatch < speedMatchTimeDelay)
                        {
                            ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
                            if (x2SMisActive)
                            {
                                speedMatchLevel += 2;
                            }
                            else
                            {
                                speedMatchLevel++;
                            }
                            _flyingEffectsController.StartTrailEffect(target.Position, flyingEffectsController.TrailTilesType.ToSpeedMatch);
                            _flyingEffectsController.StartTrailEffect(_selectedCube.Position, flyingEffectsController.TrailTilesType.ToSpeedMatch);
                            SmController.ChangeValue(speedMatchMaxCount, speedMatchLevel);
                            if (_mainController._TaskValues.speedMatchMaxCount < speedMatchLevel)
                            {
                                _mainController._TaskValues.speedMatchMaxCount = speedMatchLevel;
                            }
                        }
                    }
                    else
                    {
                        if (x2SMisActive)
                        {
                            speedMatchLevel += 2;
                        }
                        else
                        {
                            speedMatchLevel++;
                        }
                        _flyingEffectsController.StartTrailEffect(target.Position, flyingEffectsController.TrailTilesType.ToSpeedMatch);
                        _flyingEffectsController.StartTrailEffect(_selectedCube.Position, flyingEffectsController.TrailTilesType.ToSpeedMatch);
                        SmController.ChangeValue(speedMatchMaxCount, speedMatchLevel);
                        if (_mainController._TaskValues.speedMatchMaxCount < speedMatchLevel)
                        {
                            _mainController._TaskValues.speedMatchMaxCount = speedMatchLevel;
                        }
                    }
                }
            }
            // Every match restarts the speed-match wait, whether or not the level rose.
            WaitTimeSpeedMatch = 0;
            // Combo levels below 1 count as 1. Example: customMatchValue 10, speed level 3, multi
            // level 0 and multiplier 2 give 10 × 2 × 3 × 1 × 2 = 120.
            int tempSpeedLevel = 1;
            int tempMultiLevel = 1;
            if (speedMatchLevel > tempSpeedLevel)
            {
                tempSpeedLevel = speedMatchLevel;
            }
            if (multimatchLevel > tempMultiLevel)
            {
                tempMultiLevel = multimatchLevel;
            }
            int customScoreForAdd = (_ParamsData._ValuesForScoreMatch.customMatchValue * 2) * tempSpeedLevel * tempMultiLevel * MatchBoostMultipler;
            score += customScoreForAdd;
            // The floating score appears between the two matched cubes, using positions read from
            // their views.
            CreateScoreText(customScoreForAdd, new Vector3[] { _selectedCube.Position, target.Position });
            _gridData.RemoveCubePair(data1, data2);
            _audioManager.InstanceSound(AudioManager.SoundsType.Match);

            points += _ParamsData._ValuesForScoreMatch.customMatchValue * 2;
            uiManager.AddScore(score);
            _selectedCube = null;
            Messenger.Broadcast("match_complete");

            // Running out of moves ends the level only when the level data has a step limit;
            // LevelFailWhenEndSteps then ends it half a second later.
            if (levelSteps == 0 && ParamsManager.ActualLevelData.steps > 0)
            {
                StartCoroutine(LevelFailWhenEndSteps());
            }

        }
    }

    /// <summary>
    /// Calls uiManager.EndLevel after 0.5 s of scaled game time.
    /// </summary>
    IEnumerator LevelFailWhenEndSteps()
    {
        yield return new WaitForSeconds(0.5f);
        uiManager.EndLevel();
    }

    /// <summary>
    /// Chooses the floating score style from the active combos (both, speed only, multi only or
    /// none); scores from boosts always use the normal style.
    /// </summary>
    void CreateScoreText(int scoreForAdd, Vector3[] alltilesPoss, bool fromBoost = false)
    {
        flyingEffectsController.ScoresEffectType type;
        if (speedMatchLevel > 0 && multimatchLevel > 0)
        {
            type = flyingEffectsController.ScoresEffectType.SandMMatch;
        }
        else if (speedMatchLevel > 0)
        {
            type = flyingEffectsController.ScoresEffectType.SMatch;
        }
        else if (multimatchLevel > 0)
        {
            type = flyingEffectsController.ScoresEffectType.MMatch;
        }
        else
        {
            type = flyingEffectsController.ScoresEffectType.Normal;
        }
        if (fromBoost)
        {
            type = flyingEffectsController.ScoresEffectType.Normal;
        }
        ObjectsManager.FlyingEffectsController.StartAddScoreAnimation(scoreForAdd, alltilesPoss, type);
    }


    /// <summary>
    /// Handles a tap on an association tile. With nothing selected, the tile becomes the selection.
    /// With a selection, it matches only when the two types form an even/odd neighbour pair, such
    /// as 40 with 41. A selected normal tile never pairs here, because normal types are below
    /// NUM_CUBES and association types start at NUM_CUBES + 19, so the selection just moves.
    /// </summary>
    void ProcessAssociationCubeClick(ICube target)
    {
        if (_selectedCube == null)
        {

            target.IsSelected = true;
            _selectedCube = target;

            Messenger.Broadcast<ICube>("cube_selected", _selectedCube);
        }
        else
        {
            bool isAssociation = false;
            if (_selectedCube.Type % 2 == 0)
            {
                if (_selectedCube.Type + 1 == target.Type)
                {
                    isAssociation = true;
                }
                else
                {
                    isAssociation = false;
                }
            }
            else if (_selectedCube.Type - 1 == target.Type)
            {
                isAssociation = true;
            }
            else
            {
                isAssociation = false;
            }
            // An association match costs a move like a normal one, extends both chains, counts
            // toward the association tasks and can raise the speed combo, but it does not change
            // the multi-match level.
            if (isAssociation)
            {
                if (_mainController.ActualLevelData.markerId == 4 && roundIndex == 1 && FUEController.GetFUEControllerInGame() != null)
                {
                    FUEController.GetFUEControllerInGame().ClickNextButton();
                }
                CubeData targetData = _gridData.GetCubeDataByName(target.name);
                CubeData selectedData = _gridData.GetCubeDataByName(_selectedCube.name);
                if (levelSteps < 7 && levelSteps > 0)
                {
                    ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StepsEnd);
                }
                if (!BoostsActionsController.DecayIsActive)
                {
                    levelSteps--;
                }
                else if (BoostsActionsController.DecayMatchPower.ActualRang > 1)
                {
                    levelSteps--;
                }

                stepsForEditor++;
                usingSteps++;

                chainCounter++;
                ApplyChain(chainCounter);
                _mainController._TaskValues.NForChain = chainCounter;

                chainAssocCounter++;
                ApplyAssociateChain(chainAssocCounter);
                _mainController._TaskValues.NForChainAssociate = chainAssocCounter;

                UnlockedCubsBesideMatch(targetData);
                UnlockedCubsBesideMatch(selectedData);
                if (levelSteps < 0)
                {
                    stepsLabel.text = 0.ToString();
                }
                else
                {
                    stepsLabel.text = levelSteps.ToString();
                }
                _mainController._TaskValues.NForAssociatePairs++;

                // Same negative-start rule as the unlock counter: the first association match sets
                // 1.
                if (_mainController._TaskValues.NfromAllAssoc < 0)
                {
                    _mainController._TaskValues.NfromAllAssoc = 1;
                }
                else
                {
                    _mainController._TaskValues.NfromAllAssoc++;
                }
                // The pair leaves the grid before the score text is placed; the positions are then
                // read from the ICube views still held here.
                _gridData.RemoveCubePair(targetData, selectedData);
                _audioManager.InstanceSound(AudioManager.SoundsType.Match);
                if (matchNumber % 2 == 0)
                {
                    firstMatchType = targetData.type;
                }
                else
                {
                    secondMatchType = targetData.type;
                }
                matchNumber++;
                // Unlike a normal match, the speed combo here rises without the wait-time check
                // that gates the first step.
                if (speedMatchLevel < speedMatchMaxCount)
                {
                    if (ObjectsManager.MainController.ActualLevelData.markerId > 4)
                    {
                        ObjectsManager.LocationAmbientController.CheckAndChangeAmbientColor(speedMatchLevel, multimatchLevel);
                        if (x2SMisActive)
                        {
                            speedMatchLevel += 2;
                        }
                        else
                        {
                            speedMatchLevel++;
                        }
                        _flyingEffectsController.StartTrailEffect(target.Position, flyingEffectsController.TrailTilesType.ToSpeedMatch);
                        _flyingEffectsController.StartTrailEffect(_selectedCube.Position, flyingEffectsController.TrailTilesType.ToSpeedMatch);
                        SmController.ChangeValue(speedMatchMaxCount, speedMatchLevel);
                        if (_mainController._TaskValues.speedMatchMaxCount < speedMatchLevel)
                        {
                            _mainController._TaskValues.speedMatchMaxCount = speedMatchLevel;
                        }
                    }
                }
                WaitTimeSpeedMatch = 0;
                int tempSpeedLevel = 1;
                int tempMultiLevel = 1;
                if (speedMatchLevel > tempSpeedLevel)
                {
                    tempSpeedLevel = speedMatchLevel;
                }
                if (multimatchLevel > tempMultiLevel)
                {
                    tempMultiLevel = multimatchLevel;
                }
                // Same formula as a normal match, with associateMatchValue as the base.
                int customScoreForAdd = (_ParamsData._ValuesForScoreMatch.associateMatchValue * 2) * tempSpeedLevel * tempMultiLevel* MatchBoostMultipler;
                score += customScoreForAdd;
                CreateScoreText(customScoreForAdd, new Vector3[] { _selectedCube.Position, target.Position });
                points += _ParamsData._ValuesForScoreMatch.associateMatchValue * 2;
                uiManager.AddScore(score);
                _selectedCube = null;
                Messenger.Broadcast("match_complete");

                if (levelSteps == 0 && ParamsManager.ActualLevelData.steps > 0)
                {
                    StartCoroutine(LevelFailWhenEndSteps());
                }
            }
            else
            {
                chainCounter = 0;
                ApplyChain(chainCounter);
                _mainController._TaskValues.NForChain = chainCounter;

                chainAssocCounter = 0;
                ApplyAssociateChain(chainAssocCounter);
                _mainController._TaskValues.NForChainAssociate = chainAssocCounter;

                _selectedCube.IsSelected = false;

                target.IsSelected = true;
                _selectedCube = target;

                Messenger.Broadcast<ICube>("cube_selected", _selectedCube);
            }
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.25f);
    }
    IEnumerator wait2()
    {
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Returns true when at least one normal tile remains that no boost has claimed; boosts with
    /// ids 3, 5 and 6 need such a tile to act on.
    /// </summary>
    bool CheckNormalTilesOnGrid()
    {
        foreach (CubeData curData in _gridData.data)
        {
            if (curData != null)
            {
                if (curData.type < CubesBoostsResources.NUM_CUBES && curData.OwnedBoostId == 0)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks and consumes a boost, then schedules StartBoostProcess 0.2 s later. Boosts with ids
    /// 3, 5 and 6 are refused with a pop-up, and are not consumed, when no free normal tile
    /// remains. Rangs is indexed by ActualRang - 1, so ranks are 1-based.
    /// </summary>
    public void ActivateBoostProcess(BoostData _boost)
    {
        switch (_boost.Id)
        {
            case 3:
            case 5:
            case 6:
                if (!CheckNormalTilesOnGrid())
                {
                    ObjectsManager.BoostsToolsPanel.CanInteract = true;
                    WindowCantUsePower.CreateInstance(WindowCantUsePower.BoostType.normal);
                    return;
                }
                break;
        }
        _mainController.DeleteUserBoost(_boost.UniqueBoostKey);
        if (ObjectsManager.FueController == null)
        {
            AchievementsManager.AddProgressToAchievement("use_power_outside_tutor", string.Empty);
        }
        Mlog.Log("boost life time: " + _boost.Rangs[_boost.ActualRang - 1].LifeTime);
        // Boosts whose current rank has a positive lifetime go into the recovery queue, except on
        // the markerId 0 level.
        if (_boost.Rangs[_boost.ActualRang - 1].LifeTime > 0 && _mainController.ActualLevelData.markerId > 0)
        {
            ObjectsManager.BoostsRecoveryManager.AddBoostToRecoveryQueue(_boost);
        }
        switch (_boost.Id)
        {
            case 5:
                _boost.Avaliable = false;
                break;
            case 2:
                if (_boost.ActualRang > 1)
                {
                    _boost.Avaliable = false;
                }
                break;
        }
        needBoostDataForTest = new BoostData();
        needBoostDataForTest = _boost;
        // Invoke looks the method up by its string name, so renaming StartBoostProcess without
        // changing this string stops the boost from ever running.
        Invoke("StartBoostProcess", 0.2f);
    }

    /// <summary>
    /// Ends the rank 1 decay countdown. It hides the indicator, clears the shared decay flag and
    /// timer, and removes the screen effect, after which Update resumes elapsed time, move costs
    /// and combo expiry.
    /// </summary>
    void FrozenBoostEnded()
    {
        repaintBonusIndicator.SetActive(false);
        BoostsActionsController.DecayIsActive = false;
        BoostsActionsController.FreezeTimerVal = 0;
        EffectsController.DeActiveFreezeEffect();
    }

    /// <summary>
    /// Runs the boost stored by ActivateBoostProcess: id 6 is the bomb, id 3 lightning or wave by
    /// rank, id 5 repaint, id 2 decay, id 4 the double-combo timers and id 1 the hint. The tools
    /// panel is re-enabled at the end, even while effects are still running.
    /// </summary>
    public void StartBoostProcess()
    {
        BoostData _boost = needBoostDataForTest;
        FuseAnaliticsTrackController.TrackUsePower(_boost.UniqueBoostKey, _boost.ActualRang, ObjectsManager.MainController.ActualLevelData.markerId);
        switch (needBoostDataForTest.Id)
        {

            case 6:
                boost_processBomb(_boost.Rangs[_boost.ActualRang - 1].Value);
                break;
            // Line boosts disable input and the boost menu. The boost method turns them back on at
            // once when it finds nothing to hit.
            case 3:
                Messenger.Broadcast(OpenBoostsMenuButton.CanDeActivateBoostMenuKey);
                EnableControl = false;
                switch (_boost.ActualRang)
                {
                    case 1:
                        boost_processLighntingXOne();
                        _audioManager.InstanceSound(AudioManager.SoundsType.BoostLightning);
                        break;
                    case 2:
                        boost_processLighntingXTwo();
                        break;
                    case 3:
                        boost_processWave();
                        _audioManager.InstanceSound(AudioManager.SoundsType.BoostWaveX1);
                        break;
                    case 4:
                        boost_processSuperWave();
                        break;
                }
                break;
            case 5:
                boost_processRepaintCubes(_boost.Rangs[_boost.ActualRang - 1].Value);
                break;
            // Every rank sets DecayIsActive. Rank 1 starts a countdown that pauses elapsed time
            // and move costs, rank 3 fills the speed combo, rank 4 fills both combos, and rank 2
            // only shows the effect. Ranks above 1 also stop combo expiry, as Update checks.
            case 2:
                BoostsActionsController.DecayIsActive = true;
                switch (_boost.ActualRang)
                {
                    case 1:
                        repaintBonusIndicator.SetActive(true);
                        BoostsActionsController.FreezeTimerVal = _boost.Rangs[0].LifeTime;
                        starttime_freeze1 = _boost.Rangs[0].LifeTime;
                        EffectsController.ShowAddTimeEffect("FROZEN", _boost.Rangs[0].LifeTime);
                        break;
                    case 2:
                        EffectsController.ShowAddTimeEffect(string.Empty, 0);
                        break;
                    case 3:
                        EffectsController.ShowAddTimeEffect(string.Empty, 0);
                        speedMatchLevel = speedMatchMaxCount;
                        SmController.ChangeValue(speedMatchMaxCount, speedMatchLevel);
                        if (_mainController._TaskValues.speedMatchMaxCount < speedMatchLevel)
                        {
                            _mainController._TaskValues.speedMatchMaxCount = speedMatchLevel;
                        }
                        break;
                    case 4:
                        multimatchLevel = multiMatchMaxCount;
                        EffectsController.ShowAddTimeEffect(string.Empty, 0);

                        speedMatchLevel = speedMatchMaxCount;
                        SmController.ChangeValue(speedMatchMaxCount, speedMatchLevel);
                        if (_mainController._TaskValues.speedMatchMaxCount < speedMatchLevel)
                        {
                            _mainController._TaskValues.speedMatchMaxCount = speedMatchLevel;
                        }
                        MmController.ChangeValue(multiMatchMaxCount, multimatchLevel);
                        if (_mainController._TaskValues.multiMatchMaxCount < multimatchLevel)
                        {
                            _mainController._TaskValues.multiMatchMaxCount = multimatchLevel;
                        }
                        break;
                }
                _audioManager.InstanceSound(AudioManager.SoundsType.BoostTime);
                break;
            // Rank 1 doubles speed-combo steps and rank 2 doubles multi-combo steps, each for its
            // rank's lifetime.
            case 4:
                switch (_boost.ActualRang)
                {
                    case 1:
                        boost_processStartX2SM(_boost.Rangs[0].LifeTime);
                        _audioManager.InstanceSound(AudioManager.SoundsType.BoostMMandSM);
                        break;
                    case 2:
                        boost_processStartX2MM(_boost.Rangs[1].LifeTime);
                        _audioManager.InstanceSound(AudioManager.SoundsType.BoostMMandSM);
                        break;
                }
                break;
            case 1:
                boost_ProcessHelper();
                break;
        }
        ObjectsManager.BoostsToolsPanel.CanInteract = true;
    }

    /// <summary>
    /// Hint boost. It clears old tap effects, gathers the selectable unlocked cubes, and marks the
    /// first matchable pair FindCubesPairs returns. Outside the markerId 0 level, the hint power is
    /// also made unavailable.
    /// </summary>
    void boost_ProcessHelper()
    {
        if (ObjectsManager.MainController.ActualLevelData.markerId > 0)
        {
            BoostsActionsController.HintPower.Avaliable = false;
        }
        List<Cube> NormalCubesOnGrid = new List<Cube>();
        foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
        {
            if (entry.Value != null && entry.Value._CubeData.selectable && !entry.Value._CubeData.isLocked)
            {
                entry.Value.DeActiveTapEffect();
                NormalCubesOnGrid.Add(entry.Value);
            }
        }

        List<Cube> PairOfCubes = FindCubesPairs(NormalCubesOnGrid);

        if (PairOfCubes != null && PairOfCubes.Count != 0)
        {
            PairOfCubes[0].CreateTapEffect();
            PairOfCubes[1].CreateTapEffect();
        }
    }

    /// <summary>
    /// Tries every ordered pair of cubes. It looks first for two non-association cubes of the same
    /// type, then for two association cubes of different types that share an AssociateID. Returns
    /// the pair as a two-element list, or null when none exists; the cost grows with the square of
    /// the list size.
    /// </summary>
    List<Cube> FindCubesPairs(List<Cube> cubesForFind)
    {
        List<Cube> PairOfCubes = new List<Cube>();
        foreach (Cube _cube0 in cubesForFind)
        {
            foreach (Cube _cube1 in cubesForFind)
            {
                if (_cube0 != _cube1)
                {
                    if (_cube0.Type == _cube1.Type && !_cube0.isAssociate && !_cube1.isAssociate)
                    {
                        PairOfCubes.Add(_cube0);
                        PairOfCubes.Add(_cube1);
                        return PairOfCubes;
                    }
                }
            }
        }
        foreach (Cube _cube0 in cubesForFind)
        {
            foreach (Cube _cube1 in cubesForFind)
            {
                if (_cube0 != _cube1)
                {
                    if (_cube0.Type != _cube1.Type && _cube0.isAssociate && _cube1.isAssociate && _cube0.AssociateID == _cube1.AssociateID)
                    {
                        PairOfCubes.Add(_cube0);
                        PairOfCubes.Add(_cube1);
                        return PairOfCubes;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Raises the match multiplier to n if that is higher, and removes the given tile from the
    /// grid.
    /// </summary>
    void ProcessUseScoreMultiply(CubeData cube, int n)
    {
        if (MatchBoostMultipler < n)
        {
            MatchBoostMultipler = n;
        }
        _gridData.RemoveCube(cube);
    }

    /// <summary>
    /// Takes the three planes through the given tile (fixed z, fixed y, fixed x) and collects the
    /// normal tiles, locked association tiles and the tile itself in each, then acts on the
    /// largest; ties keep the fixed-z plane, then the fixed-x plane. Unlocked normal tiles score
    /// customMatchValue each and are removed, locked tiles are unlocked and scored but stay, and
    /// the level ends if SwitchCompleted reports true.
    /// </summary>
    void processWave(CubeData cube)
    {
        int heroesSquareHeight = cube.x;
        int heroesSquareLenght = cube.y;
        int heroesSquareDeep = cube.z;
        List<CubeData> cubesToRemove;
        List<CubeData> cubesForRemoveSquare1 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare2 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare3 = new List<CubeData>();
        int minX = _gridData.Bounds.MinX;
        int maxX = _gridData.Bounds.MaxX;
        int minY = _gridData.Bounds.MinY;
        int maxY = _gridData.Bounds.MaxY;
        int minZ = _gridData.Bounds.MinZ;
        int maxZ = _gridData.Bounds.MaxZ;
        for (int i = minX; i <= maxX; i++)
        {
            for (int j = minY; j <= maxY; j++)
            {

                string key = CubeData.GetKeyForCoords(i, j, heroesSquareDeep);
                CubeData tempData = _gridData.GetCubeDataByName(key);
                if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES)
                {
                    cubesForRemoveSquare1.Add(tempData);
                }
                if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked)
                {
                    cubesForRemoveSquare1.Add(tempData);
                }
                if (tempData != null && tempData == cube)
                {
                    cubesForRemoveSquare1.Add(tempData);
                }
            }
        }

        for (int i = minX; i <= maxX; i++)
        {
            for (int k = minZ; k <= maxZ; k++)
            {

                string key = CubeData.GetKeyForCoords(i, heroesSquareLenght, k);
                CubeData tempData = _gridData.GetCubeDataByName(key);
                if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES)
                {
                    cubesForRemoveSquare3.Add(tempData);
                }
                if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked)
                {
                    cubesForRemoveSquare3.Add(tempData);
                }
                if (tempData != null && tempData == cube)
                {
                    cubesForRemoveSquare3.Add(tempData);
                }
            }

        }

        for (int j = minY; j <= maxY; j++)
        {
            for (int k = minZ; k <= maxZ; k++)
            {

                string key = CubeData.GetKeyForCoords(heroesSquareHeight, j, k);
                CubeData tempData = _gridData.GetCubeDataByName(key);
                if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES)
                {
                    cubesForRemoveSquare2.Add(tempData);
                }
                if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked)
                {
                    cubesForRemoveSquare2.Add(tempData);
                }
                if (tempData != null && tempData == cube)
                {
                    cubesForRemoveSquare2.Add(tempData);
                }
            }

        }
        //определим какой квадрат самый большой
        cubesToRemove = cubesForRemoveSquare1;
        if (cubesForRemoveSquare2.Count > cubesToRemove.Count)
        {
            cubesToRemove = cubesForRemoveSquare2;
        }
        if (cubesForRemoveSquare3.Count > cubesToRemove.Count)
        {
            cubesToRemove = cubesForRemoveSquare3;
        }
        // Scoring tiles record the source tile's type in BoostAffectedId, which the resync in
        // Update copies onto the views.
        for (int i = 0; i < cubesToRemove.Count; i++)
        {
            if (cubesToRemove[i].type < CubesBoostsResources.NUM_CUBES && !cubesToRemove[i].isLocked)
            {
                cubesToRemove[i].BoostAffectedId = cube.type;
                score += _ParamsData._ValuesForScoreMatch.customMatchValue;
                uiManager.AddScore(score);
            }
        }
        List<CubeData> cubesToRemoveNew = new List<CubeData>();
        // Locked tiles are unlocked in place and kept; everything else in the plane goes to
        // RemoveCubesAndRepair.
        foreach (CubeData t in cubesToRemove)
        {
            if (t.isLocked)
            {
                foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
                {
                    if (entry.Key == t)
                    {
                        if (entry.Key.type < CubesBoostsResources.NUM_CUBES)
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                            uiManager.AddScore(score);
                        }
                        if (entry.Key.type >= (CubesBoostsResources.NUM_CUBES + 19))
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                            uiManager.AddScore(score);
                        }
                        t.isLocked = false;
                        _mainController._TaskValues.NForUnlockTiles++;
                        if (_mainController._TaskValues.NfromAllLocked < 0)
                        {
                            _mainController._TaskValues.NfromAllLocked = 1;
                        }
                        else
                        {
                            _mainController._TaskValues.NfromAllLocked++;
                        }
                        entry.Value.SetUnlock();
                        _gridData.checkSelectable();
                    }
                }
            }
            else
            {
                cubesToRemoveNew.Add(t);
            }
        }
        _gridData.RemoveCubesAndRepair(cubesToRemoveNew);
        if (_mainController.SwitchCompleted())
        {
            uiManager.EndLevel();
        }
    }

    /// <summary>
    /// Two-plane version of processWave: it uses the largest of the three planes through the tile
    /// plus the larger of the other two. The second plane is cleared first, then the first, and in
    /// the first plane only normal tiles and the source tile are removed.
    /// </summary>
    void processSuperWave(CubeData cube)
    {

        int heroesSquareHeight = cube.x;
        int heroesSquareLenght = cube.y;
        int heroesSquareDeep = cube.z;
        List<CubeData> cubesToRemove;
        List<CubeData> cubesToRemove2 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare1 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare2 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare3 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare4 = new List<CubeData>();
        int minX = _gridData.Bounds.MinX;
        int maxX = _gridData.Bounds.MaxX;
        int minY = _gridData.Bounds.MinY;
        int maxY = _gridData.Bounds.MaxY;
        int minZ = _gridData.Bounds.MinZ;
        int maxZ = _gridData.Bounds.MaxZ;
        for (int i = minX; i <= maxX; i++)
        {
            for (int j = minY; j <= maxY; j++)
            {

                string key = CubeData.GetKeyForCoords(i, j, heroesSquareDeep);
                CubeData tempData = _gridData.GetCubeDataByName(key);
                if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES)
                {
                    cubesForRemoveSquare2.Add(tempData);
                }
                if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked)
                {
                    cubesForRemoveSquare2.Add(tempData);
                }
                if (tempData != null && tempData == cube)
                {
                    cubesForRemoveSquare2.Add(tempData);
                }
                
            }
        }

        for (int i = minX; i <= maxX; i++)
        {
            for (int k = minZ; k <= maxZ; k++)
            {

                string key = CubeData.GetKeyForCoords(i, heroesSquareLenght, k);
                CubeData tempData = _gridData.GetCubeDataByName(key);
                if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES)
                {
                    cubesForRemoveSquare4.Add(tempData);
                }
                if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked)
                {
                    cubesForRemoveSquare4.Add(tempData);
                }
                if (tempData != null && tempData == cube)
                {
                    cubesForRemoveSquare4.Add(tempData);
                }
            }

        }

        for (int j = minY; j <= maxY; j++)
        {
            for (int k = minZ; k <= maxZ; k++)
            {

                string key = CubeData.GetKeyForCoords(heroesSquareHeight, j, k);
                CubeData tempData = _gridData.GetCubeDataByName(key);
                if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES)
                {
                    cubesForRemoveSquare3.Add(tempData);
                }
                if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked)
                {
                    cubesForRemoveSquare3.Add(tempData);
                }
                if (tempData != null && tempData == cube)
                {
                    cubesForRemoveSquare3.Add(tempData);
                }
            }

        }
        //определим какой квадрат самый большой
        cubesToRemove = cubesForRemoveSquare2;
        if (cubesForRemoveSquare3.Count > cubesToRemove.Count)
        {
            cubesToRemove = cubesForRemoveSquare3;
        }
        if (cubesForRemoveSquare4.Count > cubesToRemove.Count)
        {
            cubesToRemove = cubesForRemoveSquare4;
        }
        //из двух оставшихся квадратов берем больший для последующего стирания
        if (cubesToRemove == cubesForRemoveSquare2)
        {
            // On a tie among all three, the fixed-z plane comes first and the fixed-y plane
            // second, because only a strictly larger count replaces a choice.
            if (cubesForRemoveSquare3.Count > cubesForRemoveSquare4.Count)
            {
                cubesToRemove2 = cubesForRemoveSquare3;
            }
            else
            {
                cubesToRemove2 = cubesForRemoveSquare4;
            }
        }
        if (cubesToRemove == cubesForRemoveSquare4)
        {
            if (cubesForRemoveSquare3.Count > cubesForRemoveSquare2.Count)
            {
                cubesToRemove2 = cubesForRemoveSquare3;
            }
            else
            {
                cubesToRemove2 = cubesForRemoveSquare2;
            }
        }
        if (cubesToRemove == cubesForRemoveSquare3)
        {
            if (cubesForRemoveSquare2.Count > cubesForRemoveSquare4.Count)
            {
                cubesToRemove2 = cubesForRemoveSquare2;
            }
            else
            {
                cubesToRemove2 = cubesForRemoveSquare4;
            }
        }
        // Pairs each first-plane entry with each second-plane entry and keeps the second-plane
        // entry whenever the two differ, so the result's length is a product: 3 and 4 distinct
        // entries give 12.
        List<CubeData> copyListsForCtubesToRemove2 = new List<CubeData>();
        foreach (CubeData t in cubesToRemove)
        {
            foreach (CubeData t1 in cubesToRemove2)
            {
                if (t1 != t)
                {
                    copyListsForCtubesToRemove2.Add(t1);
                }
            }
        }
        cubesToRemove2 = copyListsForCtubesToRemove2;
        copyListsForCtubesToRemove2 = new List<CubeData>();
        // Unlocked normal tiles of the second plane score and are queued; locked ones are unlocked
        // in place.
        for (int i = 0; i < cubesToRemove2.Count; i++)
        {
            if (cubesToRemove2[i].type < CubesBoostsResources.NUM_CUBES && !cubesToRemove2[i].isLocked)
            {
                cubesToRemove2[i].BoostAffectedId = cube.type;
                score += _ParamsData._ValuesForScoreMatch.customMatchValue;
                uiManager.AddScore(score);
                copyListsForCtubesToRemove2.Add(cubesToRemove2[i]);
            }
            if (cubesToRemove2[i].isLocked)
            {
                foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
                {
                    if (entry.Key == cubesToRemove2[i])
                    {
                        if (entry.Key.type < CubesBoostsResources.NUM_CUBES)
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                            uiManager.AddScore(score);
                        }
                        if (entry.Key.type >= (CubesBoostsResources.NUM_CUBES + 19))
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                            uiManager.AddScore(score);
                        }
                        cubesToRemove2[i].isLocked = false;
                        _mainController._TaskValues.NForUnlockTiles++;
                        if (_mainController._TaskValues.NfromAllLocked < 0)
                        {
                            _mainController._TaskValues.NfromAllLocked = 1;
                        }
                        else
                        {
                            _mainController._TaskValues.NfromAllLocked += 1;
                        }
                        entry.Value.SetUnlock();
                        _gridData.checkSelectable();
                    }
                }
            }
        }
        // Null entries are dropped before the second plane is removed.
        cubesToRemove2 = new List<CubeData>();
        foreach (CubeData tmp in copyListsForCtubesToRemove2)
        {
            if (tmp != null)
            {
                cubesToRemove2.Add(tmp);
            }
        }
        _gridData.RemoveCubesAndRepair(cubesToRemove2);

        for (int i = 0; i < cubesToRemove.Count; i++)
        {
            if (cubesToRemove[i].type < CubesBoostsResources.NUM_CUBES && !cubesToRemove[i].isLocked)
            {
                cubesToRemove[i].BoostAffectedId = cube.type;
                score += _ParamsData._ValuesForScoreMatch.customMatchValue;
                uiManager.AddScore(score);
            }
        }
        List<CubeData> cubesToRemoveNew = new List<CubeData>();
        foreach (CubeData t in cubesToRemove)
        {
            if (t.isLocked)
            {
                foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
                {
                    if (entry.Key == t)
                    {
                        if (entry.Key.type < CubesBoostsResources.NUM_CUBES)
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                            uiManager.AddScore(score);
                        }
                        if (entry.Key.type >= (CubesBoostsResources.NUM_CUBES + 19))
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                            uiManager.AddScore(score);
                        }
                        t.isLocked = false;
                        _mainController._TaskValues.NForUnlockTiles++;
                        if (_mainController._TaskValues.NfromAllLocked < 0)
                        {
                            _mainController._TaskValues.NfromAllLocked = 1;
                        }
                        else
                        {
                            _mainController._TaskValues.NfromAllLocked += 1;
                        }
                        entry.Value.SetUnlock();
                        _gridData.checkSelectable();
                    }
                }
            }
            else
            {

                if (t.type < CubesBoostsResources.NUM_CUBES || t == cube)
                {
                    cubesToRemoveNew.Add(t);
                }
            }
        }
        _gridData.RemoveCubesAndRepair(cubesToRemoveNew);
        if (_mainController.SwitchCompleted())
        {
            uiManager.EndLevel();
        }
    }

    /// <summary>
    /// Raises the match multiplier to n when that is higher, and shows the multiplier effect only
    /// in that case.
    /// </summary>
    void boost_ProcessUseScoreMultiply(int n)
    {
        if (MatchBoostMultipler < n)
        {
            MatchBoostMultipler = n;
            EffectsController.ShowScoreMultiplierEffect(n);
        }
    }

    /// <summary>
    /// LifeTime seconds become both the countdown and the base of the fill ratio. The effect object
    /// is switched on, and its particles and animation start.
    /// </summary>
    void boost_processStartX2MM(int _boostLifeTime)
    {
        starttime_mm = _boostLifeTime;
        x2MMisActive = true;
        x2MMtime = _boostLifeTime;
        x2MMIndicator.SetActive(true);
        MultyMatchBoostEffect.SetActive(true);
        FxController effect = MultyMatchBoostEffect.GetComponent<FxController>();
        AnimationController anim = MultyMatchBoostEffect.GetComponent<AnimationController>();
        effect.PlayFX();
        anim.PlayAnimation(false);
    }

    /// <summary>
    /// Same setup for the speed-match double boost, with particles only.
    /// </summary>
    void boost_processStartX2SM(int _boostLifeTime)
    {
        starttime_sm = _boostLifeTime;
        x2SMisActive = true;
        SpeedMatchBoostEffect.SetActive(true);
        FxController effect = SpeedMatchBoostEffect.GetComponent<FxController>();
        effect.PlayFX();
        x2SMtime = _boostLifeTime;
        x2SMIndicator.SetActive(true);
    }

    /// <summary>
    /// Only for timed levels, where uiManager.levelTime is nonzero: adds the bonus to the UI's
    /// limit and subtracts it from the elapsed time here.
    /// </summary>
    void boost_processAddTime(int _boostValue)
    {
        if (uiManager.levelTime != 0)
        {
            uiManager.levelTime += _boostValue;
            levelTime -= _boostValue;
        }
    }

    /// <summary>
    /// Adds value percent of the score, with the integer division done first: score 250 and value
    /// 10 give 250 / 100 = 2, times 10 = 20 added.
    /// </summary>
    void boost_processAddPoints(int value)
    {

        float score_f = (float)score;
        float score_p = (float)(score / 100 * value);
        int incrementScore = (int)score_p;
        score += incrementScore;
        EffectsController.ShowAddScore(value);
        uiManager.AddScore(score);
    }

    /// <summary>
    /// Repaints tiles through GridData with the rank's value, then requests a resync so the views
    /// show the new types.
    /// </summary>
    void boost_processRepaintCubes(int value)
    {
        _gridData.RepaintCubes(value, true);
        adjustCameraFlag = true;
    }

    /// <summary>
    /// Double wave. It scans every y layer (XZ), z layer (XY) and x layer (ZY) for the most free
    /// normal tiles and tags them 4, then repeats without those tiles and tags the result 5. Only
    /// strictly larger counts replace a choice, so ties keep the earlier layer. Both waves share
    /// one completion target, the second starts 2 s after the first, and an empty first pick turns
    /// input and the boost menu back on at once.
    /// </summary>
    void boost_processSuperWave()
    {
        List<CubeData> cubesForOneScoreAdd = new List<CubeData>();
        List<CubeData> cubesForSecondScoreAdd = new List<CubeData>();

        int minX = _gridData.Bounds.MinX;
        int maxX = _gridData.Bounds.MaxX;
        int minY = _gridData.Bounds.MinY;
        int maxY = _gridData.Bounds.MaxY;
        int minZ = _gridData.Bounds.MinZ;
        int maxZ = _gridData.Bounds.MaxZ;
        string sideXZ = "XZ";
        string sideXY = "XY";
        string sideZY = "ZY";
        string sideIsChoosen = sideXZ;
        string secondSideIsChoosen = sideXZ;
        List<CubeData> boostingForCubes = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int x = minX; x <= maxX; x++)
            {

                for (int z = minZ; z <= maxZ; z++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                sideIsChoosen = sideXZ;
                boostingForCubes = tmpForCubes;
            }
        }
        for (int z = minZ; z <= maxZ; z++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int x = minX; x <= maxX; x++)
            {

                for (int y = minY; y <= maxY; y++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                sideIsChoosen = sideXY;
                boostingForCubes = tmpForCubes;
            }
        }

        for (int x = minX; x <= maxX; x++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int z = minZ; z <= maxZ; z++)
            {

                for (int y = minY; y <= maxY; y++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                sideIsChoosen = sideZY;
                boostingForCubes = tmpForCubes;
            }
        }
        // Tagging the first pick also keeps its tiles out of the second search, which accepts only
        // tiles with OwnedBoostId 0.
        cubesForOneScoreAdd = boostingForCubes;
        foreach (CubeData tmpData in cubesForOneScoreAdd)
        {
            tmpData.OwnedBoostId = 4;
        }

        boostingForCubes = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int x = minX; x <= maxX; x++)
            {

                for (int z = minZ; z <= maxZ; z++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0 && !cubesForOneScoreAdd.Contains(tempData))
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                secondSideIsChoosen = sideXZ;
                boostingForCubes = tmpForCubes;
            }
        }
        for (int z = minZ; z <= maxZ; z++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int x = minX; x <= maxX; x++)
            {

                for (int y = minY; y <= maxY; y++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0 && !cubesForOneScoreAdd.Contains(tempData))
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                secondSideIsChoosen = sideXY;
                boostingForCubes = tmpForCubes;
            }
        }

        for (int x = minX; x <= maxX; x++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int z = minZ; z <= maxZ; z++)
            {

                for (int y = minY; y <= maxY; y++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0 && !cubesForOneScoreAdd.Contains(tempData))
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                secondSideIsChoosen = sideZY;
                boostingForCubes = tmpForCubes;
            }
        }
        cubesForSecondScoreAdd = boostingForCubes;
        foreach (CubeData tmpData in cubesForSecondScoreAdd)
        {
            tmpData.OwnedBoostId = 5;
        }

        if (cubesForOneScoreAdd.Count > 0)
        {
            // The first wave is the last one only when the second pick came back empty.
            bool oneCubesForSecondLightwaveBoost = cubesForSecondScoreAdd.Count == 0;
            _needCubesCountForBoostAction = cubesForOneScoreAdd.Count + cubesForSecondScoreAdd.Count;
            StartCoroutine(StartWaveEffect(cubesForOneScoreAdd, true, sideIsChoosen, false, 0, oneCubesForSecondLightwaveBoost));
            if (cubesForSecondScoreAdd.Count > 0)
            {
                StartCoroutine(StartWaveEffect(cubesForSecondScoreAdd, true, secondSideIsChoosen, true, 2f, true));
            }
        }
        else
        {
            EnableControl = true;
            Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
        }
    }

    /// <summary>
    /// Single wave. It picks the layer with the most free normal tiles across the y, z and x
    /// layers, tags them 3 so other boosts skip them, and starts one wave over them. Ties keep the
    /// earlier layer, and the first scan leaves the default XZ side. With no tiles, input and the
    /// boost menu come back at once.
    /// </summary>
    void boost_processWave()
    {
        int heroesSquareHeight = 0;
        int heroesSquareLenght = 0;
        int heroesSquareDeep = 0;
        List<CubeData> cubesToRemove;
        List<CubeData> cubesForRemoveSquare1 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare2 = new List<CubeData>();
        List<CubeData> cubesForRemoveSquare3 = new List<CubeData>();
        int minX = _gridData.Bounds.MinX;
        int maxX = _gridData.Bounds.MaxX;
        int minY = _gridData.Bounds.MinY;
        int maxY = _gridData.Bounds.MaxY;
        int minZ = _gridData.Bounds.MinZ;
        int maxZ = _gridData.Bounds.MaxZ;
        string sideXZ = "XZ";
        string sideXY = "XY";
        string sideZY = "ZY";
        string sideIsChoosen = sideXZ;

        List<CubeData> boostingForCubes = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int x = minX; x <= maxX; x++)
            {

                for (int z = minZ; z <= maxZ; z++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                boostingForCubes = tmpForCubes;
            }
        }
        for (int z = minZ; z <= maxZ; z++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int x = minX; x <= maxX; x++)
            {

                for (int y = minY; y <= maxY; y++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                sideIsChoosen = sideXY;
                boostingForCubes = tmpForCubes;
            }
        }

        for (int x = minX; x <= maxX; x++)
        {
            List<CubeData> tmpForCubes = new List<CubeData>();
            for (int z = minZ; z <= maxZ; z++)
            {

                for (int y = minY; y <= maxY; y++)
                {

                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        tmpForCubes.Add(tempData);
                    }
                }
            }
            if (tmpForCubes.Count > boostingForCubes.Count)
            {
                sideIsChoosen = sideZY;
                boostingForCubes = tmpForCubes;
            }
        }

        cubesToRemove = boostingForCubes;
        if (cubesToRemove.Count > 0)
        {
            foreach (CubeData tmpData in cubesToRemove)
            {
                tmpData.OwnedBoostId = 3;
            }
            _needCubesCountForBoostAction = cubesToRemove.Count;
            StartCoroutine(StartWaveEffect(cubesToRemove, false, sideIsChoosen, false, 0, true));
        }
        else
        {
            EnableControl = true;
            Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
        }
    }

    /// <summary>
    /// Removes every tile still carrying a boost tag, passing afterResidue so BoostActionCompleted
    /// runs even if the removal count falls short of the target.
    /// </summary>
    public void CheckGridForResidueAfterBoost()
    {
        List<CubeData> residueCubes = new List<CubeData>();
        foreach (CubeData tmpData in _gridData.data)
        {
            if (tmpData != null && tmpData.OwnedBoostId > 0)
            {
                residueCubes.Add(tmpData);
            }
        }
        if (residueCubes.Count > 1)
        {
            MagicArrowActionForCube(residueCubes, true);
        }
        else if (residueCubes.Count == 1)
        {
            MagicArrowActionForCube(residueCubes[0], true);
        }
    }

    /// <summary>
    /// After waitTime seconds, places a wave effect object next to the first tile of the list and
    /// plays it; the list must not be empty. For XY and XZ the first wave sits at +6 along x and
    /// the second at -8, turned 180°; ZY uses z instead. Example for XY: a first tile at (1, 2, 3)
    /// puts the first wave at (7, 2, 3) and the second at (-7, 2, 3).
    /// </summary>
    IEnumerator StartWaveEffect(List<CubeData> cubesToRemove, bool isSuperWave, string waveSide, bool isSecondSuperWave, float waitTime, bool isLastWave)
    {
        yield return new WaitForSeconds(waitTime);
        string sideXZ = "XZ";
        string sideXY = "XY";
        string sideZY = "ZY";
        GameObject wavePrefab = OneWavePrefab;
        ICube firstCube = icubes.Find(o => o.name == cubesToRemove[0].ID);
        Vector3 pos = firstCube.Position;
        if (isSuperWave && !isSecondSuperWave)
        {
            wavePrefab = TwoWavePrefab1;
            _audioManager.InstanceSound(AudioManager.SoundsType.BoostWaveX21);
        }
        if (isSuperWave && isSecondSuperWave)
        {
            wavePrefab = TwoWavePrefab2;
            _audioManager.InstanceSound(AudioManager.SoundsType.BoostWaveX21);
        }
        // The effect objects are existing scene objects that are moved and reused, not new
        // instances; the two super waves use different objects, so both can run at once.
        WaveFxController waveFxController = wavePrefab.GetComponent<WaveFxController>();
        if (waveSide == sideXY)
        {
            if (!isSecondSuperWave)
            {
                wavePrefab.transform.position = new Vector3(pos.x + 6, pos.y, pos.z);
                wavePrefab.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            if (isSecondSuperWave)
            {
                wavePrefab.transform.position = new Vector3(pos.x - 8, pos.y, pos.z);
                wavePrefab.transform.eulerAngles = new Vector3(0, 180, 0);
            }
        }
        if (waveSide == sideXZ)
        {
            if (!isSecondSuperWave)
            {
                wavePrefab.transform.position = new Vector3(pos.x + 6, pos.y, pos.z);
                wavePrefab.transform.eulerAngles = new Vector3(90, 0, 0);
            }
            if (isSecondSuperWave)
            {
                wavePrefab.transform.position = new Vector3(pos.x - 8, pos.y, pos.z);
                wavePrefab.transform.eulerAngles = new Vector3(90, 180, 0);
            }
        }
        if (waveSide == sideZY)
        {
            if (!isSecondSuperWave)
            {
                wavePrefab.transform.position = new Vector3(pos.x, pos.y, pos.z + 6);
                wavePrefab.transform.eulerAngles = new Vector3(0, 90, 0);
            }
            if (isSecondSuperWave)
            {
                wavePrefab.transform.position = new Vector3(pos.x, pos.y, pos.z - 8);
                wavePrefab.transform.eulerAngles = new Vector3(0, 270, 0);
            }
        }
        wavePrefab.SetActive(true);
        Mlog.Log("need pos: " + pos + " wave pos: " + wavePrefab.transform.position);
        // Tells the wave controller whether it is the last wave of this boost.
        waveFxController.lastWave = isLastWave;
        waveFxController.PlayAnimation();
    }

    /// <summary>
    /// Finds the cell whose (2r+1)³ block holds the most free normal tiles and locked association
    /// tiles; radius 1 checks 27 keys per cell, so a 4×4×4 grid costs 1728 lookups. The first
    /// strictly best cell wins, and if no cell scores, the centre stays at (0, 0, 0). In the blast,
    /// free normal tiles are queued after unlocking their neighbours, locked tiles are unlocked and
    /// scored, and the queue is padded to an even size before the animation controller takes it.
    /// </summary>
    void boost_processBomb(int radius)
    {
        int centerCubeX = 0;
        int centerCubeY = 0;
        int centerCubeZ = 0;
        int minX = _gridData.Bounds.MinX;
        int maxX = _gridData.Bounds.MaxX;
        int minZ = _gridData.Bounds.MinZ;
        int maxZ = _gridData.Bounds.MaxZ;
        int minY = _gridData.Bounds.MinY;
        int maxY = _gridData.Bounds.MaxY;
        int minCount = 0;
        Vector3 vectorToFindMinCount = new Vector3();

        for (int x = minX; x <= maxX; x++)
        {
            for (int y = minY; y <= maxY; y++)
            {
                for (int z = minZ; z <= maxZ; z++)
                {
                    int countOfCubes = 0;
                    for (int xOffset = -radius; xOffset <= radius; xOffset++)
                    {
                        for (int yOffset = -radius; yOffset <= radius; yOffset++)
                        {
                            for (int zOffset = -radius; zOffset <= radius; zOffset++)
                            {
                                string key = CubeData.GetKeyForCoords(x + xOffset, y + yOffset, z + zOffset);
                                CubeData tempData = _gridData.GetCubeDataByName(key);
                                if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                                {
                                    countOfCubes++;
                                }
                                if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0)
                                {
                                    countOfCubes++;
                                }
                            }
                        }
                    }
                    if (countOfCubes > minCount)
                    {
                        minCount = countOfCubes;
                        vectorToFindMinCount = new Vector3(x, y, z);
                    }
                }
            }
        }
        centerCubeX = (int)vectorToFindMinCount.x;
        centerCubeY = (int)vectorToFindMinCount.y;
        centerCubeZ = (int)vectorToFindMinCount.z;

        // The blast object is parented to the holder and placed at the cell's grid coordinates in
        // the holder's local space.
        GameObject newBlowBoost = (GameObject)Instantiate(BlowBoostPrefab, vectorToFindMinCount, Quaternion.identity);
        CubesAnimController animController = newBlowBoost.GetComponent<CubesAnimController>();
        newBlowBoost.transform.parent = cubesHolder.transform;
        newBlowBoost.transform.localPosition = vectorToFindMinCount;
        List<CubeData> cubesForRemove = new List<CubeData>();
        for (int xOffset = -radius; xOffset <= radius; xOffset++)
        {
            for (int yOffset = -radius; yOffset <= radius; yOffset++)
            {
                for (int zOffset = -radius; zOffset <= radius; zOffset++)
                {
                    string key = CubeData.GetKeyForCoords(centerCubeX + xOffset, centerCubeY + yOffset, centerCubeZ + zOffset);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && !tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        cubesForRemove.Add(tempData);
                        UnlockedCubsBesideMatch(tempData);
                    }
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        tempData.isLocked = false;
                        score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                        uiManager.AddScore(score);
                        _mainController._TaskValues.NForUnlockTiles++;
                        if (_mainController._TaskValues.NfromAllLocked < 0)
                        {
                            _mainController._TaskValues.NfromAllLocked = 1;
                        }
                        else
                        {
                            _mainController._TaskValues.NfromAllLocked += 1;
                        }
                        foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
                        {
                            if (entry.Key == tempData)
                            {
                                entry.Value.SetUnlock();
                            }
                        }
                        _gridData.checkSelectable();
                    }
                    // Association tiles in the blast are never queued for removal; they are only
                    // unlocked when locked.
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.OwnedBoostId == 0)
                    {
                        if (tempData.isLocked)
                        {
                            tempData.isLocked = false;
                            score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                            uiManager.AddScore(score);
                            _mainController._TaskValues.NForUnlockTiles++;
                            if (_mainController._TaskValues.NfromAllLocked < 0)
                            {
                                _mainController._TaskValues.NfromAllLocked = 1;
                            }
                            else
                            {
                                _mainController._TaskValues.NfromAllLocked += 1;
                            }
                            foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
                            {
                                if (entry.Key == tempData)
                                {
                                    entry.Value.SetUnlock();
                                }
                            }
                        }
                        _gridData.checkSelectable();
                    }
                }
            }
        }
        // The completion target is the padded queue size, which the removal callbacks count
        // toward.
        cubesForRemove = FixCubesNumForBoost(cubesForRemove);
        _needCubesCountForBoostAction = cubesForRemove.Count;
        animController.StartCubesAnim(cubesForRemove, _gridData);
    }

    /// <summary>
    /// Keeps the count even. An odd list gets one extra unlocked normal tile that is not already in
    /// it, so 5 becomes 6. The given list itself is extended and returned, and if no such tile
    /// exists it stays odd.
    /// </summary>
    List<CubeData> FixCubesNumForBoost(List<CubeData> SelectedcubesToRemove)
    {
        List<CubeData> ret = SelectedcubesToRemove;
        if (ret.Count % 2 == 0)
        {
            return ret;
        }
        else
        {
            foreach (CubeData tmpData in _gridData.data)
            {
                if (tmpData.type < CubesBoostsResources.NUM_CUBES && !tmpData.isLocked)
                {
                    if (!ret.Contains(tmpData))
                    {
                        ret.Add(tmpData);
                        break;
                    }
                }
            }
            return ret;
        }
    }

    #region boosts

    /// <summary>
    /// Double lightning. It finds the longest line of free normal tiles and locked association
    /// tiles along z, x and y and tags it 2, then finds the longest line among the rest and tags it
    /// 6. Ties prefer the y line, then the x line, since only strictly longer lines replace a
    /// choice. Each non-empty line starts its own bolt, and the completion target is the sum of
    /// both.
    /// </summary>
    void boost_processLighntingXTwo()
    {
        int minX = _gridData.Bounds.MinX;
        int maxX = _gridData.Bounds.MaxX;
        int minZ = _gridData.Bounds.MinZ;
        int maxZ = _gridData.Bounds.MaxZ;
        int minY = _gridData.Bounds.MinY;
        int maxY = _gridData.Bounds.MaxY;
        List<CubeData> row = new List<CubeData>();
        List<CubeData> rowX = new List<CubeData>();
        List<CubeData> rowZ = new List<CubeData>();
        List<CubeData> rowY = new List<CubeData>();
        List<CubeData> rowIter = new List<CubeData>();

        for (int y = minY; y <= maxY; y++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                rowIter = new List<CubeData>();
                for (int z = minZ; z <= maxZ; z++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                }
                if (rowZ.Count < rowIter.Count)
                {
                    rowZ = rowIter;
                }
            }
        }
        row = rowZ;
        rowZ = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                rowIter = new List<CubeData>();
                for (int x = minX; x <= maxX; x++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                }
                if (rowZ.Count < rowIter.Count)
                {
                    rowZ = rowIter;
                }
            }
        }
        rowX = rowZ;
        rowZ = new List<CubeData>();
        for (int z = minZ; z <= maxZ; z++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                rowIter = new List<CubeData>();
                for (int y = minY; y <= maxY; y++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                }
                if (rowZ.Count < rowIter.Count)
                {
                    rowZ = rowIter;
                }
            }
        }
        rowY = rowZ;
        rowZ = new List<CubeData>();
        List<CubeData> cubesToRemove = new List<CubeData>();
        cubesToRemove = rowY;
        if (rowX.Count > cubesToRemove.Count)
        {
            cubesToRemove = rowX;
        }
        if (row.Count > cubesToRemove.Count)
        {
            cubesToRemove = row;
        }
        foreach (CubeData tmpData in cubesToRemove)
        {
            tmpData.OwnedBoostId = 2;
        }
        //Второй нейтрон
        List<CubeData> rowFir = new List<CubeData>();
        List<CubeData> rowXFir = new List<CubeData>();
        List<CubeData> rowZFir = new List<CubeData>();
        List<CubeData> rowYFir = new List<CubeData>();

        List<CubeData> rowIterFir = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                rowIterFir = new List<CubeData>();
                for (int z = minZ; z <= maxZ; z++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0 && !cubesToRemove.Contains(tempData))
                    {
                        rowIterFir.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0 && !cubesToRemove.Contains(tempData))
                    {
                        rowIterFir.Add(tempData);
                    }
                }
                if (rowZFir.Count < rowIterFir.Count)
                {
                    rowZFir = rowIterFir;
                }
            }
        }
        rowFir = rowZFir;
        rowZFir = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                rowIterFir = new List<CubeData>();
                for (int x = minX; x <= maxX; x++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0 && !cubesToRemove.Contains(tempData))
                    {
                        rowIterFir.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0 && !cubesToRemove.Contains(tempData))
                    {
                        rowIterFir.Add(tempData);
                    }
                }
                if (rowZFir.Count < rowIterFir.Count)
                {
                    rowZFir = rowIterFir;
                }
            }
        }
        rowXFir = rowZFir;
        rowZFir = new List<CubeData>();
        for (int z = minZ; z <= maxZ; z++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                rowIterFir = new List<CubeData>();
                for (int y = minY; y <= maxY; y++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0 && !cubesToRemove.Contains(tempData))
                    {
                        rowIterFir.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0 && !cubesToRemove.Contains(tempData))
                    {
                        rowIterFir.Add(tempData);
                    }
                }
                if (rowZFir.Count < rowIterFir.Count)
                {
                    rowZFir = rowIterFir;
                }
            }
        }
        rowYFir = rowZFir;
        rowZFir = new List<CubeData>();
        List<CubeData> cubesToRemoveFir = new List<CubeData>();
        cubesToRemoveFir = rowYFir;
        if (rowXFir.Count > cubesToRemoveFir.Count)
        {
            cubesToRemoveFir = rowXFir;
        }
        if (rowFir.Count > cubesToRemoveFir.Count)
        {
            cubesToRemoveFir = rowFir;
        }
        foreach (CubeData tmpData in cubesToRemoveFir)
        {
            tmpData.OwnedBoostId = 6;
        }

        // The bolt direction runs from the second tile to the first; a one-tile line uses the tile
        // position shifted 100 along x. The bolt starts 8 units behind the first tile along the
        // normalised direction.
        if (cubesToRemove.Count > 0)
        {
            Vector3 directionLightning = new Vector3();
            ICube actualCube = icubes.Find(c => c.name == cubesToRemove[0].ID);
            if (cubesToRemove.Count > 1)
            {
                ICube otherCube = icubes.Find(c => c.name == cubesToRemove[1].ID);
                directionLightning = actualCube.Position - icubes.Find(c => c.name == cubesToRemove[1].ID).Position;
            }
            else
            {
                if (actualCube != null)
                {
                    directionLightning = new Vector3(actualCube.Position.x + 100, actualCube.Position.y, actualCube.Position.z);
                }
                else
                {
                    return;
                }
            }
            Vector3 temporDirection = actualCube.Position - (Vector3.Normalize(directionLightning) * 8);
            LightningX2Prefab1.SetActive(true);
            LightningEffect lightX2 = LightningX2Prefab1.GetComponent<LightningEffect>();
            lightX2.StartEffect(temporDirection, Vector3.Normalize(directionLightning));
            LightningX2Prefab1.transform.rotation = Quaternion.LookRotation(directionLightning);
            _needCubesCountForBoostAction = cubesToRemove.Count + cubesToRemoveFir.Count;

        }
        else
        {
            EnableControl = true;
            Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
        }

        if (cubesToRemoveFir.Count > 0)
        {
            Vector3 tmpDirectionLightning = new Vector3();
            ICube actualCube = icubes.Find(c => c.name == cubesToRemoveFir[0].ID);
            Vector3 temporDirection = new Vector3();
            if (cubesToRemoveFir.Count > 1)
            {
                ICube otherCube = icubes.Find(c => c.name == cubesToRemoveFir[1].ID);
                tmpDirectionLightning = actualCube.Position - icubes.Find(c => c.name == cubesToRemoveFir[1].ID).Position;
            }
            else
            {
                if (actualCube != null)
                {
                    tmpDirectionLightning = new Vector3(actualCube.Position.x + 100, actualCube.Position.y, actualCube.Position.z);
                }
                else
                {
                    return;
                }
            }
            temporDirection = actualCube.Position - (Vector3.Normalize(tmpDirectionLightning) * 8);
            LightningX2Prefab2.SetActive(true);
            LightningEffect lightX2 = LightningX2Prefab2.GetComponent<LightningEffect>();
            lightX2.StartEffect(temporDirection, Vector3.Normalize(tmpDirectionLightning));
            LightningX2Prefab2.transform.rotation = Quaternion.LookRotation(tmpDirectionLightning);
        }
    }

    void boost_processLighntingXOne()
    {
        Mlog.Log("LightningDoAction");

        int minX = _gridData.Bounds.MinX;
        int maxX = _gridData.Bounds.MaxX;
        int minZ = _gridData.Bounds.MinZ;
        int maxZ = _gridData.Bounds.MaxZ;
        int minY = _gridData.Bounds.MinY;
        int maxY = _gridData.Bounds.MaxY;
        List<CubeData> row = new List<CubeData>();
        List<CubeData> rowX = new List<CubeData>();
        List<CubeData> rowZ = new List<CubeData>();
        List<CubeData> rowY = new List<CubeData>();
        List<CubeData> rowIter = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                rowIter = new List<CubeData>();
                for (int z = minZ; z <= maxZ; z++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                }
                if (rowZ.Count < rowIter.Count)
                {
                    rowZ = rowIter;
                }
            }
        }
        row = rowZ;
        rowZ = new List<CubeData>();
        for (int y = minY; y <= maxY; y++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                rowIter = new List<CubeData>();
                for (int x = minX; x <= maxX; x++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                }
                if (rowZ.Count < rowIter.Count)
                {
                    rowZ = rowIter;
                }
            }
        }
        rowX = rowZ;
        rowZ = new List<CubeData>();
        for (int z = minZ; z <= maxZ; z++)
        {
            for (int x = minX; x <= maxX; x++)
            {
                rowIter = new List<CubeData>();
                for (int y = minY; y <= maxY; y++)
                {
                    string key = CubeData.GetKeyForCoords(x, y, z);
                    CubeData tempData = _gridData.GetCubeDataByName(key);
                    if (tempData != null && tempData.type < CubesBoostsResources.NUM_CUBES && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                    if (tempData != null && tempData.type >= (CubesBoostsResources.NUM_CUBES + 19) && tempData.isLocked && tempData.OwnedBoostId == 0)
                    {
                        rowIter.Add(tempData);
                    }
                }
                if (rowZ.Count < rowIter.Count)
                {
                    rowZ = rowIter;
                }
            }
        }
        rowY = rowZ;
        rowZ = new List<CubeData>();
        List<CubeData> cubesToRemove = new List<CubeData>();
        cubesToRemove = rowY;
        if (rowX.Count > cubesToRemove.Count)
        {
            cubesToRemove = rowX;
        }
        if (row.Count > cubesToRemove.Count)
        {
            cubesToRemove = row;
        }
        if (cubesToRemove.Count > 0)
        {
            _needCubesCountForBoostAction = cubesToRemove.Count;
            foreach (CubeData tmpData in cubesToRemove)
            {
                tmpData.OwnedBoostId = 1;
            }
            Vector3 directionLightning = new Vector3();
            ICube actualCube = icubes.Find(c => c.name == cubesToRemove[0].ID);
            if (cubesToRemove.Count > 1)
            {
                ICube otherCube = icubes.Find(c => c.name == cubesToRemove[1].ID);
                directionLightning = actualCube.Position - icubes.Find(c => c.name == cubesToRemove[1].ID).Position;
            }
            else
            {
                if (actualCube != null)
                {
                    directionLightning = new Vector3(actualCube.Position.x + 100, actualCube.Position.y, actualCube.Position.z);
                }
                else
                {
                    return;
                }
            }
            Vector3 temporDirection = actualCube.Position - (Vector3.Normalize(directionLightning) * 8);
            LightningPrefab.SetActive(true);
            LightningEffect light1 = LightningPrefab.GetComponent<LightningEffect>();
            light1.StartEffect(temporDirection, Vector3.Normalize(directionLightning));
            LightningPrefab.transform.rotation = Quaternion.LookRotation(directionLightning);
        }
        else
        {
            EnableControl = true;
            Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
        }
    }

    #endregion

    /// <summary>
    /// Called once for each tile a boost effect reaches. References to the tile are dropped first.
    /// A locked tile is only unlocked and scored, and it stays on the grid. An unlocked one unlocks
    /// its neighbours, counts toward the boost target and is removed. Reaching the target, or
    /// passing afterResidue, runs BoostActionCompleted.
    /// </summary>
    public void MagicArrowActionForCube(CubeData _cubeData, bool afterResidue = false)
    {

        if (_lastDownCube != null && _lastDownCube.name == _cubeData.ID)
        {
            _lastDownCube = null;
        }
        if (_selectedCube != null && _selectedCube.name == _cubeData.ID)
        {
            _selectedCube = null;
        }
        if (_cubeData.isLocked)
        {
            foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
            {
                if (entry.Key == _cubeData)
                {
                    if (entry.Key.type < CubesBoostsResources.NUM_CUBES)
                    {
                        score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                        uiManager.AddScore(score);
                    }
                    if (entry.Key.type >= (CubesBoostsResources.NUM_CUBES + 19))
                    {
                        score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                        uiManager.AddScore(score);
                    }
                    _cubeData.isLocked = false;
                    _mainController._TaskValues.NForUnlockTiles++;
                    if (_mainController._TaskValues.NfromAllLocked < 0)
                    {
                        _mainController._TaskValues.NfromAllLocked = 1;
                    }
                    else
                    {
                        _mainController._TaskValues.NfromAllLocked++;
                    }
                    entry.Value.SetUnlock();
                    _gridData.checkSelectable();
                }
            }
        }
        else
        {
            UnlockedCubsBesideMatch(_cubeData);
            _nowCubesCountInBoostAction++;
            // The position is read before RemoveCube, while _dictOfCubes still holds the entry
            // that cubeRemovedHandler deletes.
            Vector3 tmpPosForScore = _dictOfCubes[_cubeData].Position;
            _gridData.RemoveCube(_cubeData);
            if (_needCubesCountForBoostAction == _nowCubesCountInBoostAction || afterResidue)
            {
                BoostActionCompleted(tmpPosForScore);
            }
        }
    }

    /// <summary>
    /// List form for several tiles at once. Unlike the single form, locked tiles also count toward
    /// the target, and the removals go through one RemoveCubesAndRepair call. At least one tile
    /// must be unlocked, since the score position is the midpoint of the first and last removed
    /// tiles.
    /// </summary>
    public void MagicArrowActionForCube(List<CubeData> cubesData, bool afterResidue = false)
    {
        List<CubeData> tmpDataList = new List<CubeData>();
        foreach (CubeData _cubeData in cubesData)
        {

            if (_lastDownCube != null && _lastDownCube.name == _cubeData.ID)
            {
                _lastDownCube = null;
            }
            if (_selectedCube != null && _selectedCube.name == _cubeData.ID)
            {
                _selectedCube = null;
            }
            if (_cubeData.isLocked)
            {
                foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
                {
                    if (entry.Key == _cubeData)
                    {
                        if (entry.Key.type < CubesBoostsResources.NUM_CUBES)
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                            uiManager.AddScore(score);
                        }
                        if (entry.Key.type >= (CubesBoostsResources.NUM_CUBES + 19))
                        {
                            score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                            uiManager.AddScore(score);
                        }
                        _cubeData.isLocked = false;
                        _mainController._TaskValues.NForUnlockTiles++;
                        if (_mainController._TaskValues.NfromAllLocked < 0)
                        {
                            _mainController._TaskValues.NfromAllLocked = 1;
                        }
                        else
                        {
                            _mainController._TaskValues.NfromAllLocked++;
                        }
                        entry.Value.SetUnlock();
                        _gridData.checkSelectable();
                    }
                }
            }
            else
            {
                UnlockedCubsBesideMatch(_cubeData);
                tmpDataList.Add(_cubeData);
            }
            _nowCubesCountInBoostAction++;
        }
        Vector3 tmpPosForScore = (_dictOfCubes[tmpDataList[tmpDataList.Count - 1]].Position + _dictOfCubes[tmpDataList[0]].Position) / 2f;
        _gridData.RemoveCubesAndRepair(tmpDataList);
        if (_needCubesCountForBoostAction == _nowCubesCountInBoostAction || afterResidue)
        {
            BoostActionCompleted(tmpPosForScore);
        }
    }

    /// <summary>
    /// When exactly two tiles remain and at least one is locked, unlocks them with the usual
    /// scoring and counters and removes both. Example: one locked normal tile and one free tile add
    /// unlockCustomTileValue once and leave the grid empty.
    /// </summary>
    public void FixLockedTiles()
    {
        List<CubeData> tmpDataList = new List<CubeData>();
        bool needResid = false;
        if (_gridData.data.Count == 2)
        {
            foreach (CubeData tmpData in _gridData.data)
            {
                tmpDataList.Add(tmpData);
                if (tmpData.isLocked)
                {
                    tmpData.isLocked = false;
                    if (tmpData.type < CubesBoostsResources.NUM_CUBES)
                    {
                        score += _ParamsData._ValuesForScoreMatch.unlockCustomTileValue;
                        uiManager.AddScore(score);
                    }
                    if (tmpData.type >= (CubesBoostsResources.NUM_CUBES + 19))
                    {
                        score += _ParamsData._ValuesForScoreMatch.unlockAssociateTileValue;
                        uiManager.AddScore(score);
                    }
                    _mainController._TaskValues.NForUnlockTiles++;
                    if (_mainController._TaskValues.NfromAllLocked < 0)
                    {
                        _mainController._TaskValues.NfromAllLocked = 1;
                    }
                    else
                    {
                        _mainController._TaskValues.NfromAllLocked++;
                    }
                    needResid = true;
                }
            }
        }
        if (needResid)
        {
            _gridData.RemoveCube(tmpDataList[0]);
            _gridData.RemoveCube(tmpDataList[1]);
        }
    }

    /// <summary>
    /// Settles a destructive boost. It adds customMatchValue × n × n for the n removed tiles,
    /// removes one free normal tile if an odd count is left, requests a resync, resets both
    /// counters and runs the GridData follow-up calls. A bomb passes isBomb so its whole target
    /// counts as removed.
    /// </summary>
    public void BoostActionCompleted(Vector3 posForScore, bool isBomb = false)
    {
        if (isBomb)
        {
            _nowCubesCountInBoostAction = _needCubesCountForBoostAction;
        }
        Mlog.Log("==T I L E S    C O U N T==:" + _gridData.data.Count);
        Mlog.Log("grid dict count: " + _dictOfCubes.Count);
        int bonusScoreForAdd = 0;
        for (int i = 0; i < _nowCubesCountInBoostAction; i++)
        {
            // Each of the n passes adds customMatchValue × n, so 4 tiles at a value of 10 give 4 ×
            // 40 = 160.
            bonusScoreForAdd += _ParamsData._ValuesForScoreMatch.customMatchValue * _nowCubesCountInBoostAction;
        }
        score += bonusScoreForAdd;
        CreateScoreText(bonusScoreForAdd, new Vector3[] { posForScore }, true);
        uiManager.AddScore(score);
        // An odd tile count cannot be cleared in pairs, so the first free normal tile is removed
        // and scored as a single.
        if (_gridData.data.Count % 2 != 0)
        {
            Mlog.Log("BAD GRID AFTER BOOST");
            CubeData needRemoveData = null;
            foreach (CubeData CD in _gridData.data)
            {
                if (CD.type < CubesBoostsResources.NUM_CUBES && !CD.isLocked)
                {
                    needRemoveData = CD;
                    break;
                }
            }
            if (needRemoveData != null)
            {
                Mlog.Log("finded for remove: " + needRemoveData.ID);
                score += _ParamsData._ValuesForScoreMatch.customMatchValue;
                uiManager.AddScore(score);
                UnlockedCubsBesideMatch(needRemoveData);
                _gridData.RemoveCube(needRemoveData);
            }
            Mlog.Log("count after destruction: " + _gridData.data.Count);
        }

        adjustCameraFlag = true;
        _gridData.checkSelectable();
        // Both counters return to 0 before the GridData calls below, so the next boost starts
        // counting from zero.
        _nowCubesCountInBoostAction = 0;
        _needCubesCountForBoostAction = 0;
        Mlog.Log("boost action completed");
        _gridData.AfterDestructBoostActionFix();
        _gridData.CheckForBlockedGameAndFix();
        FixLockedTiles();
        Mlog.Log("count after destruction 222: " + _gridData.data.Count);
    }

    void OnDrawGizmos()
    {
        if (DrawBounds && this.cubesHolder != null)
        {
            Bounds bounds = GetBounds();
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(bounds.center, bounds.size);

            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(_locationBounds.center, _locationBounds.size);
        }
    }

    IEnumerator CubesFlyAway()
    {
        foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
        {
            yield return new WaitForSeconds(0.4f);
        }

    }


    /// <summary>
    /// Spawns the views for the loaded GridData. It shuffles and prepares the data, then takes a
    /// pooled cube for each tile, names it with the tile's ID so every lookup by name works, puts
    /// it on this layer for the raycasts, and gives it references back to the controllers. Does
    /// nothing when the finish pop-up is up or SwitchCompleted reports true.
    /// </summary>
    void BuildGrid()
    {
        if (_mainController.finishPopUpActivated || _mainController.SwitchCompleted())
        {
            return;
        }
        _actualGridStartCount = 0;
        _buildedCubesCount = 0;
        TilesPoolManager PoolManager = ObjectsManager.TilesPoolManager;
        if (roundIndex == 1 && !fueOnStartShowed)
        {
            FUEMANAGER.GetFuemanager().StartLevelN(_mainController.ActualLevelData.markerId);
            Messenger.Broadcast("UnShowGoalsInGame");
            fueOnStartShowed = true;
        }
        _dictOfCubes = new Dictionary<CubeData, Cube>();
        ScalingGreedAnimation = false;
        icubes = new List<ICube>();
        // The holder is recreated only if one already exists, which StartRound guarantees for the
        // first round.
        if (cubesHolder != null)
        {
            Destroy(cubesHolder.gameObject);
            cubesHolder = null;
            cubesHolder = new GameObject("cubesHolder");
            cubesHolder.layer = this.gameObject.layer;
            cubesHolder.transform.parent = this.transform;
        }
        _gridData.RandomizeGrid(true);
        _gridData.PrepareForGame();
        List<Cube> temporList = new List<Cube>();
        int builtCubesCount = 0;
        // Recorded before any cube can report back, because CubeBuilded compares its count against
        // this number.
        _actualGridStartCount = _gridData.data.Count;
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.SpawnTiles);
        foreach (CubeData data in _gridData.data)
        {

            Vector3 newPos = data.position;
            newPos = newPos * CubesGap;
            GameObject temp = PoolManager.GetFreeCube();
            temp.transform.position = newPos;
            temp.name = data.ID;
            temp.layer = this.gameObject.layer;
            Cube tempCube = temp.GetComponent<Cube>();
            tempCube._GridController = this;
            tempCube._MainController = this._mainController;
            tempCube._uiManager = uiManager;
            tempCube._ParamsData = _ParamsData;
            tempCube._PoolManager = PoolManager;
            tempCube._CubeData = data;
            temp.SetActive(true);

            temp.transform.parent = cubesHolder.transform;
            temp.transform.localScale = Vector3.one;
            // Only locked normal tiles get SetLockedCube here; locked tiles of other types are not
            // passed to it.
            if (data.isLocked && data.type < CubesBoostsResources.NUM_CUBES)
            {

                tempCube.SetLockedCube();
            }
            if (data.AssociateID > -1)
            {
                tempCube.isAssociate = true;
                tempCube.associatePairType = data.AssociateID;
                tempCube.AssociateID = data.AssociateID;
            }
            _dictOfCubes.Add(data, tempCube);
            icubes.Add(tempCube);
            temporList.Add(tempCube);
            builtCubesCount++;
        }
        levload = true;
        adjustCameraFlag = true;
        // A metamorphosis power that is still active repaints the new round with its rank's value.
        if (BoostsActionsController.MetamorphosisIsActive)
        {
            _gridData.RepaintCubes(BoostsActionsController.MetamorphosisPower.Rangs[BoostsActionsController.MetamorphosisPower.ActualRang - 1].Value, false);
            adjustCameraFlag = true;
        }
        if (FUEController.GetFUEControllerInGame() != null && roundIndex == 1)
        {
            FUEController.GetFUEControllerInGame().AddFueToCubs(_mainController.ActualLevelData.markerId);
        }
    }

    /// <summary>
    /// Public FUE hook: on the first round of three specific levels it marks an FUE task done and
    /// raises the task highlight's depth.
    /// </summary>
    public void CheckForFue()
    {
        if (ObjectsManager.MainController.ActualLevelData.markerId == 27 && ObjectsManager.GridController.roundIndex == 1)
        {
            FUEMANAGER.GetFuemanager().CompletedTask(27, 41);
            if (ObjectsManager.TaskHightlightForFue != null)
            {
                ObjectsManager.TaskHightlightForFue.ChangeDepth(12000);
            }
        }
        if (ObjectsManager.MainController.ActualLevelData.markerId == 30 && ObjectsManager.GridController.roundIndex == 1)
        {
            FUEMANAGER.GetFuemanager().CompletedTask(30, 61);
            if (ObjectsManager.TaskHightlightForFue != null)
            {
                ObjectsManager.TaskHightlightForFue.ChangeDepth(12000);
            }
        }
        if (ObjectsManager.MainController.ActualLevelData.markerId == 32 && ObjectsManager.GridController.roundIndex == 1)
        {
            FUEMANAGER.GetFuemanager().CompletedTask(32, 51);
            if (ObjectsManager.TaskHightlightForFue != null)
            {
                ObjectsManager.TaskHightlightForFue.ChangeDepth(12000);
            }
        }
    }




    /// <summary>
    /// Union of all cube bounds; with no cubes it returns an empty Bounds at the origin.
    /// </summary>
    UnityEngine.Bounds GetBounds()
    {
        if (icubes == null || icubes.Count == 0)
            return new Bounds();
        Bounds b = icubes[0].Bounds;
        for (int i = 1; i < icubes.Count; i++)
        {
            b.Encapsulate(icubes[i].Bounds);
        }

        return b;
    }

    /// <summary>
    /// Fits the grid into the location bounds. The factor is the smallest ratio of location size to
    /// grid size over the three axes; location 10×10×10 and grid 5×4×2 give min(2, 2.5, 5) = 2.
    /// With animation on and more than two cubes, the holder is tweened over 0.5 s; with animation
    /// off, it snaps through ScalingGridOnStart.
    /// </summary>
    public void ScalingGrid()
    {
        if (!levload)
        {
            return;
        }
        gridSize = new Vector3(cubesHolder.transform.localScale.x,
                               cubesHolder.transform.localScale.y,
                               cubesHolder.transform.localScale.z);
        Bounds heroesBounds = GetBounds();
        float tempScaleForX = _locationBounds.size.x / heroesBounds.size.x;
        float tempScaleForY = _locationBounds.size.y / heroesBounds.size.y;
        float tempScaleForZ = _locationBounds.size.z / heroesBounds.size.z;
        int sizeX = (int)heroesBounds.size.x;
        int sizeY = (int)heroesBounds.size.y;
        int sizeZ = (int)heroesBounds.size.z;
        Size = Mathf.Min(tempScaleForX, tempScaleForY);
        Size = Mathf.Min(Size, tempScaleForZ);
        // A cube-shaped grid of up to 8 tiles and a grid with two equal sides of up to 4 tiles
        // each take a 0.75 reduction. Both can apply at once, giving 0.5625.
        if (sizeX == sizeY && sizeX == sizeZ && _gridData.data.Count <= 8)
        {
            Size *= 0.75f;
        }
        if (sizeX == sizeY || sizeX == sizeZ)
        {
            if (_gridData.data.Count <= 4)
            {
                Size *= 0.75f;
            }
        }

        // A zero-size grid, such as one with no cubes, is left untouched.
        if (heroesBounds.size.x > 0 || heroesBounds.size.y > 0 || heroesBounds.size.z > 0)
        {

            if (ScalingGreedAnimation)
            {
                if (icubes.Count > 2)
                {
                    iTween.MoveTo(cubesHolder, iTween.Hash(
                                  "islocal", true,
                                  "position", (cubesHolder.transform.position - heroesBounds.center) * Size,
                                  "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));
                    if (cubesHolder.transform.localScale != cubesHolder.transform.localScale * Size)
                        iTween.ScaleTo(cubesHolder, iTween.Hash("easeType", iTween.EaseType.easeInQuad, "time", 0.5f, "scale", cubesHolder.transform.localScale * Size));
                }
                CubesRendereSetActive();
            }
            else
                ScalingGridOnStart();
        }
    }

    /// <summary>
    /// Snap version of ScalingGrid, also the "ScalingOnStart" handler. It applies the same factor
    /// at once, turns animation on for later rescales, and sets the camera distance to the length
    /// of this object's position plus the grid size; from the origin with size (4, 3, 0) that gives
    /// 5. Unlike ScalingGrid, it does not check levload.
    /// </summary>
    public void ScalingGridOnStart()
    {
        gridSize = new Vector3(cubesHolder.transform.localScale.x,
                               cubesHolder.transform.localScale.y,
                               cubesHolder.transform.localScale.z);
        Bounds heroesBounds = GetBounds();
        float tempScaleForX = _locationBounds.size.x / heroesBounds.size.x;
        float tempScaleForY = _locationBounds.size.y / heroesBounds.size.y;
        float tempScaleForZ = _locationBounds.size.z / heroesBounds.size.z;
        int sizeX = (int)heroesBounds.size.x;
        int sizeY = (int)heroesBounds.size.y;
        int sizeZ = (int)heroesBounds.size.z;
        Size = Mathf.Min(tempScaleForX, tempScaleForY);
        Size = Mathf.Min(Size, tempScaleForZ);
        if (sizeX == sizeY && sizeX == sizeZ && _gridData.data.Count <= 8)
        {
            Size *= 0.75f;
        }
        if (sizeX == sizeY || sizeX == sizeZ)
        {
            if (_gridData.data.Count <= 4)
            {
                Size *= 0.75f;
            }
        }
        cubesHolder.transform.localScale = cubesHolder.transform.localScale * Size;
        cubesHolder.transform.localPosition = (cubesHolder.transform.position - heroesBounds.center) * Size;
        ScalingGreedAnimation = true;
        gridCamera.Distance = (this.transform.position + heroesBounds.size).magnitude;
        CubesRendereSetActive();
    }

    /// <summary>
    /// Activates any cube not yet activated once the holder has its scale, so cubes appear at the
    /// fitted size.
    /// </summary>
    private void CubesRendereSetActive()
    {
        foreach (KeyValuePair<CubeData, Cube> entry in _dictOfCubes)
        {
            if (!entry.Value.isActivated)
            {
                entry.Value.Activate();
            }
        }
    }

    /// <summary>
    /// Handler for "End": hides the decay indicator and empties the grid's lookup and list, leaving
    /// the cube objects in the scene.
    /// </summary>
    public void EndGame()
    {
        repaintBonusIndicator.SetActive(false);
        _gridData._gridDict = new Dictionary<string, CubeData>();
        _gridData.data = new List<CubeData>();
    }

    /// <summary>
    /// End-of-level count of remaining tiles: one point for each normal view and each association
    /// view, while types in between count nothing. Example: 6 normal and 2 association tiles give
    /// 8.
    /// </summary>
    public int GetScoreFromLastCubes()
    {
        int value = 0;
        IEnumerable<Cube> customCubs = _dictOfCubes.Values.Where(c => c._type < CubesBoostsResources.NUM_CUBES);
        IEnumerable<Cube> associateCubs = _dictOfCubes.Values.Where(c => c._type >= (CubesBoostsResources.NUM_CUBES + 19));
        value += (1 * customCubs.Count());
        value += (1 * associateCubs.Count());
        return value;
    }

    /// <summary>
    /// Public callback for each finished cube. The build counts as complete only when the number of
    /// calls equals the tile count recorded in BuildGrid.
    /// </summary>
    public void CubeBuilded()
    {
        _buildedCubesCount++;
        if (_buildedCubesCount == _actualGridStartCount)
        {
            GridBuildCompleted();
        }
    }

    /// <summary>
    /// Enters the in-game state, enables input unless the finish pop-up is up, and runs the FUE
    /// steps tied to specific level markers and rounds. On the first round it then looks for boost
    /// ranks unlocked at this level and shows the matching FUE task, unless the boost has already
    /// passed that rank or its flag is saved as shown.
    /// </summary>
    void GridBuildCompleted()
    {
        ObjectsManager.UiManager.GameStateNow = ui.UIManager.GameState.InGame;
        if (!_mainController.finishPopUpActivated)
        {
             EnableControl = true;
        }
        if (roundIndex == 1)
        {
            uiManager.ShowUnlockedBoost(false);
        }
        if (_mainController.ActualLevelData.markerId == 1 && roundIndex == 1)
        {
            FUEMANAGER.GetFuemanager().CompletedTask(1, 21);
        }
        if (_mainController.ActualLevelData.markerId == 10 && roundIndex == 1)
        {
            FUEMANAGER.GetFuemanager().CompletedTask(10, 31);
        }
        if (_mainController.ActualLevelData.markerId == 1 && roundIndex == 2)
        {
            FUEMANAGER.GetFuemanager().CompletedTask(1, 22);
        }
        if (ObjectsManager.MainController.ActualLevelData.markerId == 0 && roundIndex == 4)
        {
            ObjectsManager.BoostsToolsPanel.ShowBoosts();
            uiManager.ShowUnlockedBoost(true);
            FUEMANAGER.GetFuemanager().CompletedTask(0, 99991);
            // Input is turned off 0.8 s later, and only while a FUE controller exists.
            Invoke("DeActiveControll", 0.8f);
        }
        if (ObjectsManager.MainController.ActualLevelData.markerId == 0 && roundIndex == 2)
        {
            FUEMANAGER.GetFuemanager().CompletedTask(0, 112);
        }
        if (_mainController.ActualLevelData.markerId == 15 && roundIndex == 1)
        {
            EnableControl = false;
            FUEMANAGER.GetFuemanager().CompletedTask(15, 115);
        }
        if (_mainController.ActualLevelData.markerId == 4)
        {
            if (roundIndex == 3 && !fuerotateShowed)
            {
                FUEMANAGER.GetFuemanager().CompletedTask(4, 1);
                EnableControl = false;
                Instantiate(FueArrowForRotate, Vector3.zero, Quaternion.identity);
                fuerotateShowed = true;
            }
            if (roundIndex == 5 && !fuezoomShowed)
            {
                EnableControl = false;
                FUEMANAGER.GetFuemanager().CompletedTask(4, 99);
                Instantiate(FueArrowForZoom, Vector3.zero, Quaternion.identity);
                fuezoomShowed = true;
            }
        }
        if (roundIndex == 1)
        {
            List<BoostData> tmpListData = GameDataManager.GetInstance().boostData;
            foreach (BoostData tmp in tmpListData)
            {
                foreach (BoostRang bf in tmp.Rangs)
                {
                    // Any boost rank tied to this level that the boost has already passed, or
                    // whose saved flag reads "True", ends the method early.
                    if (bf.LevelForUpRang == _mainController.ActualLevelData.markerId)
                    {
                        if (tmp.ActualRang > bf.Rang)
                        {
                            return;
                        }
                        else
                        {
                            if (SavesManager.SelectParameter(BoostUnlockedWindowController.BoostFueShowed + _mainController.ActualLevelData.markerId) == bool.TrueString)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            // The marker ids are grouped by the FUE task number they complete.
            switch (_mainController.ActualLevelData.markerId)
            {
                case 43:
                case 50:
                case 75:
                case 8:
                    FUEMANAGER.GetFuemanager().CompletedTask(_mainController.ActualLevelData.markerId, 99992);
                    break;
                case 13:
                case 21:
                case 55:
                case 65:
                    FUEMANAGER.GetFuemanager().CompletedTask(_mainController.ActualLevelData.markerId, 99993);
                    break;
                case 47:
                case 60:
                case 80:
                    FUEMANAGER.GetFuemanager().CompletedTask(_mainController.ActualLevelData.markerId, 99996);
                    break;
                case 28:
                case 33:
                    FUEMANAGER.GetFuemanager().CompletedTask(_mainController.ActualLevelData.markerId, 99994);
                    break;
                case 40:
                case 72:
                case 85:
                case 97:
                    FUEMANAGER.GetFuemanager().CompletedTask(_mainController.ActualLevelData.markerId, 99995);
                    break;
            }
        }
    }

    private void DeActiveControll()
    {
        if (ObjectsManager.FueController != null)
        {
            EnableControl = false;
        }
    }


    /// <summary>
    /// Write-only setter for the target volume that ScalingGrid, ScalingGridOnStart and
    /// OnDrawGizmos read.
    /// </summary>
    public UnityEngine.Bounds LocationBounds
    {
        set
        {
            _locationBounds = value;
        }
    }
}
