/*
 * Drives one level marker on the map. ChangeStatus sets the marker sprite, the number label and
 * the star badge from levelPointerStatus, and for a newly opened level it can also fire tutorial
 * steps and boost unlock or rank-up windows. InstantiateCompletedLevelEffects spawns a light on
 * the marker and coin and star prefabs that fly to the UI counters, then saves a per-marker flag
 * so this happens once per marker. OnClick picks the cube count, hands the level to MainController
 * and ParamsManager, and loads the game scene if lives remain; in level editor mode it also opens
 * locked or closed markers. CheckFBFriend downloads a friend's picture and attaches it to the
 * marker once.
 */
using local.applicationControlAssembly;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;
using Core.Data;
using Core.Managers;

public class levelPointerController : MonoBehaviour
{
    /// <summary>
    /// ChangeStatus reads these values: Locked shows the inactive marker, NewOpen and Completed
    /// show the done marker, and Close only hides the marker sprite.
    /// </summary>
    public enum Status
    {
        Locked,
        NewOpen,
        Completed,
        Close
    }
    private const string LIGHT_PATH = "Lightbeam Prefab";
    private const string LEVEL_COMPLETED_LIGHT = "LevelCompletedLight";
    private const string MONEY_FROM_LEVEL_PREFAB = "CoinsFromLevel";
    private const string STARS_FROM_LEVEL_PREFAB = "StarsFromLevel";
    private const string UserPicturePath = "UI/map-avaPrefab";
    /// <summary>
    /// The markerId is appended to this prefix, so each level gets its own saved completed-effects
    /// flag.
    /// </summary>
    private const string LEVEL_COMPLETED_INSTANC_FLAG_KEY = "LEVEL_COMPLETED_INSTANC_FLAG_KEY";

    public UIDragCamera DragScrollView;
    public UISprite starsSprite;
    /// <summary>
    /// Start, OnClick and ChangeStatus read markerId and other members without a null check, so
    /// this must be assigned before Start runs.
    /// </summary>
    public LevelData level;
    /// <summary>
    /// Passed to ActiveStars, where only the values 1 to 3 change the badge sprite.
    /// </summary>
    public Int32 stars;
    [SerializeField]
    private UISprite _sprite;
    public Status levelPointerStatus;
    private MainController _mainController;
    /// <summary>
    /// Makes the NewOpen totem and tutorial step run only once per component instance.
    /// </summary>
    private bool fueOpened;
    public GameObject _totemAnimation;
    /// <summary>
    /// Makes the Locked-state tutorial call for marker 2 run only once per component instance.
    /// </summary>
    private bool fueForTotemShowed;
    private GameDataManager _meneger;
    private bool _lightLoaded;
    /// <summary>
    /// Once true, InstantiateCompletedLevelEffects spawns nothing.
    /// </summary>
    private bool _completedEffectInstantiated;
    [SerializeField]
    private UILabel _labelNumb;
    [SerializeField]
    private Vector3 _userPicturePosition;
    [SerializeField]
    private UISpriteAnimation2 _spriteAnimation;
    [SerializeField]
    private UIAnchor _starsAnchor;
    /// <summary>
    /// Set when a picture is spawned, so at most one picture is attached to this marker.
    /// </summary>
    private Boolean _userPictureLoaded;

    // Use this for initialization
    void Awake()
    {
        // Every marker calls Initialise on the shared manager; ChangeStatus later reads its
        // boostData.
        _meneger = GameDataManager.GetInstance();
        _meneger.Initialise();
    }

    void Start()
    {
        _mainController = ObjectsManager.MainController;

        // Restores the saved flag so completed-level effects are not played again after a reload;
        // the saved value is compared as the string "true".
        if (SavesManager.SelectParameter(LEVEL_COMPLETED_INSTANC_FLAG_KEY + level.markerId) == "true")
        {
            _completedEffectInstantiated = true;
        }
    }

    /// <summary>
    /// Copies stars and status from level, and leaves both unchanged when level is null.
    /// </summary>
    private void GetDataAboutLevel()
    {
        if (level != null)
        {
            stars = level.levelStars;
            levelPointerStatus = level.status;
        }
    }

    public void InstantiateCompletedLevelEffects()
    {
        // The saved flag is read again here, so the check also holds if this runs before Start.
        if (SavesManager.SelectParameter(LEVEL_COMPLETED_INSTANC_FLAG_KEY + level.markerId) == "true")
        {
            _completedEffectInstantiated = true;
        }

        if (!_completedEffectInstantiated)
        {
            var pref = (GameObject)Instantiate(Resources.Load(LEVEL_COMPLETED_LIGHT));
            pref.transform.parent = transform;
            pref.transform.localPosition = Vector3.zero;
            pref.transform.localScale = Vector3.one;

            // The coin flight runs only when ParamsManager holds a positive coin amount for the
            // map animation.
            if (ParamsManager.CoinsForMapAnimation > 0)
            {
                GameObject coinFromLevelPref = (GameObject)Instantiate(Resources.Load(MONEY_FROM_LEVEL_PREFAB));
                ObjectsManager.CoinFromLevelAnim = coinFromLevelPref;
                // The prefab is parented to the marker first, so a zero local position puts it on
                // the marker at twice unit scale.
                coinFromLevelPref.transform.parent = transform;

                coinFromLevelPref.transform.localPosition = Vector3.zero;
                coinFromLevelPref.transform.localScale = Vector3.one * 2;

                TrailFXController trailFXController = coinFromLevelPref.GetComponent<TrailFXController>();
                // A labelCoins object must exist in the scene; the trail flies to it.
                GameObject labelCoins = FindObjectOfType<labelCoins>().gameObject;
                trailFXController.time = 1.5f;
                trailFXController.NotStopAtStart = true;
                trailFXController.midOffset = new Vector3(0, 0.3f, 0);
                trailFXController.targetObj = labelCoins;
                trailFXController.NeedDestroyOnFinish = true;

                // Moved under UI Root so the coin travels in UI space.
                coinFromLevelPref.transform.parent = GameObject.Find("UI Root").transform;

                // Converts the marker position from the scroll camera's space to the UI camera's
                // space by subtracting the offset between the two cameras; for example, a marker
                // at x 5 with the scroll camera at x 3 and the UI camera at x 0 puts the coin at x
                // 2.
                coinFromLevelPref.transform.position = transform.position - (MapResizer.ScrollCamera.position - MapResizer.MainUiCamera.position);

                trailFXController.StartPath("UI Root");

                // The counter animation starts together with the flight.
                labelCoins.GetComponent<labelCoins>().StartAddCoinsAnimation();
            }

            // Same sequence for stars, at 0.15 scale and aimed at the labelStars object.
            if (ParamsManager.StarsForMapAnimation > 0)
            {
                GameObject starFromLevelPref = (GameObject)Instantiate(Resources.Load(STARS_FROM_LEVEL_PREFAB));
                ObjectsManager.StarFromLevelAnim = starFromLevelPref;
                starFromLevelPref.transform.parent = transform;

                starFromLevelPref.transform.localPosition = Vector3.zero;
                starFromLevelPref.transform.localScale = Vector3.one * 0.15f;

                TrailFXController trailFXController = starFromLevelPref.GetComponent<TrailFXController>();
                GameObject labelStars = FindObjectOfType<labelStars>().gameObject;
                trailFXController.time = 1.5f;
                trailFXController.NotStopAtStart = true;
                trailFXController.midOffset = new Vector3(0, 0.3f, 0);
                trailFXController.targetObj = labelStars;
                trailFXController.NeedDestroyOnFinish = true;



                starFromLevelPref.transform.parent = GameObject.Find("UI Root").transform;

                starFromLevelPref.transform.position = transform.position - (MapResizer.ScrollCamera.position - MapResizer.MainUiCamera.position);

                trailFXController.StartPath("UI Root");

                labelStars.GetComponent<labelStars>().StartAddAnimation();
            }

            // Saved after spawning, so later calls and later Start runs see this marker's effects
            // as already played.
            SavesManager.SaveParameter(LEVEL_COMPLETED_INSTANC_FLAG_KEY + level.markerId, "true");
        }
    }

    /// <summary>
    /// Spawns the light beam once per marker. It is parented to the marker first, so the local
    /// position (0, 34, 0) is relative to the marker. Reparenting then keeps that world position
    /// under the given parent, and the beam is registered as a map particle.
    /// </summary>
    public void LoadGlow(Transform parent)
    {
        if (_lightLoaded)
        {
            return;
        }
        var glow = (GameObject)Instantiate(Resources.Load(LIGHT_PATH));
        glow.transform.parent = transform;
        glow.transform.localPosition = new Vector3(0, 34f, 0);
        glow.transform.localScale = Vector3.one;
        glow.transform.parent = parent;

        _lightLoaded = true;

        ObjectsManager.AddParticleOnMap(glow);
    }


    public void ChangeStatus()
    {
        switch (levelPointerStatus)
        {
            case Status.Locked:
                // Only marker 2 opens the main-map tutorial while locked, and only once per
                // instance.
                if (level.markerId == 2 && !fueForTotemShowed)
                {
                    fueForTotemShowed = true;
                    FUEMANAGER.GetFuemanager().OpenMainMap();
                }
                _labelNumb.text = level.markerId.ToString();
                _sprite.enabled = true;
                // A locked marker shows its number but hides the star badge.
                DeActiveStars(stars);
                _sprite.spriteName = "Marker_level_inactive";
                break;
            case Status.NewOpen:
                if (!fueOpened)
                {
                    _totemAnimation.SetActive(true);
                    DeActiveStars(stars);
                    FUEMANAGER.GetFuemanager().CompletedLevel(level.markerId);
                    fueOpened = true;
                }
                // Limits a single call to one rank-up window.
                Boolean use = false;

                // For each boost: if it unlocks at this level, the unlock window is shown, "boost"
                // plus its key is saved as "true", and the break ends the whole scan. Otherwise
                // its ranks above 1 are checked for an upgrade at this level. For example, if
                // boost A unlocks on marker 5, boosts after A are not checked on that marker.
                foreach (BoostData boostData in _meneger.boostData)
                {
                    if (boostData.UnlockLevel == level.markerId)
                    {
                        ObjectsManager.UiManager.InstantiateBoostUnlockedWindow(level.markerId);
                        SavesManager.SaveParameter("boost" + boostData.UniqueBoostKey, "true");
                        break;
                    }

                    foreach (BoostRang boostRang in boostData.Rangs)
                    {
                        if (boostRang.Rang > 1 && boostRang.LevelForUpRang == level.markerId && !use)
                        {

                            // If this rank-up is already saved as shown, the break leaves only the
                            // rank loop, and the scan moves on to the next boost.
                            if (SavesManager.SelectParameter(boostData.UniqueBoostKey + BoostUnlockedWindowController.BoostUpRangKey + boostRang.Rang) == "true")
                            {
                                break;
                            }
                            ObjectsManager.UiManager.InstantiateBoostUpRangWindow(boostData, level.markerId);
                            use = true;
                            break;
                        }
                    }
                }


                _sprite.spriteName = "Marker_level_done";
                _labelNumb.text = level.markerId.ToString();
                _sprite.enabled = true;
                DeActiveStars(stars);

                // Marker 1 is handed to the tutorial manager as its level marker.
                if (level.markerId == 1)
                {
                    FUEMANAGER.GetFuemanager().levelMarker = gameObject;
                }

                break;
            case Status.Completed:
                // Re-saves the unlock flag of every boost that unlocks at this level, without
                // showing a window.
                foreach (BoostData boostData in _meneger.boostData)
                {
                    if (boostData.UnlockLevel == level.markerId)
                    {
                        SavesManager.SaveParameter("boost" + boostData.UniqueBoostKey, "true");
                    }
                }

                _labelNumb.enabled = true;
                _labelNumb.text = level.markerId.ToString();
                _sprite.spriteName = "Marker_level_done";
                _sprite.enabled = true;
                ActiveStars(stars);
                break;
            case Status.Close:
                // Only the marker sprite is hidden; the label and the star badge keep their state.
                _sprite.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Picks the sprite name, size, scale and anchor offset for 1, 2 or 3 stars. Any other value
    /// enables the badge but keeps its previous settings.
    /// </summary>
    private void ActiveStars(int n)
    {
        starsSprite.enabled = true;
        switch (n)
        {
            case 1:
                _starsAnchor.pixelOffset.y = 14;
                starsSprite.spriteName = "star_1";
                starsSprite.width = 55;
                starsSprite.height = 54;
                starsSprite.transform.localScale = Vector3.one * 0.55f;
                break;
            case 2:
                _starsAnchor.pixelOffset.y = 12;
                starsSprite.spriteName = "star_2";
                starsSprite.width = 116;
                starsSprite.height = 56;
                starsSprite.transform.localScale = Vector3.one * 0.55f;
                break;
            case 3:
                _starsAnchor.pixelOffset.y = 12;
                starsSprite.spriteName = "star_3";
                starsSprite.width = 128;
                starsSprite.height = 53;
                starsSprite.transform.localScale = Vector3.one * 0.6f;
                break;
        }
    }

    private void DeActiveStars(int n)
    {
        // The count is ignored, and the badge is always hidden.
        starsSprite.enabled = false;
    }

    private void OnClick()
    {


        // A global block makes every click do nothing.
        if (ParamsManager.NeedBlockLevels)
        {
            return;
        }

        // Only Completed or NewOpen markers start a level.
        if (levelPointerStatus == Status.Completed || levelPointerStatus == Status.NewOpen)
        {
            LivesController livesController = ObjectsManager.LivesController;
            ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);

            // The ranges do not overlap, so exactly one assignment applies: up to 10 gives 4
            // cubes, 11 to 20 gives 5, and so on up to more than 95 giving 13. For example,
            // markerId 40 falls in 36 to 45 and gives 7.
            if (level.markerId <= 10)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 4;
            }

            if (level.markerId > 10 && level.markerId <= 20)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 5;
            }

            if (level.markerId > 20 && level.markerId <= 35)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 6;
            }

            if (level.markerId > 35 && level.markerId <= 45)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 7;
            }

            if (level.markerId > 45 && level.markerId <= 60)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 8;
            }

            if (level.markerId > 60 && level.markerId <= 70)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 9;
            }

            if (level.markerId > 70 && level.markerId <= 75)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 10;
            }

            if (level.markerId > 75 && level.markerId <= 85)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 11;
            }

            if (level.markerId > 85 && level.markerId <= 95)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 12;
            }

            if (level.markerId > 95)
            {
                CubesBoostsResources.NUM_CUBESFORLEVEL = 13;
            }

            // The level and its tasks are handed over before SplitStarsInfo runs, and the score
            // and stars are reset for the new run.
            ParamsManager.ActualLevelData = level;
            _mainController._ActualTasks = level.Tasks;
            _mainController.ActualLevelData = level;
            _mainController.ActualLevelTasks = level.Tasks.TaskList;
            _mainController.SplitStarsInfo();
            _mainController.score = 0;
            _mainController.stars = 0;
            // The scene name is stored both as the level to load and in NeedLevelLoadAfterLives.
            ParamsManager.NeedLevelLoad = ObjectsManager.GetLevelNameForLevelData(level.markerId);
            ParamsManager.NeedLevelLoadAfterLives = ParamsManager.NeedLevelLoad;

            // The scene loads only with at least one life; otherwise the no-lives window opens.
            if (livesController.Lives > 0)
            {
                GameLoaderSceneController.LoadScene();
            }
            else
            {
                livesController.ShowNoLivesWindow();
            }
        }



        // Every unblocked click reaches this, including clicks that already started a level load;
        // a MainParams object must exist in the scene.
        Boolean isEditor = false;
        isEditor = FindObjectOfType<MainParams>().isLevelEditorMode;

        if (!isEditor)
        {
            return;
        }

        // In editor mode, a locked or closed marker is saved as open under level.name plus
        // ":open:", switched to NewOpen and redrawn.
        if (levelPointerStatus == Status.Locked || levelPointerStatus == Status.Close)
        {
            SavesManager.SaveParameter(level.name + ":open:", "opn");
            levelPointerStatus = Status.NewOpen;
            ChangeStatus();

        }

    }

    public void CheckFBFriend(String friendID)
    {
        StartCoroutine(GetUserData(friendID));
    }

    /// <summary>
    /// At most one picture is attached, because the flag is set right after instantiation. Markers
    /// that need the special position use 0.74 scale and an offset of +70 on x and -60 on y. The
    /// texture goes on the UITexture of the prefab's first child.
    /// </summary>
    private void ApplyUserPicture(Texture2D picture, Boolean needSpecialPosition = false)
    {
        
        if (_userPictureLoaded)
        {
            return;
        }
        var obj = (GameObject)Instantiate(Resources.Load(UserPicturePath));
        _userPictureLoaded = true;
        obj.transform.parent = transform;

        if (!needSpecialPosition)
        {
            obj.transform.localScale = Vector3.one * 0.8f;
            obj.transform.localPosition = _userPicturePosition;
        }
        else
        {
            obj.transform.localScale = Vector3.one * 0.74f;
            obj.transform.localPosition = new Vector3(_userPicturePosition.x + 70, _userPicturePosition.y - 60, _userPicturePosition.z);
        }

        obj.transform.GetChild(0).GetComponent<UITexture>().mainTexture = picture;

    }

    /// <summary>
    /// Scans the friend list for the id, and the last match sets the URL; with no match avaurl
    /// stays empty. The picture is applied only when the download reports no error.
    /// </summary>
    private IEnumerator GetUserData(String id)
    {
        String avaurl = String.Empty;
      
        foreach (userData friend in ObjectsManager.SocialNetManager.FacebookData.FriendsList)
        {
            
            if (id == friend.FbId)
            {
                avaurl = friend.PictureUrl;

            }
        }

        WWW avawww = new WWW(avaurl);


        yield return avawww;
        if (avawww.error == null)
        {
            bool needSpecialPos=false;
            if(level.markerId>=100)
            {
                needSpecialPos=true;
            }
            ApplyUserPicture(avawww.texture, needSpecialPos);
        }
    }

    /// <summary>
    /// If the totem animation is already active when the object is enabled, the sprite animation is
    /// told its wait is complete.
    /// </summary>
    private void OnEnable()
    {
        if (_totemAnimation.activeSelf)
        {
            _spriteAnimation.waitIsCompleted = true;
        }
    }

}
