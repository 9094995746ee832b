// Stand-in for NGUI's tweens (UITweener, TweenAlpha) and the TweenOffset add-on: they run over the frames and fire onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;
    float mWaited;

    // Applies the value at factor f (0 = from, 1 = to).
    protected abstract void Sample(float f);

    protected void OnEnable()
    {
        mWaited = 0f;
    }

    protected void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (mWaited < delay)
        {
            mWaited += dt;
            return;
        }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        bool done = mDirection > 0 ? mFactor >= 1f : mFactor <= 0f;
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor);
        if (done)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        // This only sets the direction and enables the tween, so the first step comes at the next
        // Update, while NGUI's Play also runs Update at once.
        enabled = true;
    }

    public void Play()
    {
        Play(true);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }
}

// Fades the widget of its object, or else its panel.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                return w.alpha;
            }
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.alpha = value;
                return;
            }
            UIPanel p = GetComponent<UIPanel>();
            if (p != null)
            {
                p.alpha = value;
            }
        }
    }

    protected override void Sample(float f)
    {
        value = Mathf.Lerp(from, to, f);
    }
}

// Moves the clip offset of its object's panel.
public class TweenOffset : UITweener
{
    public Vector2 from;
    public Vector2 to;

    public Vector2 value
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.clipOffset : Vector2.zero;
        }
        set
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p != null)
            {
                p.clipOffset = value;
            }
        }
    }

    public void SetStartToCurrentValue()
    {
        from = value;
    }

    protected override void Sample(float f)
    {
        value = Vector2.Lerp(from, to, f);
    }
}
