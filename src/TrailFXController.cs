using System.Collections;
using UnityEngine;

/// <summary>
/// Flies its object from where it stands to targetObj along a curve bowed by midOffset, in time
/// seconds. isFree is false while it flies, so pooled trails are not taken twice.
/// </summary>
public class TrailFXController : MonoBehaviour
{
    public bool isFree = true;
    public GameObject targetObj;
    public Vector3 midOffset;
    public float time = 1f;
    /// <summary>
    /// Without it the trail's particles are stopped at Start, so a pooled trail waits unseen
    /// until StartPath.
    /// </summary>
    public bool NotStopAtStart;
    public bool NeedDestroyOnFinish;

    void Start()
    {
        if (!NotStopAtStart && isFree)
        {
            SetParticles(false);
        }
    }

    /// <summary>
    /// parentName, when given, names the object the trail is moved under before it flies (e.g.
    /// "UI Root"); its world position is kept.
    /// </summary>
    public void StartPath(string parentName = "")
    {
        if (!string.IsNullOrEmpty(parentName))
        {
            GameObject parent = GameObject.Find(parentName);
            if (parent != null)
            {
                transform.parent = parent.transform;
            }
        }
        gameObject.SetActive(true);
        isFree = false;
        SetParticles(true);
        StopAllCoroutines();
        StartCoroutine(Fly());
    }

    private IEnumerator Fly()
    {
        Vector3 start = transform.position;
        float elapsed = 0f;
        while (elapsed < time && targetObj != null)
        {
            float k = elapsed / time;
            Vector3 end = targetObj.transform.position;
            Vector3 mid = (start + end) * 0.5f + midOffset;
            // Quadratic Bezier through start, mid and end.
            transform.position = (1 - k) * (1 - k) * start + 2 * (1 - k) * k * mid + k * k * end;
            elapsed += Time.deltaTime;
            yield return null;
        }
        if (targetObj != null)
        {
            transform.position = targetObj.transform.position;
        }
        isFree = true;
        if (NeedDestroyOnFinish)
        {
            Destroy(gameObject);
        }
        else
        {
            SetParticles(false);
        }
    }

    private void SetParticles(bool play)
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            if (play)
            {
                particles.Play();
            }
            else
            {
                particles.Stop();
            }
        }
    }
}
