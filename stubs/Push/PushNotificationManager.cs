using UnityEngine;

// Stand-in for the push notification SDK: only the on/off setting is kept (in PlayerPrefs); with no device token nothing is registered.

public class PushNotificationManager
{
	private const string PREFS_KEY = "PushNotificationManager_active";

	public static bool isPushActive
	{
		get { return PlayerPrefs.GetInt(PREFS_KEY, 1) == 1; }
		set { PlayerPrefs.SetInt(PREFS_KEY, value ? 1 : 0); }
	}

	public static void save()
	{
		PlayerPrefs.Save();
	}
}
