/*
 * Shows and hides this widget by setting its alpha when the Messenger events arrive. It subscribes
 * in Awake and unsubscribes in OnDestroy. Hiding happens 2.4 seconds after the event, through
 * Invoke.
 */
using UnityEngine;

public class goalsWindow : MonoBehaviour {
    UIWidget _widget;
    void Awake(){
        _widget = GetComponent<UIWidget>();
        Messenger.AddListener("ShowGoalsInGame", ShowWidget);
        Messenger.AddListener("DeactiveGoalsInGame", UnShowWidget);
        
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("ShowGoalsInGame", ShowWidget);
        Messenger.RemoveListener("DeactiveGoalsInGame", UnShowWidget);
    }

    public void ShowWidget()
    {
        _widget.alpha = 1;
    }
    public void UnShowWidget()
    {
        Invoke("DeActivate", (float)2.4);
    }

    void DeActivate()
    {
        _widget.alpha = 0;
    }
}
