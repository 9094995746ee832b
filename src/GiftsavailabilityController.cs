/*
 * Controls the gifts button through a flag set by GiftAvaliable and cleared by GiftSended. The
 * button is shown only while the flag is set and no FUE controller or
 * BoostUnlockedWindowController exists; NewsButtonPosHelper is moved to match.
 */
using UnityEngine;

public class GiftsavailabilityController : MonoBehaviour
{
    public GameObject GiftsButton;
    private bool _canGift;

    void Start()
    {
        GiftsButton.SetActive(false);
        ObjectsManager.GiftsavailabilityControllerl = this;
    }

    public void GiftSended()
    {
        _canGift = false;
        UpdateGiftButton();
    }

    public void GiftAvaliable()
    {
        _canGift = true;
        UpdateGiftButton();
    }

    public void UpdateGiftButton()
    {
        if (!_canGift)
        {
            if (FindObjectOfType<NewsButtonPosHelper>())
            {
                FindObjectOfType<NewsButtonPosHelper>().CheckAndChangePos();
            }
            GiftsButton.SetActive(false);
        }
        // While either blocker exists, hiding still happens above, but showing waits for a later
        // call.
        if (ObjectsManager.FueController != null || FindObjectOfType<BoostUnlockedWindowController>()!=null)
        {
            return;
        }
        if (_canGift && FindObjectOfType<NewsButtonPosHelper>())
        {
            FindObjectOfType<NewsButtonPosHelper>().BackPos();
        }
        GiftsButton.SetActive(_canGift);
    }
}
