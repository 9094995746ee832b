/*
 * Builds the gift window for asking friends for gifts or sending them a boost. Start creates the
 * window, reads the boost data and friends list, and lays out one selectable item per friend; in
 * send mode, a row of boost items follows with help_boost preselected. The buttons collect the
 * Facebook ids of selected friends and pass them to SocialNetManager with CloseWindow as the
 * callback. Closing destroys the window once the base close finishes.
 */
using System.Collections.Generic;
using Core.Data;
using Core.Managers;
using UnityEngine;
using ui;

public class GiftWindowController : UIWindow
{
    /// <summary>
    /// Send mode adds the boost row. Ask mode can broadcast BackToMenu on close when the game is
    /// not on the main map.
    /// </summary>
    public enum GiftWindowType
    {
        ask,
        send
    }
    

    public GameObject selectAllMarker;
    /// <summary>
    /// Tracks only the select-all toggle, not whether every friend item is currently selected.
    /// </summary>
    private bool allIsSelected = false;

    public Transform PanelFriendsScroll;
    private BoostData _selectedBoost;

    public GameObject friendItemPrefab;
    public GameObject boostItemPrefab;

    public SocialNetManager _SocialNetManager;
    public GameDataManager _GameDataManager;
    public List<BoostData> _boostsDatas;

    public List<userData> friends = new List<userData>();
    private List<friendItemControllerInGift> _instantiatedFriendsItems = new List<friendItemControllerInGift>();

    public Vector2 friendsStartPos;
    public Vector2 friendsGap;

    public Vector2 boostsStartPos;
    public float boostsGap;

    public UIScrollView _ScrollView;
    public UIScrollView _BoostsScrollView;

    /// <summary>
    /// The boost that SendGift uses; it is set to the help_boost item by default and cleared by
    /// DeselectSelectedItem.
    /// </summary>
    public boostItemForGift _SelectedBoostItem;
    List<boostItemForGift> _boostItemsForGifts = new List<boostItemForGift>();

    private List<int> selectedFriendsForGift;

    public GiftWindowType _giftWindowType;

    /// <summary>
    /// Boost data is read before InstantiateFriends because, in send mode, that call goes on to
    /// build boost items from _boostsDatas.
    /// </summary>
    void Start()
    {
        CreateUiWindow(true);
        //hide select all marker
        allIsSelected = false;
        selectAllMarker.SetActive(false);

        _GameDataManager = GameDataManager.GetInstance();
        _boostsDatas = _GameDataManager.boostData;

        _SocialNetManager = SocialNetManager.GetSocialNetManager();
        
        friends = _SocialNetManager.FacebookData.FriendsList;
        InstantiateFriends();
    }

    public override void CloseUiWindow()
    {
        // The callback is set before the base close, so every close path ends by destroying the
        // window.
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }

    void DestroyWindow()
    {
        if (ObjectsManager.UiManager.GameStateNow != UIManager.GameState.InMainMap && _giftWindowType==GiftWindowType.ask)
        {
            Messenger.Broadcast("BackToMenu");
        }
        Destroy(gameObject);
    }

    public void CloseWindow()
    {
        CloseUiWindow();
    }

    public void ClickSelectAllButton()
    {
        // The toggle overrides each item's own state. For example, with one of three friends
        // selected, the first click selects all three, and the next click clears all three.
        allIsSelected = !allIsSelected;

        if (allIsSelected)
        {
            selectAllMarker.SetActive(true);

            foreach (var friend in _instantiatedFriendsItems)
            {
                friend.isSelected = true;
                friend.checkmark.SetActive(true);
            }
        }
        else
        {
            selectAllMarker.SetActive(false);

            foreach (var friend in _instantiatedFriendsItems)
            {
                friend.isSelected = false;
                friend.checkmark.SetActive(false);
            }
        }
    }

    public void ClickSendGiftsButton()
    {
        SendGift();
    }

    public void ClickAskGiftButton()
    {
        AskGift();
    }

    /// <summary>
    /// Gathers the Facebook ids of selected items in list order; an empty array is passed when
    /// nobody is selected.
    /// </summary>
    void AskGift()
    {
        var selectedForGiftFbIds = new List<string>();

        foreach (friendItemControllerInGift friend in _instantiatedFriendsItems)
        {
            if (friend.isSelected)
            {
                selectedForGiftFbIds.Add(friend._UserData.FbId);
            }
        }

        _SocialNetManager.AskGift(selectedForGiftFbIds.ToArray(), CloseWindow);
    }

    /// <summary>
    /// Lays friends out in two columns, and y is incremented before the first item is placed.
    /// Traced: item 0 at column 0, row 1; item 1 at column 1, row 1; item 2 resets x and goes to
    /// column 0, row 2. Each position is friendsStartPos plus friendsGap times the column and row.
    /// </summary>
    public void InstantiateFriends()
    {
        int x = 0;
        int y = 0;
        int actualNumber = 0;

        foreach (var friend in friends)
        {
            if (x % 2 == 0)
            {
                x = 0;
                y++;
            }

            GameObject item = Instantiate(friendItemPrefab, transform.position, Quaternion.identity) as GameObject;
            item.transform.parent = PanelFriendsScroll.transform;
            item.transform.localPosition = new Vector3(friendsStartPos.x + friendsGap.x*x, friendsStartPos.y + friendsGap.y*y);
            item.transform.localScale = Vector3.one;

            friendItemControllerInGift itemController = item.GetComponent<friendItemControllerInGift>();
            itemController.name.text = friend.Name;
            itemController._UserData = friend;
            itemController.gameObject.GetComponent<UIDragScrollView>().scrollView = _ScrollView;
            itemController._GiftWindowController = this;

            // Only the first friend starts selected, so a send or ask with no changes targets that
            // one friend.
            if (actualNumber == 0)
            {
                itemController.isSelected = true;
                itemController.checkmark.SetActive(true);
            }
            else
            {
                itemController.isSelected = false;
                itemController.checkmark.SetActive(false);
            }

            _instantiatedFriendsItems.Add(itemController);

            x++;
            actualNumber++;
        }

        if (_giftWindowType == GiftWindowType.send)
        {
            InstantiateBoostsItems();
        }
    }

    /// <summary>
    /// Places all boosts in one row, spaced boostsGap apart horizontally from boostsStartPos.
    /// </summary>
    void InstantiateBoostsItems()
    {
        int x = 0;

        foreach (var boostData in _boostsDatas)
        {
            bool isUnlocked = false;
            string unlockString = SavesManager.SelectParameter("boost" + boostData.UniqueBoostKey);

            // A boost counts as unlocked only when the saved text is exactly "true".
            if (unlockString == "true")
            {
                isUnlocked = true;
            }

            GameObject _item = Instantiate(boostItemPrefab);
            _item.transform.parent = _BoostsScrollView.transform;
            _item.transform.localScale = Vector3.one;
            _item.transform.localPosition = new Vector3(boostsStartPos.x + boostsGap*x, boostsStartPos.y);

            boostItemForGift _itemController = _item.GetComponent<boostItemForGift>();
            // The status defaults to locked, help_boost becomes active, and a saved unlock
            // overrides both to unlock.
            boostItemForGift.status _itemStatus = boostItemForGift.status.locked;

            if (boostData.UniqueBoostKey == "help_boost")
            {
                _itemStatus = boostItemForGift.status.active;
            }

            if (isUnlocked)
            {
                _itemStatus = boostItemForGift.status.unlock;
            }

            // ActualRang is used as a one-based index into Rangs, so it must be between 1 and
            // Rangs.Count.
            string IconName = boostData.Rangs[boostData.ActualRang - 1].IconName;
            string LockedIconName = IconName + "-locked";

            _itemController._GiftWindowController = this;
            _itemController.SetItemData(_itemStatus, IconName, LockedIconName, _BoostsScrollView, boostData, isUnlocked);
            _boostItemsForGifts.Add(_itemController);

            x++;
        }

        //make help boost seleceted by default
        foreach (boostItemForGift items in _boostItemsForGifts)
        {
            // This second pass forces help_boost back to active and selects it. If several items
            // match, the last one stays selected; if none match, the selection stays null.
            if (items._boostData.UniqueBoostKey == "help_boost")
            {
                items.ChangeStatus(boostItemForGift.status.active);
                _SelectedBoostItem = items;
            }
        }
    }

    public void DeselectSelectedItem()
    {
        if (_SelectedBoostItem != null)
        {
            _SelectedBoostItem.DeSelectItem();
            _SelectedBoostItem = null;
        }
    }

    /// <summary>
    /// Requires _SelectedBoostItem to be set. The boost key and current rank are sent to every
    /// selected friend.
    /// </summary>
    public void SendGift()
    {
        _selectedBoost = _SelectedBoostItem._boostData;
        string boostType = _selectedBoost.UniqueBoostKey;

        var selectedFriendsFBids = new List<string>();

        foreach (friendItemControllerInGift friend in _instantiatedFriendsItems)
        {
            if (friend.isSelected)
            {
                selectedFriendsFBids.Add(friend._UserData.FbId);
            }
        }

        _SocialNetManager.SendGift(selectedFriendsFBids.ToArray(), boostType, _selectedBoost.ActualRang, CloseWindow);
    }
}
