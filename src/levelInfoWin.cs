/*
 * Fills the level-info popup for the current level. Each time the popup is enabled it reads the
 * saved completion flag and star count, writes a localized text for each task, lays the task
 * labels out by task count and lights the earned stars. The task texts are also stored in
 * GameController._tasksText, and two Messenger events switch the back anchor's offset for layouts
 * with and without the leaderboard. Opening and closing save and restore the UI game state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controllers;
using Core.Data;
using Core.Managers;
using SimpleJSON;
using ui;
using UnityEngine;

public class levelInfoWin : UIWindow
{
    public UILabel levelNumber;

    GameObject UIRoot;

    public GameObject[] tasks;
    public UILabel targerTask;
    List<UILabel> tasksLabels;

    LevelData actualLevelData;

	public MainController _MainController;


	/// <summary>
	/// These fields are reset at the top of GetLevelInfo, so values from an earlier level never
	/// carry over.
	/// </summary>
	bool _levelIsCompleted;
	public GameController _GameController;

	public int oldLevelStars;

	public Vector2 anchorWithOutLB;
	public Vector2 anchorWithLB;
    public UIAnchor back;

	public List<float>PosForOneTask;
	public List<float>PosForTwoTask;
	public List<float>PosForThreeTask;
	public List<float>PosForFourTask;
	public Vector2 XzPoss;

	public List<GameObject> enbldStars= new List<GameObject>();
	public List<GameObject> dsbldStars = new List<GameObject>();

	void Awake()
	{
        _MainController = MainController.GetMainController();

		Messenger.AddListener("levInfoSetAnchorLB", SetAnchorWithLB);
		Messenger.AddListener("levInfoSetAnchor", SetAnchorWithOutLB);
	}

	void OnDestroy()
	{
		CloseUiWindow ();
		Messenger.RemoveListener("levInfoSetAnchorLB", SetAnchorWithLB);
		Messenger.RemoveListener("levInfoSetAnchor", SetAnchorWithOutLB);
	}

	public override void CloseUiWindow()
	{
		base.CloseUiWindow ();
		ObjectsManager.UiManager.GameStateNow = ObjectsManager.UiManager.PreviousGameState;
	}

	/// <summary>
	/// The UI Root is looked up lazily, because these messages can arrive before CreateUiWindow has
	/// found it.
	/// </summary>
	public void SetAnchorWithLB()
	{
		SetUiRoot ();
		back.container = UIRoot;
		back.pixelOffset = anchorWithLB;
	}

	void SetUiRoot()
	{
		if (UIRoot == null) {
			UIRoot = GameObject.Find ("UI Root");
		}
	}

	public void SetAnchorWithOutLB()
	{
		SetUiRoot ();
		back.container = UIRoot;
		back.pixelOffset = anchorWithOutLB;
	}

	/// <summary>
	/// The completion flag is parsed only when its saved string is non-empty, and bool.Parse throws
	/// on any text other than true or false. Stars are loaded only for completed levels, so an
	/// unfinished level shows 0.
	/// </summary>
	public void GetLevelInfo()
	{
		_levelIsCompleted = false;
		oldLevelStars = 0;
		actualLevelData = null;

		// When there is no ActualLevelData, nothing is laid out and the widgets keep their
		// previous contents.
		if (_MainController.ActualLevelData != null)
        {
            actualLevelData = _MainController.ActualLevelData;

			if ( SavesManager.SelectParameter(actualLevelData.name + ":completed:" ) != string.Empty )
			{
				_levelIsCompleted = bool.Parse(SavesManager.SelectParameter(actualLevelData.name + ":completed:" ));
			}

			if (_levelIsCompleted)
			{
				oldLevelStars = SavesManager.LoadValueAsInt(actualLevelData.name + ":stars:");
			}
			
			SetLevelInfo();
			
		}
	}

	// Use this for initialization
	void Start()
	{
		// Unity calls OnEnable before Start, so the level info is already filled in when the
		// window opens.
		CreateUiWindow( true );
		FUEMANAGER.GetFuemanager().OpenLevelInfo(_MainController.ActualLevelData.markerId);
	}

	public override void CreateUiWindow(bool needAnimation = true)
	{
		base.CreateUiWindow (true);
		ObjectsManager.UiManager.PreviousGameState = ObjectsManager.UiManager.GameStateNow;
		ObjectsManager.UiManager.GameStateNow = ui.UIManager.GameState.LevelInfoInGame;
		UIRoot = GameObject.Find ("UI Root");
		ObjectsManager.AudioManager.InstanceSound( AudioManager.SoundsType.PopUpOpen );
	}

	void OnEnable()
	{
		_GameController = ObjectsManager.GameController;
		GetLevelInfo ();
	}

	void SetLevelInfo()
	{
		// A new list is made on each refresh, so re-enabling the popup doesn't pile up duplicate
		// task texts.
		_GameController._tasksText = new List<string> ();
		foreach (GameObject task in tasks)
		{
			task.SetActive(false);
		}
		int counter = 0;
		foreach (var item in _MainController.ActualLevelTasks)
		{
			// Tasks fill slots in order, so the tasks array must have at least as many entries as
			// the level has tasks.
			tasks[counter].SetActive(true);
			tasks[counter].GetComponent<UILabel>().text = (SelectTaskText(item.id, item.values));
			_GameController._tasksText.Add (SelectTaskText(item.id, item.values));
			counter++;
		}
		// Each count has its own offset list, indexed by task position. Four tasks also shrink the
		// font to 23 and the line spacing to -8, and any count outside 1 to 4 leaves the anchors
		// unchanged.
		switch (_MainController.ActualLevelTasks.Count) {
		case 1:
			tasks [0].GetComponent<UIAnchor> ().pixelOffset = new Vector2 (XzPoss.x, PosForOneTask[0]);
			CerteinPoint (tasks [0]);
			break;
		case 2:
			for( int i = 0; i < _MainController.ActualLevelTasks.Count; i++)
			{
				tasks[i].GetComponent<UIAnchor> ().pixelOffset = new Vector2 (XzPoss.x, PosForTwoTask[i]);
				CerteinPoint (tasks [i]);
			}
			break;
		case 3:
			for( int i = 0; i < _MainController.ActualLevelTasks.Count; i++)
			{
				tasks[i].GetComponent<UIAnchor> ().pixelOffset = new Vector2 (XzPoss.x, PosForThreeTask[i]);
				CerteinPoint (tasks [i]);
			}
			break;
		case 4:
			for( int i = 0; i < _MainController.ActualLevelTasks.Count; i++)
			{
				UILabel taskLabel = tasks[i].GetComponent<UILabel>();
				taskLabel.fontSize = 23;
				taskLabel.spacingY = -8;
				tasks[i].GetComponent<UIAnchor> ().pixelOffset = new Vector2 (XzPoss.x, PosForFourTask[i]);
				CerteinPoint (tasks [i]);
			}
			break;
		}
		foreach (GameObject star in enbldStars)
		{
			star.SetActive(false);
		}
		// The first oldLevelStars entries are switched on, so 2 lights indices 0 and 1. dsbldStars
		// is never touched here.
		for(int i = 0; i < oldLevelStars; i++)
		{
			enbldStars[i].SetActive(true);
		}

		// SHOW THE ACTUAL LEVEL NUMBER.
		levelNumber.text = Language.Get(levelCompletedController.LEVEL_LOCALIZATION_KEY) + " " + actualLevelData.markerId;
	}

	void CerteinPoint(GameObject go)
	{
		UILabel taskLabel = go.GetComponent<UILabel>();
		// When a label is taller than 32 pixels, its child sprite's anchor moves to (-190, 12).
		if (taskLabel.height > 32)
		{
			go.GetComponentInChildren<UISprite>().GetComponent<UIAnchor>().pixelOffset = new Vector2(-190, 12);
		}

	}

	// Update is called once per frame
	void Update()
	{
		
	}
	

	string SelectTaskText (int type ,List<int> values)
	{
		string taskTexTemplate = string.Empty;

		string textLocalizationKey = string.Empty;

        SimpleJSON.JSONNode localizationData = GameDataManager.GetInstance().LocalizationData;
        // The localization key is element 0 of the JSON node stored under the task type's number.
        textLocalizationKey = (string)localizationData[type.ToString()][0];

		taskTexTemplate = Language.Get(textLocalizationKey);
            
		// Types other than 4, 5 and 6 put values[0] in place of '|'. Type 6 also puts values[1] in
		// place of '~'. Types 4 and 5 are returned as translated, so a type 1 template "Get |
		// stars" with values [3] becomes "Get 3 stars".
		if((type != 6)&&(type != 4)&&(type != 5))
		{
			taskTexTemplate = taskTexTemplate.Replace ( "|",  values[0].ToString ());
		}
		else
		{
			if(type == 6 )
			{
				taskTexTemplate = taskTexTemplate.Replace ( "|",  values[0].ToString ());
				taskTexTemplate = taskTexTemplate.Replace ( "~",  values[1].ToString ());
			}

		}
		return taskTexTemplate;
	}
}
