/*
 * Shows a coin-priced daily deal bundle picked by player segment. StartDailyDeal records the first
 * launch and session dates in SavesManager. From them it derives three values: days from first
 * launch to the first real-money purchase, days since the last purchase, and the shortest gap
 * between sessions. It then loads four JSON configs from FuseSDK and passes them to
 * GetUserSpenderTypeAndApplyData. That method keeps the last config whose conditions hold and
 * calls CheckDataAndShowWindow through the stored instance. CheckDataAndShowWindow checks the
 * level and expiry, builds the item views, prices the bundle and opens the window. ClickBuyButton
 * grants the boosts or lives and deducts the coins.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Core.Managers;
using Core.Data;

public class DailyDealController : UIWindow
{
    /// <summary>
    /// A powers entry with this boostUid grants lives instead of a boost and is priced by
    /// PriceForNLives.
    /// </summary>
    const int LIFE_UID = 50;
    const string ITEM_PATH = "Prefabs/ItemDailyDeal"; 

    /// <summary>
    /// Values 0–3 double as indexes into _fuseKeys and the parsed config array. None (-1) means no
    /// config applies.
    /// </summary>
    public enum UserSpenderType
    {
        None = -1,
        BaseType = 0,
        NotSpender = 1,
        NotSpenderShinese = 2,
        Spender = 3
    }
    private const string SAVE_KEY_FIRST_IAP = "SAVE_KEY_FIRST_IAP";

    const string SAVE_KEY_FIRST_LAUNCH_DATE = "SAVEKEYFIRSTSTARTDATE";
    const string SAVE_KEY_BEST_CADENCY_BETWEEN_SESSIONS = "SAVEKEYBESTCADENCYBETWEENSESSIONS";
    const string SAVE_KEY_LAST_IAP_DATE = "SAVEKEYLASTPLAYAFTERPURCHAISE";
    const string SAVE_KEY_LAST_PLAY_DATE = "SAVEKEYLASTPLAYDATE";
    const string SAVE_KEY_DAYS_AFTER_LAST_IAP_PLAY = "SAVEKEYDAYSAFTERLASTIAPPLAY";

    private DateTime _expityDate;
    /// <summary>
    /// 1000 marks "no purchase recorded". GetDaysBetweenSessions relies on it: _daysAfterLastIap
    /// below 1000 means a purchase exists. These statics are shared across instances and keep their
    /// values between calls.
    /// </summary>
    private static int _daysBeforeFirstIap = 1000;
    private static int _daysAfterLastIap = 1000;
    private static int _bestCadensyBetweenSessions = 1000;
    private static int _lastDaysPlayAfterLastIap;
    private int _level;
    private int _price;
    private float _sale;
    private string _localizeName;
    private string _localizeDescription;

    /// <summary>
    /// The order must match UserSpenderType, because config index i is read as segment i.
    /// </summary>
    private string[] _fuseKeys = new string[] { "base_daily_deal_data", "not_spender_daily_deal_data", "not_spender_chinese_daily_deal_data", "spender_daily_deal_data" };
    private List<KeyValuePair<int, int>> _powers;

    public UILabel BundleName;
    public UILabel BundleDescription;
    public UILabel PriceLabel;
    public UILabel OldPriceLabel;
    public UILabel SaleValueLabel;
    public GameObject Sale;

    public Transform ItemsParent;
    private List<BoostData> _boostsInPack = new List<BoostData>();

    private Dictionary<SystemLanguage, string> _allowsLanguage;

    private static bool _itIsChinese;
    private static UserSpenderType _spenderType;

    public GameObject Window;
    public GameObject BlackBack;
    public GameObject NewsButton;

    /// <summary>
    /// Static, so the window opens automatically at most once per app run; later opens go through
    /// ClickOpenWindowButton.
    /// </summary>
    public static bool NotFirstRun = false;

    private bool _isBuying;

    /// <summary>
    /// Set in StartDailyDeal so that the static GetUserSpenderTypeAndApplyData can reach the window
    /// to fill and show it.
    /// </summary>
    private static DailyDealController instance;
    
    public void StartDailyDeal()
    {
        string firstPlayDate = SavesManager.SelectParameter(SAVE_KEY_FIRST_LAUNCH_DATE);

        if (string.IsNullOrEmpty(firstPlayDate))
        {
            // Dates are stored as MM.dd.yyyy in the current culture and read back with that exact
            // format.
            SavesManager.SaveParameter(SAVE_KEY_FIRST_LAUNCH_DATE, DateTime.UtcNow.ToString("MM.dd.yyyy"));
            // Seeding the best cadence with 1000 lets any real gap between sessions replace it
            // later.
            SavesManager.SaveParameter(SAVE_KEY_BEST_CADENCY_BETWEEN_SESSIONS, 1000);
        }
        else
        {
            string firstIapDate = string.Empty;
            string lastIapDate = string.Empty;

            firstIapDate = SavesManager.SelectParameter(SAVE_KEY_FIRST_IAP);
            lastIapDate = SavesManager.SelectParameter(SAVE_KEY_LAST_IAP_DATE);


            // TrackIap writes the first and last purchase dates together, so lastIapDate is
            // expected to exist whenever firstIapDate does.
            if (!string.IsNullOrEmpty(firstIapDate))
            {
                // Casting TotalDays to int truncates, so 1.9 days counts as 1.
                _daysAfterLastIap = (int)(DateTime.UtcNow - DateTime.ParseExact(lastIapDate, "MM.dd.yyyy", CultureInfo.CurrentCulture).ToUniversalTime()).TotalDays;
                _daysBeforeFirstIap = (int)(DateTime.ParseExact(firstIapDate, "MM.dd.yyyy", CultureInfo.CurrentCulture).ToUniversalTime() - DateTime.ParseExact(firstPlayDate, "MM.dd.yyyy", CultureInfo.CurrentCulture).ToUniversalTime()).TotalDays;
            }

            _bestCadensyBetweenSessions = SavesManager.LoadValueAsInt(SAVE_KEY_BEST_CADENCY_BETWEEN_SESSIONS);
            // This must run after _daysAfterLastIap is set, because GetDaysBetweenSessions reads
            // it. The call also overwrites the saved last play date.
            int daysBetweenSessions = GetDaysBetweenSessions();
            // Only the smallest gap is kept. The first session returns 10000, which never beats
            // the stored value.
            if (daysBetweenSessions < _bestCadensyBetweenSessions)
            {
                _bestCadensyBetweenSessions = daysBetweenSessions;
                SavesManager.SaveParameter(SAVE_KEY_BEST_CADENCY_BETWEEN_SESSIONS, _bestCadensyBetweenSessions);
            }
        }

        instance = this;

        // Only the values are used, through ContainsValue, to decide whether the current language
        // has its own text in the config.
        _allowsLanguage = new Dictionary<SystemLanguage, string>();
        _allowsLanguage.Add(SystemLanguage.English, "EN");
        _allowsLanguage.Add(SystemLanguage.Russian, "RU");
        _allowsLanguage.Add(SystemLanguage.Ukrainian, "UK");
        _allowsLanguage.Add(SystemLanguage.French, "FR");
        _allowsLanguage.Add(SystemLanguage.Spanish, "ES");
        _allowsLanguage.Add(SystemLanguage.Italian, "IT");
        _allowsLanguage.Add(SystemLanguage.German, "DE");
        _allowsLanguage.Add(SystemLanguage.ChineseSimplified, "ZH_CN");
        _allowsLanguage.Add(SystemLanguage.ChineseTraditional, "ZH_TW");

        // This only ever sets the flag to true. It feeds the Chinese non-spender segment check.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                _itIsChinese = true;
                break;
        }

        // A null is stored for a missing config so that the array indexes stay aligned with
        // _fuseKeys and the enum.
        List<JSONNode> allData = new List<JSONNode>();
        for (int i = 0; i < _fuseKeys.Length; i++)
        {
            string allJsonData = FuseSDK.GetGameConfigurationValue(_fuseKeys[i]);
            if (string.IsNullOrEmpty(allJsonData))
            {
                allData.Add(null);
            }
            else
            {
                allData.Add(JSONNode.Parse(allJsonData));
            }
        }
        GetUserSpenderTypeAndApplyData(allData.ToArray());
    }

    private void CheckDataAndShowWindow(JSONNode node)
    {
        float allExpens = 0;

        _level = node["level"].AsInt;
        // No deal is shown until the saved highest reached level is at least the deal's "level".
        if (SavesManager.LoadValueAsInt("KEY_FOR_LAST_NEW_LEVEL") < _level) return;

        LanguageCode language = Language.CurrentLanguage();

        string exTimeString = node["expiryDate"];
        // Convert.ToDateTime parses with the current culture and throws on an unparsable string.
        _expityDate = Convert.ToDateTime(exTimeString);
        
        // Only dates are compared, so the deal still shows on its expiry day and stops the day
        // after.
        if (DateTime.UtcNow.Date > _expityDate.ToUniversalTime().Date) return;

        if(_allowsLanguage.ContainsValue(language.ToString()))
        {
            // An empty localized entry falls back to the English one.
            _localizeName = node["name"][language.ToString()] != string.Empty ? node["name"][language.ToString()] : node["name"]["EN"];
            _localizeDescription = node["description"][language.ToString()] != string.Empty ? node["description"][language.ToString()] : node["description"]["EN"];
        }
        else
        {
            _localizeName = node["name"]["EN"];
            _localizeDescription = node["description"]["EN"];
        }
        
        _sale = node["sale"].AsFloat;
        _powers = new List<KeyValuePair<int, int>>();
        for(int i = 0; i < node["powers"].Count; i++)
        {
            int id = node["powers"][i]["boostUid"].AsInt;
            int count = node["powers"][i]["count"].AsInt;

            _powers.Add(new KeyValuePair<int, int>(id, count));
        }

        // k counts placed items; item k sits at x = -250 + k * 150. Example: the third item (k =
        // 2) lands at x = 50.
        int k = 0;
        foreach (var item in _powers)
        {
            foreach (var boostdata in GameDataManager.GetInstance().boostData)
            {
                if (item.Key.Equals(boostdata.Id))
                {
                    GameObject boost = Instantiate(Resources.Load(ITEM_PATH)) as GameObject;
                    boost.transform.parent = ItemsParent;
                    boost.transform.localScale = Vector3.one * 0.4f;
                    boost.transform.localPosition = new Vector3(-250 + k * 150, 180);
                    DailyDealItem ddi = boost.GetComponent<DailyDealItem>();
                    int rang = 0;

                    // A rank of 0 is shown with rank 1 data. Rangs is indexed by rank - 1.
                    if (boostdata.ActualRang > 0)
                    {
                        rang = boostdata.ActualRang;
                    }
                    else
                    {
                        rang = 1;
                    }

                    // Per-item text is shown only when the bundle itself has no description or
                    // name.
                    if(string.IsNullOrEmpty(_localizeDescription))
                    {
                        ddi.BoostDescription.gameObject.SetActive(true);
                        ddi.BoostDescription.text = boostdata.Rangs[rang - 1].Description;
                    }
                    if(string.IsNullOrEmpty(_localizeName))
                    {
                        ddi.BoostName.gameObject.SetActive(true);
                        ddi.BoostName.text = boostdata.Rangs[rang - 1].RangName;
                    }

                    ddi.SpriteIcon.spriteName = boostdata.Rangs[rang - 1].IconName;
                    ddi.LabelCount.text = item.Value.ToString();

                    _boostsInPack.Add(boostdata);
                    // The undiscounted value adds up rank price × count for each matched boost.
                    allExpens += boostdata.Rangs[rang - 1].Price * item.Value;
                    k++;
                }
            }
            // This check runs after the boost loop, so lives are placed and priced in the same
            // running total and layout order.
            if (item.Key.Equals(LIFE_UID))
            {
                GameObject live = Instantiate(Resources.Load(ITEM_PATH)) as GameObject;
                live.transform.parent = ItemsParent;
                live.transform.localScale = Vector3.one * 0.4f;
                live.transform.localPosition = new Vector3(-250 + k * 150, 180);
                DailyDealItem ddi = live.GetComponent<DailyDealItem>();

                if (string.IsNullOrEmpty(_localizeDescription))
                {
                    ddi.BoostDescription.gameObject.SetActive(true);
                    ddi.BoostDescription.text = Language.Get("popup_buyLives_Description");
                }

                ddi.SpriteIcon.spriteName = "Heart";
                ddi.LabelCount.text = item.Value.ToString();

                allExpens += GameDataManager.GetInstance().paramData.PriceForNLives * item.Value;
                k++;
            }
            
        }

        // Example: a value of 1000 with a 25% sale gives RoundToInt(1000 - 250) = 750 coins.
        _price = Mathf.RoundToInt(allExpens - allExpens * (_sale / 100f));
        Mlog.Log("sum prc: " + allExpens + " price: " + _price);
        OldPriceLabel.text = allExpens.ToString();
        PriceLabel.text = _price.ToString();
        BundleName.text = _localizeName;
        BundleDescription.text = _localizeDescription;
        SaleValueLabel.text = "-" + Mathf.RoundToInt(_sale) + "%";

        // The news button stays available as a way to reopen the deal after the automatic first
        // showing.
        NewsButton.SetActive(true);

        if (!NotFirstRun)
        {
            CreateUiWindow(true);
            NotFirstRun = true;
        }
    }

    public void ClickOpenWindowButton()
    {
        // Clearing _isBuying lets a purchase go through again after reopening, since BuyProcess
        // sets it and nothing else clears it.
        _isBuying = false;
        CreateUiWindow(true);
    }

    public override void CreateUiWindow(bool needAnimation = true)
    {
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
        BlackBack.SetActive(true);
        Window.SetActive(true);

        base.CreateUiWindow(needAnimation);

        ObjectsManager.DeActiveParticlesOnMap();
    }

    public override void CloseUiWindow()
    {
        // DestroyWindow is assigned as the close callback before the base close runs.
        WindowClosedCallBack = DestroyWindow;
        base.CloseUiWindow();
    }

    private void DestroyWindow()
    {
        // The window is hidden (its parent and backdrop are deactivated), not destroyed, so it can
        // be reopened.
        Window.transform.parent.gameObject.SetActive(false);
        BlackBack.SetActive(false);
    }
    public void ClickBuyButton()
    {
        // If coins fall short, the not-enough-money prompt is shown. While _isBuying is set,
        // repeated taps do nothing.
        if(ObjectsManager.MainController.AllUserMoney >= _price)
        {
            if(!_isBuying) BuyProcess();
        }
        else
        {
            ObjectsManager.UiManager.InstantiateNotMoneyPrefab();
        }
    }

    private void BuyProcess()
    {
        _isBuying = true;
        // Life entries add one life per unit of count. Boost entries are matched against
        // _boostsInPack, which CheckDataAndShowWindow filled.
        foreach (var item in _powers)
        {
            if (item.Key.Equals(LIFE_UID))//UID == 50 - live uid
            {
                for (int i = 0; i < item.Value; i++)
                {
                    ObjectsManager.LivesController.AddLive();
                }
            }
            else
            {
                foreach (var boost in _boostsInPack)
                {
                    if (boost.Id.Equals(item.Key))
                    {
                        TrackPurchaiseByCoins();
                        ObjectsManager.MainController.AddUserBoost(boost.UniqueBoostKey, item.Value);
                        // The boost's rank and its unlock flags are saved under keys built from
                        // UniqueBoostKey, so other screens see the boost as unlocked at that rank.
                        SavesManager.SaveParameter(boost.UniqueBoostKey + "actualRangKey", boost.ActualRang);

                        SavesManager.SaveParameter(boost.UniqueBoostKey + BoostUnlockedWindowController.BoostUnlockShow, true.ToString());

                        SavesManager.SaveParameter(boost.UniqueBoostKey + BoostUnlockedWindowController.BoostUpRangKey + boost.ActualRang, "true");
                        SavesManager.SaveParameter("boost" + boost.UniqueBoostKey, true);
                    }
                }
            }
        }
        // Coins are deducted only after everything is granted. The amount is also added to the
        // analytics spend total.
        ObjectsManager.MainController.AllUserMoney -= _price;
        FuseAnaliticsTrackController.TotalAmountOfCoinsSpend += _price;
        FuseAnaliticsTrackController.SaveVariables();
        CloseUiWindow();
    }

    /// <summary>
    /// Returns whole days since the saved last play date and overwrites that date with today, or
    /// returns 10000 when no date is saved yet.
    /// </summary>
    private int GetDaysBetweenSessions()
    {
        DateTime actualTime = DateTime.UtcNow;
        string lastPlayDay = SavesManager.SelectParameter(SAVE_KEY_LAST_PLAY_DATE);

        if (!string.IsNullOrEmpty(lastPlayDay))
        {
            // The parsed date has no UTC marker and is subtracted directly from UtcNow.
            DateTime lasPlayTime = DateTime.ParseExact(lastPlayDay, "MM.dd.yyyy", CultureInfo.CurrentCulture);
            int daysAfterLastPlay = (int)(actualTime - lasPlayTime).TotalDays;
            SavesManager.SaveParameter(SAVE_KEY_LAST_PLAY_DATE, DateTime.UtcNow.ToString("MM.dd.yyyy"));
            Mlog.Log(DateTime.UtcNow.ToString("MM.dd.yyyy"));

            // Only after a purchase: a gap of exactly one day extends the run of consecutive play
            // days, and any other gap resets it to 0.
            if (_daysAfterLastIap < 1000)
            {
                string lastDaysPlayAfterLastIap = SavesManager.SelectParameter(SAVE_KEY_DAYS_AFTER_LAST_IAP_PLAY);

                if (!string.IsNullOrEmpty(lastDaysPlayAfterLastIap))
                {
                    // This keeps the value read before the update, and the segment check uses it.
                    // int.Parse throws on non-numeric text.
                    _lastDaysPlayAfterLastIap = int.Parse(lastDaysPlayAfterLastIap);
                    if (daysAfterLastPlay == 1)
                    {
                        SavesManager.SaveParameter(SAVE_KEY_DAYS_AFTER_LAST_IAP_PLAY, _lastDaysPlayAfterLastIap + 1);
                    }
                    else
                    {
                        SavesManager.SaveParameter(SAVE_KEY_DAYS_AFTER_LAST_IAP_PLAY, 0);
                    }

                    
                }
                
            }


            return daysAfterLastPlay;
           
        }
        else
        {
            SavesManager.SaveParameter(SAVE_KEY_LAST_PLAY_DATE, DateTime.UtcNow.ToString("MM.dd.yyyy"));
            Mlog.Log(DateTime.UtcNow.ToString("MM.dd.yyyy"));

            // 10000 is above the 1000 starting best cadence, so a first session never becomes the
            // best cadence.
            return 10000; //first time play
        }
        
        
    }

    public static void SaveData()
    {
    }

    /// <summary>
    /// Call on each real-money purchase; the first date is written once, the last date every time,
    /// and the count of days played in a row after it starts again.
    /// </summary>
    public static void TrackIap()
    {
        string firstIapDate = SavesManager.SelectParameter(SAVE_KEY_FIRST_IAP);

        if (string.IsNullOrEmpty(firstIapDate))
        {
            SavesManager.SaveParameter(SAVE_KEY_FIRST_IAP, DateTime.UtcNow.ToString("MM.dd.yyyy"));
        }

        SavesManager.SaveParameter(SAVE_KEY_LAST_IAP_DATE, DateTime.UtcNow.ToString("MM.dd.yyyy"));
        SavesManager.SaveParameter(SAVE_KEY_DAYS_AFTER_LAST_IAP_PLAY, 0);
    }

    public static void TrackPurchaiseByCoins()
    {
    }
    /// <summary>
    /// Slots are checked in order and later matches overwrite earlier ones, so the priority is
    /// Spender, then Chinese non-spender, then non-spender, then base. Example: base and spender
    /// configs are both present and the spender conditions hold, so the spender config is shown.
    /// </summary>
    private static void GetUserSpenderTypeAndApplyData(JSONNode[] data)
    {
        UserSpenderType spenderType = UserSpenderType.None;

        int i = 0;
        foreach (var item in data)
        {
            if (item != null)
            {
                
                switch (i)
                {
                    case 0:
                        spenderType = UserSpenderType.BaseType;
                        break;
                    case 1:
                        // With no purchase, _daysBeforeFirstIap stays 1000, so any threshold of
                        // 1000 or less qualifies.
                        if (item["daysBeforeFirtsPurchase"].AsInt <= _daysBeforeFirstIap)
                        {
                            spenderType = UserSpenderType.NotSpender;
                        }
                        break;
                    case 2:
                        if (item["daysBeforeFirtsPurchase"].AsInt <= _daysBeforeFirstIap && _itIsChinese)
                        {
                            spenderType = UserSpenderType.NotSpenderShinese;
                        }
                        break;
                    case 3:
                        // All three spender thresholds must hold at once.
                        if (item["maxDaysAfterPurchase"].AsInt >= _daysAfterLastIap &&
                        item["maxCadenceDaysBetweenSessions"].AsInt >= _bestCadensyBetweenSessions &&
                        item["lastFewDays"].AsInt <= _lastDaysPlayAfterLastIap)
                        {
                            spenderType = UserSpenderType.Spender;
                        }
                        break;
                }
            }
            i++;
        }

        // spenderType is only set on a non-null slot, so the node passed is never a missing
        // config.
        if ((int)spenderType > -1 && instance != null)
        {
            instance.CheckDataAndShowWindow(data[(int)spenderType]);
        }
    }
}
