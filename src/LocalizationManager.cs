/*
 * Gives access to one shared localization backend: a component of the type named
 * "_ILocalizedResource_Impl", created on the first lookup that finds that type. The instance
 * methods forward to that same static backend and return null or an empty string while none
 * exists.
 */
using UnityEngine;

public class LocalizationManager
{
    private static ILocalizedResource m_impl;

    public static ILocalizedResource GetInstance()
    {
        if (m_impl == null)
        {
            // find the localized resource implementation and initialize it
			System.Type localizedResourceType = System.Type.GetType("_ILocalizedResource_Impl");
			
			// If the type can't be found, nothing is created and null is returned, and the lookup
			// runs again on the next call.
			if (localizedResourceType != null)
			{
				GameObject localizedResourceObject = new GameObject("Localization Manager");
				m_impl = localizedResourceObject.AddComponent("_ILocalizedResource_Impl") as ILocalizedResource;
				
				// The backend object goes under a "_Game" object, found by name or created, and is
				// kept across scene loads.
				GameObject gameObject = GameObject.Find("_Game");
				
				if (gameObject == null)
					gameObject = new GameObject("_Game");
				
				localizedResourceObject.transform.parent = gameObject.transform;
				Object.DontDestroyOnLoad(localizedResourceObject);
			}
        }
        return m_impl;
    }
	
	public Font getFont(string p_font)
	{
		if (m_impl == null)
			return null;
		
		return m_impl.getFont(p_font);	
	}

    public T LoadResource<T>(string p_path) where T : Object
    {
		if (m_impl == null)
			return null;
		
		return m_impl.LoadResource<T>(p_path);
    }
	
	public string GetString(int p_stringIdx)
	{
		if (m_impl == null)
			return string.Empty;
		
		return m_impl.GetString(p_stringIdx);
	}

    public string encode(string p_string)
    {
        if (m_impl == null)
            return string.Empty;

        return m_impl.encode(p_string);
    }
	
	public string GetLanguage()
	{
		if (m_impl == null)
			return string.Empty;
		
		return m_impl.GetLanguage();
	}
}
