using UnityEngine;

/// <summary>
/// Closes the quit question and resumes when clicked.
/// </summary>
public class pauseAskMenu : MonoBehaviour
{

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
        ui.UIManager.GetUiManager().AskQuiit(false);
    }
}
