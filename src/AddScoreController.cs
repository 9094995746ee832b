using System.Collections;
using UnityEngine;

/// <summary>
/// Pooled "+score" label over matched tiles: it rises and fades, and is free again once
/// AnimationIsPlay is back to false.
/// </summary>
public class AddScoreController : MonoBehaviour
{
    public delegate void AnimationCallBack(Vector3 from, flyingEffectsController.TrailTilesType trailType);

    public bool AnimationIsPlay;
    /// <summary>
    /// Set by flyingEffectsController to its trail starter.
    /// </summary>
    public AnimationCallBack CallBackAnimation;
    public UILabel ScoreLabel;
    public float AnimationTime = 1f;
    public float RiseDistance = 0.2f;

    void Awake()
    {
        if (ScoreLabel == null)
        {
            ScoreLabel = GetComponentInChildren<UILabel>();
        }
    }

    /// <summary>
    /// Plays with the label text as it is (unlock labels carry their own text).
    /// </summary>
    public void StartAnimation()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(Animate());
    }

    public void StartAnimation(int score)
    {
        if (ScoreLabel != null)
        {
            ScoreLabel.text = "+" + score;
        }
        StartAnimation();
    }

    private IEnumerator Animate()
    {
        AnimationIsPlay = true;
        Vector3 start = transform.position;
        float time = 0f;
        while (time < AnimationTime)
        {
            float k = time / AnimationTime;
            transform.position = start + Vector3.up * RiseDistance * k;
            if (ScoreLabel != null)
            {
                ScoreLabel.alpha = 1f - k;
            }
            time += Time.deltaTime;
            yield return null;
        }
        if (ScoreLabel != null)
        {
            ScoreLabel.alpha = 0f;
        }
        transform.position = start;
        AnimationIsPlay = false;
    }
}
