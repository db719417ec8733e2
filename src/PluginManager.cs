using UnityEngine;

public class PluginManager : MonoBehaviour
{
	private static PluginManager m_instance = null;
	
	/// <summary>
	/// The plugin tree is built on the first call; later calls return the same instance.
	/// </summary>
	public static PluginManager GetInstance()
	{
		if( m_instance == null )
		{
			GameObject go = new GameObject("PluginsManager", typeof(PluginsManagerScript));
			m_instance = go.AddComponent<PluginManager>();
			
			GameObject tjGo = new GameObject("TapjoyAndroidManager", typeof(TapjoyAndroidManager));
			tjGo.transform.parent = go.transform;
			
			GameObject etceteraGo = new GameObject("EtceteraAndroidManager", typeof(EtceteraAndroidManager) );
			etceteraGo.transform.parent = go.transform;
			
			GameObject p = GameObject.Find("_Game");
			if(p == null)
				p = new GameObject("_Game");
			
			go.transform.parent = p.transform;
			
			DontDestroyOnLoad(p);
		}
		
		return m_instance;
	}
}
