/*
 * Runs the level-completed popup. Awake subscribes to Messenger events. InstancePopUP spawns the
 * window prefab and copies its widget references into this object. When the finish message
 * arrives, the window slides into place with iTween, and so does the leaderboard when one is
 * needed. When the slide ends, ApplyInfo starts spawnStars, which lights stars, counts up the
 * score, bonus and coins in timed steps, and then shows the exit buttons. The needLB flag picks
 * withLBpos or withoutLBpos, and InstancePopUP must run before any animation method because they
 * all go through _levelCompletedWinManager.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Core.Managers;
using ui;
using UnityEngine;

public class levelCompletedController : MonoBehaviour
{
    /// <summary>
    /// levelInfoWin also reads this key to put translated text in front of its level number.
    /// </summary>
    public const string LEVEL_LOCALIZATION_KEY = "Level_tag";
    /// <summary>
    /// Both event names are public statics so other code can broadcast them, and Awake subscribes a
    /// handler to each.
    /// </summary>
    public static string messengekeyStartFinishAnim = "messengekeyStartFinishAnim333";
    public static string ShowLbAfterLogin = "ShowLbAfterLoginKey323";
    /// <summary>
    /// Resources path of the trail effect that spawnStars spawns to fly from a counter to
    /// YouScoreLabel.
    /// </summary>
    private const string FinalPointsTrailPath = "FX_Prefabs/FinalPointsTrail";

    public float animationTime = 0f;
    public int Nstars = 0;
   
    /// <summary>
    /// This reference and most of the widget fields below are overwritten by InstancePopUP with the
    /// spawned window's own widgets, so inspector values only count before that call.
    /// </summary>
    public UILabel levelNumber;

    public List<GameObject> actvStars = new List<GameObject>();
    public List<GameObject> deactvStars = new List<GameObject>();

    public SmoothChangeLabelScore YouScoreLabel;
    public SmoothChangeLabelScore BonusScoreLabel;
    public SmoothChangeLabelScore TotalScoreLabel;
    public SmoothChangeLabelScore CoinsLabel;
    public UILabel CoinsUiLabel;

    /// <summary>
    /// spawnStars counts up to these targets. YouScoreVal also sets the first star check, and
    /// YouBonusVal is added on top of it in the bonus phase.
    /// </summary>
    public int YouScoreVal = 0;
    public int YouBonusVal = 0;
    public int TotalScoreVal = 0;
    public int CoinsVal = 0;

    public GameObject[] SecondStarsAnimations;

    private string pathPrefab = "Prefabs/LevelCompletedWind";
    /// <summary>
    /// Local target positions for the window slide. StartAnimateLevelWin takes a Vector3, so a
    /// Vector2 such as (120, 40) arrives as (120, 40, 0).
    /// </summary>
    public Vector2 withoutLBpos;
    public Vector2 withLBpos;

    public UIAnchor _BackAnchor;

    public Transform _levelCompletedWindow;
    public Transform leaderBoardBG;
    public Vector2 leaderboardPos;
    public int score;
    public TweenOffset _TweenOffsetLB;
    public GameObject _tagAnimLevCompleted;
    public GameObject StarsAnimation;
    /// <summary>
    /// needLB picks withLBpos over withoutLBpos and makes the leaderboard slide to x = -350.
    /// animationStarted lets ApplyInfo start spawnStars only once.
    /// </summary>
    private bool needLB = false;
    private bool animationStarted = false;
    public SmoothChangeLabelScore _allScoreCounterInGame;
    public SmoothChangeLabelScore _stepsLabel;
    public SmoothDecreaseTime _DecreaseTime;

	private levelCompletedWinManager _levelCompletedWinManager;
    private GameObject instance;
	/// <summary>
	/// cubsAnimStarted makes StartCubsAnim run once. CompletedAnimationCubs becomes true when the
	/// window slide starts, and only then can ChangeAnchorForLB re-tween the window.
	/// </summary>
	private bool cubsAnimStarted;
	private bool CompletedAnimationCubs;

    void Awake()
    {
        // OnDestroy removes these same four listeners, so a destroyed popup gets no more
        // callbacks.
        Messenger.AddListener(messengekeyStartFinishAnim, StartFinishWinAnim);
        MainController.GetMainController()._LevelCompleted = this;
        UIManager.GetUiManager().finishWindow = gameObject;
        Messenger.AddListener("LevCompltdChangeAnchor", ChangeAnchor);
        Messenger.AddListener("LevCompltdChangeAnchorForLB", ChangeAnchorForLB);
        Messenger.AddListener(ShowLbAfterLogin, SetLbAfterLogin);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(ShowLbAfterLogin, SetLbAfterLogin);
        Messenger.RemoveListener(messengekeyStartFinishAnim, StartFinishWinAnim);
        Messenger.RemoveListener("LevCompltdChangeAnchorForLB", ChangeAnchorForLB);
        Messenger.RemoveListener("LevCompltdChangeAnchor", ChangeAnchor);
    }

    void Start()
    {
		// Registration with ObjectsManager happens here, one step after the Awake subscriptions.
		ObjectsManager.LevelCompletedController = this;
    }

    /// <summary>
    /// Places the leaderboard at x = -350 (keeping y and z) and this object at withLBpos at once,
    /// with no tween. It also sets needLB, so a later finish animation targets withLBpos as well.
    /// </summary>
    public void SetLbAfterLogin()
    {
        leaderboardPos = new Vector3(-350, leaderBoardBG.transform.localPosition.y, leaderBoardBG.transform.localPosition.z);
        needLB = true;
        leaderBoardBG.transform.localPosition = new Vector3(-350, leaderBoardBG.transform.localPosition.y, leaderBoardBG.transform.localPosition.z);
        transform.localPosition = withLBpos;
    }

    public void InstancePopUP()
    {
        // The window is parented under this object at unit scale and zero local offset, so its
        // layout follows this transform.
        instance = (GameObject)Instantiate(Resources.Load(pathPrefab));
        instance.transform.parent = transform;
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
		_levelCompletedWinManager = instance.GetComponent<levelCompletedWinManager>();

        // Starting state: the Facebook button is hidden and the continue anchor sits at (0, -7).
        // spawnStars may later show the button and move the anchor to (124, -7).
        _levelCompletedWinManager.FbButton.SetActive(false);
        _levelCompletedWinManager.ContinueButtonAnchor.pixelOffset = new Vector2(0f, -7f);

        //сделал обновление переменных на смену панелек
        levelNumber = _levelCompletedWinManager.levelNumber;
        actvStars = _levelCompletedWinManager.actvStars;
        deactvStars = _levelCompletedWinManager.deactvStars;
        YouScoreLabel = _levelCompletedWinManager.YouScoreLabel;
        BonusScoreLabel = _levelCompletedWinManager.BonusScoreLabel;
        TotalScoreLabel = _levelCompletedWinManager.TotalScoreLabel;
        CoinsLabel = _levelCompletedWinManager.CoinsLabel;
        CoinsUiLabel = _levelCompletedWinManager.CoinsUiLabel;
        SecondStarsAnimations = _levelCompletedWinManager.SecondStarsAnimations;
        _levelCompletedWindow = _levelCompletedWinManager._levelCompletedWindow;
        leaderBoardBG = _levelCompletedWinManager.leaderBoardBG;
        _TweenOffsetLB = _levelCompletedWinManager._TweenOffsetLB;
        _tagAnimLevCompleted = _levelCompletedWinManager._tagAnimLevCompleted;
    }

    public void CheckAndShowLeaderBoard()
    {
		_levelCompletedWinManager.LeaderBoard.SetActive(true);
    }

    /// <summary>
    /// Clears needLB before starting the cube animation. Since StartCubsAnim runs only once, a
    /// repeat call only resets the flag.
    /// </summary>
    public void ChangeAnchor()
    {
        needLB = false;
        StartCubsAnim();
    }

    void StartCubsAnim()
    {
        if (!cubsAnimStarted)
        {
            cubsAnimStarted = true;
            spiralCubsManager.GetSpiralCubsManager().StartCubsAnimation();
        }
    }

    void StartFinishWinAnim()
    {
        List<BonusMatchScaleController> bmList = new List<BonusMatchScaleController>();
        // The three bonus controllers from the grid are each set through ChangeValue(1f, 0f)
        // before the window slides in.
        bmList.Add(ObjectsManager.GridController.CmController);
        bmList.Add(ObjectsManager.GridController.MmController);
        bmList.Add(ObjectsManager.GridController.SmController);
        foreach (var bm in bmList)
        {
            bm.ChangeValue(1f, 0f);
        }
        

        // The window target is read at the moment the message arrives, so anchor messages that
        // come later have to move the window themselves.
        if (needLB)
        {
            StartAnimateLevelWin(withLBpos);
        }
        else
        {
            StartAnimateLevelWin(withoutLBpos);
        }
    }

    IEnumerator StartCubsAnimation()
    {
        yield return new WaitForSeconds(4);
    }

    /// <summary>
    /// Sets CompletedAnimationCubs before any tween starts, which is what lets a later
    /// ChangeAnchorForLB move the window to withLBpos.
    /// </summary>
    void StartAnimateLevelWin(Vector3 needPos)
    {
		CompletedAnimationCubs = true;
		// For markerId 0 the continue button is hidden here, and the end of spawnStars shows it
		// again.
		if (ObjectsManager.MainController.ActualLevelData.markerId == 0)
        {
            _levelCompletedWinManager.FbButton.SetActive(false);
            _levelCompletedWinManager.ContinueButtonAnchor.pixelOffset = new Vector2(0f, -7f);
            _levelCompletedWinManager.ContinueButtonAnchor.gameObject.SetActive(false);
        }

        if (needLB)
        {
            Hashtable ht = new Hashtable();
			ht.Add("position", new Vector3(-350, leaderBoardBG.transform.localPosition.y, leaderBoardBG.transform.localPosition.z));
            ht.Add("time", 0.5f);
            ht.Add("islocal", true);
            iTween.MoveTo(leaderBoardBG.gameObject, ht);
        }

        Hashtable ht2 = new Hashtable();
        ht2.Add("position", needPos);
        ht2.Add("time", 0.5f);
        ht2.Add("islocal", true);
        // iTween calls LevCompletedAnimaCB by name on this object when the 0.5 s move ends.
        // Renaming that method breaks the chain into ApplyInfo.
        ht2.Add("oncompletetarget", gameObject);
        ht2.Add("oncomplete", "LevCompletedAnimaCB");
        iTween.MoveTo(_levelCompletedWindow.gameObject, ht2);

		ObjectsManager.AudioManager.InstanceSound( AudioManager.SoundsType.PopUpOpen );
    }
    
    void LevCompletedAnimaCB()
    {
        ApplyInfo();
    }

    /// <summary>
    /// Sets needLB first. If the cube animation has not started, it only starts it, and the finish
    /// animation will then use withLBpos. If it has started and the window slide has begun, the
    /// window is re-tweened to withLBpos in 0.2 s and LbAnumationCompleted follows.
    /// </summary>
    public void ChangeAnchorForLB()
    {
		Mlog.Log ("Show Lb Poin1");
        needLB = true;

		if (!cubsAnimStarted) {
			Mlog.Log ("Show Lb Poin00");
			StartCubsAnim ();
		} else {
			Mlog.Log ("Show Lb Poin2");
			if (needLB && CompletedAnimationCubs) {
				Hashtable ht = new Hashtable ();
				ht.Add ("position", withLBpos);
				ht.Add ("time", 0.2f);
				ht.Add ("islocal", true);
				ht.Add ("oncompletetarget", gameObject);
				ht.Add ("oncomplete", "LbAnumationCompleted");
				Mlog.Log ("Show Lb Poin4");
				iTween.MoveTo (_levelCompletedWindow.gameObject, ht);
				Mlog.Log ("Show Lb Poin5");

				ObjectsManager.AudioManager.InstanceSound (AudioManager.SoundsType.PopUpOpen);
			}
		}
    }

    void LbAnumationCompleted()
    {
        // Snaps to the exact target before the leaderboard slides to x = -350 over 0.5 s.
        _levelCompletedWindow.localPosition = withLBpos;
        Hashtable ht = new Hashtable();
        ht.Add("position", new Vector3(-350, leaderBoardBG.transform.localPosition.y, leaderBoardBG.transform.localPosition.z));
        ht.Add("time", 0.5f);
        ht.Add("islocal", true);
        iTween.MoveTo(leaderBoardBG.gameObject, ht);
        Mlog.Log("Show Lb Poin3");

		Mlog.Log ("Lev win Anim Completed");
    }

    public void ApplyInfo()
    {
        if(!animationStarted)
        {
            // StartCoroutine runs spawnStars up to its first yield at once, and animationStarted
            // is set before that yield, so even a second call in the same frame starts nothing.
            StartCoroutine(spawnStars());
        }
    }

    IEnumerator spawnStars()
    {
        DataForLevelStars starsForLevelData = new DataForLevelStars();

        // The star thresholds come from LevelsStarsData[markerId - 1], so markerId 3 reads index
        // 2. For markerId 0 a default DataForLevelStars is used.
        if(ObjectsManager.MainController.ActualLevelData.markerId > 0)
        {
            starsForLevelData = GameDataManager.GetInstance().LevelsStarsData[ObjectsManager.MainController.ActualLevelData.markerId - 1];
        }

        animationStarted = true;

        _tagAnimLevCompleted.SetActive(true);

        yield return new WaitForSeconds(0.7f);

		// The first star is lit with no score check. Only the second and third stars compare
		// against thresholds.
		deactvStars[0].SetActive(false);
		actvStars[0].SetActive(true);
		actvStars[0].GetComponent<FxController>().PlayFX();
		ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StarSound);

		yield return new WaitForSeconds(0.6f);

        // The in-game total counter animates while a trail flies from it to YouScoreLabel over 1
        // s.
        _allScoreCounterInGame.StartAnim(0, 0.9f, 0);

		GameObject allScoreTrail = Instantiate(Resources.Load(FinalPointsTrailPath)) as GameObject;
		allScoreTrail.transform.parent = _allScoreCounterInGame.transform;
		allScoreTrail.transform.localPosition = Vector3.zero;
		allScoreTrail.SetActive(true);
		TrailFXController finalPointsTrail = allScoreTrail.GetComponent<TrailFXController>();
		finalPointsTrail.targetObj = YouScoreLabel.gameObject;
		finalPointsTrail.midOffset = new Vector3(0f, 0.3f, 0f);
		finalPointsTrail.time = 1f;
		finalPointsTrail.StartPath();

		YouScoreLabel.StartAnim(YouScoreVal, 0.8f, 0);
		_levelCompletedWinManager.StarsEffect.gameObject.SetActive(true);
		_levelCompletedWinManager.StarsEffect.PlayFX();

        // tempScore is the running score that the star checks use. It starts at the base score and
        // gains the bonus later.
        tempScore = YouScoreVal;

        yield return new WaitForSeconds(0.7f);

        // Each extra star adds a 0.6 s wait only when it is lit, so the length of the sequence
        // depends on the score.
        if (tempScore >= starsForLevelData.ScoreForSecondStar)
        {
			deactvStars[1].SetActive(false);
			actvStars[1].SetActive(true);
			actvStars[1].GetComponent<FxController>().PlayFX();
			ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StarSound);
            yield return new WaitForSeconds(0.6f);
        }



        if (tempScore >= starsForLevelData.ScoreForThirdStar)
        {
			deactvStars[2].SetActive(false);
			actvStars[2].SetActive(true);
			actvStars[2].GetComponent<FxController>().PlayFX();
			ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StarSound);
            yield return new WaitForSeconds(0.6f);
        }

        yield return new WaitForSeconds(0.7f);

        if (YouBonusVal > 0)
        {
			GameObject pointsTrail = Instantiate(Resources.Load(FinalPointsTrailPath)) as GameObject;

			// The trail source is chosen in order: the steps label if it is active and its UILabel
			// enabled, otherwise the time display if active, otherwise no source and the trail is
			// destroyed.
			if (_stepsLabel.gameObject.activeInHierarchy && _stepsLabel.gameObject.GetComponent<UILabel>().enabled)
			{

				pointsTrail.transform.parent = _stepsLabel.transform;
				_stepsLabel.StartAnim(0, 1, 0);
			}
			else if (_DecreaseTime.gameObject.activeInHierarchy)
			{
				pointsTrail.transform.parent = _stepsLabel.transform;
				_DecreaseTime.StartAnim(1f);
			}
			else
			{
				Destroy(pointsTrail);
				pointsTrail = null;
			}

            if(pointsTrail != null)
            {
				pointsTrail.transform.localPosition = Vector3.zero;
				pointsTrail.SetActive(true);
				TrailFXController stepstimeTrail = pointsTrail.GetComponent<TrailFXController>();
				stepstimeTrail.targetObj = YouScoreLabel.gameObject;
				stepstimeTrail.midOffset = new Vector3(0f, 0.3f, 0f);
				stepstimeTrail.time = 1f;
				stepstimeTrail.StartPath();
                
				_levelCompletedWinManager.StarsEffect.GetComponentInChildren<ParticleSystem>().Play();
            }

            Mlog.Log("bonus real val: " + YouBonusVal);
            // For example, YouScoreVal 1200 and YouBonusVal 300 give tempScore 1500. The label
            // counts from 1200 to 1500, and the stars are checked again against 1500.
            tempScore += YouBonusVal;
            YouScoreLabel.ItsTotalScore = true;
            YouScoreLabel.StartAnim(tempScore, 0.8f, YouScoreVal);
            yield return new WaitForSeconds(1f);

            // The activeInHierarchy checks skip stars already lit in the first pass, so their
            // effect and sound don't play twice.
            if ((tempScore >= starsForLevelData.ScoreForSecondStar) && !actvStars[1].activeInHierarchy)
            {
				deactvStars[1].SetActive(false);
				actvStars[1].SetActive(true);
				actvStars[1].GetComponent<FxController>().PlayFX();
				ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StarSound);
                yield return new WaitForSeconds(0.6f);
            }



            if ((tempScore >= starsForLevelData.ScoreForThirdStar) && !actvStars[2].activeInHierarchy)
            {
				deactvStars[2].SetActive(false);
				actvStars[2].SetActive(true);
				actvStars[2].GetComponent<FxController>().PlayFX();
				ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.StarSound);
                yield return new WaitForSeconds(0.6f);
            }
            
        }

        Mlog.Log("total real val: " + TotalScoreVal);

        // With coins the coin effect plays and the label counts up for 1.5 s. With none, the score
        // loop sound is stopped here, since ClickContinue would otherwise be the one to stop it.
        if (CoinsVal > 0)
        {
			_levelCompletedWinManager.CoinsEffect.gameObject.SetActive(true);
			_levelCompletedWinManager.CoinsEffect.PlayFX();

			CoinsLabel.StartAnim(CoinsVal, 0.8f, 0);
			
           yield return new WaitForSeconds(1.5f);
        }
		else
		{
			ObjectsManager.AudioManager.StopScoreLoopSound();
		}

		FUEMANAGER.GetFuemanager().OpenFinishPopUp(ObjectsManager.MainController.ActualLevelData.markerId);

        yield return new WaitForSeconds(0.8f);
        // For markerId 0 the continue button hidden earlier comes back at depth 12000. Otherwise,
        // when ParamsManager.CriteriaMet holds, the pass-friend prefab, the Facebook button and
        // the login check appear, and the continue anchor moves from (0, -7) to (124, -7).
        if (ObjectsManager.MainController.ActualLevelData.markerId == 0)
        {
            _levelCompletedWinManager.ContinueButtonAnchor.gameObject.SetActive(true);
            _levelCompletedWinManager.ContinueButtonDepthController.ChangeDepth(12000);
        }
        else if (ParamsManager.CriteriaMet) 
        {
            AheadFriendController.CheckAndShowPassFriendPrefab();           
            _levelCompletedWinManager.FbButton.SetActive(true);
			FindObjectOfType<ShowFBLoginWindowController>().ShowIfNeed(); // show fb login window if need

            _levelCompletedWinManager.ContinueButtonAnchor.pixelOffset = new Vector2(124f, -7f);
        }
	}

	/// <summary>
	/// Kept as a field so the coroutine's running score outlives each yield. It is only written
	/// inside spawnStars.
	/// </summary>
	private int tempScore;

    void OnEnable()
    {
        // The pause button message goes out every time the popup is enabled, not only the first
        // time.
        Messenger.Broadcast(Pause.MessageDeActivatePauseBtn);
    }
}
