// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture), UIPanel, UIAnchor, UIProgressBar, UISpriteAnimation: values are kept, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow }

    string mText = "";
    public int fontSize = 16;
    public int spacingY;
    public Effect effectStyle = Effect.None;
    public Vector2 effectDistance = Vector2.one;
    public Color effectColor = Color.black;

    // The visible text; null is kept as "" as NGUI does.
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    float mFill = 1f;

    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    // Scroll offset of the clipped area; moved by SpringPanel and TweenOffset.
    public Vector2 clipOffset { get; set; }
}

// Keeps where the object is anchored; it does not move the object.
public class UIAnchor : MonoBehaviour
{
    public enum Side { Center, Left, Right }

    public Side side = Side.Center;
    public Vector2 pixelOffset;
    public Vector2 relativeOffset;
    public GameObject container { get; set; }
    public Camera uiCamera { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

// No atlas, so no frames: mIndex stays at the first frame.
public class UISpriteAnimation : MonoBehaviour
{
    public float delay;
    public int mIndex;
}
