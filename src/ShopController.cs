/*
 * Builds a paged grid of shop items that the player filters with category tabs and scrolls
 * sideways. GetAllShopDataAndCalculatePoss runs on the first enable only. It adds one item per
 * boost from the game data and computes a slot position for every item, then InstantiateShop
 * spawns the item objects. FilterProcess shows only the items whose category matches
 * ActiveItemsType and packs them into the first slots. It also records the leftmost and rightmost
 * items, which MoveItems uses as scroll limits. A Messenger event re-activates the items parent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Core.Data;
using Core.Managers;
public class ShopController : MonoBehaviour
{
    /// <summary>
    /// This is the event name registered in Awake and removed in OnDestroy; broadcasting it
    /// re-activates itemsParent.
    /// </summary>
    public static string SetActiveShopItems = "SetActivePanel";
    private void Awake()
    {
        Messenger.AddListener(ShopController.SetActiveShopItems, this.SetActivePanel);
    }
    private void OnDestroy()
    {
        Messenger.RemoveListener(ShopController.SetActiveShopItems, this.SetActivePanel);
    }
    public  void SetActivePanel() {
        this.itemsParent.gameObject.SetActive(true);
    }
    private const string nameActive = "button_act";
    private const string nameNormal = "button";
    private const string namePressed = "horizontal_tab_menu_tab_down";

    /// <summary>
    /// These are the grid origin and the per-slot spacing in itemsParent local space. gap.x is also
    /// the distance that one MoveItems step scrolls.
    /// </summary>
    public Vector2 startPos;
    public Vector2 gap;

    public List<GameObject> Items;
    public List<shopItemController> _ShopItemControllers;
    public GameObject shopElementPrefab;
    public Transform itemsParent;
    public categoryElement[] categoryTabs;

    public UILabel infoAboutItem_Price;
    public UILabel infoAboutItem_Name;
    public UILabel infoAboutItem_oldPrice;
    public UILabel infoAboutItemd_descript;
    public GameObject infoAboutItem_dicontLabel;

    public ShopItem ActiveItemData;

    /// <summary>
    /// Holds one slot per item in ShopItems and is filled once. FilterProcess hands out slots to
    /// matching items from the start of this list.
    /// </summary>
    private List<Vector2> ElementPositions = new List<Vector2>();
    public List<ShopItem> ShopItems = new List<ShopItem>();
    private Transform firstItem;
    private Transform lastItem;
    /// <summary>
    /// True while a scroll tween runs; MoveItems ignores calls until EndTween clears it.
    /// </summary>
    private bool isTweened;
    /// <summary>
    /// Truncated x of the leftmost slot in use; MoveItems measures both scroll limits from it.
    /// </summary>
    private int firsX;
    private int lastX;
    public GameObject svitok;
    public GameObject labelPriceInSvitok;
    /// <summary>
    /// Stops the boosts from being added again and the items from being spawned again when OnEnable
    /// runs a second time.
    /// </summary>
    private bool ShopIsInstantiated;
    public string ActiveItemsType;
    public Vector2 normalTabSize;
    public Vector2 activeTabSize;
    public Vector2 normalTabAnchor;
    public Vector2 activeTabAnchor;
    public Vector2 activeLabelAnchor;
    public Vector2 normalLabelAnchor;
  
    public void GetAllShopDataAndCalculatePoss()
    {
        if (!ShopIsInstantiated)
        {
            GameDataManager dataManager = GameDataManager.GetInstance();
            List<BoostData> boosts = dataManager.boostData;
            foreach (var boostData in boosts)
            {
                ShopItem itm = new ShopItem();
                itm._isOneBoost = true;
                itm._BoostData = boostData;
                itm.filterCategory = "Boosts";
                ShopItems.Add(itm);
            }

            int counterY = 0;
            int counterX = 0;

            for (int i = 0; i < ShopItems.Count; i++)
            {
                Vector2 tempPosition;
                tempPosition = new Vector2();

                // Items fill pages of three columns by two rows: every third item starts a new
                // row, and every sixth starts a new page three columns to the right. With startPos
                // at zero and gap (100, -120), item 4 lands at (100, -120) and item 7 at (400, 0).
                if (i % 6 == 0 & i != 0)
                {
                    counterY = 0;
                    counterX = counterX + 3;
                }
                else if (i % 3 == 0 & i != 0)
                {
                    counterY++;
                }

                if (i % 3 == 0)
                {
                    tempPosition = new Vector2(startPos.x + gap.x * counterX, startPos.y + gap.y * counterY);
                }
                else
                {
                    tempPosition = new Vector2(startPos.x + gap.x * counterX + gap.x * (i % 3), startPos.y + gap.y * counterY);
                }

                ElementPositions.Add(tempPosition);
            }
            // Positions must exist before spawning, because InstantiateShop reads ElementPositions
            // by item index.
            InstantiateShop();
            ShopIsInstantiated = true;
        }
    }

    // Use this for initialization
	void Start ()
	{
    }

    void OnEnable()
    {
        GetAllShopDataAndCalculatePoss();
    }

    public void ChangeActiveItem()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Spawns one prefab per ShopItems entry at its slot, then finds the extreme columns and
    /// applies the default "BoostsPacks" filter. It expects at least one item, since
    /// ElementPositions is read at index 0 and at Count - 1.
    /// </summary>
    private void InstantiateShop()
    {
        
        for (int i = 0; i < ShopItems.Count; i++)
        {
            GameObject temp = Instantiate(shopElementPrefab, transform.position, Quaternion.identity) as GameObject;
            temp.transform.parent = itemsParent;
            temp.transform.localPosition = new Vector3(ElementPositions[i].x, ElementPositions[i].y, 0);
            temp.transform.localScale = Vector3.one;
            shopItemController cntr = temp.GetComponent<shopItemController>();
            cntr.ApplyItemData(ShopItems[i]);
            _ShopItemControllers.Add(cntr);
            Items.Add(temp);
        }

        float resultx = ElementPositions[ElementPositions.Count - 1].x;
        float firstx = ElementPositions[0].x;
        foreach (Vector2 vec in ElementPositions)
        {
            if (firstx > vec.x)
                firstx = vec.x;

            if (resultx < vec.x)
                resultx = vec.x;
        }

        // Several items share a column, so the last item in list order at the matching x becomes
        // firstItem or lastItem. The match uses exact float equality against the slot values.
        foreach (GameObject gm in Items)
        {
            if (gm.transform.localPosition.x == firstx)
            {
                firstItem = gm.transform;
            }
            
            if (gm.transform.localPosition.x == resultx)
            {
                lastItem = gm.transform;
            }
        }

        firsX = (int)firstx;
        lastX = (int)resultx;
        ActiveItemsType = "BoostsPacks";
        FilterTabs();
        FilterProcess();
    }

	public void DeactiveAll()
	{
		foreach(shopItemController _shopItem in _ShopItemControllers)
		{
			_shopItem.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Hides every item, then shows the ones whose category matches ActiveItemsType and places the
    /// n-th match in slot n. "money" matches "moneyPack" items, while "Boosts" and "BoostsPacks"
    /// match categories of the same name. Any other ActiveItemsType leaves everything hidden.
    /// </summary>
    public void FilterProcess()
    {

        // tempList holds the visible items and is the set that MoveItems scrolls, so it is rebuilt
        // from scratch on each filter.
        tempList.Clear();
        int counter = 0;

        int posCounter = 0;
        foreach (GameObject gm in Items)
        {
            shopItemController cntrl = gm.GetComponent<shopItemController>();
            gm.SetActive(false);
            if (ActiveItemsType == "money")
            {
                if (cntrl._shopItemData.filterCategory == "moneyPack")
                {
                    gm.SetActive(true);
                    posCounter++;

                    tempList.Add(gm);
                    gm.transform.localPosition = new Vector3(ElementPositions[posCounter - 1].x, ElementPositions[posCounter - 1].y, 0);
                }
            }
            else
                if (ActiveItemsType == "Boosts")
                {
                    if (cntrl._shopItemData.filterCategory == "Boosts")
                    {
                        gm.gameObject.SetActive(true);
                        posCounter++;

                        tempList.Add(gm);
                        gm.transform.localPosition =  new Vector3(ElementPositions[posCounter - 1].x, ElementPositions[posCounter - 1].y, 0);
                    }
                }
                else
                {
                    if (ActiveItemsType == "BoostsPacks")
                    {
                        if (cntrl._shopItemData.filterCategory == "BoostsPacks")
                        {
                            gm.gameObject.SetActive(true);
                            posCounter++;

                            tempList.Add(gm);
                            gm.transform.localPosition = new Vector3(ElementPositions[posCounter - 1].x, ElementPositions[posCounter - 1].y, 0);
                        }
                    }
                }
        }

        // If no item matches the category, there is nothing to lay out.
        if (tempList.Count == 0)
            return;
        // Matches take slots 0 to Count - 1, so the extremes are searched over that prefix only.
        // With four matches, slot 3 sits under slot 0, so the rightmost slot is slot 2.
        float resultx = ElementPositions[tempList.Count - 1].x;
        float firstx = ElementPositions[0].x;

        for (int j = 0; j < tempList.Count; j++)
        {
            if (firstx > ElementPositions[j].x)
                firstx = ElementPositions[j].x;

            if (resultx < ElementPositions[j].x)
                resultx = ElementPositions[j].x;
        }

        // This relies on the matching loop having already moved each visible item to its slot, so
        // each item's x can be compared with the slot extremes.
        counter = 0;
        foreach(GameObject gm in tempList)
        {
            if (gm.transform.localPosition.x == firstx) 
            {
                firstItem = gm.transform;
            }
            
            if (gm.transform.localPosition.x == resultx)
            {
                lastItem = gm.transform;
            }
            counter++;
        }
        firsX = (int)firstx;
        lastX = (int)resultx;
        

        for(int j = 0;j<tempList.Count;j++)
        {
            tempList[j].transform.localPosition = new Vector3(ElementPositions[j].x,ElementPositions[j].y,0);
        }
    }

    /// <summary>
    /// Styles the category tabs. The tab whose type equals ActiveItemsType gets the active sprite,
    /// size and anchor offsets with a plain white label. Every other tab gets the normal set with a
    /// brown label and a yellow shadow offset by one pixel. Call this together with FilterProcess
    /// after changing ActiveItemsType.
    /// </summary>
    public void FilterTabs()
    {

        foreach (categoryElement c in categoryTabs)
        {
            if (c.type == ActiveItemsType)
            {
                c._sprite.spriteName = nameActive;
				c._sprite.width = (int)activeTabSize.x;
				c._sprite.height = (int)activeTabSize.y;
				c._anchor.pixelOffset = activeTabAnchor;
				c._anchLabel.pixelOffset = activeLabelAnchor;
                c._Label.color = new Color(1, 1, 1);
                c._Label.effectStyle = UILabel.Effect.None;
            }
            else
            {
                c._sprite.spriteName = nameNormal;
				c._sprite.width = (int)normalTabSize.x;
				c._sprite.height = (int)normalTabSize.y;
				c._anchor.pixelOffset = normalTabAnchor;
				c._anchLabel.pixelOffset = normalLabelAnchor;
                c._Label.color = new Color(164f/255f, 80f/255f, 2f/255f);
                c._Label.effectStyle = UILabel.Effect.Shadow;
                c._Label.effectDistance = new Vector2(1,1);
                c._Label.effectColor = new Color(251f/255f, 237f/255f, 123f/255f);
            }
        }
    }

    /// <summary>
    /// Scrolls every visible item by gap.x * coef over 0.4 seconds with iTween. A positive coef
    /// moves the items right and a negative coef moves them left.
    /// </summary>
    public void MoveItems(int coef)
    {
        if (isTweened == false)
        {
            if (coef > 0)
            {
                // Stops a right scroll once the leftmost item is at or past its starting column.
                if (firstItem.transform.localPosition.x >= firsX)
                    return;
            }

            if (coef < 0)
            {
                // Stops a left scroll once the rightmost item is within the first three columns.
                // With firsX at 0 and gap.x at 100, a last item at 500 steps to 400, 300 and 200,
                // then stops.
                if (lastItem.transform.localPosition.x <= firsX + 2 * gap.x)
                    return;
            }

            foreach (var item in tempList)
            {
                var hash = new Hashtable();
                hash.Add("islocal", true);
                hash.Add("time", 0.4f);
                // Each tween calls EndTween on this object when it finishes, which clears
                // isTweened so the next step can run.
                hash.Add("oncomplete", "EndTween");
                hash.Add("oncompletetarget", gameObject);
                hash.Add("position", new Vector3(item.transform.localPosition.x + gap.x * coef, item.transform.localPosition.y, item.transform.localPosition.z));
                isTweened = true;
                iTween.MoveTo(item, hash); 
            }
        }
    }

    

    void EndTween()
    {        
        isTweened = false;
    }

    /// <summary>
    /// Holds the items visible under the current filter, in slot order; FilterProcess fills it and
    /// MoveItems moves it.
    /// </summary>
    List<GameObject> tempList = new List<GameObject>();
}
