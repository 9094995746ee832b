/*
 * Schedules Android reminder notifications for 3, 7 and 14 days ahead, and at start-up works out
 * from the saved creation time how long the player has been away. Notifications are rebuilt on
 * pause and on quit, which cancel and clear the current ones and then schedule all three, but only
 * while none of the three day flags in PlayerPrefs are set. At start, the days since creation pick
 * an ActionFromNotification value for other code to read.
 */
using UnityEngine;
using System;
using Area730.Notifications;


public class LocalNotificationController : MonoBehaviour
{
    private const string CREATE_NOTIFICATIONS_DATE_KEY = "CREATE_NOTIFICATIONS_DATE_KEY228";
    public static string Day3KeyForSaveId = "Day3KeyForSaveId";
    public static string Day7KeyForSaveId = "Day7KeyForSaveId";
    public static string Day14KeyForSaveId = "Day14KeyForSaveId";
    public string KeyForTextDay3;
    public string KeyForTextDay7;
    public string KeyForTextDay14;
    public ActionFromNotification ActualActionFromNotification = ActionFromNotification.Nothing;
    
	const string SMALL_ICON_NAME = "ic_stat_gameicon_android.png";
	const string LARGE_ICON_NAME = "ic_launcher.png";

	// Use this for initialization
	void Start () 
	{
        ObjectsManager.LocalNotificationController = this;
        CheckLoadByNotification();
		DontDestroyOnLoad(this.gameObject);
	}
    /// <summary>
    /// Builds one notification delayed by the given number of days, with a localized text from the
    /// matching key. It sets that day's flag and time in PlayerPrefs, and it records the creation
    /// time on every call. Days other than 3, 7 or 14 get an empty message and set no flag.
    /// </summary>
    void CreateNotification(int id, int days)
    {
        var title = "Mahjong Fairy Tiles";
        string messageForNotification = string.Empty;
        long currentDateTime = Selrelia.MyMetods.DateTimeToUnixTimeStamp(DateTime.UtcNow);
        int options = 5;
        switch (days)
        {
            case 3:
                messageForNotification = Language.Get(KeyForTextDay3);
                PlayerPrefs.SetInt(Day3KeyForSaveId, 1);             
                PlayerPrefs.SetString(Day3KeyForSaveId, currentDateTime.ToString());
                options = 3;
                
                break;
            case 7:
                messageForNotification = Language.Get(KeyForTextDay7);
                PlayerPrefs.SetInt(Day7KeyForSaveId, 1);
                PlayerPrefs.SetString(Day7KeyForSaveId, currentDateTime.ToString());
                options = 2;
                break;
            case 14:
                messageForNotification = Language.Get(KeyForTextDay14);
                PlayerPrefs.SetInt(Day14KeyForSaveId, 1);
                PlayerPrefs.SetString(Day14KeyForSaveId, currentDateTime.ToString());
                options = 1;
                break;
        }
        var timeToDelay = new TimeSpan(days, 0, 0, 0);
        var notification = new NotificationBuilder(id, title, messageForNotification);
        notification.setAutoCancel(false).setTicker(title).setDelay(timeToDelay).
            setSmallIcon(SMALL_ICON_NAME).setLargeIcon(LARGE_ICON_NAME);
        AndroidNotifications.scheduleNotification(notification.build());

        PlayerPrefs.SetString(CREATE_NOTIFICATIONS_DATE_KEY, DateTime.UtcNow.ToString());
        Mlog.Log("Notification created, id: " + id + " days: " + days);
    }
    void CreateNotifications()
    {
        AndroidNotifications.cancelAll();

        AndroidNotifications.clearAll();
        // Reminders are scheduled only when all three day flags are 0, which is also the
        // PlayerPrefs default for keys that were never set. The ids 1, 2 and 3 stay fixed for the
        // 3, 7 and 14 day reminders.
        if (PlayerPrefs.GetInt(Day3KeyForSaveId) == 0 && PlayerPrefs.GetInt(Day7KeyForSaveId) == 0 &&
            PlayerPrefs.GetInt(Day14KeyForSaveId) == 0)
        {
            CreateNotification(1, 3);
            CreateNotification(2, 7);
            CreateNotification(3, 14);
        }
    }
    void OnApplicationQuit()
    {
        CreateNotifications();
        
    }

    void CheckLoadByNotification()
    {
        Mlog.Log("Check For Notifications");
        // With no creation time saved (a first run) nothing is checked and the action stays
        // Nothing.
        string lastDateTime = PlayerPrefs.GetString(CREATE_NOTIFICATIONS_DATE_KEY);
        if(string.IsNullOrEmpty(lastDateTime))
            return;
        // The date is written with DateTime.ToString and read with DateTime.Parse, both in the
        // current culture.
        DateTime lastCreationNot = DateTime.Parse(lastDateTime);
        Mlog.Log("last played date: " + lastCreationNot);
        // Whole days rounded down: 8.9 days counts as 8 and takes the 7-day branch. The ranges do
        // not overlap, so at most one branch runs, and each one restarts the day count from now.
        int days = (int) (DateTime.UtcNow - lastCreationNot).TotalDays;

        Mlog.Log("days from creation notifications: " + days);

        if (days >= 3 && days < 7)
        {
            OnNotificationIdLoaded(3);
            PlayerPrefs.SetString(CREATE_NOTIFICATIONS_DATE_KEY, DateTime.UtcNow.ToString());
        }
        if (days >= 7 && days < 14)
        {
            OnNotificationIdLoaded(7);
            PlayerPrefs.SetString(CREATE_NOTIFICATIONS_DATE_KEY, DateTime.UtcNow.ToString());
        }

        if (days >= 14)
        {
            OnNotificationIdLoaded(14);
            PlayerPrefs.SetString(CREATE_NOTIFICATIONS_DATE_KEY, DateTime.UtcNow.ToString());
        }
    }

    void OnNotificationIdLoaded(int notificationid)
    {
        int Day3 = 3;
        int Day7 = 7;
        int Day14 = 14;
        // Each recognized day count clears the 3-day flag, sets the matching action and tries to
        // reschedule; any other value sets Nothing.
        if (notificationid == Day3)
        {
            PlayerPrefs.SetInt(Day3KeyForSaveId,0);
            ActualActionFromNotification = ActionFromNotification.Day3;
            CreateNotifications();
        }
        else if (notificationid == Day7)
        {
            PlayerPrefs.SetInt(Day3KeyForSaveId,0);
            ActualActionFromNotification = ActionFromNotification.Day7;
            CreateNotifications();
        }
        else if (notificationid == Day14)
        {
            PlayerPrefs.SetInt(Day3KeyForSaveId,0);
            ActualActionFromNotification = ActionFromNotification.Day14;
            CreateNotifications();
        }
        else
        {
            ActualActionFromNotification = ActionFromNotification.Nothing;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            CreateNotifications();
        }
    }

    public enum ActionFromNotification
    {
        Nothing = 0,
        Day3 = 1,
        Day7 = 2,
        Day14 = 3
    }
}
