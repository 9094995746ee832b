/*
 * Drives the remove-ads popup. Start opens it, records it as Instance and hides the map particles.
 * The two SetVariant methods fill the localized button texts and adjust the layout. The three
 * button handlers only play a click sound and broadcast a Messenger message. Closing restores the
 * UI manager's previous game state and destroys the window.
 */
using System;
using UnityEngine;

public class BuyingAdsBlock : UIWindow
{
	public static BuyingAdsBlock Instance;

	[SerializeField]
	private UILabel _byAdsBlockLabel;

	[SerializeField]
	private UILabel _rewardedButtonLabel;

	public GameObject BuyAdsBlockButton;

	public GameObject RewardedButton;
	
	[SerializeField]
	private float _yPosForEnableAds;

	[SerializeField]
	private float _yPosForBuyBlockAds;

	[SerializeField]
	private UIAnchor _enableAdsAnchor;

	[SerializeField]
	private UIAnchor _buyAdsBlockAnchor;
	
	public static string broadcastBuyAdsBlock = "broadcastBuyAdsBlock";
	
	public static string broadcastShowRewerdedVideo = "broadcastShowRewerdedVideo";
	
	public static string broadcastShowDefaultAds = "broadcastShowDefaultAds";
	
	private const string REWARDED_BUTTON_KEY = "popup_RemoveAds_btn_watchReverded";
	
	private static string _byAdsBlockLabelKey1 = "popup_RemoveAds_btn_buyAdsRemove";
	
	private static string _byAdsBlockLabelKey2 = "popup_RemoveAds_btn_buyAdsRemove-var2";

	private string _textForRemoveAds = string.Empty;
	
	public GameObject WaitForStorePanel;

	private void Start()
	{
		ObjectsManager.WaitForStorePanel = WaitForStorePanel;

        CreateUiWindow();

		ObjectsManager.DeActiveParticlesOnMap();
		
		Instance = this;
	}

	/// <summary>
	/// Saves the current game state as previous and switches to AdsSelected before opening.
	/// DontDestroyOnLoad keeps the popup across scene loads until DestroyWindow removes it.
	/// </summary>
	public override void CreateUiWindow(bool needAnimation = true)
	{
		if (ObjectsManager.UiManager != null)
		{
			ObjectsManager.UiManager.PreviousGameState = ObjectsManager.UiManager.GameStateNow;
			ObjectsManager.UiManager.GameStateNow = ui.UIManager.GameState.AdsSelected;
		}

		base.CreateUiWindow();
		
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
		
		DontDestroyOnLoad(gameObject);
	}

	public void SetVariantWithRewardedAds(int timeForBlock)
	{
		RewardedButton.SetActive(true);
			
		string rewardedLabelText = Language.Get(REWARDED_BUTTON_KEY);

		// Every "X" in the localized text is replaced with timeForBlock.
		_rewardedButtonLabel.text = rewardedLabelText.Replace("X",timeForBlock.ToString());
		
		SetPriceForRemoveAds(true);
	}

	private void SetPriceForRemoveAds(bool enableWatchVideo)
	{
		string textKey = string.Empty;
		
		if (enableWatchVideo)
		{
			textKey = Language.Get(_byAdsBlockLabelKey1);
		}
		else
		{
			textKey = Language.Get(_byAdsBlockLabelKey2);
		}		

		// Key 1 is used when the rewarded button is shown and key 2 otherwise; every X becomes
		// AdsManager.RemoveAdsPrice.
		_byAdsBlockLabel.text = textKey.Replace("X",AdsManager.RemoveAdsPrice);

	}

	public void SetVariantWithOutRewardedAds()
	{
		RewardedButton.SetActive(false);
		
		SetPriceForRemoveAds(false);

		// Without the rewarded button, both anchors keep their x offset and move to the configured
		// y positions.
		_enableAdsAnchor.pixelOffset = new Vector2(_enableAdsAnchor.pixelOffset.x,_yPosForEnableAds);
		_buyAdsBlockAnchor.pixelOffset = new Vector2(_buyAdsBlockAnchor.pixelOffset.x,_yPosForBuyBlockAds);
	}

	public override void  CloseUiWindow()
	{
		if (ObjectsManager.UiManager != null)
		{
			// Restores the state saved in CreateUiWindow; DestroyWindow restores it again after
			// closing.
			ObjectsManager.UiManager.GameStateNow = ObjectsManager.UiManager.PreviousGameState;
		}
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
	}

	private void DestroyWindow()
	{
		if (ObjectsManager.UiManager != null)
		{
			ObjectsManager.UiManager.GameStateNow = ObjectsManager.UiManager.PreviousGameState;
		}
		Destroy(gameObject);

		// Map particles come back only when no windows remain active.
		if (ObjectsManager.UiManager.ActiveWindowsInGame.Count == 0)
		{
			ObjectsManager.ActivateParticlesOnMap();
		}
    }

	public void CloseWindow()
	{
		CloseUiWindow();
	}

	public void BuyAdsBlock()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		
		Messenger.Broadcast(broadcastBuyAdsBlock);
	}
	public void ShowRewerdedVideo()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		
		Messenger.Broadcast(broadcastShowRewerdedVideo);
	}	
	
	public void ShowDefaultAds()
	{
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
		
		Messenger.Broadcast(broadcastShowDefaultAds);
	}

	private void OnDestroy()
	{
		// Clears the static reference so Instance is null once the popup is destroyed.
		Instance = null;
	}
}
