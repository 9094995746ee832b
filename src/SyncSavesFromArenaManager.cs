/*
 * Keeps its GameObject alive across scene loads; Start and Update are empty.
 */
using ObdeLor.HasOffers;
using UnityEngine;

public class SyncSavesFromArenaManager : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
    }

    void Update()
    {
    }
}
