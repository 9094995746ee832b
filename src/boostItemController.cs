/*
 * Represents one entry in the in-game boost list. Start caches components and level data, then
 * SetParametersForItem shows the current rank's name, description, price and count if the boost is
 * unlocked or owned, and the locked sprite otherwise. A click through InputItem uses an owned
 * boost at once. An unowned boost is handed to BuySingleBoostController, whose callbacks buy it
 * for coins and send it to the grid controller. Update keeps the lock overlay in step with the
 * boost's availability.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Data;

public class boostItemController : MonoBehaviour
{
    public ByBoostsControllerInGame _parent;
	private UISprite _ThisSprite;
	public UISprite _boosIcon;
	public UILabel _labelDescription;
	public UILabel _labelName;
	public UILabel LabelCount;
	public GameObject priceContainer;
	public GameObject itemInfoContainer;
	public UILabel priceLabel;
	public UILabel labelFree;
    public BoostData _thisBoost;
    public MainController _MainController;
    public UIButton _ThisButton;
    public string unlockedSpriteName;
    public string lockedSpriteName;
    private bool boostUnlocked;
    private int levelTimeParametr;
    public UISprite BoostLockedIcon;
    [SerializeField]
    private  List<BoostParticleType> _fxBoostsElements;    
    [SerializeField]
    private BoostIconAnimationsController[] _iconAnimationsControllers;
    public GameObject LockedSprite;

	void Start()
	{
	    // On marker 0, this item cannot drag the scroll view.
	    if (ObjectsManager.MainController.ActualLevelData.markerId == 0)
	    {
	        GetComponent<UIDragScrollView>().enabled = false;
	    }

        this._ThisSprite = GetComponent<UISprite>();
        this._ThisButton = GetComponent<UIButton>();
        // This must be set before SetParametersForItem, which reads userBoosts from it. InputItem
        // and ByBoostThisType also rely on Start having run.
        this._MainController = MainController.GetMainController();
        this.levelTimeParametr = _MainController.ActualLevelData.time;

		SetParametersForItem();
	}

    void OnDestroy()
    {
    }

    /// <summary>
    /// Does nothing while the boost is unavailable, or while it is neither unlocked nor owned.
    /// </summary>
    public void InputItem()
    {
        if (!_thisBoost.Avaliable)
        {
            return;
        }
        else
        {
            if (boostUnlocked || _MainController.userBoosts.ContainsKey(_thisBoost.UniqueBoostKey))
            {
                _parent.audioManager.InstanceSound(AudioManager.SoundsType.ClickBoost);
                int countThisBoost = 0;
                if (_MainController.userBoosts.ContainsKey(_thisBoost.UniqueBoostKey))
                {
                    countThisBoost = _MainController.userBoosts[_thisBoost.UniqueBoostKey];
                }

                // A zero count, including an unlocked boost missing from userBoosts, starts the
                // sale flow. ByBoostThisType is registered as the callback and
                // SendBoostToGridController as the purchase callback.
                if (countThisBoost == 0)
                {
                    BuySingleBoostController.SelectedBoostId = _thisBoost.Id;
                    BuySingleBoostController.CallBack = ByBoostThisType;
                    BuySingleBoostController.PurchaseCb = SendBoostToGridController;
                    BuySingleBoostController.CheckAndCreateSales();
                    return;
                }
                // Blocks further input on the parent before the boost is handed to the grid.
                _parent.CanInteract = false;
                SendBoostToGridController();
            }
        }
    }

    public void SendBoostToGridController()
    {
        _parent.CloseUiWindow();
        ObjectsManager.GridController.ActivateBoostProcess(_thisBoost);
    }
    
	public void ByBoostThisType()
	{
        int countBoosts = 1;
        // ActualRang is 1-based, so the price comes from Rangs[ActualRang - 1]; at rank 2, it is
        // the second entry. Analytics, the boost grant and the hand-off to the grid happen only
        // when ByUserItem reports success.
        if (_MainController.ByUserItem(_thisBoost.Rangs[_thisBoost.ActualRang - 1].Price, "coins", countBoosts))
        {
            {
                FuseAnaliticsTrackController.TotalCoinsSpendForPowers += _thisBoost.Rangs[_thisBoost.ActualRang - 1].Price;
                // Coins count as upgrade spending only above rank 1.
                if (_thisBoost.ActualRang > 1)
                {
                    FuseAnaliticsTrackController.TotalAmountOfCoinsSpentOnUpgrades+= _thisBoost.Rangs[_thisBoost.ActualRang - 1].Price;
                }
                FuseAnaliticsTrackController.SaveVariables();
                ObjectsManager.RaltaRixController.TrackEventBuyPower(countBoosts);
                FuseAnaliticsTrackController.TrackSpendCoinsOnPower(_thisBoost.Rangs[_thisBoost.ActualRang - 1].Price,
                    ObjectsManager.MainController.ActualLevelData.markerId);
            }
            for (int i = 0; i < countBoosts; i++)
            {
                _MainController.AddUserBoost(_thisBoost.UniqueBoostKey, 1);
            }
            SendBoostToGridController();
        }
	}

	public void SetParametersForItem()
	{
        // Boost Id 1 is saved as unlocked before its flag is read back.
        if(_thisBoost.Id==1)
            SavesManager.SaveParameter("boost"+ _thisBoost.UniqueBoostKey, "true");
        string boostParametr = SavesManager.SelectParameter("boost"+ _thisBoost.UniqueBoostKey);
        bool temp = false;
        // A missing or unparsable flag leaves boostUnlocked false.
        if (bool.TryParse(boostParametr, out temp))
	    {
	        boostUnlocked = temp;
	    }

        if (boostUnlocked || _MainController.userBoosts.ContainsKey(_thisBoost.UniqueBoostKey))
	    {
            int countThisBoost = 0;
            if (_MainController.userBoosts.ContainsKey(_thisBoost.UniqueBoostKey))
            {
                countThisBoost = _MainController.userBoosts[_thisBoost.UniqueBoostKey];
            }
            
            // The count label and its anchor container are hidden when the player holds none of
            // this boost.
            if (countThisBoost > 0)
            {
                LabelCount.text = _MainController.userBoosts[_thisBoost.UniqueBoostKey].ToString();
            }
            else
            {
                LabelCount.GetComponent<UIAnchor>().container.SetActive(false);
                LabelCount.gameObject.SetActive(false);
            }
            
            itemInfoContainer.SetActive(true);
            _labelDescription.text = _thisBoost.Rangs[_thisBoost.ActualRang - 1].Description;
            _labelName.text = _thisBoost.Rangs[_thisBoost.ActualRang - 1].RangName;

            #region blokcForItemPrice
            priceContainer.SetActive(true);
            priceLabel.text = _thisBoost.Rangs[_thisBoost.ActualRang - 1].Price.ToString();
          #endregion
            LockedSprite.SetActive(false);
            _boosIcon.gameObject.SetActive(true);
             _boosIcon.spriteName = _thisBoost.Rangs[_thisBoost.ActualRang - 1].IconName;
            // The locked icon uses the rank's icon name with "-locked" appended and starts at fill
            // 0; Update then sets the fill from availability.
            BoostLockedIcon.spriteName = _thisBoost.Rangs[_thisBoost.ActualRang - 1].IconName + "-locked";
            BoostLockedIcon.fillAmount = 0f;
        }
        else
	    {
            LockedSprite.SetActive(true);
	       itemInfoContainer.SetActive(false);
        }

    }

    public void DeActivateEffects()
    {
        foreach (var c in _iconAnimationsControllers)
        {
            c.DeActiveAllEffects();
        }
    }

	/// <summary>
	/// Returns the last path segment after the final '/', minus its last four characters, so
	/// "ui/icons/fire.png" gives "fire". A path with no '/' returns an empty string, and a segment
	/// shorter than four characters makes Substring throw.
	/// </summary>
	public string SelectTextureName(string path)
	{
		bool slash = false;
		string name = string.Empty;

		List<char> title = new List<char>();
		char[] array = path.ToCharArray();
        for (int i = path.Length - 1; i >= 0; i--)
		{
            if (array[i] == '/')
			{
                char[] temp = title.ToArray();
                System.Array.Reverse(temp);
				name = new string(temp);

                name = name.Substring(0, name.Length - 4);       
				return name;
			}
			else
			{
				title.Add(array[i]);
			}
		}

		return name;
	}

	// Update is called once per frame
	void Update () 
	{
        // Re-evaluated each frame: fill 1 covers the icon while the boost is unavailable, and fill
        // 0 uncovers it.
        if (!_thisBoost.Avaliable)
        {
            BoostLockedIcon.fillAmount = 1f;
        }
        else
        {
            BoostLockedIcon.fillAmount = 0f;
        }
        
	}

	private void OnClick()
	{

	}
}
