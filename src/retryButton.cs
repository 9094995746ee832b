/*
 * On click, plays the button sound and, outside level editor mode, hides the offers UI and closes
 * the offers session. It then optionally removes a life and finally retries through
 * UiManager.Retry or a "Retry" broadcast.
 */
using UnityEngine;

public class retryButton : MonoBehaviour
{
    public bool needRemoveLive;
    public bool ZeroLevel;
    public bool RetryOnLevelFailed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        if(!MainParams.GetMainParams().isLevelEditorMode)
        {
            Offers.deactivateOffersUI();
            Offers.closeOffersSession();
        }

        // The life is removed before the retry is triggered.
        if (needRemoveLive)
        {
            LivesController.GetLivesController().DeleteLive();
        }

        if (RetryOnLevelFailed)
        {
            ObjectsManager.UiManager.Retry();
        }
        else
        {
            Messenger.Broadcast("Retry");
        }
    }
}
