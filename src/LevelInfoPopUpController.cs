/*
 * Fills the level info popup each time it is enabled: reads the current level from MainController,
 * loads its completion flag, stars and score from SavesManager under keys built from the level
 * name, and shows them together with the level's tasks and star thresholds. GetLevelInfo resets
 * the cached values first, so a level that is not completed always shows zero points and no stars.
 * SetLevelInfo runs only when MainController has a current level.
 */
using System.Collections.Generic;
using Core.Data;
using DG.Tweening;
using UnityEngine;

public class LevelInfoPopUpController : MonoBehaviour {
	public UILabel           levelDescriptionText;
	public UILabel           levelName;
	public UILabel           levelNumber;
	public UILabel           PointsLabel;
	public UISprite[]        starsFromLevel;
	public UILabel[]         StarsRequirementsLabels;
	public GameObject[]      tasks;
	List<UILabel>            tasksLabels;
	List<UISprite>           taskSprites;
	LevelData                actualLevelData;
	public MainController    _MainController;

    public UISprite _levelIcon;


    // Use this for initialization
	void Awake () 
	{
	    _MainController = ObjectsManager.MainController;
	}
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    void OnEnable()
    {
      
        GetLevelInfo();
    }

    bool _levelIsCompleted = false;
    int _stars = 0;
    int pointsValue = 0;
    /// <summary>
    /// Stars and score are loaded only for a completed level; otherwise they keep the zero set at
    /// the top.
    /// </summary>
    public void GetLevelInfo()
    {
        _levelIsCompleted = false;
         _stars = 0;
        pointsValue = 0;
        actualLevelData = null;
        if (_MainController.ActualLevelData != null)
        {
            actualLevelData = _MainController.ActualLevelData;
            // The completion flag is parsed only when a value is saved; bool.Parse throws on any
            // text other than a boolean.
            if (SavesManager.SelectParameter(actualLevelData.name + ":completed:") != string.Empty)
                _levelIsCompleted = bool.Parse(SavesManager.SelectParameter(actualLevelData.name + ":completed:"));
            if (_levelIsCompleted)
            {
                _stars = SavesManager.LoadValueAsInt(actualLevelData.name + ":stars:");
                pointsValue = SavesManager.LoadValueAsInt(actualLevelData.name + ":score:");
            }
            SetLevelInfo();
        }
        

    }

    /// <summary>
    /// Maps a task type id from 1 to 11 to its display text, using values[0] and, for type 6, also
    /// values[1]. Any other id gives an empty string.
    /// </summary>
    string SelectTaskText(int type, List<int> values)
    {
        string TaskInText = string.Empty;

        switch (type)
        {
            case 1:
                TaskInText = "Solve the first grid in time: " + values[0].ToString(); 

                       
                break;
            case 2:
                TaskInText = "Get min scores " + values[0].ToString();
                break;
            case 3:
                TaskInText = "speedMatchTo " + values[0].ToString();
                        
                break;
            case 4:
                TaskInText = "Unlock all locked tiles " + values[0].ToString();
                break;
            case 5:
                TaskInText = "Remove all assoc pairs " + values[0].ToString();
                        
                break;
            case 6:
                TaskInText = "solve " + values[0].ToString() + " grids for " + values[1].ToString() + " seconds";
                break;
            case 7:
                TaskInText = "Remove associate pairs: " + values[0];
                        
                break;
            case 8:
                TaskInText = "Min chain associate length: " + values[0];
                break;
            case 9:
                TaskInText = "Unlock locked tiles: " + values[0];
                        
                break;
            case 10:
                TaskInText = "Min chain length: " + values[0];
                        
                break;
            case 11:
                TaskInText = "MultyMatch To: " + values[0];
                break;
        }
        return TaskInText;
    }

    void SetLevelInfo()
    {
        int taskCounter = 0;
        foreach (var task in _MainController.ActualLevelTasks)
        {
            // Assumes the tasks array has at least as many slots as the level has tasks. Slots
            // that are not used are hidden after the loop.
            tasks[taskCounter].SetActive(true);
            tasks[taskCounter].GetComponentInChildren<UILabel>().text = SelectTaskText(task.id, task.values);
            if (_levelIsCompleted)
            {
                // Completed levels show every task with one text color and the "done_task" sprite;
                // otherwise a second color and "undone_task". Completion is per level, not per
                // task.
                tasks[taskCounter].GetComponentInChildren<UILabel>().color = new Color((float)0 / (float)255, (float)96 / (float)255, (float)11 / (float)255, (float)255 / (float)255);
                tasks[taskCounter].GetComponentInChildren<UISprite>().spriteName = "done_task";
            }
            else
            {
                tasks[taskCounter].GetComponentInChildren<UILabel>().color = new Color((float)182 / (float)255, (float)81 / (float)255, (float)73 / (float)255, (float)255 / (float)255);
                tasks[taskCounter].GetComponentInChildren<UISprite>().spriteName = "undone_task";
            }
            taskCounter++;
        }
        for (int i = taskCounter; i < tasks.Length; i++)
            tasks[i].SetActive(false);
        
        PointsLabel.text = pointsValue.ToString();
        // Every star is blackened first and then the first _stars are whitened, so the saved star
        // count must not exceed starsFromLevel.Length.
        foreach (var x in starsFromLevel)
        {
            x.color = Color.black;
        
        }
        for (int starsCount = 0; starsCount < _stars; starsCount++)
        {
 
            starsFromLevel[starsCount].color = Color.white;
        }
        // There must be at least as many requirement labels as the level has star thresholds.
        for (int starsCount = 0; starsCount < actualLevelData._info.starPoints.Count; starsCount++)
        {
            StarsRequirementsLabels[starsCount].text = actualLevelData._info.starPoints[starsCount].ToString();
        }
        levelName.text = actualLevelData.name;
        // The icon sprite uses the last character of the level id, so an id ending in "3" shows
        // "location_3".
        _levelIcon.spriteName = "location_" +  actualLevelData.id.Substring((actualLevelData.id.Length - 1));
        // The number label is the level name without its first five characters; a name shorter
        // than five characters throws.
        levelNumber.text = actualLevelData.name.Substring((5));

    }
}
