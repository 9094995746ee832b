/*
 * Starts two wave effects at the same position and orientation, the first at once and the second
 * after delaySecondWave seconds, which defaults to 0.5.
 */
using UnityEngine;

public class ExplosionFxController : MonoBehaviour
{
    public WaveFxController wave1;
    public WaveFxController wave2;

    public float delaySecondWave = 0.5f;

    public void StartVisualFX1(Vector3 pos, bool horizontal = true, bool sideX = true)
    {
        wave1.StartVisualFX(pos, horizontal, sideX, 0);
    }

    public void StartVisualFX2(Vector3 pos, bool horizontal = true, bool sideX = true)
    {
        wave2.StartVisualFX(pos, horizontal, sideX, delaySecondWave);
    }
}
