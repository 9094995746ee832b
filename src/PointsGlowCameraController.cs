/*
 * Sets the camera's orthographic size and viewport height from the screen's aspect ratio, once in
 * Start.
 */
using UnityEngine;

public class PointsGlowCameraController : MonoBehaviour {

    private const float CAMERA_SIZE_MIN = 0.91f;
    private const float CAMERA_SIZE_MAX = 0.89f;
    private const float SCREEN_COEF_MIN = 1.33333f;
    private const float SCREEN_COEF_MAX = 1.77882f;

    private float _screenProportion;
    private Camera _camera;
	// Use this for initialization
	void Start () {
	    _camera = GetComponent<Camera>();
        float width = Screen.width;
        float height = Screen.height;
        _screenProportion = width/height;

        // Linear map from aspect 1.33333 at size 0.91 to aspect 1.77882 at size 0.89. An aspect of
        // 1.5556 gives dif of about 50 and a size of 0.90, and ratios outside the range
        // extrapolate.
        float proportionStep = (SCREEN_COEF_MAX - SCREEN_COEF_MIN)/100f;
        float cameraSizeStep = (CAMERA_SIZE_MIN - CAMERA_SIZE_MAX)/100f;
        float dif = (_screenProportion - SCREEN_COEF_MIN)/proportionStep;
        float differenceInCameraSize = CAMERA_SIZE_MIN - dif*cameraSizeStep;
        _camera.orthographicSize = differenceInCameraSize;
        _camera.rect = new Rect(0,0,1,differenceInCameraSize);

    }
}
