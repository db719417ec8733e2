/*
 * Keeps MAX_ACHIEVEMENT (11) achievement flags in PlayerPrefs under keys built from ACHIEVEMENT_ID
 * plus the index, mirrors them in AchievementsList, and holds their icon textures.
 * InitializeLevelProperties must run first, because it fills the arrays and the dictionary.
 * UpdateFailCtr and UpdateSolvedCtr raise saved counters and, at fixed counts, pass an index to
 * UpdateAchievement. An unlock happens only once: it sets the current icon, fires a trigger event,
 * submits the id to GameHall and saves the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements
{
	/// <summary>
	/// Keys are this prefix followed by the index, so THE_WIZARD (8) is stored as "achievementId8",
	/// and the same string is the id sent to GameHall.
	/// </summary>
	public const string ACHIEVEMENT_ID = "achievementId";
	public const string FAIL_CTR_ID = "failCtrId";
	public const string SOLVED_CTR_ID = "solvedCtrId";
	public const string ACHIEVE_SENT_ID = "achievementSentId";
	
	public const int SENT = 1;
	public const int NOT_SENT = 0;
	
	public const int UNLOCKED = 1;
	public const int LOCKED = 0;
	
	// Achievement List
	public const int THE_PREACHER = 0;
	public const int THE_PATIENT = 1;
	public const int THE_HUMBLE = 2;
	public const int THE_MOTIVATED = 3;
	
	public const int THE_DETERMINED = 4;
	public const int THE_LUCKY = 5;
	public const int THE_SMARTY = 6;
	public const int THE_GENIUS = 7;
	public const int THE_WIZARD = 8;
	
	public const int THE_FREAK = 9;
	
	public const int THE_GIFTED = 10;
	
	
	/// <summary>
	/// Sizes both icon arrays and bounds every loop, so each index constant above must stay below
	/// it.
	/// </summary>
	public static int MAX_ACHIEVEMENT = 11;
	public static bool isAchieveReady = false;
	public static string achievementTxt = null;
	
	public static Dictionary<int, bool> AchievementsList = new Dictionary<int, bool>();
	
	
	public static Texture2D  currAchieveIcon = null;
	public static Texture2D[] achieveIcons = null;
	public static Texture2D[] lockAchieveIcons = null;
	
	public static int SolvedCtr
	{
		get { return PlayerPrefs.GetInt(SOLVED_CTR_ID); }
		set { 
				PlayerPrefs.SetInt(SOLVED_CTR_ID, value);
				PlayerPrefs.Save();	
			}
	}
	
	public static int FailCtr
	{
		get { return PlayerPrefs.GetInt(FAIL_CTR_ID); }
		set {
				PlayerPrefs.SetInt(FAIL_CTR_ID, value);
				PlayerPrefs.Save();	
			}
	}
	
	
	public static void InitializeLevelProperties()
	{
		bool isUnlocked = false;
		achieveIcons = new Texture2D[MAX_ACHIEVEMENT];
		lockAchieveIcons = new Texture2D[MAX_ACHIEVEMENT];
		
		for(int i=0; i < MAX_ACHIEVEMENT; i++)
		{
			achieveIcons[i] = (Texture2D) Resources.Load("textures/AchieveIcons/achieveIcon"+i);
			lockAchieveIcons[i] = (Texture2D) Resources.Load("textures/AchieveIcons/achieveIconLock"+i);
	
			if(PlayerPrefs.GetInt(ACHIEVEMENT_ID + i, LOCKED) == UNLOCKED)
			{
				isUnlocked = true;	
			}
			else
			{
				isUnlocked = false;	
			}
			
			// Add throws on a duplicate key, so a second call to InitializeLevelProperties in the
			// same run fails here.
			AchievementsList.Add(i, isUnlocked);
		}
		
		// send achievements to server thru dorritor box
		if(PlayerPrefs.GetInt(ACHIEVE_SENT_ID) == NOT_SENT)
		{
			// GetInt returns 0 for a missing key, which equals NOT_SENT, so a fresh install
			// resubmits its stored unlocks here before the flag is set to SENT.
			SendAchievementsToDorritorBox();		
		}
		
		achievementTxt = string.Empty;
		isAchieveReady = false;
	}
	
	private static void SendAchievementsToDorritorBox()
	{
		for(int i=0; i < MAX_ACHIEVEMENT; i++)
		{
			if(PlayerPrefs.GetInt(ACHIEVEMENT_ID + i, LOCKED) == UNLOCKED)
			{
				GameHall.GetInstance().submitAchievement(ACHIEVEMENT_ID + i, new string[1]);
			}
		}
		
		PlayerPrefs.SetInt(ACHIEVE_SENT_ID, SENT);
	}
	
	public static void UpdateFailCtr()
	{
		// The prefix increment reads the saved count, writes count plus one through the setter
		// (which saves) and switches on the new value. A count of 14 becomes 15 and unlocks
		// THE_PATIENT, while a count between thresholds unlocks nothing.
		switch(++FailCtr)
		{
			case 15:
				UpdateAchievement(THE_PATIENT);
				break;
			
			case 30:
				UpdateAchievement(THE_HUMBLE);
				break;
			
			case 50:
				UpdateAchievement(THE_MOTIVATED);
				break;
				
			case 100:
				UpdateAchievement(THE_DETERMINED);
				break;
				
			default:
				break;
		}
	}
	
	public static void UpdateSolvedCtr()
	{
		switch(++SolvedCtr)
		{
			case 10:
				UpdateAchievement(THE_LUCKY);
				break;
				
			case 20:
				UpdateAchievement(THE_SMARTY);
				break;
			
			case 40:
				UpdateAchievement(THE_GENIUS);
				break;
				
			case 50:
				UpdateAchievement(THE_WIZARD);
				break;
			
			case 60:
				UpdateAchievement(THE_FREAK);
				break;
				
			default:
				break;
		}
	}
	
	public static void UpdateAchievement(int p_achievement)
	{
		// Throws KeyNotFoundException if InitializeLevelProperties has not filled the dictionary.
		// An index that is already unlocked is ignored, so reaching a threshold again sends
		// nothing.
		if(!AchievementsList[p_achievement])
		{
			UnlockAchievement(p_achievement);
		}
	}
	
	private static void UnlockAchievement(int p_achievement)
	{
		// unlock
		currAchieveIcon = achieveIcons[p_achievement];
		EventManager.DispatchTriggerEvent("Achievement", GameTriggerConstant.TRIGGER_UNLOCK_ACHIEVEMENT, p_achievement);
		AchievementsList[p_achievement] = true;
		
		// submit achievement to server
		GameHall.GetInstance().submitAchievement(ACHIEVEMENT_ID + p_achievement, new string[1]);
		
		// save unlocked achievement to player prefs
		PlayerPrefs.SetInt(ACHIEVEMENT_ID + p_achievement, UNLOCKED);
		PlayerPrefs.Save();
	}
	
	public static bool IsAchievementUnlocked(int p_achievement)
	{
		return AchievementsList[p_achievement];
	}
}
