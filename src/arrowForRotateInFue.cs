/*
 * Shows a tutorial arrow. On start it reparents itself under the "UI Root" object, anchors just
 * off centre, enables grid control and schedules EndAnimation for 5 seconds later, which advances
 * the FueController and destroys the arrow. Each frame it fades the widget once the sprite
 * animation reaches indexForStartTweenA, and resets alpha to full when the animation returns to
 * frame 0.
 */
using UnityEngine;

public class arrowForRotateInFue : MonoBehaviour {
    public UISpriteAnimation _SpriteAnimation;
    public UIWidget _Widget;
    public float delayTime;
    bool needAnimateAlpha;
    public int indexForStartTweenA;
    public float animationAlphaCoef;
    public UIAnchor _UiAnchor;
	// Use this for initialization
	void Start ()
    {
        transform.parent = GameObject.Find("UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        _UiAnchor.container = GameObject.Find("UI Root");
        _UiAnchor.side = UIAnchor.Side.Center;

        _UiAnchor.pixelOffset = new Vector2(0, 0);
        _UiAnchor.relativeOffset = new Vector2(0.2f,-0.2f);

        _SpriteAnimation.delay = delayTime;
        ObjectsManager.GridController.EnableControl = true;
        // EndAnimation runs only once. If FueController is null at that moment, the arrow stays on
        // screen because nothing reschedules it.
        Invoke("EndAnimation", 5);
    }

    void EndAnimation()
    {
        if(ObjectsManager.FueController != null)
        {
            ObjectsManager.FueController.ClickNextButton();
            Destroy(gameObject);
        }
    }
	// Update is called once per frame
	void Update () {

        if (_SpriteAnimation.mIndex == indexForStartTweenA)
        {
            needAnimateAlpha = true;
        }
        if (_SpriteAnimation.mIndex == 0)
        {
            needAnimateAlpha = false;
            _Widget.alpha = 1f;
        }

        if (needAnimateAlpha)
        {
            if (_Widget.alpha > 0)
            {
                _Widget.alpha -= Time.deltaTime * animationAlphaCoef;
            }
            else
            {
                needAnimateAlpha = false;
            }
        }
    }
}
