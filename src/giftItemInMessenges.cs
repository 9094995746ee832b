/*
 * Fills one row of the messages list, either a received gift (open) or a request for a life (ask),
 * and sends button clicks back to the window controller. _GiftType and its matching data,
 * _GiftItemData for open or RequestItem for ask, must be set before ApplyData, because the switch
 * reads only the one it selects. ApplyData copies the sender fields, sets the texts and icon, then
 * starts LoadImage to fetch the sender picture from the stored URL.
 */
using UnityEngine;
using System.Collections;
using System;
using Core.Data;
using Core.Managers;


public class giftItemInMessenges : MonoBehaviour
{
	public UILabel labelName; //имя игрока, справа
    public UITexture userPictureTexture;
	public UISprite giftIconSprite; //иконка подарка
    public UILabel acceptButtonLabel;

    public enum giftType
    {
        open,
        ask
    }
    public UILabel giftNameLabel;
	public UILabel descriptionLabel; //текст в описании подарка
    public UIDragScrollView _DragScrollView;
    public Vector2 giftIconSizeForBoost;
    public Vector2 giftIconSizeForLive;

    public MessengesWindowController _MessengesWindowController;
    public giftType _GiftType;
    public giftItem _GiftItemData;
    public GiftRequestItem RequestItem;

    private string _senderName;
    private int _senderRang;
	private string _senderPicture;
	private string _boostId;

    void Start()
	{
		           
	}

    public void ClickAcceptButton()
    {
        // Both buttons pass this same row to AcceptGift, so the controller reads the type and data
        // from the row itself.
        _MessengesWindowController.AcceptGift(this);
    }
    public void ClickSendHelpButton()
    {
       _MessengesWindowController.AcceptGift(this);
    }

	IEnumerator LoadImage()
	{
		var www = new WWW(_senderPicture);
		yield return www;
		
		// If the download fails, the picture object is hidden; otherwise the downloaded texture is
		// shown.
		if (www.error != null)
        {
			userPictureTexture.gameObject.SetActive(false);
		}
		else
		{
            userPictureTexture.mainTexture = www.texture;
		}
	}

   public void ApplyData(string textToAcceptButton, string giftIconName)
    {
		switch (this._GiftType){
		case (giftType.open):{
            
            _senderName = this._GiftItemData.SenderName;
            _senderPicture = this._GiftItemData.SenderPictureUrl;
            _senderRang = this._GiftItemData.SenderRang;
            _boostId = this._GiftItemData.BoostName;
            if (_boostId == "lives")
            {
                descriptionLabel.text = Language.Get("gave_life_notification");
            } else {
                string boostName = string.Empty;
                // The loop does not stop at a match, so the last boost with this key wins. With no
                // match, boostName stays empty and the placeholder is replaced by nothing.
                foreach(BoostData data in GameDataManager.GetInstance().boostData)
                {
                    if (data.UniqueBoostKey == _boostId)
                    {
                        boostName = data.Name;
                    }
                }
                string getLable = Language.Get("gave_power_notification");
                getLable = getLable.Replace("<boost_name>", boostName);
                descriptionLabel.text = getLable;
            }
            break;
		}
		case(giftType.ask):{
            
            descriptionLabel.text = Language.Get("ask_life_notification");
            
            _senderName = this.RequestItem.SenderName;
            _senderPicture = this.RequestItem.SenderPictureUrl;
            // A request always counts as lives. _senderRang is not set here and keeps whatever
            // value it held.
            _boostId = "lives";
            break;
		}
		}
        
        
        giftIconSprite.width = (int)giftIconSizeForBoost.x;
        giftIconSprite.height = (int)giftIconSizeForBoost.y;

        // An empty name hides the icon, but spriteName is still assigned.
        if (giftIconName == String.Empty)
        {
            giftIconSprite.gameObject.SetActive(false);
        }
        giftIconSprite.spriteName = giftIconName; //подарок

        acceptButtonLabel.text = textToAcceptButton;
		StartCoroutine (LoadImage ());
		giftNameLabel.gameObject.SetActive (false);
		labelName.text = _senderName; //имя
    }
}
