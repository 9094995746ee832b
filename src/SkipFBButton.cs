/*
 * Click handler for skipping the Facebook step. On the preload scene, once the zero level is
 * completed, it broadcasts startPreLoader. While that level is not completed, it copies the
 * level's data and tasks into the params and MainController, then loads GameLoader asynchronously.
 */
using UnityEngine;
using Core;
using Core.Data;
using Core.Managers;
using ui;

public class SkipFBButton : MonoBehaviour
{
	public bool itIsPreloadScene;
	UIManager _UiManager;
	MainController _mainController;

	// Use this for initialization
	void Start()
	{
		_UiManager = UIManager.GetUiManager();
		_mainController = MainController.GetMainController();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnClick()
	{
		if (SavesManager.LoadValueAsInt(MainController.ZeroFueLevelIsCompleted) == 1 && itIsPreloadScene)
		{
			Messenger.Broadcast("startPreLoader");
		}
		// The two checks are separate, so a saved value other than 0 or 1 runs neither branch.
		if (SavesManager.LoadValueAsInt(MainController.ZeroFueLevelIsCompleted) == 0)
		{
			LevelData needLevelData = GameDataManager.GetInstance().FuezeroLevelData;
			tasks needTask = GameDataManager.GetInstance().fuezeroTasks;
			
			// The zero level is played with 4 cubes.
			CubesBoostsResources.NUM_CUBESFORLEVEL = 4;
			ParamsManager.ActualLevelData = needLevelData;
			_mainController._ActualTasks = needTask;
			_mainController.ActualLevelData = needLevelData;
			_mainController.ActualLevelTasks = needTask.TaskList;
			
			_mainController.score = 0;
			_mainController.stars = 0;
			
			ParamsManager.NeedLevelLoad = "ZeroLevel";
			Application.LoadLevelAsync("GameLoader");
		}
	}
}
