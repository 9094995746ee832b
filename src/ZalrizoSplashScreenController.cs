using UnityEngine;

/// <summary>
/// Splash shown from the first scene until the preload screen removes it.
/// </summary>
public class ZalrizoSplashScreenController : MonoBehaviour
{
    void Awake()
    {
        ObjectsManager.SplashScreenController = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (ObjectsManager.SplashScreenController == this)
        {
            ObjectsManager.SplashScreenController = null;
        }
    }

    public void Destroy()
    {
        Object.Destroy(gameObject);
    }
}
