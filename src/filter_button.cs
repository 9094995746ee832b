/*
 * A filter tab button that switches its sprite and label colour between an active and a deactive
 * look and passes clicks to a tabsPanelController. Awake caches the sprite, the child label and
 * the panel found under the name "tabsContainer", so it must run before any other method here. A
 * click asks the panel to switch to this button's filterFactor. Active and DeActive set the look
 * outright, ChangeStatus flips it, and OnPress alternates between the pressed sprite and the
 * sprite for the current status.
 */
using UnityEngine;

public class filter_button : MonoBehaviour {
    private UILabel label;
    private Color labelActiveColor;
    private Color labelDeActiveColor;
    public enum Status { active, deactive};
    public Status status;
    private UISprite buttonImage;
    public string ActiveImage;
    public string DeActiveImage;
    public bool active = false;
    public string DownImage;
    /// <summary>
    /// Counts OnPress calls; its parity picks between the pressed sprite and the resting sprite.
    /// </summary>
    private int k;
    public tabsPanelController.Filters filterFactor;
    public tabsPanelController tabsPanel;
    // Use this for initialization
    void Awake () {
        buttonImage = GetComponent<UISprite>();
        labelActiveColor = new Color(255f / 255f, 235f / 255f, 214f / 255f);
        labelDeActiveColor = new Color(129f / 255f, 76f / 255f, 18f / 255f);
        label = gameObject.GetComponentInChildren<UILabel>();
        // If no object named "tabsContainer" exists, Find returns null and the GetComponent call
        // throws a NullReferenceException.
        tabsPanel = GameObject.Find("tabsContainer").GetComponent<tabsPanelController>();
    }
	
	void Start () {
        
    }
    void Update()
    {

    }
    public void ChangeStatus()
    {
        // Flips the status, the sprite and the label colour together; the sprite follows status,
        // but the colour follows the label's current colour.
        switch (status)
        {
            case Status.active:
                {
                    ChangeColor();
                    buttonImage.spriteName = DeActiveImage;
                    status = Status.deactive;
                    break;
                }
            case Status.deactive:
                {
                    ChangeColor();
                    buttonImage.spriteName = ActiveImage;
                    status = Status.active;
                    break;
                }
        }
    }
    public void Active()
    {
        label.color = labelActiveColor;
        buttonImage.spriteName = ActiveImage;
    }
    public void DeActive()
    {
        label.color = labelDeActiveColor;
        buttonImage.spriteName = DeActiveImage;
    }
    private void ChangeColor()
    {
        // Any colour other than labelActiveColor, including whatever the label starts with, turns
        // into the active colour.
        if (label.color == labelActiveColor)
        {
            label.color = labelDeActiveColor;
            return;
        }
        else
        {
            label.color = labelActiveColor;
            return;
        }
    }
    void OnClick()
    {
        tabsPanel.ChangeFilter(filterFactor);
    }
    void OnPress()
    {
        // Trace: the first call (k=0) shows DownImage, the second (k=1) restores ActiveImage or
        // DeActiveImage by status, and the third shows DownImage again.
        if (k % 2 == 0)
        {
            buttonImage.spriteName = DownImage;
        }
        else
        {
            switch (status)
            {
                case (Status.deactive):
                    {
                        buttonImage.spriteName = DeActiveImage;
                        break;
                    }
                case (Status.active):
                    {
                        buttonImage.spriteName = ActiveImage;
                        break;
                    }
            }
        }
        k++;
    }
}
