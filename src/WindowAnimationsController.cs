using System.Collections;
using UnityEngine;

/// <summary>
/// Open and close animation of a UIWindow: the window grows in from SpawnFromScale and shrinks
/// away, then the close callback runs. Runs on unscaled time, so it also plays while paused.
/// </summary>
public class WindowAnimationsController : MonoBehaviour
{
    public float SpawnTime = 0.25f;
    public float DestroyTime = 0.25f;
    public float SpawnFromScale = 0.6f;

    private Vector3 _scale = Vector3.one;

    void Awake()
    {
        _scale = transform.localScale;
    }

    /// <summary>
    /// A hidden window gets its size back, so it shows whole when opened without animation.
    /// </summary>
    void OnDisable()
    {
        transform.localScale = _scale;
    }

    public void StartSpawnAnimation()
    {
        StopAllCoroutines();
        StartCoroutine(ScaleTo(SpawnFromScale, 1f, SpawnTime, null));
    }

    public void StartDestroyAnimation(UIWindow.OnWindowClose callBack)
    {
        StopAllCoroutines();
        if (!gameObject.activeInHierarchy)
        {
            if (callBack != null)
            {
                callBack();
            }
            return;
        }
        StartCoroutine(ScaleTo(1f, 0f, DestroyTime, callBack));
    }

    private IEnumerator ScaleTo(float from, float to, float duration, UIWindow.OnWindowClose callBack)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            transform.localScale = _scale * Mathf.Lerp(from, to, elapsed / duration);
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }
        transform.localScale = _scale * to;
        if (callBack != null)
        {
            callBack();
        }
    }
}
