using UnityEngine;
using System.Collections;
[AddComponentMenu("NGUI/UI/Sprite Animation2")]
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation2 : MonoBehaviour
{ 
    /// <summary>
    /// Frames.
    /// </summary>
    public string[] frames;

    /// <summary>
    /// The animated sprite.
    /// </summary>
    UISprite mSprite;

    /// <summary>
    /// The width and height.
    /// </summary>
    Vector2 dimensVector2;
    /// <summary>
    /// The time elapsed since the last frame.
    /// </summary>
    float mDelay = 0f;

    /// <summary>
    /// The frame Duration
    /// </summary>
    public float frameDuration = 1f / 30f;
    public float DelayTime;
    public bool waitIsCompleted = true;
    /// <summary>
    /// The mindex.
    /// </summary>
    private int mIndex = 0;
    // Use this for initialization
    void Start()
    {
        mSprite = GetComponent<UISprite>();
    }
    void OnEnable()
    {
        // Deactivation stops the wait coroutine, which would otherwise leave this false for good.
        waitIsCompleted = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (waitIsCompleted)
        {
            //Attach a UISpriteAnimation Must Set Frames
            if (frames.Length > 1)
            {
                mDelay += Time.deltaTime;
                if (frameDuration < mDelay)
                {
                    // The leftover time carries over to keep the rate steady; a zero or negative
                    // duration advances one frame per Update.
                    if (frameDuration > 0f) mDelay -= frameDuration;
                    else mDelay = 0f;
                    if (++mIndex >= frames.Length) mIndex = 0;

                    mSprite.spriteName = frames[mIndex];

                    // Reaching frame 0 counts as a finished cycle, so the sprite rests on
                    // frames[0] for DelayTime; any later frame with the same name also triggers
                    // the pause.
                    if (mSprite.spriteName == frames[0])
                    {
                        waitIsCompleted = false;
                        StartCoroutine(wait());
                    }
                }

            }
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(DelayTime);
        waitIsCompleted = true;
    }
}
