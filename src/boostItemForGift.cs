/*
 * A selectable boost tile in the gift window. SetItemData stores the boost data, the availability
 * flag and the icon names, then applies an initial status. ChangeStatus sets the lock icon,
 * background sprite, icon sprite and scale for each status, and only the active status uses
 * scaleForActiveItem. Clicking an available tile that is in unlock status makes the gift window
 * deselect its current item. The tile then switches to active and is recorded as the selected
 * item.
 */
using UnityEngine;

public class boostItemForGift : MonoBehaviour
{
    
    public string lockedSpriteName;
    public string unlockedSpriteName;
    public string ActiveSpriteName;

    /// <summary>
    /// Filled only by SetItemData; ChangeStatus reads them, so a status change before SetItemData
    /// shows unset icon names.
    /// </summary>
    private string lockedIconSpriteName;
    private string unlockIconSpriteName;

    public Vector3 scaleForActiveItem;
    
    public UISprite backSprite;
    public UISprite iconSprite;

    
    public GiftWindowController _GiftWindowController;
    
    public status Item_Status;
    
    
    public UIDragScrollView _DragScrollView;
    
    public GameObject lockIcon;
    
    public Core.Data.BoostData _boostData;

    /// <summary>
    /// Stays false until SetItemData sets it; while false, clicks do nothing even on an unlocked
    /// tile.
    /// </summary>
    private bool boostIsAvailable = false;
    
    public enum status
    {
      active,locked,unlock
    }

    // Use this for initialization
    void Start()
    {

    }

    public void SetItemData(status _status, string unlockIconName, string lockIconName,UIScrollView _scrollView, Core.Data.BoostData data, bool boostIsUnlock)
    {
        boostIsAvailable = boostIsUnlock;
        
        _boostData = data;
        _DragScrollView.scrollView= _scrollView;

        lockedIconSpriteName = lockIconName;
        unlockIconSpriteName = unlockIconName;
        ChangeStatus(_status);

    }


    public void ChangeStatus(status _status)
    {
        Item_Status = _status;
        switch (_status)
        {
            case status.active:
                
                
                lockIcon.SetActive(false);
             
                backSprite.spriteName = ActiveSpriteName;
                iconSprite.spriteName = unlockIconSpriteName;
                gameObject.transform.localScale = scaleForActiveItem;
                break;
            case status.locked:
                lockIcon.SetActive(true);
                
                backSprite.spriteName = lockedSpriteName;
                iconSprite.spriteName = lockedIconSpriteName;
                gameObject.transform.localScale = Vector3.one;
                
                break;
            case status.unlock:
                lockIcon.SetActive(false);
                
                backSprite.spriteName = unlockedSpriteName;
                iconSprite.spriteName = unlockIconSpriteName;
                gameObject.transform.localScale = Vector3.one;
                
                break;
        }
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void DeSelectItem()
    {
        ChangeStatus(status.unlock);
    }

    void SelectItem()
    {
        // Locked tiles and the already active tile ignore clicks, so clicking the selected tile
        // does not deselect it.
        if (Item_Status == status.unlock)
        {
            _GiftWindowController.DeselectSelectedItem();
            ChangeStatus(status.active);
            _GiftWindowController._SelectedBoostItem = this;
        }
    }

    public void OnClick()
    {
        if (boostIsAvailable)
            SelectItem();
    }

    
}
