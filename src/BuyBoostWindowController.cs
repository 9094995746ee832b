/*
 * Fills a boost purchase window from a BoostData record and lets the player pick a quantity with
 * the increase and decrease handlers. ApplyBoostData must run before the labels show a boost, and
 * it keeps the item controller for later use. The counter starts at 1 in Start. Closing destroys
 * the parent object rather than only this component's own object.
 */
using Core.Data;
using UnityEngine;

public class BuyBoostWindowController : MonoBehaviour {
	
	private BoostData _boostData;
	
	public UISprite BoostIcon;
	public UILabel boostNameTag;
	public UILabel boostDescription;
	public UILabel boostSelectedCounter;
	public UILabel boostPrice;
	
	private int selectedBoostForBuyCount;

	public GameObject parent;
	private boostItemController _boostItemController;

	private void Start()
	{
		selectedBoostForBuyCount = 1;
		boostSelectedCounter.text = selectedBoostForBuyCount.ToString();
	}	
	
	public void ApplyBoostData(BoostData _boost, string iconName, boostItemController _boostItem)
	{
		_boostData 			  = _boost;
	    BoostIcon.spriteName  = iconName;
		boostDescription.text = _boost.Description;
        Mlog.Log(_boost.Rangs[_boost.ActualRang - 1].Price);
        // ActualRang counts from 1: rank 1 reads the price from Rangs[0].
        boostPrice.text		  = _boost.Rangs[_boost.ActualRang - 1].Price + string.Empty;
	    boostNameTag.text = _boost.Name;

	    _boostItemController = _boostItem;
	}
	
	public void IncreaseSelectedBoost()
	{
		// The count stays between 0 and 300; at a bound a press only refreshes the label.
		if(selectedBoostForBuyCount < 300)
		selectedBoostForBuyCount++;
	    boostSelectedCounter.text = selectedBoostForBuyCount.ToString();
	}	
	public void DecreaseSelectedBoost()
	{
		if(selectedBoostForBuyCount > 0)
		selectedBoostForBuyCount--;
	    boostSelectedCounter.text = selectedBoostForBuyCount.ToString();
	}
    
	
    public void BuyBoosts()
	{
	}

	public void ClosePrefab()
	{
	    Destroy(parent);
	}

}
