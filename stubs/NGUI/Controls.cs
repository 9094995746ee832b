// Stand-in for NGUI's UIButton, UIImageButton and EventDelegate: a click runs the button's onClick callbacks
// (a callback, or a target's public method by name as the inspector wires it).
using System.Collections.Generic;
using UnityEngine;

// Serializable as in NGUI: a prefab's onClick (target and method name, set in the inspector) is copied
// with the prefab, its target pointed at the clone.
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public bool Execute()
    {
        if (mTarget != null)
        {
            mTarget.GetType().GetMethod(mMethodName, System.Type.EmptyTypes).Invoke(mTarget, null);
            return true;
        }
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    // Runs every delegate of the list; the list may change while it runs.
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate d in list.ToArray())
        {
            if (d != null)
            {
                d.Execute();
            }
        }
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // As in NGUI: enabled and, when there is a collider, the collider enabled. Setting it switches the collider.
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                enabled = value;
            }
        }
    }

    // The NGUI message the host sends on a click.
    public void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

// Shows normalSprite on the sprite of its object (or a child).
public class UIImageButton : MonoBehaviour
{
    string mNormal;
    public string hoverSprite;

    public string normalSprite
    {
        get { return mNormal; }
        set
        {
            mNormal = value;
            UISprite target = GetComponentInChildren<UISprite>();
            if (target != null)
            {
                target.spriteName = value;
            }
        }
    }
}
