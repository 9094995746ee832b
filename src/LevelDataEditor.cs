/*
 * Start finds the level whose markerId equals the static selectedLevel and copies its steps, time,
 * star thresholds, tasks and per-round grid name, locked-tile counts and associate pair counts
 * into the public fields the UI edits. AddGrid and RemoveGrid change the round list. SaveData
 * parses the source again, rewrites or appends the matching level node through WriteLevel and
 * writes the whole JSON back. Pair names are read from params each time they are needed, so each
 * round's count list is indexed in the params order both when reading and when writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level editor data behind LevelParamsUI: holds one level's settings and rounds, read from and written back to
/// leveldata.txt in the documents folder, the file the game reads in level-editor mode (the bundled levels until
/// that file exists).
/// </summary>
public class LevelDataEditor : MonoBehaviour
{
    private const string LevelsFileName = "leveldata.txt";
    private const string LevelsResource = "params/leveldata";
    private const string ParamsFileName = "params.txt";
    private const string ParamsResource = "params/params";
    /// <summary>
    /// Task id 2 is the target-score task; it lives in TargetScore, never in the three task rows.
    /// </summary>
    private const int TargetScoreTaskId = 2;

    [Serializable]
    public class GridRoundData
    {
        public string gridName = string.Empty;
        public int customLockedTiles;
        public int assocLockedtiles;
        /// <summary>
        /// Pairs of each associate type, in the order of the params' associatePairs.
        /// </summary>
        public List<int> associatePairs = new List<int>();
    }

    /// <summary>
    /// The level the editor scene opens with; Select Level changes it and reloads the scene.
    /// </summary>
    private static int selectedLevel = 1;

    public int levelNumber = 1;
    public int Steps;
    public int TimeInSeconds;
    public int ScoreForthreeStar;
    public int StepsForSecondStar;
    public int TimeForSecondStar;
    public int TargetScore;
    /// <summary>
    /// Up to three non-score tasks in file order; id 0 marks an empty row, and the second value is
    /// only written for id 6.
    /// </summary>
    public int firstTaskID;
    public int firstTaskValue;
    public int firstTaskSecondValue;
    public int secondTaskID;
    public int secondTaskValue;
    public int secondTaskSecondValue;
    public int ThirdTaskID;
    public int thirdTaskValue;
    public int thirdTaskSecondValue;
    /// <summary>
    /// Ordinary tile type count, stored under the level's "tiles" key.
    /// </summary>
    public int customCubesTypesCount = 4;
    public List<GridRoundData> _GridsData = new List<GridRoundData>();

    void Start()
    {
        // selectedLevel is static, so it survives the scene reload in
        // ReloadSceneAndSelectNeedLevel and chooses the level read here.
        levelNumber = selectedLevel;
        // When "levels" is not an array, levels is null, nothing is read and the fields keep their
        // defaults.
        JSONArray levels = JSONNode.Parse(ReadDocumentOrResource(LevelsFileName, LevelsResource))["levels"].AsArray;
        for (int i = 0; levels != null && i < levels.Count; i++)
        {
            // There is no break: with duplicate markerIds the last match overwrites the fields,
            // including the round list.
            if (levels[i]["markerId"].AsInt == levelNumber)
            {
                ReadLevel(levels[i]);
            }
        }
    }

    private static string ReadDocumentOrResource(string fileName, string resource)
    {
        // The documents copy wins whenever it exists; the bundled resource is only the fallback.
        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), fileName);
        return File.Exists(path) ? File.ReadAllText(path) : (Resources.Load(resource) as TextAsset).text;
    }

    private static List<string> PairNames()
    {
        List<string> names = new List<string>();
        // The order of associatePairs fixes what each index in a round's associatePairs list
        // means.
        JSONNode pairs = JSONNode.Parse(ReadDocumentOrResource(ParamsFileName, ParamsResource))["params"]["associatePairs"];
        for (int i = 0; i < pairs.Count; i++)
        {
            names.Add((string)pairs[i]);
        }
        return names;
    }

    private void ReadLevel(JSONNode level)
    {
        Steps = level["steps"].AsInt;
        TimeInSeconds = level["time"].AsInt;
        customCubesTypesCount = level["tiles"].AsInt;
        ScoreForthreeStar = level["scoreForThreeStar"].AsInt;
        StepsForSecondStar = level["stepsForSecondStar"].AsInt;
        TimeForSecondStar = level["timeForSecondStar"].AsInt;
        // A level without an id 2 task leaves TargetScore at 0, which WriteLevel treats as no
        // score task.
        TargetScore = 0;
        List<JSONNode> others = new List<JSONNode>();
        JSONNode taskList = level["tasks"]["task"];
        // Tasks past the third non-score one reach no field, so the next save leaves them out.
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i]["id"].AsInt == TargetScoreTaskId)
            {
                TargetScore = taskList[i]["values"][0].AsInt;
            }
            else
            {
                others.Add(taskList[i]);
            }
        }
        // Example: tasks with ids 2, 6, 3 give TargetScore from the id 2 entry, first row id 6
        // with two values, second row id 3 and third row id 0.
        firstTaskID = others.Count > 0 ? others[0]["id"].AsInt : 0;
        firstTaskValue = TaskValue(others, 0, 0);
        firstTaskSecondValue = TaskValue(others, 0, 1);
        secondTaskID = others.Count > 1 ? others[1]["id"].AsInt : 0;
        secondTaskValue = TaskValue(others, 1, 0);
        secondTaskSecondValue = TaskValue(others, 1, 1);
        ThirdTaskID = others.Count > 2 ? others[2]["id"].AsInt : 0;
        thirdTaskValue = TaskValue(others, 2, 0);
        thirdTaskSecondValue = TaskValue(others, 2, 1);

        List<string> pairNames = PairNames();
        _GridsData = new List<GridRoundData>();
        // Round i reads lockedTiles[i] and modeAssociate[i], so those arrays are taken to follow
        // rounds by index.
        for (int i = 0; i < level["rounds"].Count; i++)
        {
            GridRoundData round = new GridRoundData();
            round.gridName = (string)level["rounds"][i];
            round.customLockedTiles = level["lockedTiles"][i]["custom"].AsInt;
            round.assocLockedtiles = level["lockedTiles"][i]["assoc"].AsInt;
            foreach (string pairName in pairNames)
            {
                round.associatePairs.Add(level["modeAssociate"][i][pairName].AsInt);
            }
            _GridsData.Add(round);
        }
    }

    private static int TaskValue(List<JSONNode> tasks, int n, int index)
    {
        // n picks the task row and index the value within it; a row past the end of tasks reads as
        // 0.
        return n < tasks.Count ? tasks[n]["values"][index].AsInt : 0;
    }

    /// <summary>
    /// A new round has an empty grid name, zero locked tiles and one zero count per current pair
    /// name, keeping it aligned with PairNames.
    /// </summary>
    public void AddGrid()
    {
        GridRoundData round = new GridRoundData();
        foreach (string pairName in PairNames())
        {
            round.associatePairs.Add(0);
        }
        _GridsData.Add(round);
    }

    /// <summary>
    /// Indices outside the list are ignored.
    /// </summary>
    public void RemoveGrid(int index)
    {
        if (index >= 0 && index < _GridsData.Count)
        {
            _GridsData.RemoveAt(index);
        }
    }

    /// <summary>
    /// Opens the editor again on the level with markerId level.
    /// </summary>
    public void ReloadSceneAndSelectNeedLevel(int level)
    {
        selectedLevel = level;
        // Reloading creates a fresh editor whose Start reads the new level; unsaved edits in the
        // current fields are lost.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Replaces the level with markerId levelNumber in leveldata.txt (or adds it), starting from
    /// the bundled levels when the file does not exist yet.
    /// </summary>
    public void SaveData()
    {
        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), LevelsFileName);
        // Reading the source at save time keeps every other level as the file holds it now; only
        // the matching node is rewritten.
        string source = ReadDocumentOrResource(LevelsFileName, LevelsResource);
        JSONNode json = JSONNode.Parse(source);
        JSONArray levels = json["levels"].AsArray;
        // A source with no levels array gets an empty one, so the first save of a level still
        // produces a levels list.
        if (levels == null)
        {
            levels = new JSONArray();
            json["levels"] = levels;
        }
        JSONClass level = null;
        for (int i = 0; i < levels.Count; i++)
        {
            // As in Start, the last level with this markerId is the one rewritten.
            if (levels[i]["markerId"].AsInt == levelNumber)
            {
                level = levels[i].AsObject;
            }
        }
        if (level == null)
        {
            // Start matches on markerId; name and id are filled so the new node resembles the
            // others.
            level = new JSONClass();
            level["name"] = "Level " + levelNumber;
            level["id"] = levelNumber.ToString();
            level["markerId"] = new JSONData(levelNumber);
            levels.Add(level);
        }
        WriteLevel(level);
        // Output always goes to the documents file, so after the first save later reads come from
        // it instead of the bundled levels.
        File.WriteAllText(path, json.ToString());
        Mlog.Log("level " + levelNumber + " saved to " + path);
    }

    private void WriteLevel(JSONClass level)
    {
        // Assigning keys replaces those entries on an existing node; keys this editor does not set
        // stay as they were.
        level["steps"] = new JSONData(Steps);
        level["time"] = new JSONData(TimeInSeconds);
        level["tiles"] = new JSONData(customCubesTypesCount);
        level["scoreForThreeStar"] = new JSONData(ScoreForthreeStar);
        level["stepsForSecondStar"] = new JSONData(StepsForSecondStar);
        level["timeForSecondStar"] = new JSONData(TimeForSecondStar);

        List<string> pairNames = PairNames();
        JSONArray rounds = new JSONArray();
        JSONArray lockedTiles = new JSONArray();
        JSONArray modeAssociate = new JSONArray();
        // Null rounds are skipped in all three arrays together, keeping rounds, lockedTiles and
        // modeAssociate the same length and aligned.
        foreach (GridRoundData round in _GridsData)
        {
            if (round == null)
            {
                continue;
            }
            rounds.Add(new JSONData(round.gridName));
            JSONClass locked = new JSONClass();
            locked["custom"] = new JSONData(round.customLockedTiles);
            locked["assoc"] = new JSONData(round.assocLockedtiles);
            // The special locked count has no field here and is always saved as 0.
            locked["special"] = new JSONData(0);
            lockedTiles.Add(locked);
            JSONClass associate = new JSONClass();
            // Counts pair with names by position; surplus entries on either side are not written.
            for (int i = 0; i < pairNames.Count && i < round.associatePairs.Count; i++)
            {
                associate[pairNames[i]] = new JSONData(round.associatePairs[i]);
            }
            modeAssociate.Add(associate);
        }
        level["rounds"] = rounds;
        level["lockedTiles"] = lockedTiles;
        level["modeAssociate"] = modeAssociate;

        JSONArray taskList = new JSONArray();
        // The score task goes first, and only when TargetScore is positive.
        if (TargetScore > 0)
        {
            taskList.Add(Task(TargetScoreTaskId, TargetScore, 0));
        }
        AddTask(taskList, firstTaskID, firstTaskValue, firstTaskSecondValue);
        AddTask(taskList, secondTaskID, secondTaskValue, secondTaskSecondValue);
        AddTask(taskList, ThirdTaskID, thirdTaskValue, thirdTaskSecondValue);
        JSONClass tasksNode = new JSONClass();
        tasksNode["task"] = taskList;
        level["tasks"] = tasksNode;
    }

    private static void AddTask(JSONArray taskList, int id, int value, int secondValue)
    {
        // Id 0 (and the score id, kept in TargetScore) means no task in that row.
        if (id > 0 && id != TargetScoreTaskId)
        {
            taskList.Add(Task(id, value, secondValue));
        }
    }

    /// <summary>
    /// Task ids 4 and 5 take no value, id 6 takes a count and a time, the others one value.
    /// </summary>
    private static JSONClass Task(int id, int value, int secondValue)
    {
        JSONClass node = new JSONClass();
        node["id"] = new JSONData(id);
        JSONArray values = new JSONArray();
        // Example: Task(6, 20, 30) gives values [20, 30], Task(4, 7, 0) gives [] and Task(3, 7, 9)
        // gives [7].
        if (id != 4 && id != 5)
        {
            values.Add(new JSONData(value));
        }
        if (id == 6)
        {
            values.Add(new JSONData(secondValue));
        }
        node["values"] = values;
        // Every saved task starts with complete false.
        node["complete"] = new JSONData(false);
        return node;
    }
}
