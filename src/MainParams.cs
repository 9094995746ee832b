/*
 * Holds game tuning parameters on a persistent object and parses a JSON config into ParamsData. In
 * level editor mode, Start reads the params file from the user's Documents folder and parses it.
 * Outside that mode, nothing here reads a file, and ReadParamsData must be given the JSON text.
 * GetMainParams locates the instance by searching the scene.
 */
using UnityEngine;
using SimpleJSON;
using System.IO;
using System;
using System.Collections.Generic;
using Core.Data;

public class MainParams : MonoBehaviour 
{
    #region vars

	public beginGameParams BeginGameParams = new beginGameParams();
	public endLevelBonusesParams EndLevelBonuses = new endLevelBonusesParams();
	public SpeedMatchParams SpeedMatchData = new SpeedMatchParams();
	public SpeedMatchParams MultyMatchData = new SpeedMatchParams();
	public scoreParams ScoreData = new scoreParams();
	public int recreateLiveTime;
    
	public ParamsData _ParamsData;
	public List<BoostData> _boostsParams = new List<BoostData>();

	public bool isLevelEditorMode;
	/// <summary>
	/// When set, the object is not carried over to the next scene.
	/// </summary>
	public bool needDestroy;
    #endregion

    void Start () 
	{
        if(!needDestroy)
            DontDestroyOnLoad(gameObject);

        if (isLevelEditorMode)
            {
                // File.ReadAllText throws if either file is absent from this folder, which stops
                // Start before any parsing.
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

                var boostsFileName = "boosts.txt";
                var boostsPath = Path.Combine(folder, boostsFileName);
                var boostsData = File.ReadAllText(boostsPath);


                var paramsFileName = "params.txt";
                var paramPath = Path.Combine(folder, paramsFileName);
                var paramData = File.ReadAllText(paramPath);			
    
                ReadParamsData(paramData);
            }

    }

    #region Params
    /// <summary>
    /// _ParamsData is first replaced with an empty instance, and the filled one is assigned only at
    /// the end. If parsing throws midway, callers therefore see empty data rather than the previous
    /// values. In SimpleJSON, a missing key read with AsInt yields 0.
    /// </summary>
    public void ReadParamsData(string jsonstring)
    {
        var parsedDict = new JSONNode();
        parsedDict = JSON.Parse(jsonstring);

        _ParamsData = new ParamsData();

        // Every later field read comes from this "params" object.
        var paramsDict = parsedDict["params"].AsObject;
        ParamsData newParams = new ParamsData();
        newParams.startLives = paramsDict["userData"]["lives"].AsInt;

        newParams.NLivesForBuy = paramsDict["LivesMarket"]["NLivesForBuy"].AsInt;
        newParams.PriceForNLives = paramsDict["LivesMarket"]["priceForNLives"].AsInt;

        // Stores the daily bonus for days 1 to 7, keyed by the day number as a string.
        newParams._DailyBonusParams.Add("1", paramsDict["DailyBonus"]["1"].AsInt);
        newParams._DailyBonusParams.Add("2", paramsDict["DailyBonus"]["2"].AsInt);
        newParams._DailyBonusParams.Add("3", paramsDict["DailyBonus"]["3"].AsInt);
        newParams._DailyBonusParams.Add("4", paramsDict["DailyBonus"]["4"].AsInt);
        newParams._DailyBonusParams.Add("5", paramsDict["DailyBonus"]["5"].AsInt);
        newParams._DailyBonusParams.Add("6", paramsDict["DailyBonus"]["6"].AsInt);
        newParams._DailyBonusParams.Add("7", paramsDict["DailyBonus"]["7"].AsInt);

        // The coins and stars values are read twice: here into startMoney and startStars, and
        // below into coins and stars. Both pairs get the same numbers.
        newParams.startMoney = paramsDict["userData"]["coins"].AsInt;
        newParams.startStars = paramsDict["userData"]["stars"].AsInt;
        newParams.ScoreForOneMoney = paramsDict["OneMoneyFromScore"].AsInt;
        newParams.ScoreFromOneTime = paramsDict["ScoreFromOneTime"].AsInt;
        newParams.ScoreFromOneStep = paramsDict["ScoreFromOneStep"].AsInt;


        // Scores for each tile match and unlock kind, read from one nested object.
        JSONClass scoreFromOneTilesDict = paramsDict["scoreFromOneTiles"].AsObject;
        newParams._ValuesForScoreMatch.customMatchValue = scoreFromOneTilesDict["custom"].AsInt;
        newParams._ValuesForScoreMatch.associateMatchValue = scoreFromOneTilesDict["associate"].AsInt;
        newParams._ValuesForScoreMatch.unlockAssociateTileValue = scoreFromOneTilesDict["unlockAssociate"].AsInt;
        newParams._ValuesForScoreMatch.unlockCustomTileValue = scoreFromOneTilesDict["unlockCustom"].AsInt;
        newParams._ValuesForScoreMatch.MatchUnlockedCustomTile = scoreFromOneTilesDict["deleteUnlockedCustom"].AsInt;
        newParams._ValuesForScoreMatch.MatchUnlockedAssociateTile = scoreFromOneTilesDict["deleteUnlockedAssociate"].AsInt;



        // Copies the associate pairs as strings, in array order.
        for (int i = 0; i < paramsDict["associatePairs"].Count; i++)
        {
            newParams.associatePairs.Add((string)paramsDict["associatePairs"][i]);
        }

        newParams.coins = paramsDict["userData"]["coins"].AsInt;
        newParams.stars = paramsDict["userData"]["stars"].AsInt;

        newParams.easyFactor = paramsDict["gridGeneratorConfig"]["easyFactor"].AsInt;
        newParams.defaultDimenstion = paramsDict["gridGeneratorConfig"]["defaultDimenstion"].AsInt;
        newParams.mediumFactor = paramsDict["gridGeneratorConfig"]["mediumFactor"].AsInt;
        newParams.hardFactor = paramsDict["gridGeneratorConfig"]["hardFactor"].AsInt;

        // Speed and multi match settings go into flat ParamsData fields, not into SpeedMatchData
        // or MultyMatchData.
        newParams.SpeedMatchDelaySeconds = paramsDict["speedMatchConfig"]["delaySeconds"].AsInt;
        newParams.SpeedMatchMultiplierCount = paramsDict["speedMatchConfig"]["multiplierCount"].AsInt;
        newParams.SpeedMatchMatchLimit = paramsDict["speedMatchConfig"]["matchLimit"].AsInt;

        newParams.MultiMatchDelaySeconds = paramsDict["multiMatchConfig"]["delaySeconds"].AsInt;
        newParams.MultiMatchMultiplierCount = paramsDict["multiMatchConfig"]["multiplierCount"].AsInt;
        newParams.MultiMatchMatchLimit = paramsDict["multiMatchConfig"]["matchLimit"].AsInt;

        // parsedDict["params"] is the same node as paramsDict. Each slot's id, state string and
        // unlocking level are appended in array order.
        for (int i = 0; i < parsedDict["params"]["boostSlots"].Count; i++)
        { 
            var boostDict = parsedDict["params"]["boostSlots"][i].AsObject;
            var boostSlot = new BoostSlot();

            boostSlot.id = boostDict["id"].AsInt;
            boostSlot.state = (string)boostDict["state"];
            boostSlot.unlockingLevel = boostDict["unlockingLevel"].AsInt;

            newParams.boostSlots.Add(boostSlot);
        }

        _ParamsData = newParams;
    }

    public static MainParams GetMainParams()
    {
        // FindObjectOfType searches the scene on every call and returns null when no active
        // instance exists.
        return FindObjectOfType<MainParams>();
    }


        #endregion
    #region buttons

    public void InputSaveButton()
    {
        
    }
    #endregion
    #region Save Data

    public void SaveBoostsToJson()
    {
        var boostsJson = String.Empty;
        foreach (var boost in _boostsParams)
        {
        }

    }
    #endregion
}
