/*
 * Builds and runs the purchase window for a single boost. The static CheckAndCreateSales
 * instantiates the window prefab and reads six remote configuration entries. It finds the entry
 * for SelectedBoostId and fills the instance's Packs, Bundles and bundle price, then calls
 * ApplyData. ApplyData lays out one purchase item per pack and one icon per bundle power.
 * BuyItemsPack and BuyBundlePack spend coins, record analytics, grant boosts, call PurchaseCb and
 * close the window. SelectedBoostId, CallBack and PurchaseCb are static and must be assigned
 * first, since invoking a null Action throws.
 */
#region

using System;
using System.Collections.Generic;
using Core.Data;
using Core.Managers;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

public class BuySingleBoostController : UIWindow
{
    private const string SALES_WINDOW_PATH = "Prefabs/BuySingleBoostWindow";
    public List<Vector3> PossFor2Items;
    public List<Vector3> PossFor3Items;
    public List<Vector3> PossFor4Items;
    public List<Vector3> PossFor5Items;
    public List<Vector3> PossFor6Items;
    public UILabel       BundleTag;
    public UILabel       BundlePrice;

    /// <summary>
    /// Each pair holds a pack size (key) and a percent discount (value) in configuration order;
    /// ApplyData lists the packs in that order.
    /// </summary>
    public List<KeyValuePair<int, int>> Packs   = new List<KeyValuePair<int, int>>();
    /// <summary>
    /// Maps a boost id to the count the special bundle grants; ids must be distinct, or
    /// Dictionary.Add throws while loading.
    /// </summary>
    public Dictionary<int, int> Bundles = new Dictionary<int, int>();
    public static int    SelectedBoostId;
    private string _selectedBoostUid;
    private string _specialBundleName;
    public int           SpecialBundlePrice;
    public int           SpecialBundleSale;
    public static  Action CallBack;
    public GameObject ItemPrefab;
    public Vector3 FirstItemPos;
    public float   Gap;

    public  string     Data;
    public  Transform  ItemsParent;
    public  UILabel    LabelName;
    public  GameObject BundleIconPrefab;
    public  Transform  BundleIconsParent;
    public  static Action PurchaseCb;
    public GameObject BuyBundleButton;
    /// <summary>
    /// Maps an item count from 2 to 6 to the icon positions for a bundle of that size; Awake fills
    /// it.
    /// </summary>
    private Dictionary<int, List<Vector3>>      PossForItems = new Dictionary<int, List<Vector3>>();
    
    /// <summary>
    /// Maps a language to the code used as a key in the configuration's name object; only the codes
    /// are checked against the current language.
    /// </summary>
    private static Dictionary<SystemLanguage,string> _allowsLanguage;
    private static string _languageNow;
    private static string  BundleName = string.Empty;
    public GameObject BundlePackSale;
    public UILabel BundleSaleLabel;

    /// <summary>
    /// Set true only after ApplyData finishes and cleared by a successful purchase, so the buy
    /// buttons cannot act twice.
    /// </summary>
    private bool _canInterack = false;
    public static void CheckAndCreateSales()
    {
        // The map is recreated on every call, so repeated calls do not hit duplicate keys in Add.
        _allowsLanguage = new Dictionary<SystemLanguage, string>();
        _allowsLanguage.Add(SystemLanguage.English,"EN");
        _allowsLanguage.Add(SystemLanguage.Russian,"RU");
        _allowsLanguage.Add(SystemLanguage.Ukrainian,"UK");
        _allowsLanguage.Add(SystemLanguage.French,"FR");
        _allowsLanguage.Add(SystemLanguage.Spanish,"ES");
        _allowsLanguage.Add(SystemLanguage.Italian,"IT");
        _allowsLanguage.Add(SystemLanguage.German,"DE");
        _allowsLanguage.Add(SystemLanguage.ChineseSimplified,"ZH_CN");
        _allowsLanguage.Add(SystemLanguage.ChineseTraditional,"ZH_TW");
        
        _languageNow = Language.CurrentLanguage().ToString();
        
        // The window is created before the configuration check and destroyed again on each early
        // exit.
        GameObject created = Instantiate(Resources.Load(SALES_WINDOW_PATH) as GameObject);
        BuySingleBoostController boostController = created.GetComponent<BuySingleBoostController>();
        
        const string rootPath = "UI Root";
        List<string> salesData = new List<string>();
   
        string[] strigieKeys = {"sales_data_power1","sales_data_power2","sales_data_power3",
            "sales_data_power4","sales_data_power5","sales_data_power6"};
          int emptyCollectionsCount = 0;
        // All six keys must have values; a single empty value aborts the window and hands control
        // to CallBack.
        for (int i = 0; i < strigieKeys.Length; i++)
        {
            var val = FuseSDK.GetGameConfigurationValue(strigieKeys[i]);
            if (string.IsNullOrEmpty(val))
            {
               emptyCollectionsCount++;
            }
            else
            {
                salesData.Add(val);
            }
        }

        if (emptyCollectionsCount > 0)
        {
            Destroy(created);
            CallBack();
            return;
        }
        bool result = false;
        int sumBundlePrice = 0;
        for (int i = 0; i<salesData.Count; i++)
        {
            var js = SimpleJSON.JSONNode. Parse(salesData[i]);
            SimpleJSON.JSONClass item = js.AsObject;
            int powerUid = item["powerUid"].AsInt;
           
            Mlog.Log("uid: "+powerUid);
            // Every entry is parsed, but only the one whose powerUid equals SelectedBoostId fills
            // the window.
            if (powerUid == SelectedBoostId)
            {
                // Uses the bundle name for the current language if that language is one of the
                // codes and its name is non-empty; otherwise it falls back to the EN name.
                if (_allowsLanguage.ContainsValue(_languageNow))
                {
                    if ((string)item["SpecialBundle"]["name"][_languageNow] != string.Empty)
                    {
                        BundleName = (string)item["SpecialBundle"]["name"][_languageNow];
                    }
                    else
                    {
                        BundleName = (string) item["SpecialBundle"]["name"]["EN"];
                    }
                }
                else
                {
                    BundleName = (string) item["SpecialBundle"]["name"]["EN"];
                }
                
                result = true;
                // Percent discount for the whole bundle, for example 20 for 20%.
                var sale = item["SpecialBundle"]["sale"].AsFloat;
                                
                for (var j = 0; j < item["packs"].Count; j++)
                {
                    boostController.Packs.Add(new KeyValuePair<int, int>(item["packs"][j]["count"].AsInt,item["packs"][j]["sale"].AsInt));       
                }

                for (var j = 0; j < item["SpecialBundle"]["powers"].Count; j++)
                {
                    boostController.Bundles.Add(item["SpecialBundle"]["powers"][j]["uid"].AsInt,item["SpecialBundle"]["powers"][j]["count"].AsInt);

                    List<Core.Data.BoostData> boostDatas = GameDataManager.GetInstance().boostData;
                    foreach (Core.Data.BoostData boostData in boostDatas)
                    {
                        if (boostData.Id == item["SpecialBundle"]["powers"][j]["uid"].AsInt)
                        {
                            int PriceForBoost = 1; //нумерация рангов начинается не с нуля, поэтому, если ранг нулевой, то мы получим 1-й ранг (минимальный ранг буста), а если не нулевой, ранг остается как есть
                            if (boostData.ActualRang > 0)
                            {
                                PriceForBoost = boostData.ActualRang;
                            }
                            
                            // Adds one price per bundled power at its current rank; the power's
                            // count does not enter the sum. Powers priced 100 and 150 with a sale
                            // of 20 give 250 - 250 * 0.2 = 200.
                            sumBundlePrice += boostData.Rangs[PriceForBoost - 1].Price;
                        }
                    }
                }
                // Mathf.RoundToInt rounds halves to the nearest even integer, so a result of 202.5
                // becomes 202.
                boostController.SpecialBundlePrice = Mathf.RoundToInt((float)sumBundlePrice - sumBundlePrice * (sale/100));
                boostController.SpecialBundleSale = Mathf.RoundToInt((float) sale);
            }
        }

        // No configuration entry matched SelectedBoostId.
        if (!result)
        {
            Destroy(created);
            CallBack();
            return;
        }
        // Places the window under the object named "UI Root" and resets its scale and position
        // before filling it.
        created.transform.parent = GameObject.Find(rootPath).transform;
        created.transform.localScale = Vector3.one;
        created.transform.localPosition = Vector3.zero;
        boostController.ApplyData();
    }

    /// <summary>
    /// Runs during Instantiate, before CheckAndCreateSales fills Packs and Bundles, so the position
    /// table is ready when ApplyData uses it.
    /// </summary>
    private void Awake()
    {
      PossForItems.Add(2,PossFor2Items); 
      PossForItems.Add(3,PossFor3Items); 
      PossForItems.Add(4,PossFor4Items); 
      PossForItems.Add(5,PossFor5Items); 
      PossForItems.Add(6,PossFor6Items); 

    }
    public void ApplyData()
    {
        // Opens the window first and then builds the pack items and bundle icons from the data
        // filled by CheckAndCreateSales.
        CreateUiWindow(true);

        int item = 0;
       
        // Each pack creates one item for the selected boost, placed at FirstItemPos shifted by Gap
        // per item. LabelName and _selectedBoostUid are rewritten with the same values on every
        // pack.
        foreach (var item1 in Packs)
        {
            foreach (Core.Data.BoostData boost in GameDataManager.GetInstance().boostData)
            {
                if (SelectedBoostId == boost.Id)
                {
                    int rangIndex = 1;
                    if (boost.ActualRang > 0)
                    {
                        rangIndex = boost.ActualRang;
                    }
                    Core.Data.BoostRang boostRang = boost.Rangs[rangIndex-1];
                    LabelName.text = boostRang.RangName;
                    _selectedBoostUid = boost.UniqueBoostKey;
                    GameObject go = Instantiate(ItemPrefab)as GameObject;
                    go.transform.parent = ItemsParent;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = new Vector3(FirstItemPos.x,FirstItemPos.y+item*Gap,0);
                    
                    SingleBoostItemController singleBoostItemController = go.GetComponent<SingleBoostItemController>();


                    float sale = 0f;
                    sale = item1.Value;

                    float price = 0f;
                    price = boostRang.Price * item1.Key;
                    // Example: a rank price of 50, a pack of 3 and a sale of 10 give 150 - 15 =
                    // 135.
                    int resultPrice = Mathf.RoundToInt((float) price - price*(sale/100));
                    
                    Mlog.Log("sale: " +sale);
                    // A zero discount hides the badge object that contains SalesLabel.
                    if (sale == 0)
                    {
                        singleBoostItemController.SalesLabel.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        singleBoostItemController.SalesLabel.text = "-"+Mathf.RoundToInt(sale)+ "%";
                    }
                    singleBoostItemController.PriceLabel.text = resultPrice.ToString();
                    singleBoostItemController.IconSprite.spriteName = boostRang.IconName;
                    singleBoostItemController.Count = item1.Key;
                    singleBoostItemController.Price = resultPrice;
                    singleBoostItemController.CountLabel.text = item1.Key.ToString();
                    // The item passes its own Count and Price to BuyItemsPack when clicked.
                    singleBoostItemController.ClickButtonCb = BuyItemsPack;
                    
                    item++;
                }  
            }
        }

        int bundlesCount = Bundles.Count;
        int iter = 0;
        Mlog.Log("bundles count: "+bundlesCount);
        // Without bundle powers, the bundle buy button and tag are hidden.
        if (bundlesCount == 0)
        {
            BuyBundleButton.SetActive(false);
            BundleTag.gameObject.SetActive(false);
            
        }
        else
        {
            BundleTag.text = BundleName;
           
            BundlePrice.text = SpecialBundlePrice.ToString();
        }

        if (SpecialBundleSale > 0)
        {
            BundleSaleLabel.text = "-" + SpecialBundleSale + "%";
        }
        else
        {
            BundlePackSale.SetActive(false);
        }

        foreach (KeyValuePair<int, int> bundle in Bundles)
        {
            GameObject go = Instantiate(BundleIconPrefab) as GameObject;
            go.transform.parent = BundleIconsParent;
            go.transform.localScale = Vector3.one;
            List<Vector3> poss;
            // An icon takes the iter-th position for its bundle's size; sizes outside 2..6 put
            // every icon at the origin.
            go.transform.localPosition = PossForItems.TryGetValue(bundlesCount, out poss) ? poss[iter] : Vector3.zero;
            go.GetComponentInChildren<UILabel>().text = bundle.Value.ToString();
            foreach (Core.Data.BoostData boost in GameDataManager.GetInstance().boostData)
            {
                if (bundle.Key == boost.Id)
                {
                    int PriceForBoost = 1; //нумерация рангов начинается не с нуля, поэтому, если ранг нулевой, то мы получим 1-й ранг (минимальный ранг буста), а если не нулевой, ранг остается как есть
                    if (boost.ActualRang > 0)
                    {
                        PriceForBoost = boost.ActualRang;
                    }
                    
                    Core.Data.BoostRang boostRang = boost.Rangs[PriceForBoost-1];
                    go.GetComponent<UISprite>().spriteName = boostRang.IconName;
                    UILabel lab = go.GetComponentInChildren<UILabel>();
                    // A count of 1 hides the number, replacing the text set above.
                    if (bundle.Value > 1)
                    {
                        lab.text = bundle.Value.ToString();
                    }
                    else
                    {
                        lab.gameObject.SetActive(false);
                    }
                }  
            }

            iter++;
        }

        _canInterack = true;
    }

    /// <summary>
    /// Does nothing before ApplyData finishes or after a purchase. It proceeds only when ByUserItem
    /// returns true for the coin price.
    /// </summary>
    public void BuyItemsPack(int count,int price)
    {
        if (!_canInterack)
            return;
        if (ObjectsManager.MainController.ByUserItem(price, "coins"))
        {
            _canInterack = false;
            FuseAnaliticsTrackController.TotalCoinsSpendForPowers += price;
            foreach (Core.Data.BoostData boost in GameDataManager.GetInstance().boostData)
            {
                if (SelectedBoostId == boost.Id)
                {
                    // A rank above 1 also adds the price to the upgrade spending total.
                    if (boost.ActualRang > 1)
                    { 
                        FuseAnaliticsTrackController.TotalAmountOfCoinsSpentOnUpgrades += price;
                    }
                    FuseAnaliticsTrackController.TrackSpendCoinsOnPower(price, ObjectsManager.MainController.ActualLevelData.markerId);

                }
            }
            FuseAnaliticsTrackController.SaveVariables();
            ObjectsManager.RaltaRixController.TrackEventBuyPower(1);
            // Grants count units of the selected boost, using the unique key stored in ApplyData.
            ObjectsManager.MainController.AddUserBoost(_selectedBoostUid,count);
            
            PurchaseCb();
            CloseWindow();
        }
    }
    
    /// <summary>
    /// Spends SpecialBundlePrice once and grants each bundled power its count, tracking one buy
    /// event per power.
    /// </summary>
    public void BuyBundlePack()
    {
        if (!_canInterack)
            return;
        if (ObjectsManager.MainController.ByUserItem(SpecialBundlePrice, "coins"))
        {
            _canInterack = false;
            foreach (KeyValuePair<int, int> bundle in Bundles)
            {
                foreach (Core.Data.BoostData boost in GameDataManager.GetInstance().boostData)
                {
                    if (bundle.Key == boost.Id)
                    {
                        ObjectsManager.MainController.AddUserBoost(boost.UniqueBoostKey,bundle.Value);
                        ObjectsManager.RaltaRixController.TrackEventBuyPower(1);
                    }
                }
            }

            // Refreshes the in-level panel so newly owned boosts get slots.
            ObjectsManager.BoostsToolsPanel.UpdateBoostsInPanel();
            FuseAnaliticsTrackController.TotalCoinsSpendForPowers += SpecialBundlePrice;
            FuseAnaliticsTrackController.SaveVariables();
            PurchaseCb();
            CloseWindow();
        }
    }

    public void CloseWindow()
    {
        // DestroyWindow is assigned as the closed callback before closing starts.
        WindowClosedCallBack = DestroyWindow;
        CloseUiWindow();
    }

    private void DestroyWindow()
    {
        Object.Destroy(this.gameObject);
    }
}
