/*
 * Every frame sets the icon's sprite to "undone_task" or "done_task" from TaskStatus, so a
 * TaskStatus change made by other code shows on the next frame.
 */
using UnityEngine;

public class TaskLabel : MonoBehaviour
{
    public enum Status
    {
        NonCompleted,
        Completed
    }

    public GameObject icon;
    public Status TaskStatus;

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        ChangeStatus();
    }

    void ChangeStatus()
    {
        if (TaskStatus == Status.NonCompleted)
        {
            icon.GetComponent<UISprite>().spriteName = "undone_task";
        }
        else
        {
            icon.GetComponent<UISprite>().spriteName = "done_task";
        }
    }
}
