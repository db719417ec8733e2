using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Thin facade over GameCore. Apart from AppLoadCtr, the hint spending order and the Facebook
/// share, every member forwards to GameCore.Instance.
/// </summary>
public class GameCoreWrapper
{
	/*********
	 * constant	
	 ********/
	public const int GAME_ID					= 32300;
	/// <summary>
	/// Values passed to SetLevelStatus and returned by GetLevelStatus and GetAllLevelStatus.
	/// </summary>
	public const int LEVEL_STATS_LOCKED 		= 0;
	public const int LEVEL_STATS_OPEN			= 1;
	public const int LEVEL_STATS_FINISHED		= 2;
	
	/*********
	 * Attribute	
	 ********/
	private static GameCoreWrapper _instance;
	public static bool IS_CHEAT_ENABLE = false;
	
	//Property
	public static int AppLoadCtr
	{
		get
		{ 
			// PlayerPrefs.GetInt gives 0 for a missing key, so a fresh install starts at 0 and the
			// first GuiManager.Awake makes it 1.
			return PlayerPrefs.GetInt("app_load_ctr");
		}
		set
		{
			PlayerPrefs.SetInt("app_load_ctr",value);
			// Save writes to disk right away, so the counter is kept even if the app is killed
			// instead of quitting normally.
			PlayerPrefs.Save();
		}		
	}
	
	public static GameCoreWrapper Instance
	{
		get
		{
			// Created lazily with no locking, so use it only from the main thread.
			if(_instance == null)
			{
				_instance = new GameCoreWrapper();
			}
			return _instance;
		}
	}

	/*********
	 * Function	
	 ********/
	private void TriggerListener(string p_callerName, EventObject p_eventData)
	{
	}
	
	// Call once at beginning-This should be called just once when program starts up.
	public int[] GetAllLevelStatus()
	{
		return GameCore.Instance.GetAllLevelStatus();
	}
	
	//Get level status by level ID
	public int GetLevelStatus( int p_level )
	{
		return GameCore.Instance.GetLevelStatus(p_level);
	}
	
	//Set the level status
	public void SetLevelStatus(int p_levelID, int p_levelStatus)
	{
		GameCore.Instance.SetLevelStatus(p_levelID, p_levelStatus);
	}
	
	// change sfx status
	public void ToggleSFX()
	{
		GameCore.Instance.ToggleSFX();
	}
	
	//change bgm status
	public void ToggleBGM()
	{
		GameCore.Instance.ToggleBGM();
	}
	
	//check whether stat sfx is true or false
	public bool CheckStatSFX()
	{
		return GameCore.Instance.CheckStatSFX();
	}
	
	//check whether stat bgm is true or false
	public bool CheckStatBGM()
	{
		return GameCore.Instance.CheckStatBGM();
	}
	
	//Nice sound :)
	public void PlayGenericButton()
	{
		GameCore.Instance.PlayGenericButton();
	}
	
	//when player finished the level
	public void PlayLevelCleared()
	{
		GameCore.Instance.PlayLevelCleared();
	}
	
	//when player's answer is wrong
	public void PlayLevelFailed()
	{
		GameCore.Instance.PlayLevelFailed();
	}
	
	//when player drops the matchstick
	public void PlayDropMatchstick()
	{
		GameCore.Instance.PlayDropMatchstick();
	}
	
	//when player picks the match stick
	public void PlayPickMatchstick()
	{
		GameCore.Instance.PlayPickMatchstick();
	}
	
	//get the matchstick data
	public Dictionary<string, int[]> MatchStickData
	{
		get { return GameCore.Instance.MatchData; }
	}

	/******
	 * About Hints
	 *
	 * hints are divided into 2 categories
	 * 1. Acquired Hints (not purchased from IAB) E.g. hints used for game tutorial
	 * 2. Bought Hints (hints purchased from IAB)
	 * 
	 * When a hint is used, acquired hints are spent first.
	 * Bought hints are spent only when no acquired hints are left.
	 * 
	 * This is how you want to know the number of hints the player have
	 * GetAllHintQuantity() = All hints
	 * 
	 * GetAquiredHintQuantity() = acquired hints gathered using the game normally
	 * 
	 * GetPremiumHintQuantity() = hints purchased from IAB
	 * 
	 *******/
	//Get hints quantity
	public int GetAllHintQuantity()
	{
		return GameCore.Instance.GetAllHintQuantity();
	}
	
	public int GetAquiredHintQuantity()
	{
		return GameCore.Instance.GetAquiredHintQuantity();
	}
	
	public int GetPremiumHintQuantity()
	{
		return GameCore.Instance.GetPremiumHintQuantity();
	}
	
	//used when showing a hint, and then deduct the hints quantity both in live and memory.
	public bool IsHintAvailableAndUse()
	{
		// if have hints in acquired hints, use acquired hints first
		int _acquired_hints = GameCore.Instance.GetAquiredHintQuantity();
		int _premium_hints = GameCore.Instance.GetPremiumHintQuantity();
		// Only one hint is spent per call, and acquired hints always go first. When this returns
		// false, neither count has changed.
		if(_acquired_hints >= 1)
		{
			GameCore.Instance.UseAquiredHint();
			return true;
		}
		else if(_premium_hints >= 1)
		{
			GameCore.Instance.UsePremiumHint();
			return true;
		}
		else 
		{
			//no hints available
			return false;
		}
	}
	
	//For GUI to determine the puzzle setting
	public LevelIdConstant.LevelProperties GetCurrentLevelProperties()
	{
		return GameCore.Instance.GetCurrentLevelProperties();
	}
	
	//To change the matchstick data after showing a hint
	public void ChangeMatchStickDataValue(string p_matchstickName, int[] p_coords)
	{
		GameCore.Instance.ChangeMatchStickDataValue(p_matchstickName, p_coords);
	}
	
	//to determine whether the hints given is from server or live
	public bool IsHintRewarded
	{
		get { return GameCore.Instance.IsHintRewarded; }
	}
	
	//add hints when doing a purchase 
	public void AddPremiumHint(int p_hint)
	{
		GameCore.Instance.AddPremiumHint(p_hint);
	}
	
	//deduct hints when doing a purchase 
	public void DeductPremiumHint(int p_hint)
	{
		GameCore.Instance.DeductPremiumHint(p_hint);
	}
	
	public bool IsFirstRun
	{
		get { return GameCore.Instance.IsFirstRun; }
	}
	
	public static void ShareFacebook()
	{
		string _fb_url = null;
		string _message = StringsConstant.HELP_MESSAGE;
		string _message_2 = null;
		int _level_number = GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl;
		// Copies HELP_MESSAGE up to the first '#', puts the level number in its place, and drops
		// the rest. At level 7, "Help me with level # now" becomes "Help me with level 7". With no
		// '#', the whole message is copied.
		foreach(char _c in _message)
		{
			if(_c.Equals('#'))
			{
				_message_2 += _level_number.ToString();
				break;
			}
			_message_2 += _c;
		}
		
		_fb_url = "http://www.facebook.com/dialog/feed?";
				
		_fb_url += "app_id=YOUR_FACEBOOK_APP_ID&";
		_fb_url += "link=http://www.facebook.com/pages/Matchstick-Puzzle/YOUR_FACEBOOK_PAGE_ID&";
		// The image file name follows the current level number, so level 12 gives level12.jpg.
		_fb_url += "picture=http://games.example/MatchstickPuzzles/images/level" + (GameCoreWrapper.Instance.GetCurrentLevelProperties().currLvl).ToString() + ".jpg&";
		_fb_url += "name="+StringsConstant.HELP_MESSAGE_1+"&";
		_fb_url += "caption=" + _message_2 + "&";
		_fb_url += "description=" + StringsConstant.MATCHSTICK_INFO + "&";
		_fb_url += "redirect_uri=http://games.example/social/facebook/fallbackMatchstickPuzzle.php";
		
		Application.OpenURL(_fb_url);
	}
}
