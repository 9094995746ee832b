/*
 * Downloads configuration as a chain of coroutines started from Start. Each request builds its URL
 * from arenaURL, gameData, gameKey and one resource segment, and stores the body in a _response
 * field. Each success starts the next request in this order: suitable boosts, stars, level data,
 * params, boosts, shop, FUE, localization. The first failure sets GameDataManager.isOnline to
 * false and calls Initialise, ending the chain; finishing localization sets it true before
 * Initialise. CheckOnline is a separate probe that only updates isOnline.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Core.Data;
using Core.Managers;

public class DataLoaderFromArena : MonoBehaviour {
    /// <summary>
    /// Every request overwrites this with its own URL, so it holds only the last one built.
    /// </summary>
    public string url;
    public string arenaURL;
    public string gameKey;
    [HideInInspector]
    public string _levelData;
    /// <summary>
    /// Each of these strings, including _levelData above, is appended as the last URL segment of
    /// one request.
    /// </summary>
    public string _stars;
    public string _localization;
    public string gameData;
    public string _grids;
    public string _params;
    public string _tasks;
    public string _bonuses;
    public string _boosts;
    public string _shop;
    public string _fue;
    public string _suitableBoosts;
    /// <summary>
    /// A response field is written only when its request succeeds, so after a failure it keeps its
    /// earlier value.
    /// </summary>
    [HideInInspector]
    public string _responseLevelData;
    [HideInInspector]
    public string _responseGrids;
    [HideInInspector]
    public string _responseParams;
    [HideInInspector]
    public string _responseTasks;
    [HideInInspector]
    public string _responseBonuses;
    [HideInInspector]
    public string _responseBoosts;
    [HideInInspector]
    public string _responseShop;
    [HideInInspector]
    public string _responseFUE;
    [HideInInspector]
    public string _responseLocalization;
    [HideInInspector]
    public string _responseLevelsStars;
    
    [HideInInspector]
    public string _responseSuitableBoosts;
 
    /// <summary>
    /// Becomes true only when the whole chain completes; failures set GameDataManager.isOnline but
    /// leave this field unchanged.
    /// </summary>
    public bool isOnline;

    public bool userDataIsRead = false;
    
    string jsonBoosts = "params/boosts";
    string jsonLevels = "params/leveldata";
    string jsonMap = "params/map";
    string jsonParams = "params/params";
    string jsonTask = "params/tasks";
    string jsonShop = "params/shop";
    string jsonBonuses = "params/bonuses";
    string jsonLocalization = "params/localizationData";
    string jsonFUE = "params/FUE";

    /// <summary>
    /// Persisting lets the response fields stay readable after later scene loads.
    /// </summary>
    private void Awake() {
        ObjectsManager.DataLoaderFromArena = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        GameDataManager meneger = GameDataManager.GetInstance();
       
        // Each further call to StartLoadLevelDataFromServer runs the whole chain again and ends
        // with another Initialise.
        StartLoadLevelDataFromServer();

    }

    /// <summary>
    /// Finds the loader by scene search, not through ObjectsManager, and returns null when no
    /// active instance exists.
    /// </summary>
    public static DataLoaderFromArena GetDataLoaderFromArena()
    {
        DataLoaderFromArena tmp = FindObjectOfType<DataLoaderFromArena>(); 
        return tmp;
    }
    
    public void StartLoadLevelDataFromServer() {
        StartCoroutine(loadSuitableBoostsData());
    }

    public void CheckOnline() {
        StartCoroutine(CheckArena());
    }

    /// <summary>
    /// Fetches the params resource only to test reachability; the body is discarded.
    /// </summary>
    IEnumerator CheckArena() {
        GameDataManager meneger = GameDataManager.GetInstance();
        // For example, arenaURL "A", gameData "g", gameKey "k" and _params "p" give "A/g/k/p".
        url  = arenaURL + "/" + gameData + "/" + gameKey + "/" + _params;
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the download finishes or fails.
        yield return www;

        if( www.error == null) 
            meneger.isOnline = true;
        else 
            meneger.isOnline = false;
    }

    IEnumerator loadSuitableBoostsData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _suitableBoosts;
        
        WWW www = new WWW(url);
        yield return www;

        // Starting the next coroutine only on success makes the requests run one after another,
        // never in parallel.
        if (www.error == null) {
            _responseSuitableBoosts = www.text;
            StartCoroutine(loadStarsData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }
    
    IEnumerator loadStarsData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _stars;
        
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseLevelsStars = www.text;
            StartCoroutine(loadLevelData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }
    
    IEnumerator loadLevelData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _levelData;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseLevelData = www.text;
            StartCoroutine(loadParamsData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }

    IEnumerator loadParamsData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _params;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseParams = www.text;
            StartCoroutine(loadBoostsData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }

    IEnumerator loadGridData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _grids;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseGrids = www.text;
            StartCoroutine(loadTasksData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }

    IEnumerator loadTasksData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _tasks;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseTasks = www.text;
            StartCoroutine(loadBonusesData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }

    IEnumerator loadBonusesData() {
        url = arenaURL + "/"+ gameData + "/" + gameKey + "/" + _bonuses;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseBonuses = www.text;
            StartCoroutine(loadBoostsData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }

    IEnumerator loadBoostsData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _boosts;
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseBoosts = www.text;
            StartCoroutine(loadShopData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }

    IEnumerator loadShopData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _shop;
        
        WWW www = new WWW(url);
       yield return www;
        if (www.error == null)
        {
            _responseShop = www.text;
          StartCoroutine(loadFUEData());
        }
        else
        {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
        
    }
    
    IEnumerator loadFUEData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _fue;
        
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseFUE = www.text;
            StartCoroutine(loadLocalizationData());
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }

    /// <summary>
    /// Success here is the only path that sets isOnline to true, on this component and on
    /// GameDataManager, before Initialise.
    /// </summary>
    IEnumerator loadLocalizationData() {
        url = arenaURL + "/" + gameData + "/" + gameKey + "/" + _localization;
        
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            _responseLocalization = www.text;
            GameDataManager meneger = GameDataManager.GetInstance();
            isOnline = true;
            meneger.isOnline = isOnline;
            meneger.Initialise();
        } else {
            GameDataManager meneger = GameDataManager.GetInstance();
            meneger.isOnline = false;
            meneger.Initialise();
        }
    }
}
