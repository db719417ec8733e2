using UnityEngine;

/// <summary>
/// Singleton wrapper over the Android push helper; only usable on a device.
/// </summary>
public class Notification
{
	private static Notification m_instance;
		
	private static AndroidJavaClass m_javaCls;
	private static AndroidJavaObject m_javaMainObj;

	private Notification()
	{
	}
	
	public static Notification GetInstance()
	{
		// The Java player class and current activity are fetched once, on first access, and shared
		// by all later calls.
		if(m_instance == null)
		{
			m_instance = new Notification();
			m_javaCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_javaMainObj = m_javaCls.GetStatic<AndroidJavaObject>("currentActivity");
		}

		return m_instance;
	}
	
	/// <summary>
	/// A new Java helper object is built on every call, bound to the current activity, and
	/// released after the call.
	/// </summary>
	public void setDebugLevel(int p_level)
	{
		using (AndroidJavaObject lclsObj = 
			new AndroidJavaObject("com.teldetra.tools.notifications.PushNotification", new object[1]{
                m_javaMainObj
            }))
		{
			lclsObj.Call("setDebugLevel", p_level);
		}
	}
	
	public void requestPush(string p_gameId)
	{
		//Notification support only for android
		// In the editor there is no Android runtime, so the request is skipped before any Java
		// call.
		if(Application.isEditor) return;
	
		// get language
		string language = null;
		using (AndroidJavaClass jc = new AndroidJavaClass("java.util.Locale"))
		{
			using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault"))
			{
				language = jo.Call<string>("getLanguage");
				// Chinese adds the country code, for example "zh_CN" or "zh_TW"; other languages
				// send only the language code such as "en".
				if (language.CompareTo("zh") == 0) language = language + "_" + jo.Call<string>("getCountry");
			}
		}
		using (AndroidJavaObject lclsObj = 
			new AndroidJavaObject("com.teldetra.tools.notifications.PushNotification", new object[1]{
                m_javaMainObj
            }))
		{
			// Arguments are device id, game id and language, in that order.
			lclsObj.Call("requestPush", new object[3]{
                SystemInfo.deviceUniqueIdentifier, p_gameId, language
            });
		}
	}
}
