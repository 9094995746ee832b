/*
 * In Awake, registers this UI object as one of FUEMANAGER's named targets, with the slot chosen by
 * _ElementType. On click, it broadcasts messageKey through Messenger.
 */
using UnityEngine;

public class UIElementFUE : MonoBehaviour
{
    /// <summary>
    /// The values are explicit because Unity stores enum fields as numbers. Renumbering them would
    /// change the type already set on scene objects.
    /// </summary>
    public enum ElementType
    {
        BoostLink = 0,
        BoostShopItem = 1,
        ShopButton = 2,
        LevelInfoByLightningButton = 3,
        LevelInfoAddLightningButton = 4,
        inviteFriendsbtn = 5,
        giftsBtn = 6,
        MessengesBtn = 7,
        NewsBtn = 8,
        InGameGoalsPanel = 9,
        InGameTimeSteps = 10,
        InGameBoostsSlots = 11,
        levelPointer = 12,
        InGameBoostsShopButton = 13,
    }
    
    public string messageKey;
    public ElementType _ElementType;
    public FUEMANAGER _Fuemanager;
    void Awake()
    {
        // Every case writes to this manager, so GetFuemanager must return one before any element
        // wakes.
        _Fuemanager = FUEMANAGER.GetFuemanager();
        // BoostLink, BoostShopItem and levelPointer have no case and register nothing.
        switch (_ElementType)
        {
            case ElementType.LevelInfoAddLightningButton:
                {
                    // For the two lightning buttons, the first object to wake keeps the slot; for
                    // every other type, the last object to wake wins.
                    if (_Fuemanager.btnAddBoost == null)
                    {
                        _Fuemanager.btnAddBoost = gameObject;
                    }
                    break;
                }
            case ElementType.LevelInfoByLightningButton:
                {
                    if (_Fuemanager.btnByBoost == null)
                    {
                        _Fuemanager.btnByBoost = gameObject;
                    }
                    break;
                }
            case ElementType.giftsBtn:
                {
                    _Fuemanager.btnGifts = gameObject;
                    break;
                }
            case ElementType.NewsBtn:
                {
                    _Fuemanager.btnNews = gameObject;
                    break;
                }
            case ElementType.MessengesBtn:
                {
                    _Fuemanager.btnMessenges = gameObject;
                    break;
                }
            case ElementType.inviteFriendsbtn:
                {
                    _Fuemanager.btnInviteFriends = gameObject;
                    break;
                }
            case ElementType.ShopButton:
                {
                    _Fuemanager.btnShop = gameObject;
                    break;
                }
            case ElementType.InGameGoalsPanel:
                {
                    _Fuemanager.InGameGoals = gameObject;
                    break;
                }
            case ElementType.InGameBoostsSlots:
                {
                    _Fuemanager.InGameBoostsSlots = gameObject;
                    break;
                }
            case ElementType.InGameTimeSteps:
                {
                    _Fuemanager.InGameTimeOrSteps = gameObject;
                    break;
                }
            case ElementType.InGameBoostsShopButton:
                {
                    _Fuemanager.InGameBoostsShopButton = gameObject;
                    break;
                }
        }


    }
    /// <summary>
    /// Clearing messageKey means the message is sent on the first click only; later clicks
    /// broadcast an empty key.
    /// </summary>
    private void OnClick()
    {
        Messenger.Broadcast(this.messageKey);
        this.messageKey = string.Empty;
    }
}
