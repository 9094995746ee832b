using UnityEngine;

/// <summary>
/// One sound prefab of AudioManager: its type and area are set on the prefab; an instance plays
/// once spawned and tells AudioManager when it is destroyed.
/// </summary>
public class OneSound : MonoBehaviour
{
    public AudioManager.SoundsType SountType;
    public AudioManager.SoundArea SoundArea;
    public AudioSource Audio;
    public AudioManager parent;

    void Awake()
    {
        if (Audio == null)
        {
            Audio = GetComponent<AudioSource>();
        }
    }

    void Start()
    {
        PlaySound();
    }

    public void PlaySound()
    {
        Audio.Stop();
        Audio.Play();
    }

    void OnDestroy()
    {
        if (parent != null)
        {
            parent.DestroyInstance(this);
        }
    }
}
