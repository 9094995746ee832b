/*
 * Shows the countdown for a timed level task and, in N-grids mode, the number of grids still
 * needed; forOneGrid picks the mode. Start finds the positions of task id 6 (N grids) and id 1
 * (one grid) in ActualLevelTasks. Update then recomputes the remaining seconds each frame as task
 * value minus GridController.levelTime. When the task is met, the timer is hidden and the check
 * mark shown, once each. When time runs out with the task incomplete, the level ends.
 */
using UnityEngine;

public class labelInTasksGridsN : MonoBehaviour {

	MainController  _mainController;

	public UILabel _gridsCounter;
	public UILabel _Timer;

	public bool forOneGrid; //для настройки на 1 грид и 5 гридов
	int NGridsTasksIndex; //индекс таска 5 гридов
	int oneGridTasksIndex; //индекс таска 1 грид
	int needGrids;
	int timerTimeInSeconds;
	public GridController _GridController;
	public GameObject checkmatch;
    ui.UIManager _uiManager;
    string time;

	bool _checkMarkActivated = false;
	bool _timerDeActivated = false;
	
	
	void Start () {
        _Timer.enabled = true;
        _uiManager = ui.UIManager.GetUiManager();
		checkmatch.SetActive (false);
		_mainController = MainController.GetMainController ();
		int i = 0;
		// If a task id is missing, its index stays 0, so Update reads the first task instead.
		foreach (Core.Data.task singleTask in _mainController.ActualLevelTasks) {
			if (singleTask.id == 6){
				NGridsTasksIndex = i;
			}
			if (singleTask.id == 1){
				oneGridTasksIndex = i;
			}

			i++;
		}
	}

	void DeActiveTimer()
	{
		if (!_timerDeActivated)
		{
			if (forOneGrid == false)
			{
				_gridsCounter.enabled = false;
			}
			_Timer.enabled = false;
			_timerDeActivated = true;
		}
	}

	void ActivateCheckMark()
	{
		if (!_checkMarkActivated)
		{
		checkmatch.SetActive (true);
			_checkMarkActivated = true;
		}
	}

	void Update () {
		if (forOneGrid == false)
        {
			// For N grids, values[0] is the grid target and values[1] the time limit. Once no
			// grids are needed, the timer value stops updating and keeps its last number.
			needGrids = _mainController.ActualLevelTasks[NGridsTasksIndex].values[0] - _mainController._TaskValues.NgridsForTime;
		
		if (needGrids > 0)
		{
			_gridsCounter.text = needGrids.ToString();
			timerTimeInSeconds = (_mainController.ActualLevelTasks[NGridsTasksIndex].values[1]) - (int)_GridController.levelTime;
		}
		else{
			DeActiveTimer();
			ActivateCheckMark();
		}
		}
        else{
            
			timerTimeInSeconds = (_mainController.ActualLevelTasks[oneGridTasksIndex].values[0]) - (int)_GridController.levelTime;
			if (_mainController.ActualLevelTasks[oneGridTasksIndex].complete)
			{
				DeActiveTimer();
				 ActivateCheckMark();
			}
        }
		
        // Example: 75 s gives 75/60 = 1 and 75 % 60 = 15, so "01:15". 7 s gives "00: 07".
        if (timerTimeInSeconds > 0)
        {
           
            if (timerTimeInSeconds < 60)
            {
                _Timer.text = "00: " + timerTimeInSeconds.ToString();
                if (timerTimeInSeconds < 10)
                {
                    _Timer.text = "00: 0" + timerTimeInSeconds.ToString();
                }
            }
            if (timerTimeInSeconds >= 60)
            {
                if (Mathf.Floor(timerTimeInSeconds % 60) < 10)
                {
                    _Timer.text = "0" + (timerTimeInSeconds / 60).ToString() + ":0" + Mathf.Floor(timerTimeInSeconds % 60).ToString();
                }
                else
                {
                    _Timer.text = "0" + (timerTimeInSeconds / 60).ToString() + ":" + Mathf.Floor(timerTimeInSeconds % 60).ToString();
                }
            }
        }
		else{
            // EndLevel is called on every frame while the time is at or below zero and the task is
            // not complete.
            if (forOneGrid == true)
            {
				if (!_mainController.ActualLevelTasks[oneGridTasksIndex].complete)
				{
					_uiManager.EndLevel();
				}
            }
            else
            {
				if (!_mainController.ActualLevelTasks[NGridsTasksIndex].complete)
				{
					_uiManager.EndLevel();
				}
            }  
        }
	}
}
