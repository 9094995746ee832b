/*
 * Toggles this object's Animation by showing it and playing, or by hiding it and stopping, so the
 * object is visible only while the animation is meant to run.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public void OnFXButtonClick()
    {
        if (GetComponent<Animation>().isPlaying)
        {
            StopAnimation();
        }
        else
        {
            PlayAnimation();
        }
    }

    public void PlayAnimation(bool needStopManually = false)
    {
        gameObject.SetActive(true);

        if (GetComponent<Animation>())
        {
            GetComponent<Animation>().Play();
        }

        if(needStopManually)
        {
            // With needStopManually set, StopAnimation runs 0.8 seconds later; Invoke finds it by
            // this string, so renaming the method breaks the call.
            Invoke("StopAnimation", 0.8f);
        }
    }

    public void StopAnimation()
    {
        gameObject.SetActive(false);

        if (GetComponent<Animation>())
        {
            GetComponent<Animation>().Stop();
        }
    }
}
