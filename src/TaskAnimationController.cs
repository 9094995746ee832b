/*
 * Plays a task's check-mark effect in two stages. PlayAnimation shows the check mark with its
 * particles, and PlaySecondAnimation swaps it for the final mark. Each stage runs at most once,
 * and the swap waits while the first stage's 1.6-second timer is still running.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TaskAnimationController : MonoBehaviour
{
    public enum AnimationType
    {
        None,
        SolveFirstGridByNTime,
        GetScore,
        SpeedMatch,
        AllLocked,
        AllAssoc,
        SolveNGrids,
        RemoveNAssoc,
        ChainAssoc,
        UnlockNLocked,
        Chain,
        MultyMatch
    }

    public GameObject CheckMark;
    public GameObject CheckMarkFinal;
    private bool _firstAnimationStarted = false;
    private bool _firstanimationCompleted;
    private bool _secondAnimationStarted = false;
    private FxController _checkMarkFx;
    public AnimationType TypeOfAnimation;

    // Use this for initialization
    void Start ()
    {
	    // The FxController is added at runtime and given the particle systems under CheckMark, so
	    // PlayAnimation needs Start to have run first.
	    _checkMarkFx = CheckMark.AddComponent<FxController>();
	    _checkMarkFx.FxList = CheckMark.GetComponentsInChildren<ParticleSystem>().ToList();
	}
	
	public void PlayAnimation()
    {
	    if (!_firstAnimationStarted)
	    {
	        _checkMarkFx.PlayFX();
            CheckMark.SetActive(true);
            _firstAnimationStarted = true;
	        StartCoroutine(PlayFirstAnimation());
	    }
	}

    IEnumerator PlayFirstAnimation()
    {
        yield return new WaitForSeconds(1.6f);
        _firstanimationCompleted = true;
    }

    IEnumerator WaitAndPlaySecondAnimation()
    {
        yield return new WaitForSeconds(1.6f);
        CheckMark.SetActive(false);
        CheckMarkFinal.SetActive(true);
    }

    public void PlaySecondAnimation()
    {
        if (_secondAnimationStarted)
            return;

        _secondAnimationStarted = true;
        if (_firstanimationCompleted)
        {
            CheckMark.SetActive(false);
            CheckMarkFinal.SetActive(true);
        }
        else
        {
            // The wait is a fresh 1.6 seconds from this call, not the first stage's remaining
            // time: if this is called 0.5 s after PlayAnimation, the swap comes 2.1 s after
            // PlayAnimation.
            StartCoroutine(WaitAndPlaySecondAnimation());
        }
    }
}
