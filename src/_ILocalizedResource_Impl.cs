/*
 * Serves localized strings, fonts and assets from Unity Resources folders named after the device
 * language. The first call to getFont, LoadResource, GetString or GetLanguage runs init, which
 * picks the language once: JA in the editor, otherwise the Android default Locale, with EN as the
 * fallback. Resource paths are built as localization/<enum name>/... . Strings are read by index
 * from a packed text asset, and encode remaps characters through a per-language charmap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
//
public class _ILocalizedResource_Impl : MonoBehaviour ,ILocalizedResource
{

	////////////////////////////
	//Class Constant
	//////////////////
	public enum Languages
	{
		/// <summary>
		/// SetLanguage matches these member names with Enum.Parse against the upper-cased device
		/// language code, and their names also form the language folder in every resource path.
		/// </summary>
		EN,
		AR,
		ZH_CN,
		ZH_TW,
		ZH,
		CS,
		DA,
		NL,
		FI,
		FR,
		DE,
		EL,
		IW,
		HE,
		HI,
		IN,
		IT,
		JA,
		KO,
		MS,
		NB,
		NO,
		PL,
		PT,
		RU,
		ES,
		SV,
		TL,
		TH,
		TR		
	}
	
	/// <summary>
	/// Root under a Resources folder. The enum name of the current language is appended to it, for
	/// example localization/JA/strings.
	/// </summary>
	public const string RESOURCE_PATH						= "localization/";

    /// <summary>
    /// These values are indices passed to GetString. Value n selects the text that comes before the
    /// (n+1)th separator in the strings asset, so they must follow the entry order of every
    /// language's strings file.
    /// </summary>
    public const int move_inst                              = 0;
    public const int remove_inst                            = 1;
    public const int puzzle1_inst                           = 2;
    public const int puzzle2_inst                           = 3;
    public const int puzzle3_inst                           = 4;
    public const int puzzle4_inst                           = 5;
    public const int puzzle5_inst                           = 6;
    public const int puzzle6_inst                           = 7;
    public const int puzzle7_inst                           = 8;
    public const int puzzle8_inst                           = 9;
    public const int puzzle9_inst                           = 10;
    public const int puzzle10_inst                          = 11;
    public const int puzzle11_inst                          = 12;
    public const int puzzle12_inst                          = 13;
    public const int puzzle13_inst                          = 14;
    public const int puzzle14_inst                          = 15;
    public const int puzzle15_inst                          = 16;
    public const int puzzle16_inst                          = 17;
    public const int puzzle17_inst                          = 18;
    public const int puzzle18_inst                          = 19;
    public const int puzzle19_inst                          = 20;
    public const int puzzle20_inst                          = 21;
    public const int message_feedback                       = 22;
    public const int help_message                           = 23;
    public const int help_message_1                         = 24;
    public const int matchstick_info                        = 25;
    public const int matchstick_info1                       = 26;
    public const int matchstick_info2                       = 27;
    public const int more_apps                              = 28;
    public const int TTL_FREEAPP                            = 29;
    public const int TXT_FREEAPP                            = 30;
    public const int TTL_RATE                               = 31;
    public const int TXT_RATE                               = 32;
    public const int LBL_YES                                = 33;
    public const int LBL_NO                                 = 34;
    public const int puzzle21_inst                          = 35;
    public const int puzzle22_inst                          = 36;
    public const int puzzle23_inst                          = 37;
    public const int puzzle24_inst                          = 38;
    public const int puzzle25_inst                          = 39;
    public const int puzzle26_inst                          = 40;
    public const int puzzle27_inst                          = 41;
    public const int puzzle28_inst                          = 42;
    public const int puzzle29_inst                          = 43;
    public const int puzzle30_inst                          = 44;
    public const int title_trans_path                       = 45;
    public const int puzzle_create_msg1                     = 46;
    public const int puzzle31_inst                          = 47;
    public const int puzzle32_inst                          = 48;
    public const int puzzle33_inst                          = 49;
    public const int puzzle34_inst                          = 50;
    public const int puzzle35_inst                          = 51;
    public const int puzzle36_inst                          = 52;
    public const int puzzle37_inst                          = 53;
    public const int puzzle38_inst                          = 54;
    public const int puzzle39_inst                          = 55;
    public const int puzzle40_inst                          = 56;
    public const int puzzle41_inst                          = 57;
    public const int puzzle42_inst                          = 58;
    public const int puzzle43_inst                          = 59;
    public const int puzzle44_inst                          = 60;
    public const int puzzle45_inst                          = 61;
    public const int puzzle46_inst                          = 62;
    public const int puzzle47_inst                          = 63;
    public const int puzzle48_inst                          = 64;
    public const int puzzle49_inst                          = 65;
    public const int puzzle50_inst                          = 66;
    public const int msg_dont_ask                           = 67;
    public const int ACHIEVEMENT_UNLOCK                     = 68;
    public const int ACHIEVEMENT_0                          = 69;
    public const int ACHIEVEMENT_1                          = 70;
    public const int ACHIEVEMENT_2                          = 71;
    public const int ACHIEVEMENT_3                          = 72;
    public const int ACHIEVEMENT_4                          = 73;
    public const int ACHIEVEMENT_5                          = 74;
    public const int ACHIEVEMENT_6                          = 75;
    public const int ACHIEVEMENT_7                          = 76;
    public const int ACHIEVEMENT_8                          = 77;
    public const int ACHIEVEMENT_9                          = 78;
    public const int ACHIEVEMENT_10                         = 79;
    public const int ACHIEVEMENT_DESC_0                     = 80;
    public const int ACHIEVEMENT_DESC_1                     = 81;
    public const int ACHIEVEMENT_DESC_2                     = 82;
    public const int ACHIEVEMENT_DESC_3                     = 83;
    public const int ACHIEVEMENT_DESC_4                     = 84;
    public const int ACHIEVEMENT_DESC_5                     = 85;
    public const int ACHIEVEMENT_DESC_6                     = 86;
    public const int ACHIEVEMENT_DESC_7                     = 87;
    public const int ACHIEVEMENT_DESC_8                     = 88;
    public const int ACHIEVEMENT_DESC_9                     = 89;
    public const int ACHIEVEMENT_DESC_10                    = 90;
    public const int puzzle51_inst                          = 91;
    public const int puzzle52_inst                          = 92;
    public const int puzzle53_inst                          = 93;
    public const int puzzle54_inst                          = 94;
    public const int puzzle55_inst                          = 95;
    public const int puzzle56_inst                          = 96;
    public const int puzzle57_inst                          = 97;
    public const int puzzle58_inst                          = 98;
    public const int puzzle59_inst                          = 99;
    public const int puzzle60_inst                          = 100;
	
	//Supported Language
	//////////////////////
	private Languages m_curLang;
    /// <summary>
    /// Set by init after the first SetLanguage call, so the language is resolved only once per
    /// component.
    /// </summary>
    private bool m_hasInit;
	
	
    private void SetLanguage()
    {
        // No Android Java call is made in the editor. JA is forced there, so editor runs load that
        // language's folders.
        if (Application.isEditor)
        {
            m_curLang = (Languages)Enum.Parse(typeof(Languages), "JA");
            return;
        }

        //Get language
        string language = null;
        // The default java.util.Locale is reached through Unity's JNI wrappers. The using blocks
        // release the Java references once the language code has been read.
        using (var javaClass = new AndroidJavaClass("java.util.Locale"))
        {
            using (var locale = javaClass.CallStatic<AndroidJavaObject>("getDefault"))
            {
                language = locale.Call<string>("getLanguage");
                // Chinese needs the country to choose between the ZH_CN and ZH_TW folders. For
                // example, language zh with country TW becomes zh_TW.
                if (language.CompareTo("zh") == 0)
                    language += "_" + locale.Call<string>("getCountry");
            }
        }
		try
		{			
			// Example: de becomes DE and parses to DE. Any code with no matching member, such as
			// zh_HK upper-cased to ZH_HK, makes Enum.Parse throw, and the catch selects EN.
			m_curLang = (Languages)Enum.Parse(typeof (Languages), language.ToUpper());	
		}
		catch
		{
            m_curLang = (Languages)Enum.Parse(typeof(Languages), "EN");			
		}
		
    }

    private void init()
    {
        // Later calls return at once and keep the language chosen first.
        if(m_hasInit)
            return;


        SetLanguage();
        m_hasInit = true;
    }
	
    /// <summary>
    /// encode does not call init. If it runs before any other public method, m_curLang still holds
    /// its default value, EN, and the EN charmap path is used.
    /// </summary>
    public string encode(string p_str)
    {
        TextAsset charMapTxt    = Resources.Load(RESOURCE_PATH + m_curLang + "/charmap") as TextAsset;
        Dictionary<int, int> charMapIdx = new Dictionary<int, int>();

        if(charMapTxt != null)
        {
            // The charmap is a comma-separated list of character codes. The code at position i
            // maps to the character with code i, and every entry but the last is read. Example:
            // text 72,105, splits into 72, 105 and an empty entry, so 72 maps to 0 and 105 maps to
            // 1, and encoding Hi yields the characters with codes 0 and 1.
            var splittedStrs = charMapTxt.text.Split(',');
            for(int i = 0; i < splittedStrs.Length - 1; i++)
                charMapIdx[int.Parse(splittedStrs[i])] = i;
            
            string tmpStr = string.Empty;
            char[] charArr = p_str.ToCharArray();
            for(int i = 0; i < charArr.Length; i++)
            {
                // A character whose code has no charmap entry makes the dictionary lookup throw
                // KeyNotFoundException.
                tmpStr = tmpStr + (char.ConvertFromUtf32(charMapIdx[Convert.ToInt32(charArr[i])]));
            }

            return tmpStr;
        }
        else
            return p_str;
    }

	public Font getFont(string p_font)
    {
        init();
        Font font = null;
        // The cast to Font yields null when the asset is missing or is not a font, which leads to
        // the fallback below.
        UnityEngine.Object obj = Resources.Load(RESOURCE_PATH + m_curLang + "/Fonts/" + p_font, typeof(Font));
        font = obj as Font;

        if(font != null)
            return font;


//DEFAULT TO EN
//////////////////////////////////////////
	obj = Resources.Load("localization/en/Fonts/" + p_font, typeof(Font));
        font = obj as Font;

        if(font != null)
            return font;


        // Null is returned when the font exists in neither the language folder nor the fallback
        // folder.
        return font;
    }
	
    
    
    public T LoadResource<T>(string p_path) where T : UnityEngine.Object
    {
        init();
        // The as cast gives null for a missing asset or one of another type than T.
        return Resources.Load(RESOURCE_PATH + m_curLang.ToString() + "/" + p_path) as T;
    }
    /*
     * Read the string sequentially, when encounter an index, increases the current string count, 
     * return if string count = param idx
     */
    public string GetString(int p_stringIdx)
    {	
        init();
        // Each call loads the whole strings asset again and scans it from the start.
        MemoryStream fileStream     = new MemoryStream((Resources.Load(RESOURCE_PATH + m_curLang + "/strings") as TextAsset).bytes);
        StreamReader stringFileReader  = new StreamReader(fileStream);
        int curIdx                  = 0;
        string str                  = string.Empty;
		
        while (!stringFileReader.EndOfStream)
        {
            int c = stringFileReader.Read();
            
            // The character with code 1 ends each entry. Example: for index 2 and text A, code 1,
            // B, code 1, C, code 1, the A and B entries are cleared while curIdx rises to 2, and C
            // is returned at the third separator.
            if (c != 1)
                str += char.ConvertFromUtf32(c);
            else
            {
                if (curIdx != p_stringIdx)
                {
                    str = string.Empty;
                    curIdx ++;
                }
                else
                    return str;
            }
        }
        // This is returned when the index is past the last separator. Text after the final
        // separator is never returned.
        return "!string-not-found";
    }
	
	public string GetLanguage()
	{
		init();
		// Returns the enum name, for example ZH_TW, which is the same as the folder name used in
		// resource paths.
		return string.Empty + m_curLang;
	}
}
