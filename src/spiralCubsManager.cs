using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decorative tiles of the level-won screen: its children wind up a spiral around it. When they
/// are up, the won window moves in (levelCompletedController's start-finish message).
/// </summary>
public class spiralCubsManager : MonoBehaviour
{
    public float Radius = 1f;
    public float Height = 1f;
    public float Turns = 2f;
    public float AnimationTime = 4f;

    private static spiralCubsManager _instance;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public static spiralCubsManager GetSpiralCubsManager()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<spiralCubsManager>();
        }
        return _instance;
    }

    public void StartCubsAnimation()
    {
        StopAllCoroutines();
        StartCoroutine(Wind());
    }

    private IEnumerator Wind()
    {
        List<Transform> cubs = new List<Transform>();
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
            cubs.Add(child);
        }
        float elapsed = 0f;
        while (elapsed <= AnimationTime && cubs.Count > 0)
        {
            float k = Mathf.Clamp01(elapsed / AnimationTime);
            for (int i = 0; i < cubs.Count; i++)
            {
                // Each cube starts a little further round the spiral than the one before.
                float angle = (k * Turns + (float)i / cubs.Count) * Mathf.PI * 2f;
                cubs[i].localPosition = new Vector3(Mathf.Cos(angle) * Radius, k * Height, Mathf.Sin(angle) * Radius);
            }
            elapsed += Time.deltaTime;
            yield return null;
        }
        Messenger.Broadcast(levelCompletedController.messengekeyStartFinishAnim);
    }
}
