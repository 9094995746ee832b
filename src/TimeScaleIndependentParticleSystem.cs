/*
 * Advances the assigned particle system by the base class's deltaTime on each Update through
 * Simulate, once something enables the component.
 */
using UnityEngine;

public class TimeScaleIndependentParticleSystem : TimeScaleIndependentUpdate
{
    public ParticleSystem particleSystem;

    protected override void Awake()
    {
        enabled = false;
    }

    protected override void Update()
    {
        base.Update();

        particleSystem.Simulate(this.deltaTime, true, false);
    }
}
