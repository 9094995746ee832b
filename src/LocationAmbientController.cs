/*
 * Blends the scene's ambient light toward one of four colors chosen from the current speed-match
 * and multi-match levels. Start adopts the scene's existing ambient light as the default color,
 * registers the instance with ObjectsManager and targets that default. CheckAndChangeAmbientColor
 * picks a new target only when a level changes, and every Set method resets the blend factor t to
 * zero. Update then steps the blend each frame until t reaches 1 or the light equals the target.
 */
using UnityEngine;

/// <summary>
/// This scipt controls ambient light on the level scene. 
/// Colors of the ambient lite sets in inspector.
/// </summary>
public class LocationAmbientController : MonoBehaviour {

    [SerializeField]
    private Color _ambientColorDefault;
    [SerializeField]
    private Color _ambientColorSpeedMatch;
    [SerializeField]
    private Color _ambientColorMultyMatch;
    [SerializeField]
    private Color _ambientColorMyltyMatchWithSpeedMatch;
    [SerializeField]
    private float _lerpTime = 2f;

    private int _oldSpeedMatchLevel;
    private int _oldMultyMatchLevel;

    private Color _needAmbientColor;
    private float t;

    private void Start() {
        // Overwrites the inspector default with the scene's own ambient light, so the default
        // color always matches the scene as loaded.
        _ambientColorDefault = RenderSettings.ambientLight;
        _oldMultyMatchLevel = 0;
        _oldSpeedMatchLevel = 0;
        ObjectsManager.LocationAmbientController = this;
        SetDefaultColor();
    }

	private void ChangeAmbientColor() {
        // Each step lerps from the current light rather than from a fixed start color, so the
        // light approaches the target quickly at first. With _lerpTime 2, t reaches 1 after about
        // 2 seconds, and Lerp then returns the target exactly.
        t += Time.deltaTime / _lerpTime;
        RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, _needAmbientColor, t);        
    }

    private void SetDefaultColor() {
        _needAmbientColor = _ambientColorDefault;
        t = 0;
    }

    private void SetSpeedMatchColor() {
        _needAmbientColor = _ambientColorSpeedMatch;
        t = 0;
    }

    private void SetMultyMatchColor() {
        _needAmbientColor = _ambientColorMultyMatch;
        t = 0;
    }

    private void SetMultyAndSpeedMatchColors() {
        _needAmbientColor = _ambientColorMyltyMatchWithSpeedMatch;
        t = 0;
    }

    /// <summary>
    /// Check current match levels and apply needed ambient color to the scene.
    /// </summary>
    /// <param name="speedMatchLevel">Speed match level.</param>
    /// <param name="multyMatchLevel">Multy match level.</param>
    public void CheckAndChangeAmbientColor(int speedMatchLevel, int multyMatchLevel) {
        // Repeating the same pair of levels does nothing, so repeated calls do not restart a
        // running blend.
        if (speedMatchLevel != _oldSpeedMatchLevel || multyMatchLevel != _oldMultyMatchLevel) {
            if (speedMatchLevel == 0 && multyMatchLevel == 0) {
                SetDefaultColor();
            } else if (speedMatchLevel > 0 && multyMatchLevel > 0) {
                SetMultyAndSpeedMatchColors();
            } else if (speedMatchLevel > 0) {
                SetSpeedMatchColor();
            } else {
                // Reached when the speed level is zero or below and the pair is not (0,0), for
                // example (0,2).
                SetMultyMatchColor();
            }

            _oldMultyMatchLevel = multyMatchLevel;
            _oldSpeedMatchLevel = speedMatchLevel;
        }
        

    }
    private void Update() {
        // Stops once t reaches 1 or the color matches exactly, so no lerp runs every frame once
        // the light is settled.
        if (t < 1f && _needAmbientColor != RenderSettings.ambientLight) {
            ChangeAmbientColor();
        }
    }

}
