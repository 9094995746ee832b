/*
 * Moves the news button's anchor to TopPos once both the gift and messages buttons are inactive,
 * and BackPos restores a fixed offset.
 */
using UnityEngine;

public class NewsButtonPosHelper : MonoBehaviour
{
    public Vector2 TopPos;
    public GameObject GiftButton;
    public GameObject MessengesButton;
    public UIAnchor Anchor;

    public void CheckAndChangePos()
    {
        if (!GiftButton.activeInHierarchy && !MessengesButton.activeInHierarchy)
        {
            Anchor.pixelOffset = TopPos;
        }
    }

    public void BackPos()
    {
        Anchor.pixelOffset = new Vector2(55, -100);
    }
}
