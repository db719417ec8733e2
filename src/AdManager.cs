/*
 * Wraps Android ad calls made through Unity's Java bridge. The constructor gets the current Unity
 * player activity, calls its "initStuff" with two keys from NetworkManager and subscribes to the
 * display-ad response events. Banner calls go through Communicator, which gets the activity when
 * needed and skips the call when it is null. Display ads take two steps: DisplayTapjoyAds requests
 * an ad and stores margins, then the success handler shows the ad at those margins and sets the
 * loaded flag that UndisplayTapjoyAds checks.
 */
using UnityEngine;

public class AdManager 
{
	public const int TOP = 48;
	public const int BOTTOM = 80;
	public const int RIGHT = 5;
	public const int LEFT = 3;
	
	public const int CENTER_VERTICAL = 16;
	public const int CENTER_HORIZONTAL = 1;
	
	/// <summary>
	/// CENTER is CENTER_VERTICAL | CENTER_HORIZONTAL (16 | 1 = 17), so the positions combine as bit
	/// flags: TOP | LEFT is 48 | 3 = 51.
	/// </summary>
	public const int CENTER = 17;
	
	/// <summary>
	/// Margins are kept here because the ad arrives later, in GetDisplayAdResponseEvent, which
	/// reads them.
	/// </summary>
	private int m_tjLeftMargin = 0;
	private int m_tjTopMargin = 0;
	/// <summary>
	/// Set only by the success handler; the failure handler and UndisplayTapjoyAds clear it.
	/// </summary>
	private bool m_tjAdsLoaded = false;
	
	/// <summary>
	/// Guards the Java lookup so the activity is fetched once and reused by the constructor and
	/// Communicator.
	/// </summary>
	private bool m_isAdsInit = false;
	private AndroidJavaClass m_javaCls = null;
	private AndroidJavaObject m_javaObj = null;
	
	public AdManager()
	{
		// the android specific calls are not supported when running in the editor, 
		// so they are skipped there
		if( Application.isEditor )
		{
			// Returning here leaves m_javaObj null and attaches no listeners in the editor.
			return;
		}
		
		if(!m_isAdsInit)
		{
			m_javaCls	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_javaObj	= m_javaCls.GetStatic<AndroidJavaObject>("currentActivity");
			m_isAdsInit = true;
		}
		
		
		this.m_tjAdsLoaded = false;
		this.m_tjLeftMargin = 0;
		this.m_tjTopMargin = 0;
		
		m_javaObj.Call("initStuff", new object[]{ NetworkManager.s_crittercismKey, NetworkManager.s_flurryKey });
		
		// The static events hold a reference to this instance until DetachListeners is called.
		this.AttachListeners();
	}
	
	private void GetDisplayAdResponseEvent()
	{
		m_tjAdsLoaded = true;
		TapjoyAndroid.showDisplayAd(this.m_tjLeftMargin, this.m_tjTopMargin);
	}
	
	private void GetDisplayAdResponseFailedEvent(string p_error)
	{
		m_tjAdsLoaded = false;
		Debug.Log("Ad failed to load. Debug: " + p_error );
	}
	
	private void AttachListeners() 
	{
		TapjoyAndroidManager.getDisplayAdResponseEvent += GetDisplayAdResponseEvent;
		TapjoyAndroidManager.getDisplayAdResponseFailedEvent += GetDisplayAdResponseFailedEvent;
	}
	
	public void DetachListeners()
	{
		TapjoyAndroidManager.getDisplayAdResponseEvent -= GetDisplayAdResponseEvent;
		TapjoyAndroidManager.getDisplayAdResponseFailedEvent -= GetDisplayAdResponseFailedEvent;
	}
	
	/// <summary>
	/// Returns whether the activity object exists, fetching it first if no lookup has run yet.
	/// </summary>
	bool Communicator()
	{
		if(!m_isAdsInit)
		{
			m_javaCls	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_javaObj	= m_javaCls.GetStatic<AndroidJavaObject>("currentActivity");
			m_isAdsInit = true;
		}
		
		return ( m_javaObj != null );
	}
	
	/// <summary>
	/// Static and independent of instance state: it builds its own bridge objects on each call.
	/// </summary>
	public static string GetAppVersion()
	{
		AndroidJavaClass	javaCls	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject	javaObj	= javaCls.GetStatic<AndroidJavaObject>("currentActivity");
		
        return(javaObj.Call<string>("getVersion"));
	}

	public void DisplayAds()
	{	
		if (Communicator())							
			m_javaObj.Call("displayAds");
	}
	
	public void UndisplayAds()
	{
		if (Communicator())							
			m_javaObj.Call("undisplayAds");
	}
	
	public void ChangeAdsPos(int p_pos)
	{
		if (Communicator())							
			m_javaObj.Call("changeAdsPos", new object[] { p_pos });
	}
	
	// providing left and top margin absolute values for positioning the ad banner
	public void DisplayTapjoyAds(int p_leftMargin, int p_topMargin)
	{
		TapjoyAndroid.getDisplayAd();
		this.m_tjLeftMargin = p_leftMargin;
		this.m_tjTopMargin = p_topMargin;
	}
	
	public void UndisplayTapjoyAds()
	{
		// Calls made before an ad has loaded, or repeated calls, never reach destroyBanner.
		if(!m_tjAdsLoaded)
			return;
			
		m_tjAdsLoaded = false;
		TapjoyAndroid.destroyBanner();
	}
	
	public void ChangeTapjoyAdsPos(int p_leftMargin, int p_topMargin)
	{
		// Moves the ad directly; the stored margins and the loaded flag stay unchanged.
		TapjoyAndroid.showDisplayAd(p_leftMargin, p_topMargin);
	}
}
