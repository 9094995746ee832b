/*
 * Loads the game's static tables from JSON text assets into one shared singleton, where other code
 * reads levels, boosts, map, tasks, star thresholds and grids. Initialise starts a fixed chain in
 * which each reader ends by calling the next: localization, first-use events, params, levels,
 * boosts, map, tasks, star scores, suitable boosts and finally grids. The order matters because
 * level parsing reads paramData.associatePairs, and the grid step sends the load broadcasts once.
 * In level-editor mode the params, level and grid readers read text files from the user's
 * Documents folder instead of Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Data;
using System;
using SimpleJSON;
using Core.Managers;
using FUEData = fue.FUEEvent;

namespace Core.Managers
{
	/// <summary>
	/// Holds the parsed data. Only GetInstance can create it, because the constructor is private.
	/// </summary>
	public class GameDataManager
	{
        /// <summary>
        /// Set by ReadGridsData the first time it finishes, so the "loadPreloadMain" and
        /// "ApplyUserData" broadcasts happen at most once per instance.
        /// </summary>
        public bool userDataIsRead = false;
        public bool isOnline = false;
        public List<ShopItem> ShopDataItems;

        public List<Core.Data.AdditionalTaskData> _AdditionalTasksList = new List<AdditionalTaskData>();
		/// <summary>
		/// Resources paths, given without extension as Resources.Load expects, each read by its
		/// matching Read method.
		/// </summary>
		private string jsonBoosts = "params/boosts";
		private string jsonStars = "params/LevelsStars";
	    private string jsonLevels = "params/leveldata";
        private string jsonMap = "params/map";
	    private string jsonParams = "params/params";
	    private string jsonTask = "params/tasks";
	    private string jsonShop = "params/shop";
	    private string jsonBonuses = "params/bonuses";
	    private string jsonLocalization = "params/localizationData";
	    private string jsonSuitableBoosts = "params/suitableBoostsData";
	    private string jsonFUE = "params/FUE";
		private string jsonCollections = "params/collections";

        /// <summary>
        /// Filled by ReadLevelData. It holds only levels with a non-zero markerId; the level with
        /// markerId 0 goes to FuezeroLevelData.
        /// </summary>
        public List<LevelData> levels;
        /// <summary>
        /// Read/write alias for the same levels list, so assigning through it replaces what Levels
        /// returns.
        /// </summary>
        public List<LevelData> _levels
		{
			get
			{ 
				return levels;
			}
			set
			{
				levels = value;
			}
		}

        /// <summary>
        /// Read-only view of the same list that _levels exposes.
        /// </summary>
        public List<LevelData> Levels
        {
			get
			{
				return levels;
			}
        }
	    /// <summary>
	    /// Rebuilt by ReadBoostsData in file order; positions 0 to 5 are also handed to
	    /// BoostsActionsController.
	    /// </summary>
	    public List<BoostData> boostData;
		public List<markers> _allMarkers = new List<markers>();
		public List<Fogs> _FogData = new List<Fogs>();
		/// <summary>
		/// Map grid size, read as floats from the "maps" object in ReadMapData.
		/// </summary>
		public float rows;
		public float cols;

        /// <summary>
        /// Taken from ObjectsManager in Initialise; no shown code reads it.
        /// </summary>
        private DataLoaderFromArena _dataLoader;
		public List<TaskData> taskData;
        public ParamsData paramData;
		public FUEData _FueData;
        /// <summary>
        /// Grid layouts keyed by grid name. When names repeat, the first grid with that name is
        /// kept.
        /// </summary>
        public Dictionary<string, GridData> PredefinedLevelsData;
        /// <summary>
        /// Tasks of the level whose markerId is 0, kept apart from the levels list.
        /// </summary>
        public tasks fuezeroTasks;
        public LevelData FuezeroLevelData;
        //additional tasks
        public Dictionary<string, int> _AdditionalTasks = new Dictionary<string, int>();
        public List<CollectionData> collectData = new List<CollectionData>();
        public List<MapData> mapData = new List<MapData>();
	    public List<bonusData> _bonuses;
		/// <summary>
		/// FUE events appended by ReadFueData, which never clears this list first.
		/// </summary>
		public List<fue.FUEEvent> _FueEvents = new List<fue.FUEEvent>();
        public List<DataForLevelStars> LevelsStarsData = new List<DataForLevelStars>();
        /// <summary>
        /// Positions read from "params/mom" by ReadMapData and appended to this list.
        /// </summary>
        public List<Vector3> mapPositionsForMarkers = new List<Vector3>();
	    public List<SuitableBoostData> SuitablesDataForBoosts = new List<SuitableBoostData>();
	    public JSONNode LocalizationData = new JSONNode();
	    /// <summary>
	    /// Set by Initialise before loading starts, so later Initialise calls do nothing.
	    /// </summary>
	    public bool isInit = false;

        private static GameDataManager dataManager;

        private GameDataManager()
        {
        }

        /// <summary>
        /// Lazy singleton with double-checked locking. The lock is taken only while the instance is
        /// null, and the second null check stops two threads from each creating an instance.
        /// </summary>
        public static GameDataManager GetInstance()
        {
            if (dataManager == null)
            {
                lock (typeof(GameDataManager))
                {
                    if (dataManager == null)
                    {
                        dataManager = new GameDataManager();
                    }
                }
            }
            return dataManager;
        }

        /// <summary>
        /// Clears the shared instance under the same lock. The next GetInstance then builds a fresh
        /// object with isInit false, so Initialise will load everything again.
        /// </summary>
        public static void DestroyInstance()
        {
            if (dataManager != null)
            {
                lock (typeof(GameDataManager))
                {
                    if (dataManager != null)
                    {
                        dataManager = null;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the whole load chain, but only on the first call for this instance. isInit is set
        /// before loading begins.
        /// </summary>
        public void Initialise()
        {
	        if (!isInit)
	        {
				_dataLoader = ObjectsManager.DataLoaderFromArena;
		        isInit = true;
		        ReadLocalizationData();
	        }
        }

	    /// <summary>
	    /// Keeps the parsed localization tree as LocalizationData, then hands on to ReadFueData.
	    /// Resources.Load returns null for a missing asset, so res.text would then throw.
	    /// </summary>
	    private void ReadLocalizationData()
	    {
		    TextAsset res = Resources.Load(jsonLocalization) as TextAsset;
		    JSONNode json = new JSONNode();
			json = JSONNode.Parse(res.text);

		    LocalizationData = json;
		    ReadFueData();
	    }

	    /// <summary>
	    /// For each entry in "list", reads the Level number and the six keys boost1 to boost6, in
	    /// that order, into SuitableList. The loop bound j &lt; 7 starting at 1 gives exactly six
	    /// values. It then moves on to ReadGridsData, the last step of the chain.
	    /// </summary>
	    private void ReadSuitableBoosts()
	    {
			JSONNode json = new JSONNode();
			TextAsset res = Resources.Load(jsonSuitableBoosts) as TextAsset;
		    json = JSONNode.Parse(res.text);

	        for (int i = 0; i < json["list"].Count; i++)
	        {
		        SuitableBoostData boostData = new SuitableBoostData();
		        boostData.Level = json["list"][i]["Level"].AsInt;
		        boostData.SuitableList = new List<int>();
				for (int j = 1; j < 7; j++)
		        {
					boostData.SuitableList.Add(json["list"][i]["boost" + j].AsInt);
		        }
				SuitablesDataForBoosts.Add(boostData);
            }

            ReadGridsData();
        }

		/// <summary>
		/// Builds one FUEEvent per element of "FUEEvents", with its dialogs in file order. JSON
		/// keys differ from field names (for example "taskNumber" goes to taskID and
		/// "WhenOpenFueKey" to KeyMoment), so renaming a key in the asset means changing the string
		/// here.
		/// </summary>
		public void ReadFueData()
		{
			JSONNode json = new JSONNode();
			TextAsset res = Resources.Load(jsonFUE) as TextAsset;
			json = JSONNode.Parse(res.text);
			for (int i = 0; i < json["FUEEvents"].Count; i++)
			{
				fue.FUEEvent newFueDiaogEvent = new fue.FUEEvent();
				newFueDiaogEvent.intervalForChangeComixs = json["FUEEvents"][i]["intervalForChangeComix"].AsInt;
				newFueDiaogEvent.AutoChangeComix = json["FUEEvents"][i]["AutoChangeComixs"].AsBool;
				newFueDiaogEvent.nextOnComixTap= json["FUEEvents"][i]["NextOnTapComix"].AsBool;
				newFueDiaogEvent.fue_id = json["FUEEvents"][i]["fue_id"].AsInt;
				newFueDiaogEvent.KeyParameter = json["FUEEvents"][i]["KeyParameter"].AsInt;
				newFueDiaogEvent.priority = json["FUEEvents"][i]["priority"].AsInt;
				newFueDiaogEvent.ShowOne = json["FUEEvents"][i]["ShowOne"].AsBool;
				newFueDiaogEvent.stopCameraControll = json["FUEEvents"][i]["stopCameraControll"].AsBool;
				newFueDiaogEvent.stopGameControll = json["FUEEvents"][i]["stopGameControll"].AsBool;
				newFueDiaogEvent.KeyMoment = (string)json["FUEEvents"][i]["WhenOpenFueKey"];
				newFueDiaogEvent.taskID = json["FUEEvents"][i]["taskNumber"].AsInt;
				newFueDiaogEvent.needStopTime = json["FUEEvents"][i]["needStopTime"].AsBool;
			    newFueDiaogEvent.Delay = json["FUEEvents"][i]["delay"].AsFloat;

				// Dialogs are appended to the event's own _Dialogs list, so their order in the
				// JSON is the order they are stored.
				for (int dialogCount = 0; dialogCount < json["FUEEvents"][i]["dialogs"].Count; dialogCount++)
				{
					fue.FueDialog newDialog = new fue.FueDialog();
					newDialog.DelayToCanTapContinue = json["FUEEvents"][i]["dialogs"][dialogCount]["DelayToCanTapContinuefue"].AsFloat;
					newDialog.NeedTapWithOutLabel =  json["FUEEvents"][i]["dialogs"][dialogCount]["NeedTapWithOutLabel"].AsBool;
					newDialog.isCenterPosition = json["FUEEvents"][i]["dialogs"][dialogCount]["centerPosition"].AsBool;
					newDialog.needStopTime = json["FUEEvents"][i]["dialogs"][dialogCount]["needStopTime"].AsBool;
					newDialog.isLeftPosition = json["FUEEvents"][i]["dialogs"][dialogCount]["leftPositionOnScreen"].AsBool;
					newDialog.needBackBlack = json["FUEEvents"][i]["dialogs"][dialogCount]["needBackground"].AsBool;
					newDialog.canNextOnTap = json["FUEEvents"][i]["dialogs"][dialogCount]["canNextOnTap"].AsBool;
					newDialog.speaker = (string)json["FUEEvents"][i]["dialogs"][dialogCount]["speaker"];
					newDialog.DialogText = (string)json["FUEEvents"][i]["dialogs"][dialogCount]["DialogText"];
					newDialog.uiObject = (string)json["FUEEvents"][i]["dialogs"][dialogCount]["UIElementKey"];
					newFueDiaogEvent._Dialogs.Add(newDialog);
				}
				_FueEvents.Add(newFueDiaogEvent);
			}
			
			// Continues the chain. Params must load before ReadLevelData, which reads
			// paramData.associatePairs.
			ReadParamsData();
		}

        /// <summary>
        /// Parses the "params" object into a new ParamsData. The field is first reset to an empty
        /// ParamsData and only replaced by the filled one at the end, so during parsing it holds
        /// the empty object.
        /// </summary>
        public void ReadParamsData()
        {
	        JSONNode json = new JSONNode();
			// Editor mode reads params.txt from the Documents folder. Otherwise it reads the
			// bundled asset.
			if (!MainParams.GetMainParams().isLevelEditorMode)
			{
				TextAsset res = Resources.Load(jsonParams) as TextAsset;
				json = JSONNode.Parse(res.text);
			}
			else
			{
				string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
				string fileNameJsonParams = "params.txt";
				string pathToFileJsonParams = System.IO.Path.Combine(folderPath, fileNameJsonParams);
				string source = System.IO.File.ReadAllText (pathToFileJsonParams);
				json = JSONNode.Parse(source);
			}

			this.paramData = new ParamsData();
		    JSONClass parseJson = json["params"].AsObject;
		    ParamsData paramData = new ParamsData();
		    paramData.startLives =  parseJson["userData"]["lives"].AsInt;
		    paramData.NLivesForBuy = parseJson["LivesMarket"]["NLivesForBuy"].AsInt;
		    paramData.PriceForNLives = parseJson["LivesMarket"]["priceForNLives"].AsInt;
			// Daily bonus values are stored under the string keys "1" to "7", one per day entry in
			// the JSON.
			paramData._DailyBonusParams.Add("1" , parseJson["DailyBonus"]["1"].AsInt);
			paramData._DailyBonusParams.Add("2" , parseJson["DailyBonus"]["2"].AsInt);
			paramData._DailyBonusParams.Add("3" , parseJson["DailyBonus"]["3"].AsInt);
			paramData._DailyBonusParams.Add("4" , parseJson["DailyBonus"]["4"].AsInt);
			paramData._DailyBonusParams.Add("5" , parseJson["DailyBonus"]["5"].AsInt);
			paramData._DailyBonusParams.Add("6" , parseJson["DailyBonus"]["6"].AsInt);
			paramData._DailyBonusParams.Add("7" , parseJson["DailyBonus"]["7"].AsInt);
		    // coins and stars are read twice from userData, into startMoney/startStars and again
		    // into coins/stars below, so both pairs start equal.
		    paramData.startMoney = parseJson["userData"]["coins"].AsInt;
		    paramData.startStars = parseJson["userData"]["stars"].AsInt;
		    Mlog.Log("SCORE FOR ONE MONEY: "+(string) parseJson["OneMoneyFromScore"]);
		    paramData.ScoreForOneMoney = parseJson["OneMoneyFromScore"].AsInt;
		    paramData.ScoreFromOneTime = parseJson["ScoreFromOneTime"].AsInt;
		    paramData.ScoreFromOneStep = parseJson["ScoreFromOneStep"].AsInt;

			JSONClass scoreForTile = parseJson["scoreFromOneTiles"].AsObject;
		    paramData._ValuesForScoreMatch.customMatchValue = scoreForTile["custom"].AsInt;
		    paramData._ValuesForScoreMatch.associateMatchValue = scoreForTile["associate"].AsInt;
		    paramData._ValuesForScoreMatch.unlockAssociateTileValue = scoreForTile["unlockAssociate"].AsInt;
		    paramData._ValuesForScoreMatch.unlockCustomTileValue = scoreForTile["unlockCustom"].AsInt;

			paramData._ValuesForScoreMatch.MatchUnlockedCustomTile = scoreForTile["deleteUnlockedCustom"].AsInt;
			paramData._ValuesForScoreMatch.MatchUnlockedAssociateTile = scoreForTile["deleteUnlockedAssociate"].AsInt;
			// The associatePairs strings kept here are used by ReadLevelData both as JSON keys and
			// as numbers through int.Parse.
			for (int i = 0; i < parseJson["associatePairs"].Count; i++)
		    {
			    paramData.associatePairs.Add((string)parseJson["associatePairs"][i]);
		    }
			paramData.coins = parseJson["userData"]["coins"].AsInt;
			paramData.stars = parseJson["userData"]["stars"].AsInt;
			paramData.easyFactor = parseJson["gridGeneratorConfig"]["easyFactor"].AsInt;
			paramData.defaultDimenstion = parseJson["gridGeneratorConfig"]["defaultDimenstion"].AsInt;
			paramData.mediumFactor = parseJson["gridGeneratorConfig"]["mediumFactor"].AsInt;
			paramData.hardFactor = parseJson["gridGeneratorConfig"]["hardFactor"].AsInt;

			paramData.SpeedMatchDelaySeconds = parseJson["speedMatchConfig"]["delaySeconds"].AsInt;
			paramData.SpeedMatchMultiplierCount = parseJson["speedMatchConfig"]["multiplierCount"].AsInt;
			paramData.SpeedMatchMatchLimit = parseJson["speedMatchConfig"]["matchLimit"].AsInt;

			paramData.MultiMatchDelaySeconds = parseJson["multiMatchConfig"]["delaySeconds"].AsInt;
			paramData.MultiMatchMultiplierCount = parseJson["multiMatchConfig"]["multiplierCount"].AsInt;
			paramData.MultiMatchMatchLimit = parseJson["multiMatchConfig"]["matchLimit"].AsInt;

			// Reads boostSlots through json["params"], the same object as parseJson, into
			// BoostSlot entries with id, state string and unlocking level.
			for (int i = 0; i < json["params"]["boostSlots"].Count; i++)
			{
				JSONClass boostSlot = json["params"]["boostSlots"][i].AsObject;
			    BoostSlot slot = new BoostSlot();
				slot.id = boostSlot["id"].AsInt;
				slot.state = (string)boostSlot["state"];
				slot.unlockingLevel = boostSlot["unlockingLevel"].AsInt;
				paramData.boostSlots.Add(slot);
			}

		    this.paramData = paramData;

            ReadLevelData();
		}

        /// <summary>
        /// Rebuilds levels from the "levels" array. The level with markerId 0 is stored separately
        /// as FuezeroLevelData, and every other level goes into levels.
        /// </summary>
        public void ReadLevelData()
        {
	        JSONNode json = new JSONNode();
			if (!MainParams.GetMainParams().isLevelEditorMode)
			{
				TextAsset res = Resources.Load(jsonLevels) as TextAsset;
				json = JSONNode.Parse(res.text);
			}
			else
			{
				string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
				string fileNameLevelsData = "leveldata.txt";
				string pathToFileLevelsData = System.IO.Path.Combine(folderPath, fileNameLevelsData);
				string source = System.IO.File.ReadAllText (pathToFileLevelsData);
				json = JSONNode.Parse(source);
			}

            levels = new List<LevelData>();

            for (int i = 0; i < json["levels"].Count; i++)
            {
				// Counts every associate pair entry across all of this level's modeAssociate
				// entries. The total is stored as allAssocPairs.
				int allAssociatePairsCount = 0;
				JSONClass levelJson =json["levels"][i].AsObject;

                #region INIT_LEVEL_DATA

			    LevelData level = new LevelData();
				info levelInfo = new info();
				tasks levelTasks = new tasks();

			    level.name = (string)levelJson["name"];
			    level.starsForUnlock = levelJson["starsForUnlock"].AsInt;
				level.friendsForUnlock = levelJson["friendsForUnlock"].AsInt;
				level.id = (string) levelJson["id"];
				level.tiles = levelJson["tiles"].AsInt;
				

				#region READ_ASSOCIATE_PAIRS_FROM_JSON

				// For each associate pair name, repeats it as many times as the mode's value for
				// that name, then parses each copy to int. Example: with associatePairs
				// ["12","34"] and a mode {"12":2,"34":1}, the list is [12,12,34] and the counter
				// grows by 3. A non-numeric pair name makes int.Parse throw FormatException.
				for (int j = 0; j < levelJson["modeAssociate"].Count; j++)
				{
					
					List<string> associatePairsList = new List<string>();
					JSONClass associaMode =  levelJson["modeAssociate"][j].AsObject;
					foreach (string associatePair in paramData.associatePairs)
					{
						for (int z = 0; z < associaMode[associatePair].AsInt;z++)
						{
							associatePairsList.Add(associatePair);
						}
					}

					List<int> pair = new List<int>();
					foreach (string pairString in associatePairsList)
					{
						pair.Add(int.Parse(pairString));
						allAssociatePairsCount++;
					}
					level.associateModeData.Add(pair);
				}

				#endregion READ_ASSOCIATE_PAIRS_FROM_JSON

				#region READ_LOCKED_TILES_FROM_JSOV
				// Each lockedTiles entry becomes a dictionary with the fixed keys "custom",
				// "assoc" and "special".
				for (int j = 0; j < levelJson["lockedTiles"].Count; j++)
				{
					Dictionary<string, int> lockedTiles = new Dictionary<string, int>();
					JSONClass lockMode =  levelJson["lockedTiles"][j].AsObject;
					lockedTiles.Add("custom",lockMode["custom"].AsInt);
					lockedTiles.Add("assoc",lockMode["assoc"].AsInt);
					lockedTiles.Add("special",lockMode["special"].AsInt);
					level.lockedTilesData.Add(lockedTiles);
				}
				#endregion READ_LOCKED_TILES_FROM_JSON

				for (int j = 0; j < levelJson["rounds"].Count; j++)
				{
					level.rounds.Add((string)levelJson["rounds"][j]);
				}

				level.icon = (string)levelJson["icon"];
				level.time = levelJson["time"].AsInt;
				level.steps = levelJson["steps"].AsInt;
				level.unlockLevel = levelJson["unlockLevel"].AsInt;
				level.markerId = levelJson["markerId"].AsInt;
				level.allAssocPairs = allAssociatePairsCount;

                for (int j = 0; j < levelJson["tasks"]["task"].Count; j++)
                {
	                task todoTask = new task();
	                todoTask.id = levelJson["tasks"]["task"][j]["id"].AsInt;
	                for (int z = 0; z < levelJson["tasks"]["task"][j]["values"].Count; z++)
	                {
		                todoTask.values.Add(levelJson["tasks"]["task"][j]["values"][z].AsInt);
	                }
	                // Task ids are rewritten after reading: id 4 is stored as 9 and id 5 as 7.
	                // Other ids are kept as they are.
	                if (todoTask.id == 4)
	                {
		                todoTask.id = 9;
	                }
	                if (todoTask.id == 5)
	                {
		                todoTask.id = 7;
	                }
	                todoTask.complete = levelJson["tasks"]["task"][j]["complete"].AsBool;
	                levelTasks.TaskList.Add(todoTask);
                }

                #endregion INIT_LEVEL_DATA

                #region ADDITIONAL_TASKS_DATA

                List<AdditionalTaskData> additionalTasksData = new List<AdditionalTaskData>();
                for (int j = 0; j < levelJson["additionalTasks"].Count; j++)
                {
                    AdditionalTaskData data = new AdditionalTaskData();
                    JSONClass tasks = levelJson["additionalTasks"][j].AsObject;
                    data.id = tasks["id"].AsInt;
                    data.value = tasks["value"].AsInt;
	                data.seconsValue = tasks["SecondValue"].AsInt;
                    additionalTasksData.Add(data);
                }
                level._AdditionalTaskDatas = additionalTasksData;

                #endregion ADDITIONAL_TASKS_DATA

                // Only levels with a non-zero markerId get their Tasks set and join the list. If
                // several levels have markerId 0, the last one read wins.
                if (level.markerId != 0)
                {
	                level.Tasks = levelTasks;
                    levels.Add(level);
                }
                else
                {
	                fuezeroTasks = levelTasks;
					FuezeroLevelData = level;
                }
            }

            ReadBoostsData();
        }

        /// <summary>
        /// Builds boostData from "BoostsData", with names and descriptions run through
        /// Language.Get. It then assigns positions 0 to 5 to the fixed BoostsActionsController
        /// slots, so the asset needs at least six boosts in that order. Fewer entries make the
        /// indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public void ReadBoostsData()
        {
	        JSONNode json = new JSONNode();
			TextAsset res = Resources.Load(jsonBoosts) as TextAsset;
	        json = JSONNode.Parse(res.text);

            boostData = new List<BoostData>();

	        for (int i = 0; i < json["BoostsData"].Count; i++)
	        {
		        JSONClass boostLoadedData = json["BoostsData"][i].AsObject;
				BoostData boost = new BoostData();

		        boost.UniqueBoostKey = (string) boostLoadedData["BoostName"];
		        boost.Id = boostLoadedData["BoostId"].AsInt;
                
		        // The boost whose Id is 1 is saved as "boost" plus its key set to true every time
		        // this runs.
		        if (boost.Id == 1)
		        {
			        SavesManager.SaveParameter("boost" + boost.UniqueBoostKey, true);
		        }
				boost.Name = Language.Get((string) boostLoadedData["NameLocalizationKey"]);
		        boost.Description = Language.Get((string) boostLoadedData["Description"]);
		        boost.UnlockLevel = boostLoadedData["UnlockingLevel"].AsInt;
		        // A saved rank of 0 is raised to 1, so a boost never starts below rank 1.
		        boost.ActualRang = SavesManager.LoadValueAsInt(boost.UniqueBoostKey + "actualRangKey");
				if (boost.ActualRang == 0)
		        {
			        boost.ActualRang = 1;
		        }
				boost.Rangs = new List<BoostRang>();
		        for (int j = 0; j < boostLoadedData["Rangs"].Count; j++)
		        {
			        JSONClass rang = boostLoadedData["Rangs"][j].AsObject;
			        BoostRang newRang = new BoostRang();
					newRang.RangName = Language.Get((string) rang["rangName"]);
					newRang.IconName = (string)rang["iconName"];
			        newRang.Rang = rang["rang"].AsInt;
			        newRang.Uid = rang["uid"].AsInt;
			        newRang.Price = rang["price"].AsInt;
			        newRang.LevelForUpRang = rang["upRangLevel"].AsInt;
			        newRang.Description = Language.Get((string) rang["descriptionLocalizationKey"]);
					newRang.DescriptionInFueKey = Language.Get((string) rang["descriptionInFueKey"]);
			        newRang.LifeTime = rang["lifeTime"].AsInt;
			        newRang.Value = rang["value"].AsInt;
			        boost.Rangs.Add(newRang);
		        }
		        boostData.Add(boost);
	        }

	        // Slots are filled by list position, not by the BoostId value read above.
	        BoostsActionsController.BombPower = boostData[5];
	        BoostsActionsController.MetamorphosisPower = boostData[4];
	        BoostsActionsController.MatchMultiplayerPower = boostData[3];
	        BoostsActionsController.DestructivePower = boostData[2];
	        BoostsActionsController.DecayMatchPower = boostData[1];
	        BoostsActionsController.HintPower = boostData[0];

	        // Stores the string form of true under the hint boost's key plus BoostUnlockShow.
	        SavesManager.SaveParameter(BoostsActionsController.HintPower.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShow, true.ToString());

	        ReadMapData();
        }

		/// <summary>
		/// Appends each collection with its items to collectData, then runs ReadMapData and the
		/// rest of the chain from there.
		/// </summary>
		public void ReadCollectionsData()
		{
			TextAsset res = Resources.Load(jsonCollections) as TextAsset;
			JSONNode colNode = JSONNode.Parse(res.text);

			for (int i = 0; i < colNode["collections"].Count; i++)
			{
				CollectionData cData = new CollectionData();
				JSONClass col = colNode["collections"][i].AsObject;

				cData.name = (string)col["name"];
				cData.id = (string)col["id"];
				cData.icon = (string)col["icon"];
				cData.x = col["x"].AsInt;
				cData.y = col["y"].AsInt;
				cData.unlockPrice = col["unlockPrice"].AsInt;
				cData.bonusId = (string)col["bonusId"];
				cData.localeId = (string)col["localeId"];
				cData.description = (string)col["description"];

				for (int it = 0; it < colNode["collections"][i]["items"].Count; it++)
				{
					JSONClass item = colNode["collections"][i]["items"][it].AsObject;
					CollectionItem cItem = new CollectionItem();

					cItem.icon = (string)item["icon"];
					cItem.id = item["id"].AsInt;
					cItem.name = (string)item["name"];
					cItem.x = item["x"].AsInt;
					cItem.y = item["y"].AsInt;
					cItem.anchorPoint = (string)item["anchorPoint"];
					cItem.unlockPrice = item["unlockPrice"].AsInt;
					cItem.weight = item["weight"].AsInt;

					cData.Items.Add(cItem);
				}

				collectData.Add(cData);
			}

			ReadMapData();
		}

        /// <summary>
        /// First appends marker positions from "params/mom", then reads rows, cols, markers, tiles
        /// and fogs from the map asset. Every list is appended to, so running this again adds
        /// duplicates.
        /// </summary>
        public void ReadMapData()
        {
			TextAsset momRes = Resources.Load("params/mom") as TextAsset;
			JSONNode momNode = JSONNode.Parse(momRes.text);
            
			for(int i = 0; i < momNode["poss"].Count; i++)
			{
				Vector3 newV3 = new Vector3(momNode["poss"][i]["x"].AsFloat, momNode["poss"][i]["y"].AsFloat, momNode["poss"][i]["z"].AsFloat);
				mapPositionsForMarkers.Add(newV3);
			}
			TextAsset res = Resources.Load(jsonMap) as TextAsset;
			JSONNode json = JSONNode.Parse(res.text);
			JSONClass mapJson = json["maps"].AsObject;
			rows = mapJson["rows"].AsFloat;
			cols = mapJson["cols"].AsFloat;

			for (int i = 0; i < json["maps"]["markers"].Count; i++)
			{
				JSONClass markerData = json["maps"]["markers"][i].AsObject;

				markers newMarker = new markers();
				newMarker.id = markerData["id"].AsInt;
				newMarker.x = markerData["x"].AsFloat;
				newMarker.y = markerData["y"].AsFloat;

				_allMarkers.Add(newMarker);
			}

			for (int i = 0; i < json["maps"]["tiles"].Count; i++)
			{
				JSONClass tileData = json["maps"]["tiles"][i].AsObject;
			    // MapData.name comes from the tile's "id" key, not from a name field.
			    MapData newTile = new MapData();
				newTile.name = (string)tileData["id"];
				newTile.path = (string)tileData["path"];
				newTile.x = tileData["x"].AsInt;
				newTile.y = tileData["y"].AsInt;

				mapData.Add(newTile);
			}

			for (int i = 0; i < json["maps"]["fogs"].Count; i++)
			{
				JSONClass fogData = json["maps"]["fogs"][i].AsObject;
				Fogs newFog = new Fogs();
				newFog.FogPath = (string)fogData["path"];
				newFog.id = (string)fogData["id"];
				newFog.fogPosition.x = fogData["x"].AsInt;
				newFog.fogPosition.y = fogData["y"].AsInt;
				_FogData.Add(newFog);
			}


            ReadTaskData();
        }

	    /// <summary>
	    /// Replaces taskData with a fresh list. Additional tasks are added into the existing
	    /// dictionary keyed by type, so a repeated type, here or on a second run, makes
	    /// Dictionary.Add throw.
	    /// </summary>
	    public void ReadTaskData()
	    {
			TextAsset res = Resources.Load(jsonTask) as TextAsset;
			JSONNode json = new JSONNode();
			json = JSONNode.Parse(res.text);
	        taskData = new List<TaskData>();
            for (int i = 0; i < json["tasks"].Count; i++)
            {
				JSONClass taskJsonData = json["tasks"][i].AsObject;
                TaskData task = new TaskData();
				task.id = taskJsonData["id"].AsInt;
				task.type = (string)taskJsonData["type"];
                taskData.Add(task);
			}
	        for (int i = 0; i < json["AdditionalTasks"].Count; i++)
	        {
		        JSONClass additionalTaskJsonData = json["AdditionalTasks"][i].AsObject;
		        string key = (string)additionalTaskJsonData["type"];
				int id = additionalTaskJsonData["id"].AsInt;
		        _AdditionalTasks.Add(key , id);
	        }

            ReadStarsRequimentsData();
		}

        /// <summary>
        /// Expects the asset root to be an array. Each element gives a level number and the score
        /// thresholds score1 to score3 for the first, second and third star. The list is replaced,
        /// not appended to.
        /// </summary>
        public void ReadStarsRequimentsData()
        {
			JSONNode json = new JSONNode();
            LevelsStarsData = new List<DataForLevelStars>();
			TextAsset res = Resources.Load(jsonStars) as TextAsset;
			json = JSONNode.Parse(res.text);

            for (int i = 0; i < json.Count; i++)
            {
				JSONClass starReqData = json[i].AsObject;
                DataForLevelStars data;
				data = new DataForLevelStars();
				data.Level = starReqData["level"].AsInt;
                data.ScoreForFirstStar = starReqData["score1"].AsInt;
                data.ScoreForSecondStar = starReqData["score2"].AsInt;
                data.ScoreForThirdStar = starReqData["score3"].AsInt;
                LevelsStarsData.Add(data);
            }
            ReadSuitableBoosts();
        }

        /// <summary>
        /// Loads grid layouts from Documents/mahjongGrids.txt in editor mode, or from Resources
        /// "Levels/grids" otherwise. A null MainParams counts as non-editor mode here.
        /// </summary>
        public void ReadGridsData()
        {
            PredefinedLevelsData = new Dictionary<string, GridData>();
            bool isLevelEditorMode = false;
            string source = String.Empty;
            if (MainParams.GetMainParams() != null)
            {
                isLevelEditorMode = MainParams.GetMainParams().isLevelEditorMode;
            }

            if (isLevelEditorMode)
            {
                string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                string fileNameGrids = "mahjongGrids.txt";
                string pathToFile = System.IO.Path.Combine(folderPath, fileNameGrids);
                source = System.IO.File.ReadAllText (pathToFile);
            } else
            {
                TextAsset res = Resources.Load("Levels/grids") as TextAsset;
                source = res.text;
            }

            JSONNode json = JSONNode.Parse(source);

	        for (int i = 0; i < json["grids"].Count; i++)
	        {
		        GridData gridData = new GridData();
		        gridData.data = new List<CubeData>();
				gridData.name = (string)json["grids"][i]["name"];
		        gridData.coef = json["grids"][i]["coef"].AsInt;
		        for (int j = 0; j < json["grids"][i]["data"].Count; j++)
		        {
			        CubeData cube = new CubeData();
					cube.x = json["grids"][i]["data"][j]["x"].AsInt;
					cube.y = json["grids"][i]["data"][j]["y"].AsInt;
					cube.z = json["grids"][i]["data"][j]["z"].AsInt;
					cube.type = json["grids"][i]["data"][j]["type"].AsInt;
			        gridData.data.Add(cube);
		        }
				// A grid with no cubes stops loading with an exception that names the grid, so no
				// later grid and no broadcast happen.
				if (gridData.data.Count == 0)
				{
					throw new Exception("GRID COUNT ZERO: grid name = " + gridData.name);
				}
				if (!PredefinedLevelsData.ContainsKey(gridData.name))
				{
					PredefinedLevelsData.Add(gridData.name, gridData);
				}
	        }

	        // The end of the chain. Broadcasts "loadPreloadMain" and then "ApplyUserData", only on
	        // the first completed load of this instance.
	        if (!userDataIsRead)
	        {
		        userDataIsRead = true;
		        Messenger.Broadcast("loadPreloadMain");
		        Messenger.Broadcast("ApplyUserData");
	        }
        }
    }
}
