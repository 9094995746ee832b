/*
 * Holds the widget references of the spawned level-completed window, which
 * levelCompletedController copies. It switches the UI game state to LevelInfoInGame for as long as
 * the window exists and restores it on destroy. It also handles the continue click and loops the
 * Facebook button animation.
 */
using UnityEngine;
using DG.Tweening;
using ui;
using DG.Tweening.Core;
using System.Collections.Generic;

public class levelCompletedWinManager : UIWindow
{
	public UILabel levelNumber;

	public List<GameObject> actvStars = new List<GameObject>();
	public List<GameObject> deactvStars = new List<GameObject>();

	public SmoothChangeLabelScore YouScoreLabel;
	public SmoothChangeLabelScore BonusScoreLabel;
	public SmoothChangeLabelScore TotalScoreLabel;
	public SmoothChangeLabelScore CoinsLabel;
	public UILabel CoinsUiLabel;

	public GameObject[] SecondStarsAnimations;

	public UIAnchor _BackAnchor;

	public Transform _levelCompletedWindow;
	public Transform leaderBoardBG;
	public TweenOffset _TweenOffsetLB;
	public GameObject _tagAnimLevCompleted;
	public GameObject LeaderBoard;
	public GameObject FbButton;
	public UIAnchor ContinueButtonAnchor;
	public ChangeAllElementsDepth ContinueButtonDepthController;

	public Animation FbAnimation;
	public GameObject FbGlow;

	/// <summary>
	/// Each delayed step reads this flag, so StartOrStopAnimation(false) ends the loop at the next
	/// step without cancelling any tween.
	/// </summary>
	private bool _needFbAnimation;

	public bool PassfriendAlreadyInstantiated;

	public FxController CoinsEffect;
	public FxController StarsEffect;

	void Start()
	{
		ObjectsManager.LevelCompletedWinManager = this;
		CreateUiWindow (true);
	}

	/// <summary>
	/// One loop cycle is 0.6 s of animation with glow on, then 1.2 s stopped with glow off. The
	/// true argument makes DOVirtual.DelayedCall ignore time scale, so the loop keeps running while
	/// the game is paused.
	/// </summary>
	private void PlayFbSecondAnimation()
	{
		FbAnimation.Stop();
		FbGlow.SetActive (false);
		DOVirtual.DelayedCall(1.2f, PlayFbButtonAnimation,true);
	}

	private void PlayFbButtonAnimation()
	{
		// если анимации были остановлены во время задежки
		if (_needFbAnimation) 
		{
			FbAnimation.Play ();
			FbGlow.SetActive (true);
			DOVirtual.DelayedCall(0.6f, PlayFbSecondAnimation ,true);
		}
	}

	public void StartOrStopAnimation(bool need)
	{
		_needFbAnimation = need;
		if (need) 
			PlayFbButtonAnimation ();
	}


	public override void CreateUiWindow(bool needAnimation = true)
	{
		base.CreateUiWindow (true);
		// Only one earlier state is saved, and CloseUiWindow writes it back from OnDestroy.
		ObjectsManager.UiManager.PreviousGameState = ObjectsManager.UiManager.GameStateNow;
		ObjectsManager.UiManager.GameStateNow = ui.UIManager.GameState.LevelInfoInGame;
	}

	void OnDestroy()
	{
		CloseUiWindow ();
	}

	public override void CloseUiWindow()
	{
		ObjectsManager.UiManager.GameStateNow = ObjectsManager.UiManager.PreviousGameState;
		base.CloseUiWindow ();
	}

	public void ClickContinue()
	{
		// The score loop sound is stopped here because spawnStars stops it only when there were no
		// coins.
		ObjectsManager.AudioManager.StopScoreLoopSound();
		ObjectsManager.AudioManager.InstanceSound( AudioManager.SoundsType.ButtonStandart ); 

		ParamsManager.NeedTimers = true;

		Messenger.Broadcast("BackToMenu");

        // Ads are shown only when the ad data has been read and its postresultsFlag is set.
        if (ObjectsManager.AdsManager.dataIsRead && ObjectsManager.AdsManager._adsParams.postresultsFlag)
        {
            ObjectsManager.AdsManager.ShowAds();
        }
    }
}
