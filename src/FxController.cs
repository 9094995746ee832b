/*
 * Toggles every particle system in FxList by keeping its own isPlaying flag rather than reading
 * particle state, and skips null entries in both directions.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxController : MonoBehaviour
{
    public List<ParticleSystem> FxList;

    bool isPlaying = false;

    public void OnFxButtonClick()
    {
        if (!isPlaying)
        {
            PlayFX();
        }
        else
        {
            StopFX();
        }
    }

    public void PlayFX()
    {
        isPlaying = true;
        foreach (ParticleSystem particle in FxList)
        {
            // Systems that are already playing are left alone, so a second PlayFX does not restart
            // them.
            if(particle != null && !particle.isPlaying)
                particle.Play();
        }
    }

    public void StopFX()
    {
        isPlaying = false;
        foreach (ParticleSystem particle in FxList)
        {
            if (particle != null)
                particle.Stop();
        }
    }
}
