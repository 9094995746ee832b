using UnityEngine;

/// <summary>
/// Install attribution (HasOffers): reports registrations and purchases. No attribution SDK is
/// linked, so each event is written to the log.
/// </summary>
public class HasOffersController : MonoBehaviour
{
    void Awake()
    {
        ObjectsManager.HasOffersController = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (ObjectsManager.HasOffersController == this)
        {
            ObjectsManager.HasOffersController = null;
        }
    }

    public void TrackRegistrationFb()
    {
        Track("registration", "facebook");
    }

    public void TrackRegistrationGp()
    {
        Track("registration", "google_play");
    }

    public void TrackIapPurchase(string productId, int price, string currency)
    {
        Track("purchase", productId + " " + price + " " + currency);
    }

    private void Track(string eventName, string data)
    {
        Debug.Log("[HasOffers] " + eventName + " " + data);
    }
}
