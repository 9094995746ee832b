/*
 * Measures an average frame rate while the UI is not paused and stores it. Measuring happens only
 * until a positive value has been saved. Start destroys the object when PlayerPrefs already holds
 * a positive average. Otherwise Update adds each frame's rate to a running sum, and OnDestroy
 * writes the truncated average to PlayerPrefs and ObjectsManager.
 */
using Selrelia;
using Assets.Scripts.myscripts.controllery_stat;
using TORVONO;
using ui;
using UnityEngine;

public class FpsMeterOnTutorial : MonoBehaviour
{
    #region Fields

    public const string KEY_FOR_SAVE_AVERAGE_FPS = "KEY_FOR_SAVE_AVERAGE_FPS";

    private readonly float _updateInterval = 0.5f;

    private float _averageFps = 30;

    #region For calculating FPS

    private long _ticks;
    private float _accum;
    private int _frames;
    private float _timeleft;
    private double _fpsSumm;

    #endregion

    private UIManager _uiManager;

    private bool _needMeterFps;

    #endregion

    #region Methods

    private void Start()
    {
        var fpsFromSave = 0;
        fpsFromSave = PlayerPrefs.GetInt(KEY_FOR_SAVE_AVERAGE_FPS);

        if (fpsFromSave > 0)
        {
            Destroy(gameObject);
            return;
        }

        _timeleft = _updateInterval;
        _uiManager = ObjectsManager.UiManager;
        _needMeterFps = true;
    }

    private void Update()
    {
        if (_needMeterFps && !_uiManager.paused)
        {
            #region For calculating fps

            _timeleft -= Time.deltaTime;
            // With timeScale 1, frames of 0.02 s and 0.04 s give 50 and 25. The counters reset
            // each frame, so each tick holds one frame and _averageFps becomes 37.5.
            _accum += Time.timeScale / Time.deltaTime;
            ++_frames;
            var fps = _accum / _frames;
            _fpsSumm += fps;

            _timeleft = _updateInterval;
            _accum = 0F;
            _frames = 0;
            _ticks++;

            _averageFps = (float) _fpsSumm / _ticks;

            #endregion
        }
    }

    private void OnDestroy()
    {
        // When Start found a saved value, this flag stays false, so nothing is overwritten.
        if (!_needMeterFps) return;
        PlayerPrefs.SetInt(KEY_FOR_SAVE_AVERAGE_FPS, (int) _averageFps);
        ObjectsManager.AverageFpsOnTutorial = (int) _averageFps;
        Mlog.Log("average fps: " + _averageFps);
    }

    #endregion
}
