/*
 * One tab marker. A click resets every marker of its tabsController, highlights this one, stores
 * its index as the active tab and asks the controller to switch collections. Active and DeActive
 * swap the sprite and button sprite names.
 */
using UnityEngine;

public class markerConroller : MonoBehaviour
{
    public bool isActive;
    public tabsController parent;
    /// <summary>
    /// Set by tabsController.Start from this marker's position in the list.
    /// </summary>
    public int markerNumber;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The order matters. ChangeTabsStatus deactivates every marker, including this one, so Active
    /// must come after it. The index must also be stored before FindActiveTabs reads it.
    /// </summary>
    void OnClick()
    {
        parent.ChangeTabsStatus();
        Active();
        parent.activeTabsNumber = markerNumber;

        parent.FindActiveTabs();
    }

    public void DeActive()
    {
        gameObject.GetComponent<UISprite>().spriteName = "marker_normal";
        gameObject.GetComponent<UIImageButton>().hoverSprite = "marker_normal";
        gameObject.GetComponent<UIImageButton>().normalSprite = "marker_normal";
    }

    public void Active()
    {
        gameObject.GetComponent<UISprite>().spriteName = "marker_active";
        gameObject.GetComponent<UIImageButton>().hoverSprite = "marker_active";
        gameObject.GetComponent<UIImageButton>().normalSprite = "marker_active";
    }
}
