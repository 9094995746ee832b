/*
 * Raises a task icon and its linked widgets above other UI for highlighting, then lowers them
 * again. Start chooses the wiring by taskID: IDs 1 and 2 listen for their highlight and
 * de-highlight messages. IDs 3, 8, 10 and 11 register the instance as
 * ObjectsManager.TaskHightlightForFue and call GridController.CheckForFue. ChangeDepth stores the
 * depth shift it applied and backDepth subtracts that same shift, so the two must be called in
 * pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Task_hightlightForFue : MonoBehaviour
{

    /// <summary>
    /// Message names for Messenger; this component subscribes only to the task 1 and task 2 pairs.
    /// </summary>
    public static string hightLightTask1 = "hightLightTask1";
    public static string hightLightTask2 = "hightLightTask2";
    public static string DeHightLightTask1 = "DeHightLightTask1";
    public static string DeHightLightTask2 = "DeHightLightTask2";
    public static string hightLightTask3 = "hightLightTask3";
    public static string hightLightTask11 = "hightLightTask11";
    public static string DeHightLightTask3 = "DeHightLightTask3";
    public static string DeHightLightTask11 = "DeHightLightTask11";
    public static string hightLightTask8 = "hightLightTask8";
    public static string hightLightTask10 = "hightLightTask10";
    public static string DeHightLightTask8 = "DeHightLightTask8";
    public static string DeHightLightTask10 = "DeHightLightTask10";

    int oldDepth;
    public int taskID;
    public List<GameObject> _otheElements;
    /// <summary>
    /// Shift applied by the latest ChangeDepth; backDepth undoes exactly this amount.
    /// </summary>
    int deltaDepth;
    private void Start()
    {
        Mlog.Log("task icon id:" + taskID);
        // Any other taskID sets up nothing.
        switch (taskID)
        {
            case 1:
                Messenger.AddListener(hightLightTask1, HighLightningElementId1);
                Messenger.AddListener(DeHightLightTask1, DeHighLightningElementId1);
                break;

            case 2:
                Messenger.AddListener(hightLightTask2, HighLightningElementId2);
                Messenger.AddListener(DeHightLightTask2, DeHighLightningElementId2);
                break;
            case 3:
                ObjectsManager.TaskHightlightForFue = this;
                ObjectsManager.GridController.CheckForFue();
                
                break;
            case 11:
                ObjectsManager.TaskHightlightForFue = this;
                ObjectsManager.GridController.CheckForFue();
                break;
            case 10:
                ObjectsManager.TaskHightlightForFue = this;
                ObjectsManager.GridController.CheckForFue();
                break;
            case 8:
                ObjectsManager.TaskHightlightForFue = this;
                ObjectsManager.GridController.CheckForFue();
                break;

        }
    }

    private void OnDestroy()
    {
        // Teardown mirrors Start for IDs 1, 2, 3, 8 and 10; for ID 11 the registration on
        // ObjectsManager is left as it is.
        switch (taskID)
        {
            case 1:
                Messenger.RemoveListener(hightLightTask1, HighLightningElementId1);
                Messenger.RemoveListener(DeHightLightTask1, DeHighLightningElementId1);
                break;
            case 2:
                Messenger.RemoveListener(hightLightTask2, HighLightningElementId2);
                Messenger.RemoveListener(DeHightLightTask2, DeHighLightningElementId2);
                break;

            case 3:
                ObjectsManager.TaskHightlightForFue = null;
                break;
            case 11:
                break;
            case 10:
                ObjectsManager.TaskHightlightForFue = null;
                break;
            case 8:
                ObjectsManager.TaskHightlightForFue = null;
                break;
        }
    }

    public void HighLightningElementId1()
    {
        ChangeDepth(12000);
    }

    public void DeHighLightningElementId1()
    {
        backDepth();
    }

    public void HighLightningElementId2()
    {
        ChangeDepth(12000);
    }

    public void DeHighLightningElementId2()
    {
        backDepth();
    }

    public void ChangeDepth(int depth)
    {
        Mlog.Log("CHANGE DEPTH");
        // If this object has none of the three widget types, oldDepth stays 0 and the whole target
        // depth becomes the shift.
        oldDepth = 0;
        // Only the first widget type found is moved, checked in the order UISprite, UILabel,
        // UITexture.
        if (GetComponent<UISprite>() != null)
        {
            oldDepth = GetComponent<UISprite>().depth;
            GetComponent<UISprite>().depth = depth;
        }
        else if (GetComponent<UILabel>() != null)
        {
            oldDepth = GetComponent<UILabel>().depth;
            GetComponent<UILabel>().depth = depth;
        }
        else if (GetComponent<UITexture>() != null)
        {
            oldDepth = GetComponent<UITexture>().depth;
            GetComponent<UITexture>().depth = depth;
        }
        // Linked elements move by the same amount and keep their offsets. Own depth 10 raised to
        // 12000 gives a shift of 11990, so a sibling at 12 goes to 12002.
        deltaDepth = depth - oldDepth;
        foreach (GameObject other_item in _otheElements)
        {
            if(other_item.GetComponent<UISprite>() != null)
                other_item.GetComponent<UISprite>().depth += deltaDepth;
            else if(other_item.GetComponent<UILabel>() != null)
                other_item.GetComponent<UILabel>().depth += deltaDepth;
            else if(other_item.GetComponent<UITexture>() != null)
                other_item.GetComponent<UITexture>().depth += deltaDepth;
        }
    }

    public void backDepth()
    {
        // This relies on deltaDepth from the latest ChangeDepth; a second ChangeDepth to the same
        // depth records a shift of 0.
        if (GetComponent<UISprite>() != null)
        {
            GetComponent<UISprite>().depth -= deltaDepth;
        }
        else if (GetComponent<UILabel>() != null)
        {
            GetComponent<UILabel>().depth -= deltaDepth;
        }
        else if (GetComponent<UITexture>() != null)
        {
            GetComponent<UITexture>().depth -= deltaDepth;
        }
        foreach (GameObject other_item in _otheElements)
        {
            if (other_item.GetComponent<UISprite>() != null)
                other_item.GetComponent<UISprite>().depth -= deltaDepth;
            else if (other_item.GetComponent<UILabel>() != null)
                other_item.GetComponent<UILabel>().depth -= deltaDepth;
            else if (other_item.GetComponent<UITexture>() != null)
                other_item.GetComponent<UITexture>().depth -= deltaDepth;
        }
    }
}
