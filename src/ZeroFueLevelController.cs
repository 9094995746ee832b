/*
 * Builds the localized task strings for the current level, hands them to the game controller and
 * then broadcasts RunGamePlay. Start fetches the MainController, and GetLevelInfo goes on only
 * when ActualLevelData is set. Otherwise no task text is built and gameplay is not signalled from
 * here.
 */
using UnityEngine;
using System.Collections.Generic;

using Core.Managers;
using Core.Data;

public class ZeroFueLevelController : MonoBehaviour {
    public Controllers.GameController _GameController;
    MainController _MainController;
    bool _levelIsCompleted = false;
    LevelData actualLevelData;


	// Use this for initialization
	void Start () {
        _MainController = MainController.GetMainController();
        GetLevelInfo();
    }

    public void GetLevelInfo()
    {
        actualLevelData = null;

        if (_MainController.ActualLevelData != null)
        {
            actualLevelData = _MainController.ActualLevelData;
            SetLevelInfo();
        }

    }



    private string SelectTaskText(int type, List<int> values)
    {
        var _taskCount = string.Empty;

        var _testBuf = GameDataManager.GetInstance().LocalizationData;

        // Takes the first entry of the localization record keyed by the task type number; the text
        // uses '|' and '~' as places for the task's values.
        _taskCount = (string)_testBuf[type.ToString()][0];

        // Types 4 and 5 get no substitution. Type 6 fills two places from values[0] and values[1],
        // and every other type fills '|' from values[0], so values must hold at least that many
        // items.
        if (type != 6 && type != 4 && type != 5)
        {
            _taskCount = _taskCount.Replace("|", values[0].ToString());
        }
        else if (type == 6)
        {
            _taskCount = _taskCount.Replace("|", values[0].ToString());
            _taskCount = _taskCount.Replace("~", values[1].ToString());
        }

        return _taskCount;
    }

    private void SetLevelInfo()
    {
        _GameController._tasksText = new List<string>();
        var _count = 0;

        foreach (task _taskElement in _MainController.ActualLevelTasks)
        {
            _GameController._tasksText.Add(SelectTaskText(_taskElement.id, _taskElement.values));
            _count++;
        }

        Messenger.Broadcast("RunGamePlay");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
