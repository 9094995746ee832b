/*
 * Only plays the linked animation; the position and orientation arguments are accepted but not
 * used.
 */
using UnityEngine;

public class MagicArrowFxController : MonoBehaviour
{
    public AnimationController AnimController;

    public void StartVisualFX(Vector3 pos, bool horizontal = true, bool sideX = true)
    {
        AnimController.PlayAnimation();
    }
}
