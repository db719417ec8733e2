// Stand-in for the Etcetera Android plugin: the e-mail composer call is printed.
using UnityEngine;

public class EtceteraAndroid
{
	public static void showEmailComposer(string p_to, string p_subject, string p_body, bool p_isHTML)
	{
		Debug.Log("EtceteraAndroid.showEmailComposer to " + p_to + " subject \"" + p_subject + "\" body \"" + p_body + "\" html " + p_isHTML);
	}
}

/// <summary>
/// The plugin's event receiver; the game only creates it.
/// </summary>
public class EtceteraAndroidManager : MonoBehaviour
{
}

/// <summary>
/// The plugins' host object; the game only creates it.
/// </summary>
public class PluginsManagerScript : MonoBehaviour
{
}
