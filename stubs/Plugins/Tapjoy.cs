// Stand-in for the Tapjoy Android plugin: each call is printed; a display-ad request is answered
// with the display-ad response event.
using System;
using UnityEngine;

public class TapjoyAndroid
{
	public static void init(string p_appId, string p_secretKey, bool p_debug)
	{
		Debug.Log("TapjoyAndroid.init " + p_appId);
	}

	public static void getTapPoints()
	{
		Debug.Log("TapjoyAndroid.getTapPoints");
	}

	public static void spendTapPoints(int p_points)
	{
		Debug.Log("TapjoyAndroid.spendTapPoints " + p_points);
	}

	public static void getDisplayAd()
	{
		Debug.Log("TapjoyAndroid.getDisplayAd");
		if (TapjoyAndroidManager.getDisplayAdResponseEvent != null)
			TapjoyAndroidManager.getDisplayAdResponseEvent();
	}

	public static void showDisplayAd(int p_left, int p_top)
	{
		Debug.Log("TapjoyAndroid.showDisplayAd " + p_left + " " + p_top);
	}

	public static void destroyBanner()
	{
		Debug.Log("TapjoyAndroid.destroyBanner");
	}
}

/// <summary>
/// The plugin's event receiver: the answers of the Tapjoy service arrive as these events.
/// </summary>
public class TapjoyAndroidManager : MonoBehaviour
{
	public static Action<int> getUpdatePointsEvent;
	public static Action<string> getUpdatePointsFailedEvent;
	public static Action<string> getSpendPointsResponseEvent;
	public static Action<string> getSpendPointsResponseFailedEvent;
	public static Action<string> earnedTapPointsEvent;
	public static Action getDisplayAdResponseEvent;
	public static Action<string> getDisplayAdResponseFailedEvent;
}
