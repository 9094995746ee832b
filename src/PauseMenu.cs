/*
 * Returns to the menu: a click stops the score loop sound, sets ParamsManager.NeedTimers to true
 * and broadcasts "BackToMenu".
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public bool needDeleteLife;

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {

    }
    void OnClick()
    {
        ObjectsManager.AudioManager.StopScoreLoopSound();
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        ParamsManager.NeedTimers = true;
        Messenger.Broadcast("BackToMenu");
    }
}
