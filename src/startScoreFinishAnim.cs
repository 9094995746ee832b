using System.Collections;
using UnityEngine;

/// <summary>
/// The score counter's flourish when a level is won: MainController broadcasts
/// PlaytScoreFinishAnim and the counter pulses once.
/// </summary>
public class startScoreFinishAnim : MonoBehaviour
{
    public static string PlaytScoreFinishAnim = "PlaytScoreFinishAnim";

    public float PulseScale = 1.3f;
    public float PulseTime = 0.4f;

    void Awake()
    {
        Messenger.AddListener(PlaytScoreFinishAnim, PlayAnimation);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(PlaytScoreFinishAnim, PlayAnimation);
    }

    public void PlayAnimation()
    {
        if (gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(Pulse());
        }
    }

    private IEnumerator Pulse()
    {
        Vector3 scale = Vector3.one;
        float elapsed = 0f;
        while (elapsed < PulseTime)
        {
            // Up to PulseScale at half time and back.
            float k = 1f - Mathf.Abs(elapsed / PulseTime * 2f - 1f);
            transform.localScale = scale * Mathf.Lerp(1f, PulseScale, k);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.localScale = scale;
    }
}
