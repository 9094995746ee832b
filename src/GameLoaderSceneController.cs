/*
 * Shows a loading overlay kept as one static instance created from a Resources prefab. When the
 * overlay is active, a TweenAlpha fades its panel in over 0.3 seconds and then loads the scene
 * named by ParamsManager.NeedLevelLoad. The overlay survives scene loads, and each disable
 * prepares a fresh fade for the next activation.
 */
using System;
using Core.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class GameLoaderSceneController : MonoBehaviour
{
    private const string PATH = "Prefabs/LoaderAnimation";
    /// <summary>
    /// Static, so every caller shares one overlay; DontDestroyOnLoad in Awake keeps it valid across
    /// scene changes.
    /// </summary>
    static GameObject _instance;
    public TweenAlpha MtweenAlpha;
    public UIPanel Panel;
    public GameObject Label;

    public static void CheckInstanceAndActivate()
    {
        if (_instance == null)
        {
            Create();
        }
        _instance.SetActive(true);
    }
    /// <summary>
    /// Set while the overlay's object is enabled and cleared when it is disabled.
    /// </summary>
    public static bool LoaderActive = false;

    public static void Create()
    {
        _instance = Instantiate(Resources.Load(PATH) as GameObject);
        // Requires an object named "UI Root Settings" in the current scene, so the overlay is
        // placed at its position.
        _instance.transform.position = GameObject.Find("UI Root Settings").transform.position;
    }

    void Awake()
    {
        AddTween();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Shows the overlay and clears map effects and coin sounds; the scene itself loads only after
    /// the fade finishes.
    /// </summary>
    public static void LoadScene()
    {
        if (_instance == null)
        {
            Create();
        }
        _instance.SetActive(true);
        ObjectsManager.DeActiveParticlesOnMap();
        if (ObjectsManager.CoinFromLevelAnim != null)
        {
            Destroy(ObjectsManager.CoinFromLevelAnim);
        }
        if (ObjectsManager.StarFromLevelAnim != null)
        {
            Destroy(ObjectsManager.StarFromLevelAnim);
        }
        ObjectsManager.AudioManager.StopCoinsOnMapSounds();
    }

    void OnDisable()
    {
        LoaderActive = false;
        AddTween();
    }

    void AddTween()
    {
        if (Label != null)
        {
            Label.SetActive(false);
        }
        // Starting the panel at alpha 0 makes each fade begin from fully transparent.
        Panel.alpha = 0.0f;
        MtweenAlpha = gameObject.AddComponent<TweenAlpha>();
        MtweenAlpha.from = 0.0f;
        MtweenAlpha.to = 1.0f;
        MtweenAlpha.onFinished.Add(new EventDelegate(() => { TweenAlphaCb(); }));
        MtweenAlpha.duration = 0.3f;
    }
    void OnEnable()
    {
        LoaderActive = true;
        ObjectsManager.AudioManager.StopScoreLoopSound();
    }
    public static void CloseLoader()
    {
        if (_instance != null)
        {
            _instance.SetActive(false);
        }
    }
    public void TweenAlphaCb()
    {
        if (Label != null)
        {
            Label.SetActive(true);
        }

       
        Mlog.Log("LoaderAlphaEndTweened");
        // Each AddTween adds a new TweenAlpha, so the finished one is removed to prevent
        // components from piling up on the object.
        Destroy(MtweenAlpha);
        SceneManager.LoadScene(ParamsManager.NeedLevelLoad);
    }
}
