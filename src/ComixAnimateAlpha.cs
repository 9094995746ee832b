/*
 * Fades this object's widget and texture in or out over several frames. StartAnimation sets the
 * starting alpha (0 when the direction is positive, 1 otherwise) and turns the fade on. Update
 * then moves alpha toward the target each frame. EndAnimation snaps both to the final value and
 * stops. The widget and the texture fade at separate rates.
 */
using UnityEngine;

public class ComixAnimateAlpha : MonoBehaviour {
    public bool IsSprite;
    private UIWidget _widget;
    private UITexture _texture;

    /// <summary>
    /// These are per-second rates: the widget goes from 0 to 1 in about a third of a second, the
    /// texture in about one second. At 60 fps the widget gains 3/60 = 0.05 alpha per frame.
    /// </summary>
    private float _speedWidget = 3f;
    private float _speedTexture = 1f;
    private bool _needAnimation;
    /// <summary>
    /// A positive value fades in and any other value fades out; the value also multiplies the rate.
    /// </summary>
    private int _direction;
    void Start()
    {
        if (GetComponent<UIWidget> ()) {
            _widget = GetComponent<UIWidget>();
        }
        if (GetComponent<UITexture>())
        {
                _texture = GetComponent<UITexture>();
        }
    }
    public void StartAnimation(int dir)
    {
        if (dir > 0)
        {
            if (_widget)
                _widget.alpha = 0;
            if (_texture)
                _texture.alpha = 0;
        }
        else
        {
            if (_widget)
                _widget.alpha = 1;
            if (_texture)
                _texture.alpha = 1;
        }
        _direction = dir;
        _needAnimation = true;
    }
    /// <summary>
    /// Whichever of the widget or texture reaches its limit first stops the whole animation, and
    /// both are set to the same end alpha.
    /// </summary>
    private void EndAnimation()
    {
        _needAnimation = false;
        if (_direction > 0)
        {
            if (_widget)
                _widget.alpha = 1;
            if (_texture)
                _texture.alpha = 1;
        }
        else
        {
            if (_widget)
                _widget.alpha = 0;
            if (_texture)
                _texture.alpha = 0;
        }
    }
	void Update () {
        if (_needAnimation)
        {
            // Both fades advance in the same frame. When both exist, the faster widget fade
            // normally triggers the end and the texture is snapped along with it.
            if (_widget)
            {
                _widget.alpha += _speedWidget * Time.deltaTime * _direction;
                if (_direction > 0)
                {
                    if (_widget.alpha >= 1)
                        EndAnimation();
                }
                else
                {
                    if (_widget.alpha <= 0)
                        EndAnimation();
                }
            }
            if (_texture)
            {
                var alpha = _texture.color.a;
                alpha += _speedTexture * Time.deltaTime * _direction;
                // Color is a struct, so a new color carrying the changed alpha is built and
                // assigned back.
                _texture.color = new Color(_texture.color.r, _texture.color.g, _texture.color.b, alpha);
                if (_direction > 0)
                {
                    if (_texture.color.a >= 1)
                        EndAnimation();
                }
                else
                {
                    if (_texture.color.a <= 0)
                        EndAnimation();
                }
            }
        }
	}
}
