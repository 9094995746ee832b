/*
 * Shows a two-part tutorial hint with sprites anchored left and right of centre, at relative
 * offsets -0.1 and 0.1 and both 0.2 below. Start parents the object under "UI Root", gives both
 * animations the same delay, enables grid control and calls EndAnimation after 5 seconds.
 * EndAnimation advances the FueController and destroys the object only if that controller exists.
 */
using UnityEngine;

using Core.Managers;

public class arrowsForZoomController : MonoBehaviour
{
    public UISpriteAnimation _SpriteAnimation1;
    public UISpriteAnimation _SpriteAnimation2;

    public UIWidget _Widget;
    public float delayTime;
    bool needAnimateAlpha;
    public int indexForStartTweenA;
    public float animationAlphaCoef;
    public UIAnchor _UiAnchor1;
    public UIAnchor _UiAnchor2;
    // Use this for initialization
    void Start()
    {
        var _tempRoot = GameObject.Find("UI Root"); 
        transform.parent = _tempRoot.transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        _UiAnchor1.container = _tempRoot;
        _UiAnchor2.container = _tempRoot;
        _UiAnchor1.side = UIAnchor.Side.Center;
        _UiAnchor2.side = UIAnchor.Side.Center;

        _UiAnchor1.pixelOffset = new Vector2(0, 0);
        _UiAnchor2.pixelOffset = new Vector2(0, 0);
        _UiAnchor1.relativeOffset = new Vector2(-0.1f, -0.2f);
        _UiAnchor2.relativeOffset = new Vector2(0.1f, -0.2f);

        _SpriteAnimation1.delay = delayTime;
        _SpriteAnimation2.delay = delayTime;
        ObjectsManager.GridController.EnableControl = true;
        Invoke("EndAnimation", 5);
    }

    void EndAnimation()
    {
        if (ObjectsManager.FueController != null)
        {
            ObjectsManager.FueController.ClickNextButton();
            Destroy(gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {

        // Only the first animation's frame index drives the fade of the shared widget; the second
        // animation's frames are not checked.
        if (_SpriteAnimation1.mIndex == indexForStartTweenA)
        {
            needAnimateAlpha = true;
        }
        if (_SpriteAnimation1.mIndex == 0)
        {
            needAnimateAlpha = false;
            _Widget.alpha = 1f;
        }

        if (needAnimateAlpha)
        {
            if (_Widget.alpha > 0)
            {
                // Alpha falls by animationAlphaCoef per second. With a coefficient of 2 the widget
                // goes from 1 to 0 in about 0.5 s, and the fade then stops until frame 0 restores
                // alpha to 1.
                _Widget.alpha -= Time.deltaTime * animationAlphaCoef;
            }
            else
            {
                needAnimateAlpha = false;
            }
        }
    }
}
