/*
 * Keeps the player's incoming gifts and help requests, merges gifts stored on the device with
 * those fetched through SocialNetManager, shows their total on a button and opens the messages
 * window. A coroutine started in Start calls Init every five seconds while no fetch is marked
 * busy. Init reads the stored gifts and then asks the server, whose callback appends the new
 * gifts, replaces the requests, saves everything and refreshes the counter. The window receives
 * these same list objects and calls back into CloseGifts and CloseRequest when the player accepts
 * items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Data;
using Core.Managers;
using UnityEngine;

public class MessengesController : MonoBehaviour
{
    /// <summary>
    /// Storage key whose value is the comma-joined list of stored gift IDs. Each gift's fields are
    /// stored under its ID followed by one of the suffixes below, so gift "g1" keeps its sender
    /// name under "g1senderName".
    /// </summary>
    private const string LOCAL_GIFT_KEY = "localGiftsJson768";
    private const string GIFT_KEY_BONUS = "gift";
    private const string GIFT_KEY_SENDER_NAME = "senderName";
    private const string GIFT_KEY_SENDER_RANG = "rang";
    private const string GIFT_KEY_SENDER_PICTURE = "senderAva";

    public SocialNetManager _socialNetManager; // контроллер социальных сетей
    public GameObject UIRootForMessengesWindow; // root для MessengesWindow
    public GameObject MessengesPrefab;

    private MainController _mainController;
    private GameDataManager _dataManager;
    public GameObject MessengesButton;
    public UILabel MessengesCount;

    private List<giftItem> _gifts = new List<giftItem>(); // подарки
    private List<GiftRequestItem> _requests = new List<GiftRequestItem>(); // запросы
    /// <summary>
    /// Busy flag for the poll loop: set by Init, and cleared in ReadLocalGifts when nothing is
    /// stored or in UpdateMessagesCount after the server reply. While it is set, MessengesReceiver
    /// skips Init.
    /// </summary>
    private bool _getMessengesProcess;

    #region mono

    void Awake()
    {
        ObjectsManager.MessengesController = this;
        Messenger.AddListener("InstanceMessages", InstanceMessages);
        _dataManager = GameDataManager.GetInstance();
        _mainController = MainController.GetMainController();
        _socialNetManager = SocialNetManager.GetSocialNetManager();
    }

    void Start()
    {
        StartCoroutine(MessengesReceiver());
    }

    #endregion

    /// <summary>
    /// Refreshes only when the player is logged in and no messages window is registered, so the
    /// lists held by an open window are not replaced underneath it.
    /// </summary>
    public void Init()
    {
        if (!_socialNetManager.IsLogin)
        {
            return;
        }

        if (ObjectsManager.MessengesWindow != null)
        {
            return;
        }

        _getMessengesProcess = true;
        ReadLocalGifts();
        GetGiftsAndRequestsFromServer();
    }

    #region local data about gifts and requests

    /// <summary>
    /// Rebuilds both lists from storage. Requests always start empty and are filled only by the
    /// server reply, and gifts come from the stored ID list. An empty or missing ID list yields no
    /// gifts and clears the busy flag at once, before the server reply arrives.
    /// </summary>
    private void ReadLocalGifts()
    {
        _gifts = new List<giftItem>();
        _requests = new List<GiftRequestItem>();

        // gifts
        string inBoxGifts = SavesManager.SelectParameter(LOCAL_GIFT_KEY);
        List<string> inboxGiftsKeys = new List<string>();
        IEnumerable<string> giftsKeys =
           !string.IsNullOrEmpty(inBoxGifts) ? inBoxGifts.Split(',') : Enumerable.Empty<string>();
        inboxGiftsKeys = giftsKeys.ToList();

        Mlog.Log("local gifts count: " + inboxGiftsKeys.Count);
        if (inboxGiftsKeys.Count == 0)
        {
            _getMessengesProcess = false;
            return;
        }

        for (int i = 0; i < inboxGiftsKeys.Count; i++)
        {
            string key = inboxGiftsKeys[i];
            giftItem gift = new giftItem();
            gift.giftID = key;
            gift.SenderName = SavesManager.SelectParameter(key + GIFT_KEY_SENDER_NAME);
            gift.SenderPictureUrl = SavesManager.SelectParameter(key + GIFT_KEY_SENDER_PICTURE);
            gift.SenderRang = SavesManager.LoadValueAsInt(key + GIFT_KEY_SENDER_RANG);
            gift.BoostName = SavesManager.SelectParameter(key + GIFT_KEY_BONUS);
            if (!_gifts.Contains(gift))
            {
                _gifts.Add(gift);
            }
            // add new gift
        }
    }

    /// <summary>
    /// Writes each gift's four fields under its ID-prefixed keys, then the comma-joined ID list,
    /// then flushes with SaveGame. With no gifts the list is saved as an empty string, which
    /// ReadLocalGifts reads back as no gifts.
    /// </summary>
    private void SaveGiftsToLocal()
    {
        List<string> inBoxGiftsKeys = new List<string>();
        string giftsJoin = string.Empty;

        foreach (giftItem gift in _gifts)
        {
            inBoxGiftsKeys.Add(gift.giftID);
            SavesManager.SaveParameter(
               gift.giftID + GIFT_KEY_SENDER_NAME, gift.SenderName);
            SavesManager.SaveParameter(
               gift.giftID + GIFT_KEY_SENDER_PICTURE, gift.SenderPictureUrl);
            SavesManager.SaveParameter(
               gift.giftID + GIFT_KEY_SENDER_RANG, gift.SenderRang);
            SavesManager.SaveParameter(
               gift.giftID + GIFT_KEY_BONUS, gift.BoostName);
        }

        giftsJoin = string.Join(",", inBoxGiftsKeys.ToArray());
        SavesManager.SaveParameter(LOCAL_GIFT_KEY, giftsJoin);
        SavesManager.SaveGame();
    }

    #endregion

    #region get data from server

    /// <summary>
    /// The callback adds the server's gifts after those read from storage, replaces the request
    /// list outright, persists the gifts and refreshes the counter, which also clears the busy
    /// flag.
    /// </summary>
    private void GetGiftsAndRequestsFromServer()
    {
        _socialNetManager.GetGifts(
           (gifts, requests) =>
           {
               Mlog.Log("incoming gifts: " + gifts.Count);
               Mlog.Log("req count: " + requests.Count);
               _gifts.AddRange(gifts);
               _requests = requests;
               SaveGiftsToLocal();
               UpdateMessagesCount();
           });
    }

    #endregion

    #region UI window and controllers (gift, request)

    /// <summary>
    /// Shows the button with the sum of gifts and requests, so 2 gifts and 1 request show 3. At
    /// zero the button is hidden first, because NewsButtonPosHelper's check only moves the news
    /// button when the buttons it watches are inactive.
    /// </summary>
    public void UpdateMessagesCount()
    {
        int countGifts = _gifts.Count + _requests.Count;
        if (countGifts > 0)
        {
            MessengesButton.SetActive(true);
            MessengesCount.text = countGifts.ToString();
        }
        else
        {
            if (MessengesCount != null)
            {
                MessengesCount.text = countGifts.ToString();
            }

            if (MessengesButton != null)
            {
                MessengesButton.SetActive(false);
            }

            if (FindObjectOfType<NewsButtonPosHelper>())
            {
                FindObjectOfType<NewsButtonPosHelper>().CheckAndChangePos();
            }
        }
        _getMessengesProcess = false;
    }


    /// <summary>
    /// Sends only the request IDs to SocialNetManager.CloseGifts, with no callback. The request
    /// list itself is shared with the window, which removes the item there.
    /// </summary>
    public void CloseRequest(List<GiftRequestItem> items)
    {
        string[] requestsKeysArray = new string[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            requestsKeysArray[i] = items[i].giftID;
        }
        _socialNetManager.CloseGifts(requestsKeysArray, null);
    }


    /// <summary>
    /// Grants and deletes only gifts still present in _gifts, so a gift passed twice or already
    /// closed gives no second reward. Afterwards _gifts is a new filtered list, so the window's
    /// InboxGiftItems is no longer the same object.
    /// </summary>
    public void CloseGifts(List<giftItem> items)
    {
        List<giftItem> deleteGifts = new List<giftItem>();
        foreach (giftItem challengerItemController in items)
        {
            string challengerGiftKey = challengerItemController.giftID;

            if (_gifts.Contains(challengerItemController))
            {
                Mlog.Log("gift name:" + challengerItemController.BoostName);
                AddGiftDataToUser(challengerItemController.BoostName, challengerItemController.SenderRang);
                deleteGifts.Add(challengerItemController);
                SavesManager.RemoveParametr(challengerGiftKey + GIFT_KEY_SENDER_NAME);
                SavesManager.RemoveParametr(challengerGiftKey + GIFT_KEY_SENDER_PICTURE);
                SavesManager.RemoveParametr(challengerGiftKey + GIFT_KEY_SENDER_RANG);
                SavesManager.RemoveParametr(challengerGiftKey + GIFT_KEY_BONUS);
            }

        }
        _gifts = _gifts.Except(deleteGifts).ToList();
        SaveGiftsToLocal();
    }


    /// <summary>
    /// The key "lives" adds one life and stops. Any other key adds one boost, marks its unlock
    /// notice as due and raises its rank to the sender's when that is higher. For example, rank 1
    /// with rang 3 sets ActualRang to 3 and saves the new rank plus a rank-up flag keyed with 3.
    /// The default rang of 0 never raises a rank.
    /// </summary>
    private void AddGiftDataToUser(string giftKey, int rang = 0)
    {
        if (giftKey == "lives")
        {
            ObjectsManager.LivesController.AddLive();
            return;
        }

        _mainController.AddUserBoost(giftKey, 1);
        foreach (BoostData boostData in _dataManager.boostData)
        {
            if (boostData.UniqueBoostKey == giftKey)
            {
                SavesManager.SaveParameter(
                   boostData.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShow, bool.TrueString);

                if (boostData.ActualRang < rang)
                {
                    boostData.ActualRang = rang;
                    SavesManager.SaveParameter(giftKey + "actualRangKey", rang);
                    SavesManager.SaveParameter(giftKey + BoostUnlockedWindowController.BoostUpRangKey + rang, "true");
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// When the player is not logged in, this clears the pending after-login action and starts the
    /// Facebook login instead of opening the window.
    /// </summary>
    public void InputMessengesButton()
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.ButtonStandart);
        _socialNetManager = SocialNetManager.GetSocialNetManager();
        if (!_socialNetManager.IsLogin)
        {
            _socialNetManager.ActionKeyAfterLogin = string.Empty;
            SocialNetManager.TryConnectToFb();
            return;
        }

        InstanceMessages();

    }


    /// <summary>
    /// Gives the window the current list objects, not copies. It opens on the inbox when there are
    /// gifts, on requests when there are only requests, and on the inbox when both lists are empty.
    /// </summary>
    public void InstanceMessages()
    {
        GameObject Messenges = Instantiate(MessengesPrefab) as GameObject;
        Messenges.transform.parent = UIRootForMessengesWindow.transform;
        Messenges.transform.localScale = Vector3.one;
        Messenges.transform.localPosition = Vector3.zero;

        MessengesWindowController messengesWindowController = Messenges.GetComponent<MessengesWindowController>();
        messengesWindowController.InboxGiftItems = _gifts;
        messengesWindowController.RequestGiftItems = _requests;
        messengesWindowController._MessengesController = this;

        if (_gifts.Count > 0)
        {
            messengesWindowController.SelectInboxMessenges();
        }
        else if (_requests.Count > 0)
        {
            messengesWindowController.SelectAskHelpMessenges();
        }
        else
        {
            messengesWindowController.SelectInboxMessenges();
        }
    }

    /// <summary>
    /// Polls by restarting itself after each five-second wait. The chain ends only when this
    /// object's coroutines stop, such as when it is destroyed.
    /// </summary>
    private IEnumerator MessengesReceiver()
    {
        if (!_getMessengesProcess)
        {
            Init();
        }
        yield return new WaitForSeconds(5.0f);
        StartCoroutine(MessengesReceiver());
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("InstanceMessages", InstanceMessages);
    }
}

/// <summary>
/// Plain data for one help request; only giftID is sent back when the request is closed.
/// </summary>
public class GiftRequestItem
{
    public string giftID;
    public string SenderName;
    public string SenderPictureUrl;
}
