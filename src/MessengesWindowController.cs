/*
 * Shows a two-tab messages window, inbox gifts and help requests, and turns the player's accept
 * and send taps into calls on MessengesController. The first time a tab is selected, its rows are
 * built from the lists the controller handed over; reselecting a tab only restyles the buttons.
 * Accepting an item removes its row and data, lets the controller grant or close it, and
 * repositions the grid. Closing refreshes the controller's counter before the close animation,
 * after which the window destroys itself.
 */
#region <<USING>>

using System.Collections.Generic;
using Core.Data;
using Core.Managers;
using UnityEngine;

#endregion

public class MessengesWindowController : UIWindow
{
    public MessengesController _MessengesController;

    public Vector3 ActiveButtonScaleInBox;
    public Vector3 ActiveButtonScaleSendHelp;
    public int selectedButtonDepth;
    public int DeSelectedButtonDepth;
    public UISprite InBoxButton;
    public UISprite AskedHelpButton;
    public UIAnchor InBoxButtonUIAnchor;
    public UIAnchor AskedHelpButtonUIAnchor;
    public Vector2 normalAskButtonUIAnchor;
    public Vector2 activeAskButtonUIAnchor;
    public Vector2 normalInBoxButtonUIAnchor;
    public Vector2 activeInBoxButtonUIAnchor;
    public string activeButtonSpriteName;
    public string normalButtonSpriteName;
    public GameObject InboxNameNormal;
    public GameObject InboxNameActive;
    public GameObject SendHelpNameNormal;
    public GameObject SendHelpNameActive;
    public GameObject MessengeItemPrefab;
    public GameObject MessengeHelpItemPrefab;
    public Vector2 firstItemPosition;
    public float gap;

    /// <summary>
    /// A non-empty list means the inbox rows already exist and SelectInboxMessenges skips
    /// rebuilding them.
    /// </summary>
    public List<giftItemInMessenges> Instantiated_InBoxMessenges = new List<giftItemInMessenges>();

    public List<giftItemInMessenges> Intstantiated_SendHelpMessenges;

    public string TextForAcceptButton;
    public string TextForSendButton;

    public List<giftItem> InboxGiftItems;
    public List<GiftRequestItem> RequestGiftItems;
    public Transform InBoxItemsParent;
    public Transform SendHelpItemsParent;
    public GameObject InBoxContainer;
    public GameObject SendHelpContainer;
    public UIScrollView ScrollViewForInBox;
    public UIScrollView ScrollViewForSendHelp;

    private GameDataManager _dataManager;
    private string liveIconName = "Heart";

    public UILabel LabelDescriptionInHelp;
    private Dictionary<string, string> giftsIconsPathForBoostsIDs = new Dictionary<string, string>();

    #region mono

    void Start()
    {
        CreateUiWindow();
        TextForAcceptButton = Language.Get("popup_Messange_Inbox_btn_accept");
        TextForSendButton = Language.Get("popup_Messange_SendHelp_btn_send");
        // MessengesController.Init skips refreshing while this reference is not null.
        ObjectsManager.MessengesWindow = this;
    }


    /// <summary>
    /// Maps each boost key to the icon of its current rank. Ranks are 1-based, so rank 2 reads
    /// Rangs[1]; this requires every ActualRang to be at least 1 and keys to be unique, since
    /// Dictionary.Add throws on a repeated key.
    /// </summary>
    void Awake()
    {
        _dataManager = GameDataManager.GetInstance();
        foreach (BoostData boostData in _dataManager.boostData)
        {
            giftsIconsPathForBoostsIDs.Add(boostData.UniqueBoostKey, boostData.Rangs[boostData.ActualRang - 1].IconName);
        }
    }

    #endregion

    /// <summary>
    /// Styles the inbox tab as active, shows its container and builds rows only once. Each row gets
    /// the heart icon for lives or the boost icon from GetIconPathForGiftItem, scrolls with the
    /// inbox view and is marked open, so AcceptGift treats it as a gift.
    /// </summary>
    public void SelectInboxMessenges()
    {
        InBoxButton.depth = selectedButtonDepth;
        AskedHelpButton.depth = DeSelectedButtonDepth;
        InBoxButton.spriteName = activeButtonSpriteName;
        AskedHelpButton.spriteName = normalButtonSpriteName;
        InBoxButton.transform.localScale = ActiveButtonScaleInBox;

        InBoxButtonUIAnchor.pixelOffset = activeInBoxButtonUIAnchor;
        AskedHelpButtonUIAnchor.pixelOffset = normalAskButtonUIAnchor;

        AskedHelpButton.transform.localScale = new Vector3(-1, 1.00f, 1f);
        InboxNameNormal.SetActive(false);
        InboxNameActive.SetActive(true);
        SendHelpNameNormal.SetActive(true);
        SendHelpNameActive.SetActive(false);
        SendHelpContainer.SetActive(false);
        InBoxContainer.SetActive(true);

        if (Instantiated_InBoxMessenges.Count > 0)
        {
            return;
        }


        foreach (giftItem giftItem in InboxGiftItems)
        {
            GameObject __giftItem = Instantiate(MessengeItemPrefab) as GameObject;
            __giftItem.transform.parent = InBoxItemsParent;
            __giftItem.transform.localScale = Vector3.one;

            giftItemInMessenges giftController = __giftItem.GetComponent<giftItemInMessenges>();
            giftController._MessengesWindowController = this;

            string pathName = string.Empty;
            if (giftItem.BoostName == "lives")
            {
                pathName = liveIconName;
            }
            else
            {
                pathName = GetIconPathForGiftItem(giftItem);
            }

            giftController._GiftType = giftItemInMessenges.giftType.open;
            giftController._GiftItemData = giftItem;
            giftController._DragScrollView.scrollView = ScrollViewForInBox;
            giftController.ApplyData(TextForAcceptButton, pathName);
            Instantiated_InBoxMessenges.Add(giftController);
        }
    }

    /// <summary>
    /// Mirrors the inbox selection for requests. The empty-list label is shown only when there are
    /// no requests, and every row uses the heart icon and is marked ask.
    /// </summary>
    public void SelectAskHelpMessenges()
    {
        InBoxButton.depth = DeSelectedButtonDepth;
        AskedHelpButton.depth = selectedButtonDepth;
        InBoxButton.spriteName = normalButtonSpriteName;
        AskedHelpButton.spriteName = activeButtonSpriteName;
        InBoxButton.transform.localScale = Vector3.one;

        InBoxButtonUIAnchor.pixelOffset = normalInBoxButtonUIAnchor;
        AskedHelpButtonUIAnchor.pixelOffset = activeAskButtonUIAnchor;

        AskedHelpButton.transform.localScale = ActiveButtonScaleSendHelp;
        InboxNameNormal.SetActive(true);
        InboxNameActive.SetActive(false);
        SendHelpNameNormal.SetActive(false);
        SendHelpNameActive.SetActive(true);
        InBoxContainer.SetActive(false);
        SendHelpContainer.SetActive(true);

        if (Intstantiated_SendHelpMessenges.Count > 0)
        {
            return;
        }

        if (RequestGiftItems.Count == 0)
        {
            LabelDescriptionInHelp.gameObject.SetActive(true);
        }
        else
        {
            LabelDescriptionInHelp.gameObject.SetActive(false);
        }

        foreach (GiftRequestItem requestGiftItem in RequestGiftItems)
        {
            GameObject __giftItem = Instantiate(MessengeHelpItemPrefab) as GameObject;
            __giftItem.transform.parent = SendHelpItemsParent;
            __giftItem.transform.localScale = Vector3.one;

            giftItemInMessenges giftController = __giftItem.GetComponent<giftItemInMessenges>();
            giftController._MessengesWindowController = this;

            string pathName = string.Empty;
            pathName = liveIconName;

            giftController._GiftType = giftItemInMessenges.giftType.ask;
            giftController.RequestItem = requestGiftItem;
            giftController._DragScrollView.scrollView = ScrollViewForSendHelp;
            giftController.ApplyData(TextForSendButton, pathName);
            Intstantiated_SendHelpMessenges.Add(giftController);
        }
    }

    /// <summary>
    /// Picks the icon for the higher of the player's current rank and the sender's rank. Current 2
    /// with sender 3 reads Rangs[2], and current 3 with sender 1 also reads Rangs[2]. Returns an
    /// empty string when no boost key matches.
    /// </summary>
    private string GetIconPathForGiftItem(giftItem gift)
    {
        string pathToShow = string.Empty;
        foreach (BoostData boostData in _dataManager.boostData)
        {
            if (boostData.UniqueBoostKey != gift.BoostName)
            {
                continue;
            }

            if (boostData.ActualRang <= gift.SenderRang)
            {
                pathToShow = boostData.Rangs[gift.SenderRang - 1].IconName;
            }
            else
            {
                pathToShow = boostData.Rangs[boostData.ActualRang - 1].IconName;
            }
            break;
        }

        return pathToShow;
    }

    public void AcceptGift(giftItemInMessenges _giftItemController)
    {
        if (_giftItemController._GiftType == giftItemInMessenges.giftType.open)
        {
            Instantiated_InBoxMessenges.Remove(_giftItemController);
            // CloseGifts must run before the item leaves InboxGiftItems. While that list is still
            // the controller's _gifts, removing the item first would make CloseGifts find nothing
            // to grant.
            _MessengesController.CloseGifts(new List<giftItem> { _giftItemController._GiftItemData });
            InboxGiftItems.Remove(_giftItemController._GiftItemData);
            Destroy(_giftItemController.gameObject);
            InBoxItemsParent.gameObject.GetComponent<UIGrid>().Reposition();
        }

        if (_giftItemController._GiftType == giftItemInMessenges.giftType.ask)
        {
            Intstantiated_SendHelpMessenges.Remove(_giftItemController);
            // RequestGiftItems is the list object the controller passed in, so this removal also
            // lowers the controller's request count.
            RequestGiftItems.Remove(_giftItemController.RequestItem);
            _MessengesController.CloseRequest(new List<GiftRequestItem> { _giftItemController.RequestItem });
            Destroy(_giftItemController.gameObject);
            SendHelpItemsParent.gameObject.GetComponent<UIGrid>().Reposition();
            if (RequestGiftItems.Count == 0)
            {
                LabelDescriptionInHelp.gameObject.SetActive(true);
            }
            else
            {
                LabelDescriptionInHelp.gameObject.SetActive(false);
            }
        }
    }

    public override void CloseUiWindow()
    {
        // Destruction waits for WindowClosedCallBack, so the base close runs first.
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }


    void DestroyWindow()
    {
        Destroy(gameObject);
    }

    public void CloseWindow()
    {
        // Refreshes the counter first, so the messages button reflects what was accepted.
        _MessengesController.UpdateMessagesCount();
        CloseUiWindow();
    }

    public void AcceptAllButton()
    {
        // Grants every inbox gift through the controller, then destroys the rows and drops both
        // lists, since the window closes right after.
        _MessengesController.CloseGifts(InboxGiftItems);

        foreach (giftItemInMessenges itemInMessengese in Instantiated_InBoxMessenges)
        {
            Destroy(itemInMessengese.gameObject);
        }
        InboxGiftItems = null;
        Instantiated_InBoxMessenges = null;

        CloseWindow();
    }
}
