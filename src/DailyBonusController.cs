/*
 * Grants and animates a seven-day login bonus. StartDailyBonusProcess asks GetDailyBonus for
 * today's streak day. If the result is 0 the object destroys itself. Otherwise a coroutine opens
 * the window, shows earlier days as normal, today as active and later days as locked, credits
 * today's coins (plus one life on day 7) and flies trail effects toward the coin and heart
 * targets. GetDailyBonus keeps two saved day-of-year values: "dbday" for the last rewarded or
 * reset visit and "firstday" for the start of the streak.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Managers;
using UnityEngine;

public class DailyBonusController : MonoBehaviour {

    [SerializeField]
	private GameObject _glow;
    [SerializeField]
	private Transform _targetCoin;
    [SerializeField]
    private Transform _targetHeart;
	[SerializeField]
	private TrailFXController _coinsFx;
	[SerializeField]
	private TrailFXController _heartFx;

	public int dailyBonusLevel;
	public GameObject BackGround;
    public GameObject AnimationActualItem;
    public Transform[] Items;
	[SerializeField]
	private DailyItem[] _dailyItems;
	private bool _isOnline;

	private GameDataManager _dataManager;

	public List<UILabel> MoneyTextForEveryDay;
	public List<UILabel> DaysTags;
	public string[] DaysKeysForText;

	private bool _enableOtherWindows;

	// Use this for initialization
	void Start () {
		// Publishes this instance through ObjectsManager; nothing in Start begins the bonus, so
		// StartDailyBonusProcess has to be called separately.
		ObjectsManager.DailyBonusController = this;
		
	}

	public void StartDailyBonusProcess()
	{
		// Fetched here rather than in Start because the coroutine reads the per-day coin amounts
		// from paramData.
		_dataManager = GameDataManager.GetInstance();
		
		dailyBonusLevel = GetDailyBonus();
		if (dailyBonusLevel > 0)
		{
			StartCoroutine(StartDailyBonus());
		}
		else
		{
			Destroy(gameObject);
		} 
	}
	public void ClosePopUp(){
        BackGround.GetComponent<DailyBonusWindow>().CloseUiWindow();
    }
    
	void OnEnable () {
	}

    IEnumerator StartDailyBonus()
    {
		yield return new WaitForSeconds(1f);
        ObjectsManager.AudioManager.InstanceSound(AudioManager.SoundsType.PopUpOpen);
        BackGround.SetActive(true);
		BackGround.GetComponent<DailyBonusWindow>().CreateUiWindow();
		for (int i = 0; i < DaysTags.Count; i++)
		{
			DaysTags[i].text = Language.Get(DaysKeysForText[i]);
		}
        AnimationActualItem.SetActive(true);
		// Items is indexed by dailyBonusLevel - 1, so day 1 uses Items[0] and day 7 needs at least
		// seven entries.
		AnimationActualItem.transform.parent = Items[dailyBonusLevel-1];
		AnimationActualItem.transform.localPosition = Vector3.zero;
		_coinsFx.transform.parent = Items[dailyBonusLevel - 1];
		_coinsFx.transform.localPosition = Vector2.zero;
		
		_heartFx.transform.parent = Items[dailyBonusLevel - 1];
		_heartFx.transform.localPosition = Vector3.zero;

		var coinFxController = _coinsFx.GetComponent<TrailFXController>();
		coinFxController.targetObj = _targetCoin.gameObject;

		var heartFxController = _heartFx.GetComponent<TrailFXController>();
		heartFxController.targetObj = _targetHeart.gameObject;

		_glow.SetActive(true);
		_glow.transform.parent = Items[dailyBonusLevel - 1];
		_glow.transform.localPosition = Vector3.zero;

		// Worked example for day 3: _dailyItems[0] and [1] become normal, [3] onward become
		// locked, and [2] is set active below.
		for (int i = 0; i < dailyBonusLevel-1; i++)
		{
			_dailyItems[i].SetItemAsNormal();
		}

		for (int i = dailyBonusLevel; i < _dailyItems.Length; i++)
		{
			_dailyItems[i].SetItemAsLocked();
		}

		_dailyItems[dailyBonusLevel - 1].SetItemAsActive();

		for (int i = 0; i < MoneyTextForEveryDay.Count; i++)
		{
			// _DailyBonusParams is keyed by the strings "1", "2", and so on, so label i shows the
			// amount for day i + 1.
			MoneyTextForEveryDay[i].text = _dataManager.paramData._DailyBonusParams[(i+1).ToString()].ToString();
		}

		// The heart trail is used only on day 7, so on days 1–6 it is destroyed before the reward
		// switch runs.
		if (dailyBonusLevel < 7)
		{
			Destroy(_heartFx.gameObject);
		}

		// Each day's coin amount comes from the same string key as its label. Day 7 also adds one
		// life and launches the heart trail half a second later.
		switch (dailyBonusLevel)
		{
			case 1:
				AddBonus("coins", _dataManager.paramData._DailyBonusParams["1"]);
				break;
			case 2:
				AddBonus("coins", _dataManager.paramData._DailyBonusParams["2"]);
				break;
			case 3:
				AddBonus("coins", _dataManager.paramData._DailyBonusParams["3"]);
				break;
			case 4:
				AddBonus("coins", _dataManager.paramData._DailyBonusParams["4"]);
				break;
			case 5:
				AddBonus("coins", _dataManager.paramData._DailyBonusParams["5"]);
				break;
			case 6:
				AddBonus("coins", _dataManager.paramData._DailyBonusParams["6"]);
				break;
			case 7:
				AddBonus("coins", _dataManager.paramData._DailyBonusParams["7"]);
				AddBonus("lives", 1);
			    yield return new WaitForSeconds(0.5f);
                heartFxController.midOffset = new Vector3(0f, 0.3f, 0);
				heartFxController.time = 1.2f;
				heartFxController.NeedDestroyOnFinish = true;
			    heartFxController.StartPath("UI Root");
				break;
		}
		// The coin trail starts after a further half second, so on day 7 it follows the heart
		// trail by 0.5 s.
		yield return new WaitForSeconds(0.5f);
        coinFxController.midOffset = new Vector3(0f, 0.3f, 0);
        coinFxController.time = 1.2f;
        coinFxController.NeedDestroyOnFinish = true;
        coinFxController.StartPath(string.Empty);
    }

	/// <summary>
	/// Unknown keys are ignored. Lives are added one call at a time, so a value of 0 or below adds
	/// none.
	/// </summary>
	private void AddBonus(string key, int value)
	{
		switch (key)
		{
			case "coins":
				MainController.GetMainController().AllUserMoney += value;
				break;
			case "lives":
				for (int i = 0; i < value; i++)
				{
					ObjectsManager.LivesController.AddLive();
				}
				break;
		}
	}
	public int GetDailyBonus()
	{
		int day = 0;
		int newDay = 0;
		// A stored value of 0 is treated as the first run of the app.
		newDay = SavesManager.LoadValueAsInt("dbday");
		if (newDay == 0)//descision when first run app
		{
			newDay = System.DateTime.Now.DayOfYear;
			SavesManager.SaveParameter("dbday", newDay);
			SavesManager.SaveParameter("firstday", newDay);

			return day;
		}
		// The visit follows the last one by exactly one day. Example: firstday 97, dbday 100,
		// today 101 gives day 4 and saves dbday 101. Example: with firstday 97 and today 105, day
		// is 8, which exceeds 7, so day 1 is returned and firstday is saved as 104, making the
		// next day yield 2.
		if (System.DateTime.Now.DayOfYear - newDay == 1)//next day
		{
			day = System.DateTime.Now.DayOfYear - SavesManager.LoadValueAsInt("firstday");
			if (day > 7)//next after 7Days
			{
				newDay = System.DateTime.Now.DayOfYear;
				day = 1;
				SavesManager.SaveParameter("dbday", newDay);
				SavesManager.SaveParameter("firstday", newDay-1);
				return day;
			}
			newDay = System.DateTime.Now.DayOfYear;
			SavesManager.SaveParameter("dbday", newDay);
			return day;
		}

		// A second visit on the same day returns 0 and saves nothing.
		if (System.DateTime.Now.DayOfYear - newDay == 0)
		{
			return 0;
		}
		// Any other gap resets both saved values to today and returns 0, so the following day
		// yields day 1.
		day = 0;
		newDay = System.DateTime.Now.DayOfYear;
		SavesManager.SaveParameter("dbday", newDay);
		SavesManager.SaveParameter("firstday", newDay);
		return day;
	}

	/// <summary>
	/// Converts a calendar date to its 1-based day of the year; DateTime throws for an invalid
	/// date.
	/// </summary>
	private int GetDayOfYear(int day, int month, int year)
	{
		return new System.DateTime(year, month, day).DayOfYear;
	}
}
