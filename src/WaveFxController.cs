/*
 * Places and orients a wave effect, then plays its animation at once or after a delay. When
 * PlayAnimation on this class is used, a two-second timer hides the wave, and a wave marked
 * lastWave also checks the grid again and gives control back.
 */
using UnityEngine;
using System.Collections;

public class WaveFxController : MonoBehaviour
{
    public AnimationController AnimController;
    public bool lastWave;

    public void StartVisualFX(Vector3 pos, bool horizontal = true, bool sideX = true, float delay = 0.0f)
    {
        Vector3 angles = Vector3.zero;
        // Horizontal with sideX keeps zero rotation; each other combination turns one or two axes
        // by 90 degrees.
        if (!horizontal && sideX)
        { 
            angles.x = 90;
        }
        else if (horizontal && !sideX) 
        {
            angles.z = 90;
        }
        else if (!horizontal && !sideX)
        {

            angles.z = 90;
            angles.y = 90;            
        }
        transform.eulerAngles = angles;

        transform.position = pos;

        // A delay of zero or less plays at once, without the Destroy timer.
        if(delay > 0)
        {
            StartCoroutine("DelayedStart", delay);
        }
        else
            AnimController.PlayAnimation();
    }

    public void PlayAnimation()
    {
        AnimController.PlayAnimation();
        Invoke("Destroy", 2);
    }

    void Destroy()
    {
        if(lastWave)
        {
            ObjectsManager.GridController.CheckGridForResidueAfterBoost();
            ObjectsManager.GridController.EnableControl = true;
            Messenger.Broadcast(OpenBoostsMenuButton.CanActivateBoostMenuKey);
        }
        AnimController.StopAnimation();
        gameObject.SetActive(false);
    }

    IEnumerator DelayedStart(float timer)
    {
        yield return new WaitForSeconds(timer);
        AnimController.PlayAnimation();
    }
}
