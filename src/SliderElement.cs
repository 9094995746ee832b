/*
 * Drives one boost slot in a shop slider. A locked slot shows its unlock price in stars, and an
 * unlocked slot sells the boost for coins. Start finds the shared userBoosts and UIManager objects
 * and subscribes to the "UpdateBoughtBoost" message. Purchase charges coins, records the boost in
 * UIManager.BoughtBoosts, hands it to userBoosts, then refreshes the counter badge.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Data;
using ui;
using UnityEngine;

public class SliderElement : MonoBehaviour
{

    public int elementPriseForOpened;
    public int elementNumber;
    public int elementPrise;
    public string textureAdress;
    public bool locked;
    public string elementType;
    public BoostData elementBoost;

    public GameObject lockedTexture;
    public GameObject boostImage;
    public UISprite image;

    private UIManager _uiManager;
    public GameObject boost_counter;

    public GameObject boost_countLabel;
    private UILabel label;

    public userBoosts _UserBoosts;

    /// <summary>
    /// Cached result of UIManager.SortBoughtBoosts for this slot's boost; its count drives the
    /// badge and decides whether Purchase charges in its first branch.
    /// </summary>
    private List<BoostData> BoughtBoostsThisType = new List<BoostData>();
    public GameObject back;
    public GameObject border;
    public GameObject priceLabel;

    public GameObject priceIcon;

    public GameObject boostAnimation;

    private Animator boostAnimator;

    public GameObject buttonForPurchase;
    private UISpriteAnimation _boostAnimation;

    // Use this for initialization
    private void Start()
    {
        if (_boostAnimation != null)
        {
            _boostAnimation = boostAnimation.GetComponent<UISpriteAnimation>();
        }
        boostAnimator = boostAnimation.GetComponent<Animator>();
        Messenger.AddListener("UpdateBoughtBoost",UpdateBoughtBoostsThisType);
        _UserBoosts = GameObject.Find("BoostsContainer").GetComponent<userBoosts>();
        label = boost_countLabel.GetComponent<UILabel>();
        boost_counter.SetActive(false);
        _uiManager = GameObject.Find("UIController").GetComponent<UIManager>();
        image = boostImage.GetComponent<UISprite>();
        boostAnimation.SetActive(false);
        ChangeParametrs();
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs every frame, so while the slot is locked the purchase button and background are
        // forced hidden even if other code shows them.
        ChangeParametrs();
    }

    public void OpenBonus()
    {
        locked = false;
        ChangeParametrs();
        // Unlocking is paid in stars at elementPriseForOpened, while Purchase spends coins at
        // elementPrise.
        _uiManager.stars -= elementPriseForOpened;
        // Even with a zero wait the coroutine yields once, so the button and price label are
        // switched only after this method returns.
        StartCoroutine(WaitAnimationEnd(0f));
    }

    IEnumerator WaitAnimationEnd(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        boostAnimation.SetActive(false);
        buttonForPurchase.SetActive(true);
        UILabel label = GetComponentInChildren<UILabel>();
        label.text = elementPrise.ToString();
    }

    public void ChangeParametrs()
    {
        if(locked)
        {
            priceLabel.GetComponent<UILabel>().text = elementPriseForOpened.ToString();
            back.SetActive(false);
            buttonForPurchase.SetActive(false);
        }
        else
        {
            // This only hides the star icon; the purchase button is shown again by
            // WaitAnimationEnd, not here.
            priceIcon.SetActive(false);
        }
    }

    public void Purchase()
    {
        if (!locked)
        {
            if (_uiManager.coins >= elementPrise)
            {
                // The flag limits a call to one charge: once the first branch pays, the open-slot
                // branch is skipped. With no bought boosts of this type the first branch charges;
                // with some bought and GetOpenSlot() returning 0 the second branch charges;
                // otherwise nothing is charged.
                bool notcosted = false;
                if (BoughtBoostsThisType.Count == 0 && !notcosted)
                {
                    _uiManager.BoughtBoosts.Add(elementBoost);
                    _uiManager.coins -= elementPrise;
                    notcosted = true;
                }
                if (_UserBoosts.GetOpenSlot() == 0 && !notcosted)
                {
                    notcosted = true;
                    _uiManager.BoughtBoosts.Add(elementBoost);
                    _uiManager.coins -= elementPrise;
                }
            }
            // This runs whether or not a charge was made above; a true result drops the last entry
            // of BoughtBoosts.
            bool showAnimation = false;
            showAnimation = _UserBoosts.ApplyBoostsToUse(elementBoost);
            if (showAnimation)
            {
                _uiManager.BoughtBoosts.RemoveAt(_uiManager.BoughtBoosts.Count - 1);
            }

            UpdateBoughtBoostsThisType();
        }
    }

    public void UpdateBoughtBoostsThisType()
    {
        // This is also the handler for the "UpdateBoughtBoost" message, so every subscribed slot
        // refreshes its badge when that message is broadcast.
        BoughtBoostsThisType = _uiManager.SortBoughtBoosts(elementBoost);
        if (BoughtBoostsThisType.Count > 0)
        {
            boost_counter.SetActive(true);
            label.text = BoughtBoostsThisType.Count.ToString();
        }
        else
        {
            boost_counter.SetActive(false);
        }
    }
}
