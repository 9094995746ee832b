/*
 * Offers the player three ways to get lives: spending coins, watching a rewarded video, or asking
 * friends after a social login. Start picks the buy-button layout, then CreateUiWindow pauses
 * gameplay, hides an open level-failed window and applies price and amount. CheckRewarded shows
 * the plain variant and asks the ad controller about a video; RewardedEnable can later swap in the
 * video variant. A coin purchase or a finished video adds lives and sets the static
 * GettedLiveFromRew, which DestroyWindow uses on close to retry the level or load the scene.
 */
using UnityEngine;
using Core.Managers;
using ui;

/// <summary>
/// Popup for buying extra lives with coins, a rewarded video or a request to friends; it destroys
/// Parent when it closes.
/// </summary>
public class livespopp : UIWindow
{
	/// <summary>
	/// Used both as the Messenger event name that Awake subscribes InstantiateAskPrefab to and as
	/// the action key handed to SocialNetManager when a login is needed first, so both uses must
	/// keep the same string.
	/// </summary>
	private const string KEY_FOR_MESSAGE_FOR_ASK_AFTER_LOGIN = "KEY_FOR_MESSAGE_FOR_ASK_AFTER_LOGIN";

    public int livesForOneBuy;
    public int price;
    public GameObject Parent;
	public GameObject VariantWithRewarded;
	public GameObject SimpleVariant;

	[SerializeField]
	private GameObject _askFiendsButton;

	[SerializeField]
	private Vector2 _withAskBtnAnchor;

	[SerializeField]
	private Vector2 _withOutAskBtnAnchor;

	public UILabel labelPrice;
    public UILabel labelLives;

    private MainController _mainController;

	private LivesController _livesController;

	private GameDataManager _dataManager;

	public GameObject AskWindowPrefab;
	public Transform parentForAskWindow;

	private RaltaRixController _raltaRixController;

	public GameObject buttonReward;

	public Vector2[] askButtonAnchors;

	public Vector2[] BuyButtonAnchors;

	public UIAnchor AskAnchor;

	public UIAnchor BuyAnchor;

	/// <summary>
	/// Static, so it outlives this window; it is set after a coin purchase as well as after a
	/// video, read by CloseUiWindow and DestroyWindow, and reset only in DestroyWindow.
	/// </summary>
	public static bool GettedLiveFromRew;

	/// <summary>
	/// Blocks a second coin purchase during one opening; CreateUiWindow clears it each time the
	/// window is shown.
	/// </summary>
	private bool _byComleted;

	/// <summary>
	/// The level-failed window that was visible when this popup opened, or null; it is shown again
	/// on close only if no lives were gained.
	/// </summary>
	private UIWindow _hiddenLevelFailed;

	private void Awake()
	{
		Messenger.AddListener(KEY_FOR_MESSAGE_FOR_ASK_AFTER_LOGIN, InstantiateAskPrefab);

		_raltaRixController = ObjectsManager.RaltaRixController;
		_dataManager = GameDataManager.GetInstance();
		_mainController = MainController.GetMainController();
		_livesController = LivesController.GetLivesController();
		_livesController._preloadIsCompleted = true;
	}

	// Use this for initialization
	private void Start()
	{
		ObjectsManager.LivesController.LivesWindow = this;
		parentForAskWindow = GameObject.Find("UI Root").transform;

		if (ParamsManager.CriteriaMet)
		{
			BuyAnchor.pixelOffset = _withAskBtnAnchor;
			_askFiendsButton.SetActive(true);
		}
		else
		{
			_askFiendsButton.SetActive(false);
			BuyAnchor.pixelOffset = _withOutAskBtnAnchor;
		}

		CreateUiWindow();

	}

	public override void CreateUiWindow(bool needAnimation = true)
	{
		_byComleted = false;
		_hiddenLevelFailed = null;
		// Outside the main map the game is paused, and any level-failed window is taken out of the
		// window queue and hidden, remembered only if it was active at that moment.
		if (ObjectsManager.UiManager.GameStateNow != UIManager.GameState.InMainMap)
		{
			if (ObjectsManager.UiManager.pausePanel != null)
			{
				ObjectsManager.UiManager.pausePanel.SetActive(false);
			}
			ObjectsManager.UiManager.PauseGamePlay();
			UIWindow levelFailed = LevelFailedController.Instance;
			if (levelFailed != null)
			{
				_hiddenLevelFailed = levelFailed.gameObject.activeSelf ? levelFailed : null;
				ObjectsManager.UiManager.JustRemoveWindowFromQueue(levelFailed);
				levelFailed.gameObject.SetActive(false);
			}
		}
		base.CreateUiWindow();
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
		ApplyData();

	}

    private void ApplyData()
    {
        price = _dataManager.paramData.PriceForNLives;
        livesForOneBuy = _dataManager.paramData.NLivesForBuy;
        labelPrice.text = price.ToString();
		CheckRewarded();
    }

    public override void CloseUiWindow()
	{
		// Clears any after-login action key that AskLivesButtonClick stored, since the listener
		// for it goes away with this window.
		ObjectsManager.SocialNetManager.ActionKeyAfterGetUsers = string.Empty;
		WindowClosedCallBack = DestroyWindow;
		if (ObjectsManager.UiManager.GameStateNow != UIManager.GameState.InMainMap)
		{
			GameObject pausePanel = ObjectsManager.UiManager.pausePanel;
			UIWindow lvlFailedController = LevelFailedController.Instance;
			if (pausePanel != null)
			{
				pausePanel.SetActive(false);
			}

			if (lvlFailedController != null)
			{
				ObjectsManager.UiManager.JustRemoveWindowFromQueue(lvlFailedController);
				lvlFailedController.gameObject.SetActive(false);
			}
			// A remembered level-failed window is reopened only when no lives were gained; with
			// new lives DestroyWindow retries or reloads instead.
			if (_hiddenLevelFailed != null && !GettedLiveFromRew)
			{
				_hiddenLevelFailed.gameObject.SetActive(true);
				_hiddenLevelFailed.CreateUiWindow();
			}
		}
		base.CloseUiWindow();

	}

	private void DestroyWindow()
	{
		// After lives were gained, the level to load comes from NeedLevelLoadAfterLives; in
		// gameplay the level is retried, on the main map the loader scene is loaded, and the flag
		// is cleared so the next popup starts fresh.
		if(GettedLiveFromRew)
		{
			ParamsManager.NeedLevelLoad = ParamsManager.NeedLevelLoadAfterLives;
			if (ObjectsManager.UiManager.GameStateNow != UIManager.GameState.InMainMap)
			{

				ObjectsManager.UiManager.Retry();
			}
			else
			{
				GameLoaderSceneController.LoadScene();
			}
			GettedLiveFromRew = false;
		}
		Destroy(Parent);

	}

    public void ByLivesButtonClick()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        // Example: with price 100 and 250 coins the check passes, livesForOneBuy lives are added
        // and 150 coins remain; with 80 coins only the not-enough-money popup appears. Lives and
        // analytics totals are updated before the coins are taken and the window closes.
        if (_mainController.AllUserMoney >= price)
        {
            if (_byComleted)
            {
                return;
            }
            _byComleted = true;
            ObjectsManager.RaltaRixController.TrackEventBuyLiveByCoins(1);
            FuseAnaliticsTrackController.TotalAmountOfCoinsSpend += price;
            FuseAnaliticsTrackController.TotalCoinsSpentOnLives += price;
            FuseAnaliticsTrackController.SaveVariables();
            FuseAnaliticsTrackController.TrackSpendCoinsOnLives(price);
            for (int i = 0; i < livesForOneBuy; i++)
            {
                _livesController.AddLive();
            }
            GettedLiveFromRew = true;
            _mainController.AllUserMoney -= price;
            CloseUiWindow();

        }
        else
        {
            ObjectsManager.UiManager.InstantiateNotMoneyPrefab();
        }
    }

	public void AskLivesButtonClick()
	{
		// Without a login the key is stored and a Facebook connection is attempted; the ask window
		// then opens only if that message reaches the listener set in Awake.
		if(ObjectsManager.SocialNetManager.IsLogin)
		{
			InstantiateAskPrefab();
		}
		else
		{
			ObjectsManager.SocialNetManager.ActionKeyAfterGetUsers = KEY_FOR_MESSAGE_FOR_ASK_AFTER_LOGIN;
			SocialNetManager.TryConnectToFb();
		}
	}

	public void InstantiateAskPrefab()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		GameObject go = Instantiate(AskWindowPrefab);
		go.transform.parent = parentForAskWindow;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		CloseUiWindow();
	}

	public void WatchVideo()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		_raltaRixController.needRewardedVideoForLives = true;
		_raltaRixController.ShowRewardedForLive();
	}

	public void RewardedEnable()
	{
		SimpleVariant.SetActive(false);
		VariantWithRewarded.SetActive(true);
	}

	/// <summary>
	/// Adds quantity lives (none for zero or less), flags the gain and closes, so DestroyWindow
	/// then retries or reloads.
	/// </summary>
	public void RewardedVideoCompleted(int quantity)
	{
		ObjectsManager.RaltaRixController.TrackEventWatchRewAdsForLive(1);
		FuseAnaliticsTrackController.TrackWatchRewardedVideoForLives();
		for(int i = 0;i<quantity;i++)
		{
			_livesController.AddLive();
		}
		GettedLiveFromRew = true;
		CloseUiWindow();
		ParamsManager.NeedLevelLoad = ParamsManager.NeedLevelLoadAfterLives;
	}

	private void CheckRewarded()
	{
		// Each check starts from the plain variant; only RewardedEnable switches to the video
		// variant, and without a Fuse connection no check is made.
		VariantWithRewarded.SetActive(false);
		SimpleVariant.SetActive(true);
		bool useFuse = FuseSDK.Connected();
		if (useFuse)
		{
			_raltaRixController.needRewardedVideoForLives = true;
			_raltaRixController.CheckRewardedForLives();
		}
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener(KEY_FOR_MESSAGE_FOR_ASK_AFTER_LOGIN, InstantiateAskPrefab);
	}

}
