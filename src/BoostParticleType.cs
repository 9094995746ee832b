using System;
using UnityEngine;

public class BoostParticleType : MonoBehaviour
{
    /// <summary>
    /// Tag naming which boost a particle object belongs to.
    /// </summary>
    public BoostIconAnimationsController.BoostType Type;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
