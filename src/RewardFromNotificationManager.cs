/*
 * Grants a one-time reward when the game was opened from a local notification: a boost for Day3, a
 * life for Day7, or 500 coins for Day14. Each reward is followed by a window built from
 * WindowPrefab under Parent. Nothing happens until the saved last new level is at least 2.
 */
using UnityEngine;

public class RewardFromNotificationManager : MonoBehaviour
{
	public GameObject WindowPrefab;
	public Transform Parent;

	private LocalNotificationController _notificationController;
		
	// Use this for initialization
	void Start ()
	{
		if (SavesManager.LoadValueAsInt("KEY_FOR_LAST_NEW_LEVEL") < 2)
		{
			return;
		}

		_notificationController = ObjectsManager.LocalNotificationController;
		switch (_notificationController.ActualActionFromNotification)
		{
			case LocalNotificationController.ActionFromNotification.Day3:

				// boost
				ObjectsManager.MainController.AddUserBoost("help_boost", 1);

				InstantiateRewardWindow(1);
				break;

			case LocalNotificationController.ActionFromNotification.Day7:

				// life
				ObjectsManager.LivesController.AddLive();

				InstantiateRewardWindow(2);
				break;

			case LocalNotificationController.ActionFromNotification.Day14:

				// money
				ObjectsManager.MainController.AllUserMoney += 500;

				InstantiateRewardWindow(3);
				break;
		}
		// The pending action is cleared after the switch whatever its value, so a reward is
		// granted once. When the level check returns early, the action is kept for a later Start.
		_notificationController.ActualActionFromNotification = LocalNotificationController.ActionFromNotification.Nothing;
	}

	private void InstantiateRewardWindow(int actionNumber)
	{
		GameObject win = GameObject.Instantiate<GameObject>(WindowPrefab);
		win.transform.parent = Parent;
		win.transform.localPosition = Vector3.zero;
		win.transform.localScale = Vector3.one;
		// The window receives 1, 2 or 3, matching Day3, Day7 and Day14.
		win.GetComponent<NotificationBonusWindow>().ApplyData(actionNumber);
	}
}
