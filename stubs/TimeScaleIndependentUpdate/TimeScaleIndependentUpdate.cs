// Stand-in for the community script TimeScaleIndependentUpdate: a base behaviour whose deltaTime ignores Time.timeScale.
using UnityEngine;

public class TimeScaleIndependentUpdate : MonoBehaviour
{
    public float deltaTime { get; private set; }

    protected virtual void Awake()
    {
    }

    protected virtual void Update()
    {
        deltaTime = Time.unscaledDeltaTime;
    }
}
