/*
 * Drives Fuse ads for the game and forwards analytics. Awake picks the platform's zone IDs, and
 * Start keeps the object across scenes and creates the SDK prefab, which subscribes the SDK events
 * and starts a session once. Every request writes its zone into needAdsZoneID before preloading or
 * showing. AdAvailabilityResponse, AdWillClose and RewardedCompleted interpret each answer by
 * comparing that field with the IDs, so only one request is tracked at a time. Interstitial video
 * and static ads are shown once cached unless a level is running unpaused, while rewarded zones
 * open offer UI or grant lives or an ad-free timer.
 */
using UnityEngine;
using System;
using Controllers;
using GooglePlayGames;

public class RaltaRixController : MonoBehaviour
{
	public static string messangeInstantiatedFuse   = "messangeInstFUSE";
	public static string messangeDestroyFuse        = "messangeDestroyFUSE";



	private const string RewardExtraLifeIdAndroid   = "YOUR_ZONE_ID_REWARD_LIFE_ANDROID"; //extra life (sp bonus)
    private const string RewardRemoveAdsIdAndroid   = "YOUR_ZONE_ID_REWARD_REMOVE_ADS_ANDROID";

	private const string RewardExtraLifeIdIos       = "YOUR_ZONE_ID_REWARD_LIFE_IOS"; //extra life (sp bonus)
	private const string RewardRemoveAdsIdIos       = "YOUR_ZONE_ID_REWARD_REMOVE_ADS_IOS";

	private const string VideoAdsIdAndroid      = "YOUR_ZONE_ID_VIDEO_ANDROID";//video ads id
    private const string StaticAdsIdAndroid     = "YOUR_ZONE_ID_STATIC_ANDROID";//static ads id

	private const string VideoAdsIdios= "YOUR_ZONE_ID_VIDEO_IOS";//video ads id
	private const string StaticAdsIdios = "YOUR_ZONE_ID_STATIC_IOS";//static ads id





	/// <summary>
	/// A newer request overwrites this, so an answer still pending for an older zone is handled as
	/// if it were for the newer one.
	/// </summary>
	public string needAdsZoneID;

	public bool needShowAds;
	
	public delegate void PauseFromAds(bool status);
	
	public static event PauseFromAds PauseFromAdsAction;

	public GameObject fuseApiPrefab;
	
	private string  adsErrors;

    private GameObject InstantiatedFuseGO;

	/// <summary>
	/// Instance that created the SDK prefab and owns the event subscriptions; being static, it is
	/// shared by every instance.
	/// </summary>
	private static RaltaRixController activeController;
			
	 
	private const string RemoveAdsItemKey = "Remove Ads";
		
	private const int REWARDED_ADS_ITEM_NAME = 1;
	private const int REWARDED_ADS_ITEM_LIFE = 1;

		private static string ActualPlatformAdsStaticID;
		private static string ActualPlatformAdsVideoID;
		private static string ActualPlatformAdsRewardedRemoveAdsID;
		private static string ActualPlatformAdsRewardedExtraLifeID;



	/// <summary>
	/// Cleared here after an ad of that kind becomes available or closes; StartCheckAndPreloadAds
	/// only asks for a kind whose flag is set.
	/// </summary>
	public bool videoTimerCompleted;
	public bool staticTimerCopleted;


	private bool sessionStarted;

		/// <summary>
		/// Set when the SDK reports the zone available and cleared when that ad closes, so a cached
		/// ad is shown without another preload.
		/// </summary>
		private bool _staticAdsIsCached;
		private bool _videoAdsIsCached;


	
	/// <summary>
	/// -1 when no remove-ads offer is pending; otherwise it holds the reward amount read from the
	/// zone, which is passed to the buy window.
	/// </summary>
	private int _timeForRewarded = -1;
		/// <summary>
		/// When true, available rewarded zones are shown at once instead of being offered through
		/// the UI.
		/// </summary>
		private bool _adsTestMode;

		
	private bool needReverdedAds;
	private bool needDefaultAds;
	private int adsCheckIterator;
	
		private bool rewerdedPreloaded;
		private bool defaultPreloaded;
	

	public bool VideoAdsPreloadAndAvailable;
	public bool StaticAdsPreloadAndAvailable;
	public bool RewardedAdsPreloadAndAvailable;

		private int iteratorForCheckAndPreloadAds;
	
	private string _idForDefAds = string.Empty;
		
	public bool needRewardedVideoForUnlockLevel;
	public bool needRewardedVideoForRemoveAds;
	public bool needRewardedVideoForLives;

		private bool _needListenRewInfo;
		
	private enum AdsType
	{
		reverdedAds,
		videoAds,
		staticAds
	}

	private void Start ()
	{
		

			adsErrors = "PrefabStarted";
		
			// Persisting keeps the SDK subscriptions alive across scene loads, since OnDestroy
			// tears them down.
			DontDestroyOnLoad(gameObject);

			InstantiateFusePrefab();
			

			
	}
		

	public void StartCheckAndPreloadAds()
	{
		// Video is tried before static. Example: both timers are done and video is not cached, so
		// the video zone is preloaded. If the SDK reports it unavailable, AdAvailabilityResponse
		// falls back to CheckAndPreloadStaticAds, which still sees both flags set.
		if(videoTimerCompleted)
		{
			this.needAdsZoneID = ActualPlatformAdsVideoID;
			if(this._videoAdsIsCached)
			{
				this._idForDefAds = needAdsZoneID;
				CheckSceneAndShowAds();
				return;
			}
		}
		else if(staticTimerCopleted)
		{
			this.needAdsZoneID = ActualPlatformAdsStaticID;
			if(this._staticAdsIsCached)
			{
				this._idForDefAds = needAdsZoneID;
				CheckSceneAndShowAds();
				return;
			}
		}

		// With neither flag set, needAdsZoneID is left unchanged and whatever zone it already
		// holds is preloaded again.
		FuseSDK.PreloadAdForZoneID(this.needAdsZoneID);
	}

	private void CheckAndPreloadStaticAds()
	{
		// Requires both flags. It runs after a video miss, when videoTimerCompleted is still true.
		if(this.videoTimerCompleted && this.staticTimerCopleted)
		{
			this.needAdsZoneID = ActualPlatformAdsStaticID;
			if(!this._staticAdsIsCached)
				FuseSDK.PreloadAdForZoneID(this.needAdsZoneID);
			else
			{
				this._idForDefAds = needAdsZoneID;
				CheckSceneAndShowAds();
			}
		}
	}
		
	public void CheckRewardedForLives()
	{
		this.needAdsZoneID = ActualPlatformAdsRewardedExtraLifeID;
		// The availability answer enables the rewarded option on the livespopp object rather than
		// showing the ad.
		FuseSDK.PreloadAdForZoneID(ActualPlatformAdsRewardedExtraLifeID);
	}

	public void ShowRewerdedAds()
	{
		this._timeForRewarded = 0;
		
			Mlog.Log("time for rew before: " + this._timeForRewarded);
			
			// The reward amount is read before preloading so the buy window can show it once the
			// zone answers.
			FuseMisc.RewardedInfo info= FuseSDK.GetRewardedInfoForZone(ActualPlatformAdsRewardedRemoveAdsID);
			
			this._timeForRewarded = info.RewardAmount;
			
			Mlog.Log("time for rew after: " + this._timeForRewarded);
			
			this.needAdsZoneID = ActualPlatformAdsRewardedRemoveAdsID;
			FuseSDK.PreloadAdForZoneID(this.needAdsZoneID);
	}
	
	public void InstantiateFusePrefab()
	{
			// Matching on the clone's name means the prefab is created and the SDK handlers are
			// subscribed only once. A second controller subscribes nothing, and ObjectsManager below
			// keeps pointing at the controller that owns the subscriptions.
			if(GameObject.Find("FuseSDK(Clone)") == null)
			{
				activeController = this;
				this.InstantiatedFuseGO = Instantiate(this.fuseApiPrefab, transform.position,Quaternion.identity) as GameObject;

				FuseSDK.SessionStartReceived += this.SessionStarted;
				FuseSDK.AdAvailabilityResponse += AdAvailabilityResponse;
				FuseSDK.SessionLoginError += SessionLoginError;
				FuseSDK.AdWillClose += AdWillClose;
				FuseSDK.RewardedAdCompletedWithObject += RewardedCompleted;
				// Handlers are attached before StartSession so that SessionStarted, which
				// initialises AdsManager, receives the session answer.
				FuseSDK.StartSession();
			}
	
		ObjectsManager.RaltaRixController = activeController != null ? activeController : this;
		
	}
	
	
	public void DestroyFusePrefab()
	{
		// Removes the handlers subscribed in InstantiateFusePrefab and destroys the prefab clone
		// this instance created.
		if(GameObject.Find("FuseSDK(Clone)") != null)
	    {
			FuseSDK.SessionStartReceived -= this.SessionStarted;
		    FuseSDK.AdAvailabilityResponse -= AdAvailabilityResponse;
		    FuseSDK.SessionLoginError -= SessionLoginError;
		    FuseSDK.AdWillClose -= AdWillClose;
		    FuseSDK.RewardedAdCompletedWithObject -= RewardedCompleted;
			
			Destroy(this.InstantiatedFuseGO);
		}
	}
	
	private void Awake()
	{
		// Runs before Start, so the IDs exist before any request. On any other platform, such as
		// the editor, they stay null.
		if(Application.platform == RuntimePlatform.Android)
			{
				ActualPlatformAdsVideoID = VideoAdsIdAndroid;
				ActualPlatformAdsStaticID = StaticAdsIdAndroid;
				ActualPlatformAdsRewardedExtraLifeID = RewardExtraLifeIdAndroid;
				ActualPlatformAdsRewardedRemoveAdsID = RewardRemoveAdsIdAndroid;
			}
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ActualPlatformAdsVideoID = VideoAdsIdios;
				ActualPlatformAdsStaticID = StaticAdsIdios;
				ActualPlatformAdsRewardedExtraLifeID = RewardExtraLifeIdIos;
				ActualPlatformAdsRewardedRemoveAdsID = RewardRemoveAdsIdIos;
			}

	}

	private void RewardedCompleted(FuseMisc.RewardedInfo info)
	{
			// Time and audio are restored before the reward is applied.
			AdsShowEnded();
		
		Mlog.Log("***Reward Info***");
		Mlog.Log("item: " + info.RewardItem);
		Mlog.Log("item ID: " + info.RewardItemId);
		Mlog.Log("message: " + info.RewardMessage);
		Mlog.Log("Quantity: " + info.RewardAmount);
		Mlog.Log("***End Reward Info***");
		
		
		this.adsErrors = "VIDEO REWARDED";
		
		// Lives are granted through livespopp with the reward amount. The remove-ads zone instead
		// starts the rewarded timer in AdsManager with that amount and closes the buy window if
		// one is open.
		if(needAdsZoneID == ActualPlatformAdsRewardedExtraLifeID)
		{
			needRewardedVideoForLives = false;
			
			FindObjectOfType<livespopp>().RewardedVideoCompleted(info.RewardAmount);
		}
		else if(needAdsZoneID == ActualPlatformAdsRewardedRemoveAdsID)
		{
			
				this._timeForRewarded = -1;
				
				
			Mlog.Log(info.RewardItem);
			
			AdsManager.GetAdsController().StartReverdedTimer(info.RewardAmount);
			
			if(FindObjectOfType<BuyingAdsBlock>() != null)
				FindObjectOfType<BuyingAdsBlock>().CloseWindow();
		}
		
	}

	private void AdWillClose()
	{
			// Runs for every zone, rewarded ones included, so the iPhone pause is lifted and any
			// buy window is closed.
			AdsShowEnded();

			if(FindObjectOfType<BuyingAdsBlock>() != null)
				FindObjectOfType<BuyingAdsBlock>().CloseWindow();
		
		
		// For interstitial zones, the cached flag and the timer flag are cleared and the timer
		// restarted, so the next ad of that kind waits for it. Rewarded zones skip both blocks.
		if(needAdsZoneID == ActualPlatformAdsVideoID)
		{
				_videoAdsIsCached = false;
				FuseAnaliticsTrackController.TrackWatchNonRewardedAds();
				
				this.videoTimerCompleted = false;
				AdsManager.GetAdsController().StartVideoTimer();
		}
		
		if(needAdsZoneID == ActualPlatformAdsStaticID)
		{
				_staticAdsIsCached = false;
				FuseAnaliticsTrackController.TrackWatchNonRewardedAds();
				
				this.staticTimerCopleted = false;
				
				AdsManager.GetAdsController().StartStaticTimer();
		}
		
		this.adsErrors = "AdWillClose";
		
		Mlog.Log(needAdsZoneID + "  AddWillClose");
		
	}

	private void OnDestroy()
	{
		DestroyFusePrefab();
	}

	private void SessionLoginError(FuseMisc.FuseError _error)
	{
				this.adsErrors = "SessionLoginError: "+ _error.ToString();
	}

	private void SessionStarted()
	{
		this.sessionStarted = true;
		ObjectsManager.AdsManager.Init();
	}


	private void StartShowAds(string id)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(id != ActualPlatformAdsRewardedExtraLifeID)
			{
				// On iPhone the game is frozen during an ad, except for the extra-life zone, where
				// only audio pauses; other platforms change nothing.
				Time.timeScale = 0;
			}
			AudioListener.pause = true;
		}
		
		Debug.Log("Try Show Ads: " + System.DateTime.Now.ToUniversalTime());
		
        FuseSDK.ShowAdForZoneID(id, null);
	}

	private void AdsShowEnded()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Resets the scale to 1 whatever it was before the ad.
			if(Time.timeScale != 1 || AudioListener.pause != false)
			{
				Time.timeScale = 1;
				AudioListener.pause = false;
			}
		}
	}

	public void ShowRewardedForLive()
	{
		this.needAdsZoneID = ActualPlatformAdsRewardedExtraLifeID;
		StartShowAds(needAdsZoneID);

	}
	public void ShowCustomRewarded()
	{
		this.needAdsZoneID = ActualPlatformAdsRewardedRemoveAdsID;
		StartShowAds(needAdsZoneID);
	}

	public void ShowRewardedVideoForUnlockLevel()
	{
		
	}

	private void CheckSceneAndShowAds()
	{
		// Inside a level that is running unpaused, the ad is held back: the cached flag stays set
		// and SessionAlwaysStarted is cleared. Outside a level, or while paused, the zone in
		// _idForDefAds is shown.
		if(ObjectsManager.GridController != null)
		{
			if(!ObjectsManager.UiManager.paused)
			{
				ObjectsManager.AdsManager.SessionAlwaysStarted = false;
				return;
			}
		}
		StartShowAds(_idForDefAds);
	}

	private void AdAvailabilityResponse(bool adAvailable, FuseMisc.FuseError error)
	{
		if(adAvailable)
		{
			Mlog.Log("ads zone id id available call back: "+needAdsZoneID);
			

			if(needAdsZoneID == ActualPlatformAdsVideoID)
			{
				// The timer flag is cleared even when CheckSceneAndShowAds holds the ad back.
				_idForDefAds = needAdsZoneID;
			   _videoAdsIsCached = true;
               CheckSceneAndShowAds();
		     this.videoTimerCompleted = false;
			}
			else if(needAdsZoneID == ActualPlatformAdsStaticID)
			{
				_idForDefAds = needAdsZoneID;
					this._staticAdsIsCached = true;
					CheckSceneAndShowAds();
		     this.staticTimerCopleted = false;	
			}
			else if(needAdsZoneID == ActualPlatformAdsRewardedExtraLifeID)
			{
					// Outside test mode a rewarded zone is only offered: the lives popup enables
					// its button, or the buy window opens with the amount stored by
					// ShowRewerdedAds.
					if(this._adsTestMode)
					{
						StartShowAds(needAdsZoneID);
					}
					else
					{
						FindObjectOfType<livespopp>().RewardedEnable();
				this.needRewardedVideoForLives = false;
			}
					
				
			}
			else if(needAdsZoneID == ActualPlatformAdsRewardedRemoveAdsID)
			{
					if(this._adsTestMode)
					{
						StartShowAds(needAdsZoneID);
					}
					else
					{
						AdsManager.GetAdsController().ShowWindowForAdsBuy(true, this._timeForRewarded);
					   
					}
					
					
			}
			
			
		}
		else
		{
			// A missing video falls back to a static ad, and a missing static ad clears
			// SessionAlwaysStarted. Rewarded zones clear their request flags, and remove-ads opens
			// the buy window in its unavailable state with 0.
			if(needAdsZoneID == ActualPlatformAdsVideoID)
			{
					CheckAndPreloadStaticAds();
					
					Mlog.Log("video not awailable");
			}
			else if(needAdsZoneID == ActualPlatformAdsStaticID)
			{
					AdsManager.GetAdsController().SessionAlwaysStarted = false;
					
					Mlog.Log("static not awailable");
			}
			else if(needAdsZoneID == ActualPlatformAdsRewardedExtraLifeID)
			{
			   this.needRewardedVideoForLives = false;
			}
				else if(needAdsZoneID == ActualPlatformAdsRewardedRemoveAdsID)
			{
				 this.needRewardedVideoForRemoveAds = false;
					
					AdsManager.GetAdsController().ShowWindowForAdsBuy(false, 0);
			}
		}
	}

		#region FUSE Analytics

		public void TrackMaxLevel(int level)
		{
			FuseSDK.RegisterLevel(level);
		}

		public void TrackLives(int lives)
		{
			// The preset value is overwritten in each case, and the editor and any other platform
			// report under the Android currency ID.
			int androidLiveId = 1155;
			int iosLiveId = 1154;
			int editorLiveId = 1155;

			
			switch(Application.platform)
			{
				case RuntimePlatform.Android:
				{
					editorLiveId = androidLiveId;
				}break;
				case RuntimePlatform.IPhonePlayer:
				{
					editorLiveId = iosLiveId;
				}break;
				default:
				{
					editorLiveId = androidLiveId;
				}break;
			}
			
			FuseSDK.RegisterCurrency(editorLiveId, lives);
		}

		public void TrackCoins(int coins)
		{
			// Same platform choice as TrackLives, using the coin currency IDs.
			int androidLiveId = 1428;
			int iosLiveId = 1429;
			int editorLiveId = 1428;


			switch(Application.platform)
			{
				case RuntimePlatform.Android:
				{
					editorLiveId = androidLiveId;
				}break;
				case RuntimePlatform.IPhonePlayer:
				{
					editorLiveId = iosLiveId;
				}break;
				default:
				{
					editorLiveId = androidLiveId;
				}break;
			}

			FuseSDK.RegisterCurrency(editorLiveId, coins);
		}

		public void TrackLogEventToFb(int value)
		{
			// Custom events are numbered 1 to 8 by this and the methods below, and each passes
			// value through unchanged.
			FuseSDK.RegisterCustomEvent(1, value);
		}
		//LOGEVENTBUYPOWER  
		public void TrackEventBuyPower(int value)
		{
			FuseSDK.RegisterCustomEvent(2, value);
		}
		//LOGEVENTBUYLIVEBYCOINS
		public void TrackEventBuyLiveByCoins(int value)
		{
			FuseSDK.RegisterCustomEvent(3, value);
		}
		//LOGEVENTBUYREWADSFORLIVES
		public void TrackEventWatchRewAdsForLive(int value)
		{
			FuseSDK.RegisterCustomEvent(4, value);
		}
		//LOGEVENTBUYREWVIDEOFORREMOVEADS
		public void TrackEventWatchRewVideoForRemoveAds(int value)
		{
			FuseSDK.RegisterCustomEvent(5, value);
		}
		//LOGEVENTSELECTEDEFAULTADS
		public void TrackEventSelectDefaultAds(int value)
		{
			FuseSDK.RegisterCustomEvent(6, value);
		}
		//LOGEVENTSELECTEDGIFTFORLIVE
		public void TrackEventSendGift(int value)
		{
			FuseSDK.RegisterCustomEvent(7, value);
		}
		//LOGEVENTSELECTEDRATEAPP
		public void TrackEventRateApp(int value)
		{
			FuseSDK.RegisterCustomEvent(8, value);
		}
		#endregion
}
