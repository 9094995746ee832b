/*
 * Keeps a fixed list of Android permission names in a private field; Awake is empty, so the
 * component does nothing when it starts.
 */
using UnityEngine;

public class AndroidPermissionsController : MonoBehaviour
{
	string[] permissionsArray = {
		"com.android.vending.BILLING",
		"android.permission.INTERNET",
		"android.permission.ACCESS_WIFI_STATE",
		"android.permission.ACCESS_NETWORK_STATE",
		"android.permission.VIBRATE",
		"android.permission.WAKE_LOCK",
		"com.zalrizo.mahjongfairytiles.android.gplay.permission.C2D_MESSAGE",
		"com.google.android.c2dm.permission.RECEIVE"
	};

	void Awake()
	{
	}
}
