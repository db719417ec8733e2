/*
 * Static facade over its own backend instance, separate from LocalizationManager's. Every call
 * runs Init first, which builds the backend the first time, and then forwards the call.
 */
using UnityEngine;

public class LocalizedResource
{
    private static ILocalizedResource m_impl;

    private static void Init()
    {
        if (m_impl == null)
        {
            // find the localized resource implementation and initialize it
			GameObject localizedResourceObject = new GameObject("Localization Manager");
			// Unlike LocalizationManager.GetInstance, no type lookup is done first, so creation is
			// attempted whenever m_impl is still null.
			m_impl = localizedResourceObject.AddComponent("_ILocalizedResource_Impl") as ILocalizedResource;
			
			GameObject gameObject = GameObject.Find("_Game");
			
			if (gameObject == null)
				gameObject = new GameObject("_Game");
			
			// Parenting under "_Game" and DontDestroyOnLoad follow the same steps as in
			// LocalizationManager.
			localizedResourceObject.transform.parent = gameObject.transform;
			Object.DontDestroyOnLoad(localizedResourceObject);
        }
    }
	
	public static Font getFont(string p_font)
	{
		Init();

		return m_impl.getFont(p_font);	
	}

    public static T LoadResource<T>(string p_path) where T : Object
    {
		Init();
		
		return m_impl.LoadResource<T>(p_path);
    }
	
	public static string GetString(int p_stringIdx)
	{
		Init();
		
		return m_impl.GetString(p_stringIdx);
	}

    public static string encode(string p_string)
    {
        Init();

        return m_impl.encode(p_string);
    }
	
	public static string GetLanguage()
	{
		Init();
		
		return m_impl.GetLanguage();
	}
}
