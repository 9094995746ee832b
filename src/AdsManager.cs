/*
 * Decides when to offer interstitial ads or a remove-ads choice, using remote config values read
 * through FuseSDK, counters kept by SavesManager, and three countdown timers in seconds. Awake
 * counts a session and subscribes handlers to Messenger messages. Init must run to restore saved
 * state and start a coroutine that reads config after 0.1 s and may call ShowAds. ShowAds applies
 * the thresholds and opt-outs, then either requests a rewarded video for ad removal or hands timer
 * states to _RaltaRixController and starts preloading. Update counts timers down, and each expiry
 * clears SessionAlwaysStarted so a later ShowAds can act again. Timers go to PlayerPrefs on pause
 * or quit and are reduced by the elapsed wall-clock seconds on resume.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.Purchasing;

using Core.Data;

using Selrelia;


public class AdsManager : MonoBehaviour
{
	public string urlForParams;
	public bool dataIsRead = false;

	public GameObject AdsControllWindow;
	private GameObject InstantiatedAdsControlWindow;

	public static string AdsBlockerbuyingKey = "AdsBlockerbuyingKey";
	public static string AlwaysShowDefaultAdsKey = "AlwaysShowDefaultAdsKey";
	public static string messangeShowFuseAds = "messangeShowFuseAds";
	public static string AdsCanShowedKey = "AdsCanShowedKey";
	/// <summary>
	/// The suffixes are part of the stored key names, so changing any of these strings makes
	/// previously saved values unreadable.
	/// </summary>
	public static string gameSessionCounterKey = "gameSessionCounter44";
	public static string lastCompletedLevelNumberKey = "lastCompletedLevelNumberKey44";
	public static string rewardedTimerKeyForSave = "rewardedTimerKeyForSave";
	public static string videoTimerKeyForSave = "videoTimerKeyForSave";
	public static string staticTimerKeyForSave = "staticTimerKeyForSave";
	public static string needRewardedTimerKeyForSave = "needRewardedTimerKeyForSave12314";
	public static string needVideoTimerKeyForSave = "needVideoTimerKeyForSave12098";
	public static string needStaticTimerKeyForSave = "needStaticTimerKeyForSave6756";
	public static string dateTimeSavedKey = "dateTimeSavedKey1132";

	private bool AdsBlockerIsBuing;

	public RaltaRixController _RaltaRixController;

	public string fusePoweredURL = "";

	/// <summary>
	/// Each timer counts down in Update only while its matching need flag is true; the values are
	/// seconds because Update subtracts Time.deltaTime.
	/// </summary>
	private float rewardedTimer = 0f;
	private float staticAdsTimer = 0f;
	private float videoAdsTimer = 0f;
	private bool needRewardedTimer = false;
	private bool needStaticTimer = false;
	public bool needVideoTimer = false;

	public RaltaRixAdsParams _adsParams = new RaltaRixAdsParams();

	public int adsCanShowed = 0;

	/// <summary>
	/// Re-entry guard for ShowAds and ShowWindowForAdsBuy; it is cleared when any timer expires or
	/// when ShowWindowForAdsBuy is called during unpaused play.
	/// </summary>
	public bool SessionAlwaysStarted = false;
	/// <summary>
	/// Static and set by ShowDefaultAds; ReadParameters clears it again once at least 60 seconds
	/// have passed since the last save.
	/// </summary>
	public static bool SelectedDefaultAds;

	private bool _adsWindowInstantiated;
	public bool CheckAdsProcessFromMapCompleted;
	private bool _adsProcessFromMapStarted;

	public static string RemoveAdsPrice = string.Empty;

	void Awake()
	{
		// Counts one session per Awake; ReadParameters adds another on resume after a long enough
		// absence.
		SavesManager.SaveParameter(gameSessionCounterKey, SavesManager.LoadValueAsInt(gameSessionCounterKey) + 1);

		ObjectsManager.AdsManager = this;

		Messenger.AddListener(messangeShowFuseAds, ShowAds);
		Messenger.AddListener(BuyingAdsBlock.broadcastBuyAdsBlock, BuyAdsBlock);
		Messenger.AddListener(BuyingAdsBlock.broadcastShowRewerdedVideo, ShowRewardedVideo);
		Messenger.AddListener(BuyingAdsBlock.broadcastShowDefaultAds, ShowDefaultAds);

		DontDestroyOnLoad(gameObject);
	}

    public void Init()
	{
		// Resets this saved flag to 0 on every Init call.
		SavesManager.SaveParameter(AlwaysShowDefaultAdsKey, 0);

		if (SavesManager.LoadValueAsInt(AdsBlockerbuyingKey) == 1)
			AdsBlockerIsBuing = true;

		needRewardedTimer = false;
		needStaticTimer = false;
		needVideoTimer = false;

		// ReadParameters must come before the coroutine so the restored timer flags are in place
		// when the startup ShowAds call runs.
		ReadParameters();

		CheckAdsBlock();

		StartCoroutine(AdsLoadData());
	}

	private void CheckAdsBlock()
	{
        if (SavesManager.LoadValueAsInt(AdsBlockerbuyingKey) == 1)
        {
            AdsBlockerIsBuing = true;
        }
        else
        {
            AdsBlockerIsBuing = false;
        }
    }
        

	void OnDestroy()
	{
	}

	public void InstantiateWindowForAdsBuy()
	{
		// Does not build the window itself: it flags the controller that the rewarded video is for
		// ad removal and asks it to show one, and only when no cloned window is in the scene.
		if (GameObject.Find("AdsSelectedWindowPrefab(Clone)") == null)
		{
            Mlog.Log("CALL CALL CALLL CALLLLL");
            _RaltaRixController.needRewardedVideoForRemoveAds = true;
            _RaltaRixController.ShowRewerdedAds();
        }
	}





	/// <summary>
	/// Checks run in order, and each can stop the method: product lookup fails or is null, an
	/// existing receipt (marks ads as bought), a window already present, unpaused play, the
	/// player's opt-outs, and the SessionAlwaysStarted guard.
	/// </summary>
	public void ShowWindowForAdsBuy(bool rewardedAdsIsAvailable, int time = 0)
	{
		Product p;
		try
		{
			p = ObjectsManager.IapManager.GetProductDataById("productkey.remove_ads");
		}
		catch (System.Exception)
		{
			Mlog.Log("exeption when try get product data from Ads Manager");

			return;
		}
		
		if (p != null)
		{
			Mlog.Log("has receipt remove ads: " + p.hasReceipt);

			// Cached in a static for other code; the result is the localized price and ISO
			// currency code joined by one space, e.g. "0.99 USD".
			RemoveAdsPrice = p.metadata.localizedPrice + " " + p.metadata.isoCurrencyCode;

			if (p.hasReceipt == true)
			{
				AdsBlockerIsBuing = true;
				SavesManager.SaveParameter(AdsBlockerbuyingKey, 1);

				return;
			}
		}
		else
		{
			Mlog.Log("product data for remove ads is null");
			return;
		}


		if (FindObjectOfType<BuyingAdsBlock>() != null)
		{
            Mlog.Log(" ads blocker on scene");
			return;
		}


        // During unpaused play the window is not opened, and clearing the guard lets a later call
        // open it.
        if (FindObjectOfType<GridController>() && !ObjectsManager.UiManager.paused)
        {
            SessionAlwaysStarted = false;
            return;
        }


		Mlog.Log("AAAAAAAAAAAA time for rewarded: " + time + "   REWARDED AVAILABLE: " + rewardedAdsIsAvailable);

		if (SelectedDefaultAds || (needRewardedTimer) || AdsBlockerIsBuing)
		{            
            Mlog.Log("select def ads: " + SelectedDefaultAds + "  need rew timer: " + needRewardedTimer + " ads block is buy: " + AdsBlockerIsBuing);
			return;
		}
			

		if (SessionAlwaysStarted)
			return;

		SessionAlwaysStarted = true;

		if (InstantiatedAdsControlWindow != null)
		{
			Destroy(InstantiatedAdsControlWindow);
		}

		GameObject adsSelectedWindow = Instantiate(AdsControllWindow, Vector3.zero, Quaternion.identity) as GameObject;
		InstantiatedAdsControlWindow = adsSelectedWindow;
		// GameObject.Find returns null if no object named "UI Root Settings" is active, so that
		// object must exist when this runs.
		adsSelectedWindow.transform.parent = GameObject.Find("UI Root Settings").transform;
		adsSelectedWindow.transform.position = Vector3.zero;
		adsSelectedWindow.transform.localScale = Vector3.one;

		// The config flag can hide the paid option while the window still opens.
		if (_adsParams.removeads_visibleFlag == false)
		{
			adsSelectedWindow.GetComponent<BuyingAdsBlock>().BuyAdsBlockButton.SetActive(false);
		}


        if (rewardedAdsIsAvailable)
        {
            adsSelectedWindow.GetComponent<BuyingAdsBlock>().SetVariantWithRewardedAds(time);
        }
        else
        {
            adsSelectedWindow.GetComponent<BuyingAdsBlock>().SetVariantWithOutRewardedAds();
        }
	}


	public void BuyAdsBlock()
	{
		ObjectsManager.IapManager.BuyProductID("productkey.remove_ads");
	}


	public void ShowRewardedVideo()
	{
		_RaltaRixController.ShowCustomRewarded();
	}

	/// <summary>
	/// Copies the configured flood-control value into the timer, e.g. a config value of 120 gives
	/// 120 seconds before VideoAdsTimerCompleted.
	/// </summary>
	public void StartVideoTimer()
	{
		needVideoTimer = false;

		Mlog.Log("video timer time: " + _adsParams.timer_floodcontrol_video);
		videoAdsTimer = _adsParams.timer_floodcontrol_video;
		needVideoTimer = true;
	}

	public void StartStaticTimer()
	{
		needStaticTimer = false;

		Mlog.Log("static timer time: " + _adsParams.timer_floodcontrol_static);
		staticAdsTimer = _adsParams.timer_floodcontrol_static;
		needStaticTimer = true;
	}

	/// <summary>
	/// The analytics events are sent on every call; the default of -1 means no timer, while e.g. 30
	/// minutes becomes 1800 seconds of ad suppression.
	/// </summary>
	public void StartReverdedTimer(int rewTimeInMinuts = -1)
	{
		ObjectsManager.RaltaRixController.TrackEventWatchRewVideoForRemoveAds(1);
		FuseAnaliticsTrackController.TrackRemoveAdsFromVideo();
		
		if (rewTimeInMinuts > -1)
		{
			rewardedTimer = rewTimeInMinuts * 60;
			needRewardedTimer = true;	
		}

		if (FindObjectOfType<BuyingAdsBlock>() != null)
		{
			FindObjectOfType<BuyingAdsBlock>().CloseWindow();
		}
	}

	/// <summary>
	/// Starting both flood-control timers makes the next ShowAds report them as not completed to
	/// the controller until they run out.
	/// </summary>
	public void ShowDefaultAds()
	{
		ObjectsManager.RaltaRixController.TrackEventSelectDefaultAds(1);

		SelectedDefaultAds = true;
		StartStaticTimer();
		StartVideoTimer();

		if (FindObjectOfType<BuyingAdsBlock>() != null)
		{
			FindObjectOfType<BuyingAdsBlock>().CloseWindow();
		}
	}




	/// <summary>
	/// Returns the first active AdsManager found in the loaded scenes, or null when there is none.
	/// </summary>
	public static AdsManager GetAdsController()
	{
		return FindObjectOfType<AdsManager>();
	}

	/// <summary>
	/// Clearing the guard lets the next ShowAds open the choice window or start an ad check again.
	/// </summary>
	private void RewardedAdsTimerCompleted()
	{
		Mlog.Log("RewardedTimerCompleted");
		needRewardedTimer = false;
		SessionAlwaysStarted = false;
	}

	private void StaticAdsTimerCompleted()
	{
		Mlog.Log("StaticTimerCompleted");
		needStaticTimer = false;
		SessionAlwaysStarted = false;
	}

	private void VideoAdsTimerCompleted()
	{
		Mlog.Log("VideoTimerCompleted");
		needVideoTimer = false;
		SessionAlwaysStarted = false;
	}


	/// <summary>
	/// Parses the config's value for the key; with none (or no number) the ref value keeps its default.
	/// </summary>
	private void GetFuseValueBuKey(string key, ref int value)
	{
		int flagValue = 0;
		if (int.TryParse(FuseSDK.GetGameConfigurationValue(key), out flagValue))
		{
			value = flagValue;
		}
	}

	/// <summary>
	/// When FuseSDK is not connected this returns early with dataIsRead still false, so ShowAds
	/// tries again on its next call.
	/// </summary>
	void ReadFuseParameters()
	{
		if (FuseSDK.Connected() == false)
			return;

		FuseParamsController.Init();

		GetFuseValueBuKey("Interstitial_firstad_sessions", ref _adsParams.Interstitial_firstad_sessions);
		GetFuseValueBuKey("interstitial_firstad_levels", ref _adsParams.interstitial_firstad_levels);
		GetFuseValueBuKey("interstitial_floodcontrol_video", ref _adsParams.timer_floodcontrol_video);
		GetFuseValueBuKey("interstitial_floodcontrol_static", ref _adsParams.timer_floodcontrol_static);
		Mlog.Log("videotimer: " + _adsParams.timer_floodcontrol_video);
		Mlog.Log("statictimer: " + _adsParams.timer_floodcontrol_static);

		// Defaults to 1, so a missing or non-numeric config value makes postresultsFlag true;
		// values other than 0 or 1 leave the field as it was.
		int flagInterstitial_postresults = 1;

		GetFuseValueBuKey("interstitial_postresults", ref flagInterstitial_postresults);

		Mlog.Log("postresulttimer: " + flagInterstitial_postresults);



		if (flagInterstitial_postresults == 0)
			_adsParams.postresultsFlag = false;
		
		if (flagInterstitial_postresults == 1)
			_adsParams.postresultsFlag = true;

		// The same rule applies to these flags: missing keys count as 1, and only 0 or 1 change
		// the matching field.
		int flagStartup = 1;
		int flagQuitGame = 1;

		GetFuseValueBuKey("interstitial_startup", ref flagStartup);
		GetFuseValueBuKey("interstitial_quitgame", ref flagQuitGame);
		int flagRemoveAdsVisible = 1;
		GetFuseValueBuKey("Interstitial_removeads_visible", ref flagRemoveAdsVisible);

		Mlog.Log("quitgameflag: " + flagQuitGame);

		if (flagStartup == 1)
			_adsParams.startupFlag = true;

		if (flagStartup == 0)
			_adsParams.startupFlag = false;

		if (flagQuitGame == 1)
			_adsParams.quitgameFlag = true;

		if (flagQuitGame == 0)
			_adsParams.quitgameFlag = false;

		if (flagRemoveAdsVisible == 0)
			_adsParams.removeads_visibleFlag = false;

		if (flagRemoveAdsVisible == 1)
			_adsParams.removeads_visibleFlag = true;

		dataIsRead = true;
	}

	/// <summary>
	/// The 0.1 s wait happens before the config is read; the startup ad is only attempted when the
	/// startupFlag config value allows it.
	/// </summary>
	private IEnumerator AdsLoadData()
	{
		yield return new WaitForSeconds(0.1f);

		ReadFuseParameters();

		if (_adsParams.startupFlag)
		{
			ShowAds();

			yield break;
		}
	}

	/// <summary>
	/// Returns true only when no choice window is in the scene, ad removal is not bought, no
	/// rewarded timer is running, and default ads were chosen.
	/// </summary>
	public bool MaybeShowAds()
	{
		if (FindObjectOfType<BuyingAdsBlock>() == null)
		{
			if (AdsBlockerIsBuing == false)
			{
				if (needRewardedTimer == false)
				{
					if (SelectedDefaultAds)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public void ShowAds()
	{
		if (dataIsRead == false)
		{
			ReadFuseParameters();
		}

		Mlog.Log("AdsShowPoint1");
		// Reloads the purchase flag from saves, since a purchase may have been recorded after
		// Init.
		CheckAdsBlock();


		Mlog.Log("AdsShowPoint2");
		if (FindObjectOfType<BuyingAdsBlock>() != null)
		{
			return;
		}

		Mlog.Log("AdsShowPoint3");

		int gameSessionCounter = SavesManager.LoadValueAsInt(gameSessionCounterKey);
		int lastCompletedLevelNumber = SavesManager.LoadValueAsInt(lastCompletedLevelNumberKey);
		Mlog.Log("*data is read: " + dataIsRead);
		Mlog.Log("*gameSession: " + gameSessionCounter);
		Mlog.Log("*NeedGameSession: " + _adsParams.Interstitial_firstad_sessions);
		Mlog.Log("*level: " + lastCompletedLevelNumber);
		Mlog.Log("*NeedLevel: " + _adsParams.interstitial_firstad_levels);


		// Ads start only after both thresholds are reached, e.g. with a session threshold of 3 and
		// a level threshold of 5, the session counter must be at least 3 and the last completed
		// level at least 5.
		if (dataIsRead && (gameSessionCounter >= _adsParams.Interstitial_firstad_sessions) && (lastCompletedLevelNumber >= _adsParams.interstitial_firstad_levels))
		{
			Mlog.Log("AdsShowPoint4");

			if (AdsBlockerIsBuing)
				return;

			Mlog.Log("AdsShowPoint5");

			if (needRewardedTimer)
			{
				return;
			}

			Mlog.Log("AdsShowPoint6  Session Always Started: " + SessionAlwaysStarted);


			if (SessionAlwaysStarted == false)
			{
				Mlog.Log("AdsShowPoint7");
				if (SelectedDefaultAds == false)
				{
					Mlog.Log("AdsShowPoint8");

					// The rewarded video is requested unless both flood-control timers are running
					// at once.
					if ((needStaticTimer == false) || (needVideoTimer == false))
					{
							Mlog.Log("CALL INSTANTIATE REMOVE ADS WINDOW");
							InstantiateWindowForAdsBuy();
					}
				}
				else
				{
					Mlog.Log("S H O W   A D S");
					// A flag is passed as completed when its timer is no longer counting.
					if (needVideoTimer == false)
					{
						_RaltaRixController.videoTimerCompleted = true;
					}
					else
					{
						_RaltaRixController.videoTimerCompleted = false;
					}

					if (needStaticTimer == false)
					{
						_RaltaRixController.staticTimerCopleted = true;
					}
					else
					{
						_RaltaRixController.staticTimerCopleted = false;
					}

					// Set before preloading so repeated calls do nothing until a timer expires.
					SessionAlwaysStarted = true;

					_RaltaRixController.StartCheckAndPreloadAds();
				}
			}
		}
	}

	void OnApplicationQuit()
	{
		SaveParameters();
	}

	/// <summary>
	/// Set on the first pause and not cleared here, so ReadParameters counts an extra session only
	/// after the app has been hidden at least once.
	/// </summary>
	bool _appHiden = false;

	/// <summary>
	/// On resume, restores state first; it stops there if default ads are still chosen, and
	/// otherwise shows ads except during a loaded level that is not paused.
	/// </summary>
	public void ApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			SaveParameters();
			_appHiden = true;
		}
		else
		{
			ReadParameters();
			
			if (SelectedDefaultAds)
				return;
			
			if (_adsParams.startupFlag)
			{
                if (ObjectsManager.GridController != null)
                {
                    if (ObjectsManager.GridController.levload == true)
                    {
                        if (ObjectsManager.UiManager.paused == true)
                        {
                            ShowAds();
                        }
                    }
                    else
                    {
                        ShowAds();
                    }    
                }
                else
                {
                    ShowAds();
                }
				
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
		{
		ApplicationPause(pauseStatus);
	}

	/// <summary>
	/// Bools are stored as strings (e.g. "True") to be read back with bool.TryParse, and the
	/// current Unix time is stored so ReadParameters can subtract the time spent away.
	/// </summary>
	public void SaveParameters()
	{
		PlayerPrefs.SetInt(AdsCanShowedKey, adsCanShowed);

		PlayerPrefs.SetString(needRewardedTimerKeyForSave, needRewardedTimer.ToString());
		PlayerPrefs.SetString(needVideoTimerKeyForSave, needVideoTimer.ToString());
		PlayerPrefs.SetString(needStaticTimerKeyForSave, needStaticTimer.ToString());
		PlayerPrefs.SetFloat(rewardedTimerKeyForSave, rewardedTimer);
		PlayerPrefs.SetFloat(videoTimerKeyForSave, videoAdsTimer);
		PlayerPrefs.SetFloat(staticTimerKeyForSave, staticAdsTimer);

		long unixTime = System.DateTime.Now.DateTimeToUnixTimeStamp();
		PlayerPrefs.SetString(dateTimeSavedKey, unixTime.ToString());
	}

	public void ReadParameters()
	{
		long oldTime = 0;

		// With no saved time oldTime stays 0, so the delta is the whole current timestamp and the
		// 60-second branch always runs.
		if (PlayerPrefs.GetString(dateTimeSavedKey) != string.Empty)
		{
			oldTime = long.Parse(PlayerPrefs.GetString(dateTimeSavedKey));
		}

		long currentTime = System.DateTime.Now.DateTimeToUnixTimeStamp();

		long deltaTimeStamp = currentTime - oldTime;

		Mlog.Log("TimeStampDelta: " + deltaTimeStamp);

		// An absence of 60 seconds or more refreshes the config and clears the default-ads choice,
		// so the choice window can be offered again.
		if (deltaTimeStamp >= 60)
		{
			ReadFuseParameters();
			SelectedDefaultAds = false;

			if (_appHiden)
			{
				SavesManager.SaveParameter(gameSessionCounterKey, SavesManager.LoadValueAsInt(gameSessionCounterKey) + 1);
			}
		}

		bool needStaticTimerPP = false;
		bool needVideoTimerPP = false;
		bool needRewardedTimerPP = false;

		if (bool.TryParse(PlayerPrefs.GetString(needRewardedTimerKeyForSave), out needRewardedTimerPP))
		{
			needRewardedTimer = needRewardedTimerPP;
		}
		if (bool.TryParse(PlayerPrefs.GetString(needVideoTimerKeyForSave), out needVideoTimerPP))
		{
			needVideoTimer = needVideoTimerPP;
		}
		if (bool.TryParse(PlayerPrefs.GetString(needStaticTimerKeyForSave), out needStaticTimerPP))
		{
			needStaticTimer = needStaticTimerPP;
		}

		// Only timers that were running are restored and reduced by the time away, e.g. a saved 90
		// s video timer after 40 s away leaves 50 s; a negative result completes in the next
		// Update.
		if (needRewardedTimer == true)
		{
			rewardedTimer = PlayerPrefs.GetFloat(rewardedTimerKeyForSave);
			rewardedTimer -= deltaTimeStamp;
		}
		if (needVideoTimer == true)
		{
			videoAdsTimer = PlayerPrefs.GetFloat(videoTimerKeyForSave);
			videoAdsTimer -= deltaTimeStamp;
		}
		if (needStaticTimer == true)
		{
			staticAdsTimer = PlayerPrefs.GetFloat(staticTimerKeyForSave);
			staticAdsTimer -= deltaTimeStamp;
		}

		adsCanShowed = PlayerPrefs.GetInt(AdsCanShowedKey);

		Mlog.Log("rew timer: " + rewardedTimer);
		Mlog.Log("static timer: " + staticAdsTimer);
		Mlog.Log("video timer: " + videoAdsTimer);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The three timers are independent; each calls its completion handler once, on the frame
		// it reaches 0 or below, because that handler clears its flag.
		if (needRewardedTimer)
		{
			rewardedTimer -= Time.deltaTime;

			if (rewardedTimer <= 0)
			{
				RewardedAdsTimerCompleted();
			}
		}

		if (needVideoTimer)
		{
			videoAdsTimer -= Time.deltaTime;

			if (videoAdsTimer <= 0)
			{
				VideoAdsTimerCompleted();
			}
		}

		if (needStaticTimer)
		{
			staticAdsTimer -= Time.deltaTime;

			if (staticAdsTimer <= 0)
			{
				StaticAdsTimerCompleted();
			}
		}
	}
}
