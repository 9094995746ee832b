/*
 * Pause button that other code switches on and off through two Messenger messages. A click while
 * it is active plays a sound, broadcasts "Pause" and sets ParamsManager.NeedTimers to false.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    private bool pauseBtnIsActive;
    public UISprite _Sprite;

    public static string MessageActivatePauseBtn = "MessageActivatePauseBtn";
    public static string MessageDeActivatePauseBtn = "MessageDeActivatePauseBtn"; 

    // Use this for initialization
    void Start()
    {
       Messenger.AddListener(MessageActivatePauseBtn, ActivatePauseButton);
       Messenger.AddListener(MessageDeActivatePauseBtn, DeactivatePauseBtn);
    }

    public void ActivatePauseButton()
    {
        _Sprite.enabled = true;
        pauseBtnIsActive = true;
    }

    public void DeactivatePauseBtn()
    {
        _Sprite.enabled = false;
        pauseBtnIsActive = false;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(MessageActivatePauseBtn, ActivatePauseButton);
        Messenger.RemoveListener(MessageDeActivatePauseBtn, DeactivatePauseBtn);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        // When deactivated, the button is hidden and this flag makes clicks do nothing.
        if (pauseBtnIsActive)
        {
            ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
            Messenger.Broadcast("Pause");
           ParamsManager.NeedTimers = false;
        }
    }
}
