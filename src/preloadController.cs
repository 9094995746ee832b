/*
 * Runs the preload scene: Awake destroys the splash screen, and Start records that terms were
 * shown and starts waitAndStart, which also runs again on every MessengeLoadMap message. After two
 * seconds it either loads MainMap or prepares the level from FuezeroLevelData and its tasks and
 * loads Comix asynchronously. checkConniction repeats a web request every two seconds until one
 * succeeds and then initialises Facebook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Core.Data;
using Core.Managers;

public class preloadController : MonoBehaviour
{
	public const string MessengeLoadMap = "startPreLoader";
	public GameObject fbButton;
    public UILabel labelBar;
    public string labelText;
    public bool isConnectedToInternet;
    public bool lastIsConnectedToInternet;
    public WWW www;
	private bool startPreload = false;
    public facebookData _fbData;
    private SocialNetManager _managerSoc;
    public GameObject _fbPopUp;
    private int zeroLevelCompleted;
    private ui.UIManager _UiManager;
	private MainController _mainController;

    private void Awake()
    {
        ObjectsManager.SplashScreenController.Destroy();
    }

    // Use this for initialization
    private void Start()
    {
        _UiManager = ui.UIManager.GetUiManager();
	    _mainController = MainController.GetMainController();

		PlayerPrefs.SetString("termsShowed", bool.TrueString);
        _managerSoc = GameObject.Find("NetworkManager").GetComponent<SocialNetManager>();

	    Messenger.AddListener(MessengeLoadMap, StartLoading);
		StartLoading();
    }

    private IEnumerator waitAndStart()
    {
        // A saved MainController.ZeroFueLevelIsCompleted value above zero sends the player to
        // MainMap; zero or below sets up the level from FuezeroLevelData.
        if (SavesManager.LoadValueAsInt(MainController.ZeroFueLevelIsCompleted) > 0)
        {
	        yield return new WaitForSeconds(2);
			// GP registration is tracked only on Android with a connected GpController, in both
			// branches.
			if (Application.platform == RuntimePlatform.Android && GpController.Connected )
			{
				ObjectsManager.HasOffersController.TrackRegistrationGp();
			}
	        startPreload = true;
			labelText = "Loading...";
			StartCoroutine(wait1());
			SceneManager.LoadScene("MainMap");

        }
        else
        {
				LevelData level = GameDataManager.GetInstance().FuezeroLevelData;

				tasks LevelTasks = GameDataManager.GetInstance().fuezeroTasks;
			// The level is set up with 4 cubes, and score and stars are reset before the scene
			// loads.
			Core.CubesBoostsResources.NUM_CUBESFORLEVEL = 4;
				ParamsManager.ActualLevelData = level;
				_mainController._ActualTasks = LevelTasks;
				_mainController.ActualLevelData = level;
				_mainController.ActualLevelTasks = LevelTasks.TaskList;
			_mainController.score = 0;
			_mainController.stars = 0;
		
			yield return new WaitForSeconds(2);
			if (Application.platform == RuntimePlatform.Android && GpController.Connected)
			{
				ObjectsManager.HasOffersController.TrackRegistrationGp();
			}
			Application.LoadLevelAsync("Comix");
        }
    }

    private IEnumerator checkConniction()
    {
        www = new WWW("http://games-studio.example/");
        yield return www;
        // Any error waits two seconds and starts a fresh request coroutine, repeating until a
        // request succeeds.
        if (www.error != null)
        {
            yield return new WaitForSeconds(2.0f);
            StartCoroutine(checkConniction());
        }
        else
        {
            isConnectedToInternet = true;
            yield return new WaitForSeconds(1.0f);
            _managerSoc = GameObject.Find("NetworkManager").GetComponent<SocialNetManager>();
            if (isConnectedToInternet)
            {
                _managerSoc.FbInitilise();
            }
        }
    }

	public void StartLoading()
	{
		StartCoroutine(waitAndStart());
	}

	private IEnumerator wait1()
	{
		// Steps the text through the dot sequence every 0.2 seconds, 1.4 seconds a round, and
		// restarts itself without end.
		labelText = "Loading...";
		yield return new WaitForSeconds(0.2f);
		labelText = "Loading..";
		yield return new WaitForSeconds(0.2f);
		labelText = "Loading.";
		yield return new WaitForSeconds(0.2f);
		labelText = "Loading";
		yield return new WaitForSeconds(0.2f);
		labelText = "Loading.";
		yield return new WaitForSeconds(0.2f);
		labelText = "Loading..";
		yield return new WaitForSeconds(0.2f);
		labelText = "Loading...";
		yield return new WaitForSeconds(0.2f);
			StartCoroutine(wait1());
	}
	
}
