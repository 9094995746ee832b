// The prefab table's level part (see Prefabs.cs): the level's logic and UI, the tile, the location,
// the level info, won and failed windows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        // An effect object: FxController with its particle list (none here).
        static Obj Fx(string name, params string[] more)
        {
            // The FxController always comes first in the component list, and any extra components
            // follow it in the order given. For example, Fx("StarsFx", "ParticleSystem") yields
            // FxController then ParticleSystem, while Fx("WonStar1") yields FxController alone.
            var components = new List<string> { "FxController" };
            components.AddRange(more);
            // The Set call can name FxController without a check because the list above always
            // holds it. FxList gets a fresh empty List<ParticleSystem> on each call, so two effect
            // objects never share one list instance.
            return O(name, components.ToArray()).Set("FxController", "FxList", new List<ParticleSystem>());
        }

        // A label whose number counts up or down (SmoothChangeLabelScore) on itself.
        static Obj Counter(string name, params string[] more)
        {
            // UILabel and SmoothChangeLabelScore always lead the list, and extras are appended
            // after them. Counter("Scores", "scoreLabelSmooth", "startScoreFinishAnim") gives four
            // components in that order, and Counter("Steps") gives just the two.
            var components = new List<string> { "UILabel", "SmoothChangeLabelScore" };
            components.AddRange(more);
            // The counter's Label field refers to the object's own name, so the animated number
            // drives the label on the same object. Counter("YourScore") sets Label to
            // "find:YourScore".
            return O(name, components.ToArray()).Set("SmoothChangeLabelScore", "Label", "find:" + name);
        }

        // A task icon of the in-game goals panel, with its progress label and check marks; with a task id,
        // the tutorial raises it with its label (Task_hightlightForFue).
        static Obj Goal(string name, string counterType = null, int taskId = 0)
        {
            // Task_hightlightForFue is listed only when taskId is above zero. The calls in
            // LevelPrefabs pass 1, 3, 8, 10 and 11 for SolveFirstGridByNTime, SpeedMatch,
            // ChainAssoc, Chain and MultyMatch, and leave the rest at 0. The highlight settings
            // further down are chained for every goal either way.
            var components = new List<string> { "UISprite", "TaskAnimationController" };
            if (taskId > 0)
            {
                components.Add("Task_hightlightForFue");
            }
            // Child names are built from the goal's name: name+"Check", name+"Done", name+"Count"
            // and, for the N-grids goal, name+"Timer". The Goals panel in LevelPrefabs looks these
            // up by the same strings, such as "find:ChainCount" and "find:SolveNGridsTimer", so
            // renaming a suffix here breaks those references. TypeOfAnimation takes the bare goal
            // name, for example "Chain".
            Obj goal = O(name, components.ToArray()).Inactive()
                .Set("TaskAnimationController", "TypeOfAnimation", name)
                .Set("TaskAnimationController", "CheckMark", "find:" + name + "Check")
                .Set("TaskAnimationController", "CheckMarkFinal", "find:" + name + "Done")
                .Set("Task_hightlightForFue", "taskID", taskId)
                .Set("Task_hightlightForFue", "_otheElements", "find:" + name + "Count")
                .Kids(O(name + "Check", "UISprite").Inactive(), O(name + "Done", "UISprite").Inactive());
            Obj count = O(name + "Count", "UILabel");
            // A goal with a counter type gets a customTaskLabelController that holds the type
            // string and points back at the goal's check mark and the goal itself. Goal("Chain",
            // "ChainToN", 10) gives ChainCount with _TaskType "ChainToN", checkMark
            // "find:ChainCheck" and parent "find:Chain".
            if (counterType != null)
            {
                count = O(name + "Count", "UILabel", "customTaskLabelController")
                    .Set("customTaskLabelController", "_TaskType", counterType)
                    .Set("customTaskLabelController", "checkMark", "find:" + name + "Check")
                    .Set("customTaskLabelController", "parent", "find:" + name);
            }
            else
            {
                // A timed goal (the first grid in N s, or N grids in M s with the grids still needed beside its countdown).
                bool forOneGrid = name == "SolveFirstGridByNTime";
                // The one-grid case is chosen only by the exact name "SolveFirstGridByNTime"; any
                // other goal with no counter type takes the N-grids path. With one grid, _Timer is
                // the Count label itself and _gridsCounter is null. For "SolveNGrids", _Timer is
                // "find:SolveNGridsTimer" and _gridsCounter is "find:SolveNGridsCount". Both point
                // _GridController at "find:Grid", the GridController object built under
                // GameLogicAndUIPrefab.
                count = O(name + "Count", "UILabel", "labelInTasksGridsN")
                    .Set("labelInTasksGridsN", "forOneGrid", forOneGrid)
                    .Set("labelInTasksGridsN", "_Timer", "find:" + name + (forOneGrid ? "Count" : "Timer"))
                    .Set("labelInTasksGridsN", "_gridsCounter", forOneGrid ? null : "find:" + name + "Count")
                    .Set("labelInTasksGridsN", "checkmatch", "find:" + name + "Check")
                    .Set("labelInTasksGridsN", "_GridController", "find:Grid");
                // Only the N-grids goal needs a separate Timer label, because its Count label
                // shows the grids still needed. The one-grid goal shows its countdown in the Count
                // label.
                if (!forOneGrid)
                {
                    goal.Kids(O(name + "Timer", "UILabel"));
                }
            }
            // The count label is attached after the Check and Done sprites, and after the Timer
            // label when there is one.
            return goal.Kids(count);
        }

        // A pool for flyingEffectsController (score labels, trails): its objects' last component points at itself.
        static Obj[] Pool(string prefix, int count, string selfField, params string[] components)
        {
            // Objects are numbered from 1, so Pool("ScorePopup", 4, ...) builds ScorePopup1
            // through ScorePopup4. A count of 0 gives an empty array, and a negative count makes
            // the array allocation throw OverflowException.
            var pool = new Obj[count];
            // Only the last component name receives the self reference. With ("UILabel",
            // "AddScoreController") that is AddScoreController.ScoreLabel = "find:ScorePopup1".
            // With ("TrailFXController") it is TrailFXController.targetObj. An empty components
            // array would throw IndexOutOfRangeException here.
            for (int i = 0; i < count; i++)
                pool[i] = O(prefix + (i + 1), components).Set(components[components.Length - 1], selfField, "find:" + prefix + (i + 1));
            return pool;
        }

        /// <summary>
        /// Builds the same 1-based names as Pool, joined by commas after one "find:" prefix.
        /// Names("UnlockPopup", 2) gives "find:UnlockPopup1,UnlockPopup2". The FlyingEffects entry
        /// pairs each Names call with a Pool call of the same prefix and count, so the lists name
        /// exactly the pooled objects; changing one count without the other leaves them out of
        /// step. A count of 0 gives just "find:".
        /// </summary>
        static string Names(string prefix, int count)
        {
            var names = new List<string>();
            for (int i = 1; i <= count; i++) names.Add(prefix + i);
            return "find:" + string.Join(",", names);
        }

        // The failed window; the additive one (markers from 5 with a task of chains or matches left) says which.
        static Obj LevelFailed(string name)
        {
            // Both failed prefabs come from this one builder and differ only in the root name,
            // LevelFailed or LevelFailedAdditive. Their children carry identical names, so
            // ChainMatchDescription resolves to the label inside whichever window is built. Retry
            // sets RetryOnLevelFailed to true, and Quit carries a PauseMenu component rather than
            // a button handler.
            return O(name, "UIPanel", "LevelFailedController")
                .Set("LevelFailedController", "ChainMatchDescription", "find:ChainMatchDescription")
                .Kids(O("LevelFailedTitle", "UILabel").Set("UILabel", "text", "Level failed"),
                    O("ChainMatchDescription", "UILabel"),
                    O("Retry", "UISprite", "retryButton").Set("retryButton", "RetryOnLevelFailed", true),
                    O("Quit", "UISprite", "PauseMenu"));
        }

        /// <summary>
        /// Entries are keyed by resource path and compared with OrdinalIgnoreCase, so
        /// "prefabs/tile" and "Prefabs/Tile" reach the same entry. Two keys, Location1 and
        /// Location2, have no folder part. Entries refer to one another through "prefab:" strings,
        /// such as Tile to TileSelected and TileHint, GameController.LevelInfoPrefab to
        /// Prefabs/LevelInfoWindow, and GridController to the two FueArrow entries. Each such path
        /// must stay equal, ignoring case, to a key of the table.
        /// </summary>
        static Dictionary<string, Obj> LevelPrefabs()
        {
            // The table uses index initializers, which assign through the indexer. A key written
            // twice therefore keeps its last value without throwing, unlike Add-style
            // initializers. In the level info window, the four task position lists hold one to
            // four offsets spaced 40 apart around 0: {0}, {20, -20}, {40, 0, -40} and {60, 20,
            // -20, -60}. These match Task1 through Task4. The Goals panel's positionsForIcons
            // holds four x offsets 60 apart, from -60 to 120. LocationsPos holds two points 100
            // units apart along z.
            return new Dictionary<string, Obj>(StringComparer.OrdinalIgnoreCase)
            {
                ["Prefabs/GameLogicAndUIPrefab"] = O("GameLogicAndUIPrefab", "GameController")
                    .Set("GameController", "Grid", "find:Grid")
                    .Set("GameController", "SpawnPoint", "find:SpawnPoint")
                    .Set("GameController", "_cam", "find:CameraInGame")
                    .Set("GameController", "LevelInfoPrefab", "prefab:Prefabs/LevelInfoWindow")
                    .Set("GameController", "LocationsPos", new[] { Vector3.zero, new Vector3(0f, 0f, 100f) })
                    .Set("GameController", "boundsSize", new Vector3(7f, 7f, 7f))
                    .Kids(
                        O("SpawnPoint"),
                        BoostEffects(O("Grid", "GridController"))
                            .Set("GridController", "maxDim", 4)
                            .Set("GridController", "stepsLabel", "find:Steps")
                            .Set("GridController", "stepsLabelTag", "find:StepsTag")
                            .Set("GridController", "timeLabelTag", "find:TimeTag")
                            .Set("GridController", "_targetScore", "find:TargetScore")
                            .Set("GridController", "_movesOrTimerIcon", "find:MovesOrTimeIcon")
                            .Set("GridController", "BackMovesOrTimeGO", "find:MovesOrTime")
                            .Set("GridController", "SmController", "find:SpeedMatchScale")
                            .Set("GridController", "MmController", "find:MultiMatchScale")
                            .Set("GridController", "CmController", "find:ChainScale")
                            .Set("GridController", "EffectsController", "find:UIEffects")
                            .Set("GridController", "FueArrowForRotate", "prefab:Prefabs/FueArrowForRotate")
                            .Set("GridController", "FueArrowForZoom", "prefab:Prefabs/FueArrowsForZoom"),
                        O("TilesPool", "TilesPoolManager").Set("TilesPoolManager", "TilePrefab", "prefab:Prefabs/Tile"),
                        O("CameraInGame", "Camera", "Controllers.CameraController")
                            .Set("CameraController", "target", "find:Grid")
                            .Set("CameraController", "selectedCamera", "find:CameraInGame"),
                        O("FlyingEffects", "flyingEffectsController")
                            .Set("flyingEffectsController", "_addScoreLabelsNormalPool", Names("ScorePopup", 4))
                            .Set("flyingEffectsController", "_addScoreLabelsSmPool", Names("SpeedMatchPopup", 4))
                            .Set("flyingEffectsController", "_addScoreLabelsMmPool", Names("MultiMatchPopup", 4))
                            .Set("flyingEffectsController", "_addScoreLabelsSandMPool", Names("SpeedMultiMatchPopup", 4))
                            .Set("flyingEffectsController", "_addScoreLabelFromBoostPool", Names("BoostScorePopup", 2))
                            .Set("flyingEffectsController", "_unlockTileScoreLabel", Names("UnlockPopup", 2))
                            .Set("flyingEffectsController", "_unlockTilesScoreLabel", Names("UnlocksPopup", 2))
                            .Set("flyingEffectsController", "SpeedMatchTrailsPool", Names("SpeedMatchTrail", 4))
                            .Set("flyingEffectsController", "MultyMatchTrailsPool", Names("MultiMatchTrail", 4))
                            .Kids(Pool("ScorePopup", 4, "ScoreLabel", "UILabel", "AddScoreController"))
                            .Kids(Pool("SpeedMatchPopup", 4, "ScoreLabel", "UILabel", "AddScoreController"))
                            .Kids(Pool("MultiMatchPopup", 4, "ScoreLabel", "UILabel", "AddScoreController"))
                            .Kids(Pool("SpeedMultiMatchPopup", 4, "ScoreLabel", "UILabel", "AddScoreController"))
                            .Kids(Pool("BoostScorePopup", 2, "ScoreLabel", "UILabel", "AddScoreController"))
                            .Kids(Pool("UnlockPopup", 2, "ScoreLabel", "UILabel", "AddScoreController"))
                            .Kids(Pool("UnlocksPopup", 2, "ScoreLabel", "UILabel", "AddScoreController"))
                            .Kids(Pool("SpeedMatchTrail", 4, "targetObj", "TrailFXController"))
                            .Kids(Pool("MultiMatchTrail", 4, "targetObj", "TrailFXController")),
                        O("GameUI", "UIPanel").Kids(
                            O("UiGame", "UIPanel", "GamePanel").Set("GamePanel", "goaslTab", "find:GamePanel").Kids(
                                O("GamePanel", "UIWidget").Kids(
                                    Counter("Scores", "scoreLabelSmooth", "startScoreFinishAnim")
                                        .Set("scoreLabelSmooth", "FxControllerScore", "find:ScoresFx")
                                        .Kids(Fx("ScoresFx").Inactive()),
                                    O("TargetScore", "UILabel", "TaskAnimationController", "Task_hightlightForFue")
                                        .Set("Task_hightlightForFue", "taskID", 2)
                                        .Set("Task_hightlightForFue", "_otheElements", new List<GameObject>())
                                        .Set("TaskAnimationController", "TypeOfAnimation", "GetScore")
                                        .Set("TaskAnimationController", "CheckMark", "find:TargetScoreCheck")
                                        .Set("TaskAnimationController", "CheckMarkFinal", "find:TargetScoreDone")
                                        .Kids(O("TargetScoreCheck", "UISprite").Inactive(), O("TargetScoreDone", "UISprite").Inactive()),
                                    O("MovesOrTime", "UISprite").Kids(
                                        O("MovesOrTimeIcon", "UISprite"),
                                        O("StepsTag", "UILabel").Set("UILabel", "text", "Moves"),
                                        Counter("Steps"),
                                        O("TimeTag", "UILabel").Set("UILabel", "text", "Time"),
                                        O("Timer", "UILabel", "SmoothDecreaseTime").Set("SmoothDecreaseTime", "_Label", "find:Timer")),
                                    O("Goals", "UIWidget", "taskPanelController")
                                        .Set("taskPanelController", "taskPrefabs", new List<GameObject>())
                                        .Set("taskPanelController", "GoalsPanel", "find:Goals")
                                        .Set("taskPanelController", "needScorePanel", "find:TargetScore")
                                        .Set("taskPanelController", "positionsForIcons", new[] { new Vector3(-60f, 0f, 0f), Vector3.zero, new Vector3(60f, 0f, 0f), new Vector3(120f, 0f, 0f) })
                                        .Set("taskPanelController", "targetScore", "find:TargetScore")
                                        .Set("taskPanelController", "taskElementPrefab", null)
                                        .Set("taskPanelController", "counterFirstGridSolvedTimer", "find:SolveFirstGridByNTimeCount")
                                        .Set("taskPanelController", "counterNGridSolvedTimer", "find:SolveNGridsTimer")
                                        .Set("taskPanelController", "counterNGridSolvedCounter", "find:SolveNGridsCount")
                                        .Set("taskPanelController", "counterNforUnlock", "find:UnlockNLockedCount")
                                        .Set("taskPanelController", "counterAllForUnlock", "find:AllLockedCount")
                                        .Set("taskPanelController", "counterForAssociate", "find:AllAssocCount")
                                        .Set("taskPanelController", "counterForNAssociate", "find:RemoveNAssocCount")
                                        .Set("taskPanelController", "counterChainMatch", "find:ChainCount")
                                        .Set("taskPanelController", "counterSpeedMatch", "find:SpeedMatchCount")
                                        .Set("taskPanelController", "counterMultyMatch", "find:MultyMatchCount")
                                        .Set("taskPanelController", "counterChainFromAssoc", "find:ChainAssocCount")
                                        .Set("taskPanelController", "goFirstGridSolvedTime", "find:SolveFirstGridByNTime")
                                        .Set("taskPanelController", "goNGridSolvedTime", "find:SolveNGrids")
                                        .Set("taskPanelController", "goSpeedMatch", "find:SpeedMatch")
                                        .Set("taskPanelController", "goAllForUnlock", "find:AllLocked")
                                        .Set("taskPanelController", "goForAssociate", "find:AllAssoc")
                                        .Set("taskPanelController", "goNAssociate", "find:RemoveNAssoc")
                                        .Set("taskPanelController", "goChainFromAssoc", "find:ChainAssoc")
                                        .Set("taskPanelController", "goNforUnlock", "find:UnlockNLocked")
                                        .Set("taskPanelController", "goChainMatch", "find:Chain")
                                        .Set("taskPanelController", "goMultyMatch", "find:MultyMatch")
                                        .Set("taskPanelController", "TasksGlowAnimations", "find:SolveFirstGridByNTime,TargetScore,SpeedMatch,AllLocked,AllAssoc,SolveNGrids,RemoveNAssoc,ChainAssoc,UnlockNLocked,Chain,MultyMatch")
                                        .Kids(Goal("SolveFirstGridByNTime", taskId: 1), Goal("SpeedMatch", "SpeedMatch", 3),
                                            Goal("AllLocked", "unlockAllTiles"), Goal("AllAssoc", "matchAllAssociate"), Goal("SolveNGrids"),
                                            Goal("RemoveNAssoc", "matchNAssociate"), Goal("ChainAssoc", "ChainAssociateToN", 8),
                                            Goal("UnlockNLocked", "unlockNTiles"), Goal("Chain", "ChainToN", 10), Goal("MultyMatch", "MultyMatch", 11)),
                                    O("Pause", "UISprite", "Pause").Set("Pause", "_Sprite", "find:Pause"),
                                    BoostsPanel(),
                                    MatchScale("SpeedMatchScale", "SpeedMatchLevel").Set("BonusMatchScaleController", "isSpeedMatch", true),
                                    MatchScale("MultiMatchScale", "MultiMatchLevel"),
                                    MatchScale("ChainScale", "ChainLevel"),
                                    O("TwoMatchTime", "UISprite").Kids(O("FreezeTimer", "UILabel")))),
                            O("LevelEndPopups", "UIPanel"),
                            PausePanel(),
                            O("LevelCompleted", "UIPanel", "levelCompletedController")
                                .Set("levelCompletedController", "_allScoreCounterInGame", "find:Scores")
                                .Set("levelCompletedController", "_stepsLabel", "find:Steps")
                                .Set("levelCompletedController", "_DecreaseTime", "find:Timer"),
                            BoostUiEffects()),
                        O("SpiralCubs", "spiralCubsManager").Kids(
                            O("SpiralCube1", "MeshRenderer").Inactive(), O("SpiralCube2", "MeshRenderer").Inactive(), O("SpiralCube3", "MeshRenderer").Inactive())),
                ["Prefabs/Tile"] = O("Tile", "MeshRenderer", "BoxCollider", "Cube")
                    .Set("Cube", "SelectionPrefab", "prefab:Prefabs/TileSelected")
                    .Set("Cube", "TapEffectPrefab", "prefab:Prefabs/TileHint"),
                ["Prefabs/TileSelected"] = O("Selected", "UISprite"),
                ["Prefabs/TileHint"] = O("Hint", "UISprite"),
                // Level 4's tutorial arrows (GridController): turn the grid, zoom it.
                ["Prefabs/FueArrowForRotate"] = O("FueArrowForRotate", "UIWidget", "arrowForRotateInFue")
                    .Set("arrowForRotateInFue", "_SpriteAnimation", "find:RotateArrow")
                    .Set("arrowForRotateInFue", "_Widget", "find:FueArrowForRotate")
                    .Set("arrowForRotateInFue", "_UiAnchor", "find:RotateArrow")
                    .Kids(O("RotateArrow", "UISprite", "UISpriteAnimation", "UIAnchor").Set("UISprite", "spriteName", "arrow_rotate")),
                ["Prefabs/FueArrowsForZoom"] = O("FueArrowsForZoom", "UIWidget", "arrowsForZoomController")
                    .Set("arrowsForZoomController", "_SpriteAnimation1", "find:ZoomArrow1")
                    .Set("arrowsForZoomController", "_SpriteAnimation2", "find:ZoomArrow2")
                    .Set("arrowsForZoomController", "_Widget", "find:FueArrowsForZoom")
                    .Set("arrowsForZoomController", "_UiAnchor1", "find:ZoomArrow1")
                    .Set("arrowsForZoomController", "_UiAnchor2", "find:ZoomArrow2")
                    .Kids(O("ZoomArrow1", "UISprite", "UISpriteAnimation", "UIAnchor").Set("UISprite", "spriteName", "arrow_zoom"),
                        O("ZoomArrow2", "UISprite", "UISpriteAnimation", "UIAnchor").Set("UISprite", "spriteName", "arrow_zoom")),
                ["Location1"] = O("Location1", "LocationAmbientController"),
                ["Location2"] = O("Location2", "LocationAmbientController"),
                ["Prefabs/LevelInfoWindow"] = O("levelInfoWin", "UIPanel", "levelInfoWin")
                    .Set("levelInfoWin", "levelNumber", "find:LevelNumber")
                    .Set("levelInfoWin", "tasks", "find:Task1,Task2,Task3,Task4")
                    .Set("levelInfoWin", "enbldStars", "find:Star1,Star2,Star3")
                    .Set("levelInfoWin", "dsbldStars", "find:NoStar1,NoStar2,NoStar3")
                    .Set("levelInfoWin", "PosForOneTask", new List<float> { 0f })
                    .Set("levelInfoWin", "PosForTwoTask", new List<float> { 20f, -20f })
                    .Set("levelInfoWin", "PosForThreeTask", new List<float> { 40f, 0f, -40f })
                    .Set("levelInfoWin", "PosForFourTask", new List<float> { 60f, 20f, -20f, -60f })
                    .Kids(
                        O("LevelNumber", "UILabel"),
                        O("Task1", "UILabel", "UIAnchor").Inactive().Kids(O("Task1Icon", "UISprite", "UIAnchor")),
                        O("Task2", "UILabel", "UIAnchor").Inactive().Kids(O("Task2Icon", "UISprite", "UIAnchor")),
                        O("Task3", "UILabel", "UIAnchor").Inactive().Kids(O("Task3Icon", "UISprite", "UIAnchor")),
                        O("Task4", "UILabel", "UIAnchor").Inactive().Kids(O("Task4Icon", "UISprite", "UIAnchor")),
                        O("NoStar1", "UISprite"), O("NoStar2", "UISprite"), O("NoStar3", "UISprite"),
                        O("Star1", "UISprite").Inactive(), O("Star2", "UISprite").Inactive(), O("Star3", "UISprite").Inactive(),
                        O("StarScore1", "UILabel", "StarRequimentsController").Set("StarRequimentsController", "NumberOfStar", "First"),
                        O("StarScore2", "UILabel", "StarRequimentsController").Set("StarRequimentsController", "NumberOfStar", "Second"),
                        O("StarScore3", "UILabel", "StarRequimentsController").Set("StarRequimentsController", "NumberOfStar", "Third"),
                        O("levelInfoPlay", "UISprite", "playButton").Set("playButton", "parent", "find:levelInfoPlay"),
                        O("levelInfoBack", "UISprite", "CloseLevelInfo"),
                        // The friends' best scores on the level.
                        LeaderBoard().Set("LeaderBoardController", "LBWhere", "inLevInfo")),
                ["Prefabs/LevelCompletedWind"] = O("LevelCompletedWind", "UIPanel", "levelCompletedWinManager")
                    .Set("levelCompletedWinManager", "levelNumber", "find:CompletedLevelNumber")
                    .Set("levelCompletedWinManager", "actvStars", "find:WonStar1,WonStar2,WonStar3")
                    .Set("levelCompletedWinManager", "deactvStars", "find:WonNoStar1,WonNoStar2,WonNoStar3")
                    .Set("levelCompletedWinManager", "YouScoreLabel", "find:YourScore")
                    .Set("levelCompletedWinManager", "BonusScoreLabel", "find:BonusScore")
                    .Set("levelCompletedWinManager", "TotalScoreLabel", "find:TotalScore")
                    .Set("levelCompletedWinManager", "CoinsLabel", "find:Coins")
                    .Set("levelCompletedWinManager", "CoinsUiLabel", "find:Coins")
                    .Set("levelCompletedWinManager", "_levelCompletedWindow", "find:LevelCompletedWind")
                    .Set("levelCompletedWinManager", "ContinueButtonAnchor", "find:Continue")
                    .Set("levelCompletedWinManager", "ContinueButtonDepthController", "find:Continue")
                    .Set("levelCompletedWinManager", "CoinsEffect", "find:CoinsFx")
                    .Set("levelCompletedWinManager", "StarsEffect", "find:StarsFx")
                    .Set("levelCompletedWinManager", "FbButton", "find:FbButton")
                    .Set("levelCompletedWinManager", "LeaderBoard", "find:LeaderBoard")
                    .Kids(
                        O("CompletedLevelNumber", "UILabel"),
                        Fx("WonStar1").Inactive(), Fx("WonStar2").Inactive(), Fx("WonStar3").Inactive(),
                        O("WonNoStar1", "UISprite"), O("WonNoStar2", "UISprite"), O("WonNoStar3", "UISprite"),
                        Counter("YourScore"), Counter("BonusScore"), Counter("TotalScore"), Counter("Coins"),
                        Fx("CoinsFx").Inactive(), Fx("StarsFx", "ParticleSystem").Inactive(),
                        FbButtonOnWin().Inactive(),
                        LeaderBoard().Inactive(),
                        O("Continue", "UISprite", "UIAnchor", "UIButton", "ChangeAllElementsDepth")
                            .Set("ChangeAllElementsDepth", "_otheElements", new List<GameObject>())
                            .Set("UIButton", "onClick", "call:LevelCompletedWind.ClickContinue")),
                ["Prefabs/LevelFailedPrefab"] = LevelFailed("LevelFailed"),
                ["Prefabs/LevelFailedAdditivePrefab"] = LevelFailed("LevelFailedAdditive"),
                ["FX_Prefabs/FinalPointsTrail"] = O("FinalPointsTrail", "TrailFXController").Set("TrailFXController", "NeedDestroyOnFinish", true),
            };
        }

        // A match counter's scale (speed-match, multi-match, chain) with its level label.
        static Obj MatchScale(string name, string level)
        {
            // The scale object's TweenAlpha and ScalePanel fields both point at itself, and
            // labelNumber points at the child label named by the second argument.
            // MatchScale("ChainScale", "ChainLevel") gives a ChainScale object with a ChainLevel
            // label, which GridController finds as CmController through "find:ChainScale". Only
            // the SpeedMatchScale call site sets isSpeedMatch, to true; the other two leave it
            // unset here. Each call gets its own empty _otheElements list.
            return O(name, "UISprite", "TweenAlpha", "BonusMatchScaleController")
                .Set("BonusMatchScaleController", "TweenAlpha", "find:" + name)
                .Set("BonusMatchScaleController", "ScalePanel", "find:" + name)
                .Set("BonusMatchScaleController", "labelNumber", "find:" + level)
                .Set("BonusMatchScaleController", "_otheElements", new List<GameObject>())
                .Kids(O(level, "UILabel"));
        }
    }
}
