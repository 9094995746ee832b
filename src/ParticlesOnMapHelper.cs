/*
 * Lifts a map particle object by Offset on start, registers it with ObjectsManager, and calls
 * ObjectsManager.DeActiveParticlesOnMap when BuyingAdsBlock.Instance exists.
 */
using UnityEngine;

public class ParticlesOnMapHelper : MonoBehaviour
{
    public float Offset;

    private void Start() {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + Offset, transform.localPosition.z);
        ObjectsManager.AddParticleOnMap (gameObject);

        if (BuyingAdsBlock.Instance != null) {
            ObjectsManager.DeActiveParticlesOnMap ();
        }
    }
}
