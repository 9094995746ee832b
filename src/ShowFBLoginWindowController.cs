/*
 * Decides whether to show a Facebook connect window and creates it from a prefab. ShowIfNeed
 * returns early unless the params criteria hold, the level's markerId is at least 3, no first
 * login is saved and the user is logged out. It then asks CheckNeedShow, which follows a saved
 * day-interval schedule and moves it on each time it answers yes.
 */
using UnityEngine;
using System;

public class ShowFBLoginWindowController : MonoBehaviour {

	public GameObject needUIRoot;
	public GameObject prefab;
	private bool prefabInstantiated=false;

	public static string dayForFBConnectKey = "dayForFBConnect";
	public static string needDayIntervalKeyForFB="needDayIntervalKeyForFB";

	public void ShowIfNeed()
	{
		if(!ParamsManager.CriteriaMet)
		{
			return;
		}

		if(ObjectsManager.MainController.ActualLevelData.markerId<3)
		{
			return;
		}

		if(SavesManager.LoadValueAsInt(ConnectToFBWindow.keySaveFirstFBLogin)==1)
		{
			return;
		}

		if(ObjectsManager.SocialNetManager.IsLogin)
		{
			return;
		}

		// The flag stops a second window from being made until DestroyPrefabCB clears it. Timers
		// stay off while the window is open.
		if(!prefabInstantiated && CheckNeedShow()){

			ParamsManager.NeedTimers = false;
			GameObject go = (GameObject) Instantiate(prefab);
			ConnectToFBWindow window = go.GetComponent<ConnectToFBWindow>();
			window.SetUIRoot(needUIRoot);
			window.controller=this;
			prefabInstantiated=true;
			SavesManager.SaveParameter(dayForFBConnectKey, DateTime.Now.DayOfYear);
		}
	}

	private  bool CheckNeedShow()
 	{
		bool result=false;
		int dayOfConnect = SavesManager.LoadValueAsInt(dayForFBConnectKey);
		int needDayInterval = SavesManager.LoadValueAsInt(needDayIntervalKeyForFB);


		switch (needDayInterval)
		{
			// Example: saved day 100, interval 3, today's DayOfYear 103. Since 103 - 100 >= 3, the
			// window shows and the schedule moves to 7 counted from day 103.
			case 3:if(DateTime.Now.DayOfYear - dayOfConnect>=3)
			{
				result=true;
				SavesManager.SaveParameter(needDayIntervalKeyForFB, 7);
				SavesManager.SaveParameter(dayForFBConnectKey, DateTime.Now.DayOfYear);
			}
			break;
			case 7:if(DateTime.Now.DayOfYear - dayOfConnect>=7)
			{
				result=true;
				SavesManager.SaveParameter(needDayIntervalKeyForFB, 15);
				SavesManager.SaveParameter(dayForFBConnectKey, DateTime.Now.DayOfYear);
			}
			break;
			case 15:if(DateTime.Now.DayOfYear - dayOfConnect>=15)
			{
				result=true;
				// The 15-day step sets the interval to 9, which no case matches. After that, the
				// method returns true only when the saved day is 0.
				SavesManager.SaveParameter(needDayIntervalKeyForFB, 9);
				SavesManager.SaveParameter(dayForFBConnectKey, DateTime.Now.DayOfYear);
			}
			break;
		}

		// A saved day of 0 always shows the window and starts the schedule at 3 days.
		if(dayOfConnect == 0)
		{
			result = true;
			SavesManager.SaveParameter(needDayIntervalKeyForFB, 3);
			SavesManager.SaveParameter(dayForFBConnectKey, DateTime.Now.DayOfYear);
		}
		return result;
	}

	public void DestroyPrefabCB(){
		ParamsManager.NeedTimers = true;
		prefabInstantiated=false;
	}
}
