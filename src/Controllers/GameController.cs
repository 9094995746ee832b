/*
 * Sets up a level scene. Start positions and shows the persistent location object, marks boosts
 * whose current rank has no lifetime as available, and registers this controller in
 * ObjectsManager. LevelLoadCompleted then places the grid at the spawn point and starts the UI.
 * Gameplay begins in StartGamePlay, either at once for marker 0 or when a "RunGamePlay" message
 * arrives. OnDestroy hides the location and removes both message listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using Controllers;
using Core.Data;
using Core;
using Core.Managers;

namespace Controllers
{
    public class GameController : MonoBehaviour
    {
        public Vector3 boundsSize;
        public List<string> _tasksText;
        private GridController _gridController;

        public ui.UIManager _UiManager;
        public MainController _MainController;

        public Transform symbolsParent;
        public CameraController _cam;

        public bool itIsZeroLevel;

		public Transform Grid;
        public Transform SpawnPoint;

		public GameObject LevelInfoPrefab;

		public Vector3[] LocationsPos;

        private void Start()
        {

				ObjectsManager.UiManager.levelTime = ParamsManager.ActualLevelData.time;
				
				// Markers below 51 use LocationsPos[0] and all others use LocationsPos[1], so the
				// array needs at least two entries.
				if(ObjectsManager.MainController.ActualLevelData.markerId < 51)
				{
					LocationsManager.Location.transform.position = LocationsPos[0];
				}
				else
				{
					LocationsManager.Location.transform.position = LocationsPos[1];
				}
				LocationsManager.Location.SetActive(true);
				// Kept across scene loads; OnDestroy only deactivates it rather than destroying
				// it.
				DontDestroyOnLoad(LocationsManager.Location);
			
		
		foreach(BoostData boost in GameDataManager.GetInstance().boostData)
            {
                 // ActualRang is 1-based, so rank 1 reads Rangs[0]. A LifeTime of 0 makes the
                 // boost available, and other boosts keep their current flag.
                 if(boost.Rangs[boost.ActualRang-1].LifeTime == 0)
                    boost.Avaliable = true;
            }
			
			Mlog.Log("Game Controller On Scene!!!");
			
            ObjectsManager.GameController = this;
            _MainController = MainController.GetMainController();

            Messenger.AddListener("BackToMainMenu", BackToMenu);
            _UiManager = ObjectsManager.UiManager;

			LevelLoadCompleted();
        }
		
        void OnDestroy()
        {
			
			LocationsManager.Location.SetActive(false);
            ObjectsManager.GameController = null;
            Messenger.RemoveListener("BackToMainMenu", BackToMenu);
            Messenger.RemoveListener("RunGamePlay", StartGamePlay);
        }

        public static GridData LoadGridbyNameGridData(string name)
        {
            // The null-conditional comparison yields false both when the dictionary is missing and
            // when the name is absent, so either case returns null.
            if(GameDataManager.GetInstance().PredefinedLevelsData?.ContainsKey(name) == true)
                return GameDataManager.GetInstance().PredefinedLevelsData[name];
            return null;
        }
        private void LevelLoadCompleted()
        {
			ObjectsManager.AudioManager.LoadGameSounds();
			
			Mlog.Log("LevelLoadCompleted-POINT");
			
            if (SpawnPoint == null)
            {
			    // Falls back to the first object tagged "sp" when none was assigned on the
			    // component.
			    SpawnPoint = GameObject.FindGameObjectWithTag("sp").transform;
            }
            _UiManager = ObjectsManager.UiManager;

			GameObject topPanelObj = GameObject.Find("TopPanel(Clone)");
			
			if(topPanelObj != null)
			{
				Mlog.Log("TOP PANEL FINDED!!!", topPanelObj);
				topPanelObj.SetActive(false);
			}

            Grid.position = SpawnPoint.position;
            _gridController = Grid.GetComponent<GridController>();
            // The bounds are centred on the grid after it has moved to the spawn point, so the
            // move must come first.
            _gridController.LocationBounds = new Bounds(_gridController.transform.position, boundsSize);

            _UiManager.StartGame();

            Messenger.AddListener("RunGamePlay", StartGamePlay);
			
			if(MainController.GetMainController().ActualLevelData.markerId == 0)
			{
				this.itIsZeroLevel = true;
			}

			Mlog.Log("it is zero level: " + this.itIsZeroLevel + " marker id: " + MainController.GetMainController().ActualLevelData.markerId);
			
			// itIsZeroLevel is only ever set to true here, so marker 0, or a component already
			// flagged beforehand, starts play without waiting for "RunGamePlay".
			if(this.itIsZeroLevel)
			{
				this.StartGamePlay();
			}
        }

        private void StartGamePlay()
        {
			Mlog.Log("StartGamePlay-POINT");
            Messenger.Broadcast("CloseBack");
            _UiManager.loadingComlete = true;
            _cam.ControllEnabled = true;
            Messenger.Broadcast("ApplyData");
        }

        public void BackToMenu()
        {
            Messenger.Broadcast("EndTaskData");
            _UiManager.loadingComlete = false;
        }
    }
}
