/*
 * Shows the goal icons for the current level's tasks. Start hides the panel when the level's
 * markerId is 0, registers itself with ObjectsManager, reads the task count, and subscribes
 * StartLevel and EndLevel to "StartTaskData" and "EndTaskData"; OnDestroy removes both listeners.
 * StartLevel reloads the tasks from MainController and calls AddTasks, which turns on one icon
 * object per task id and lays the icons out in order. EndLevel destroys the objects in taskPrefabs
 * and clears the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core.Data;
using Core.Managers;

public class taskPanelController : MonoBehaviour {

    /// <summary>
    /// Task type ids as stored in each task's id. AddTasks switches on them, and ids outside 1 to
    /// 11 match no case and are ignored.
    /// </summary>
    private const Int32 taskSolveFirstGrid = 1,
        taskGetNScore = 2,
        taskspeedMatchToN = 3,
        taskAllLocked = 4,
        taskAllAssociate = 5,
        tasksolveNGridsForMSeconds = 6,
        taskRemoveNAssocPairs = 7,
        taskChainAssociate = 8,
        taskUnlockNLockedTiles = 9,
        taskChain = 10,
        taskmultiMatchToN = 11;

    /// <summary>
    /// When assigned, its Count overrides the task count read from MainController, but the tasks
    /// are still read from panelTasks.TaskList, so the count must not exceed that list's length.
    /// </summary>
    public List<task> levelTasks;
    private tasks panelTasks;
    public GameObject taskElementPrefab;
    public int tasksCount;
    public Vector3 topLabesPos;
    public MainController _MainController;
    public List<GameObject> taskPrefabs;
    public float gap;
    private GameDataManager meneger;
    public List<UILabel> tasksText = new List<UILabel>();
    public List<TaskData> _taskData = new List<TaskData>();
    List<TaskLabel> tasksControllers = new List<TaskLabel>();
    private Transform _transform;
    public Vector3[] positionsForIcons;
    public UILabel targetScore;
    public UILabel counterFirstGridSolvedTimer;
    public GameObject goFirstGridSolvedTime;
    public UILabel counterNGridSolvedTimer;
    public UILabel counterNGridSolvedCounter;
    public GameObject goNGridSolvedTime;
    public UILabel counterNforUnlock;
    public GameObject goNforUnlock;
    public UILabel counterAllForUnlock;
    public GameObject goAllForUnlock;
    public UILabel counterForAssociate;
    public GameObject goForAssociate;
    public UILabel counterChainMatch;
    public GameObject goChainMatch;
    public UILabel counterSpeedMatch;
    public GameObject goSpeedMatch;
    public UILabel counterMultyMatch;
    public GameObject goMultyMatch;
    public UILabel counterChainFromAssoc;
    public GameObject goChainFromAssoc;
    public GameObject GoalsPanel;
    public UILabel counterForNAssociate;
    public GameObject goNAssociate;
    public GameObject needScorePanel;
    //value for animations
    public TaskAnimationController[] TasksGlowAnimations;

    private void Start()
    {
        // SetActive(false) does not end Start, so the panel still registers itself and subscribes
        // its listeners while hidden.
        if(ParamsManager.ActualLevelData.markerId == 0)
        {
            gameObject.SetActive(false);
        }

        ObjectsManager.TaskPanelController = this;

        _transform = transform;
        _MainController = MainController.GetMainController();
        panelTasks = _MainController._ActualTasks;
    
        tasksCount = panelTasks.TaskList.Count;
        if (levelTasks != null) {
            tasksCount = levelTasks.Count;
        }

        // Subscribed in Start and removed in OnDestroy, so a "StartTaskData" message sent before
        // Start runs is missed.
        Messenger.AddListener ("StartTaskData", StartLevel);
        Messenger.AddListener("EndTaskData", EndLevel);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener ("StartTaskData", StartLevel);
        Messenger.RemoveListener ("EndTaskData", EndLevel);
    }

    public void StartLevel()
    {
        _MainController = MainController.GetMainController();
        panelTasks = _MainController._ActualTasks;
        tasksCount = panelTasks.TaskList.Count;
        if (levelTasks != null)
        {
          tasksCount = levelTasks.Count;
        }
        AddTasks();

    }

    /// <summary>
    /// Plays only the first glow animation whose type matches, because the break stops after one;
    /// nothing happens when none match.
    /// </summary>
    public void PlayTaskAnimation(TaskAnimationController.AnimationType animationType)
    {
        foreach (var anim in TasksGlowAnimations.Where(o => o.TypeOfAnimation == animationType))
        {
            anim.PlayAnimation();
            break;
        }
    }

    public void EndLevel()
        {
       RemoveTasks();
    }

    public void AddTasks()
    {
        needScorePanel.SetActive(false);
        // _i counts placed icons and picks the next slot in positionsForIcons, so that array needs
        // an entry for every icon task. For task ids 2, 5 and 9, the associate icon takes slot 0
        // and the unlock-N icon takes slot 1, while the score task takes no slot.
        var _i = 0;
        bool needOpenGoals = false;
        for (int _taskNumber = 0; _taskNumber < tasksCount; _taskNumber++)
        {
            // Each type has a single icon object, so two tasks with the same id reuse it: the
            // later position wins while _i still moves on a slot.
            switch (panelTasks.TaskList[_taskNumber].id)
            {
                case taskAllAssociate:
                    goForAssociate.SetActive(true);
                    goForAssociate.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case taskAllLocked:
                    goAllForUnlock.SetActive(true);
                    goAllForUnlock.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case taskChain:
                    goChainMatch.SetActive(true);
                    goChainMatch.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case taskChainAssociate:
                    goChainFromAssoc.SetActive(true);
                    goChainFromAssoc.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                // The score goal uses its own panel instead of an icon slot, and it forces the
                // goals panel open.
                case taskGetNScore:
                    needScorePanel.SetActive(true);
                    needOpenGoals = true;
                    break;
                case taskRemoveNAssocPairs:
                    goNAssociate.SetActive(true);
                    goNAssociate.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case taskSolveFirstGrid:
                    goFirstGridSolvedTime.SetActive(true);
                    goFirstGridSolvedTime.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case taskUnlockNLockedTiles:
                    goNforUnlock.SetActive(true);
                    goNforUnlock.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case taskmultiMatchToN:
                    goMultyMatch.SetActive(true);
                    goMultyMatch.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case tasksolveNGridsForMSeconds:
                    goNGridSolvedTime.SetActive(true);
                    goNGridSolvedTime.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
                case taskspeedMatchToN:
                    goSpeedMatch.SetActive(true);
                    goSpeedMatch.transform.localPosition = positionsForIcons[_i];
                    _i++;
                    break;
            }
        }

        // GoalsPanel is hidden when no icon was placed unless a score goal is present. When icons
        // exist, its state is left as it was.
        if (_i == 0) 
        {
            GoalsPanel.SetActive(false);
        }
        if (needOpenGoals)
        {
            GoalsPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys the objects in taskPrefabs and clears the label and controller lists; the icon
    /// objects turned on by AddTasks stay active.
    /// </summary>
    public void RemoveTasks()
    {
        foreach (GameObject go in taskPrefabs)
        {
            Destroy(go);
        }
        taskPrefabs.Clear();
        tasksText.Clear();
        tasksControllers.Clear() ;
    }

}
