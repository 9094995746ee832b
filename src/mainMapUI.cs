/*
 * Registers this component as ObjectsManager.MapUiController on Awake, giving other code access to
 * the two boost window prefabs.
 */
using UnityEngine;

public class mainMapUI : MonoBehaviour
{
    public GameObject BoostUpRangPrefab;
    public GameObject BoostUnlockPrefab;
    // Use this for initialization
    void Awake()
    {
        ObjectsManager.MapUiController = this;
    }
}
