using UnityEngine;

// constant strings, will be translated while we're at it
// Localization Manager should be initialized before initialize the string(s)
public static class StringsConstant 
{
	public const string GAME_FONT_NAME = "defaultFont";
	public const string GAME_FEEDBACK_FONT = "feedbackFont";
	
	// used as dependency for all level instructions
	public static string MOVE_INSTRUCTION = null;
	public static string REMOVE_INSTRUCTION;
	public static string ABOUT_MESSAGE;
	public static string[] puzzleInstruction;
	public static string[] achievementText;
	public static string[] achievementDesc;
	public static string achievementUnlockText;
	
	
	public static Font GAME_FONT;
	
	//Constant texts
	public static string GAME_TITLE;
	public static string FEEDBACK;
	public static string CREATE_A_PUZZLE_MSG1;
	
	public static string HELP_MESSAGE_1;
	
	// coaching texts
	
	public static string HELP_MESSAGE;
	public static string MATCHSTICK_INFO;
	public static string MATCHSTICK_INFO1;
	public static string MATCHSTICK_INFO2;
	
	
	// because the moves are different in some level, 
	// added this function so this constants will be init after the game's localization manager is ready
	public static void InitializeStrings()
	{	
		GAME_FONT = Game.GetLocalizationManager().getFont(GAME_FONT_NAME);
		MOVE_INSTRUCTION = Game.GetLocalizationManager().GetString(0);
		REMOVE_INSTRUCTION = Game.GetLocalizationManager().GetString(1);
		FEEDBACK = Game.GetLocalizationManager().GetString(22);
		// ABOUT_MESSAGE and MATCHSTICK_INFO both read string 25.
		ABOUT_MESSAGE = Game.GetLocalizationManager().GetString(25);
		GAME_TITLE = Game.GetLocalizationManager().GetString(45);
		CREATE_A_PUZZLE_MSG1 = Game.GetLocalizationManager().GetString(46);
		
		//==================
		puzzleInstruction = new string[LevelIdConstant.MAX_LEVEL];
		// Level string ids are not contiguous: 2 to 21, then 35 to 44, 47 to 66, and 91 to 100,
		// because other ids hold general texts.
		puzzleInstruction[0] = Game.GetLocalizationManager().GetString(2) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[1] = Game.GetLocalizationManager().GetString(3) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[2] = Game.GetLocalizationManager().GetString(4) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[3] = Game.GetLocalizationManager().GetString(5) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[4] = Game.GetLocalizationManager().GetString(6) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[5] = Game.GetLocalizationManager().GetString(7) + "\n\n" + REMOVE_INSTRUCTION; // 5
		puzzleInstruction[6] = Game.GetLocalizationManager().GetString(8)+ "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[7] = Game.GetLocalizationManager().GetString(9)+ "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[8] = Game.GetLocalizationManager().GetString(10) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[9] = Game.GetLocalizationManager().GetString(11) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[10] = Game.GetLocalizationManager().GetString(12) + "\n\n" + REMOVE_INSTRUCTION; // 10
		puzzleInstruction[11] = Game.GetLocalizationManager().GetString(13) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[12] = Game.GetLocalizationManager().GetString(14) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[13] = Game.GetLocalizationManager().GetString(15) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[14] = Game.GetLocalizationManager().GetString(16) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[15] = Game.GetLocalizationManager().GetString(17) + "\n\n" + REMOVE_INSTRUCTION; // 15
		puzzleInstruction[16] = Game.GetLocalizationManager().GetString(18) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[17] = Game.GetLocalizationManager().GetString(19) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[18] = Game.GetLocalizationManager().GetString(20) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[19] = Game.GetLocalizationManager().GetString(21) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[20] = Game.GetLocalizationManager().GetString(35) + "\n\n" + MOVE_INSTRUCTION; // 20
		puzzleInstruction[21] = Game.GetLocalizationManager().GetString(36) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[22] = Game.GetLocalizationManager().GetString(37) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[23] = Game.GetLocalizationManager().GetString(38) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[24] = Game.GetLocalizationManager().GetString(39) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[25] = Game.GetLocalizationManager().GetString(40) + "\n\n" + REMOVE_INSTRUCTION; // 25
		puzzleInstruction[26] = Game.GetLocalizationManager().GetString(41) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[27] = Game.GetLocalizationManager().GetString(42) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[28] = Game.GetLocalizationManager().GetString(43) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[29] = Game.GetLocalizationManager().GetString(44) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[30] = Game.GetLocalizationManager().GetString(47) + "\n\n" + MOVE_INSTRUCTION; // 30
		puzzleInstruction[31] = Game.GetLocalizationManager().GetString(48) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[32] = Game.GetLocalizationManager().GetString(49) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[33] = Game.GetLocalizationManager().GetString(50) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[34] = Game.GetLocalizationManager().GetString(51) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[35] = Game.GetLocalizationManager().GetString(52) + "\n\n" + MOVE_INSTRUCTION; // 35
		puzzleInstruction[36] = Game.GetLocalizationManager().GetString(53) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[37] = Game.GetLocalizationManager().GetString(54) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[38] = Game.GetLocalizationManager().GetString(55) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[39] = Game.GetLocalizationManager().GetString(56) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[40] = Game.GetLocalizationManager().GetString(57) + "\n\n" + REMOVE_INSTRUCTION; // 40
		puzzleInstruction[41] = Game.GetLocalizationManager().GetString(58) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[42] = Game.GetLocalizationManager().GetString(59) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[43] = Game.GetLocalizationManager().GetString(60) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[44] = Game.GetLocalizationManager().GetString(61) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[45] = Game.GetLocalizationManager().GetString(62) + "\n\n" + MOVE_INSTRUCTION; // 45
		puzzleInstruction[46] = Game.GetLocalizationManager().GetString(63) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[47] = Game.GetLocalizationManager().GetString(64) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[48] = Game.GetLocalizationManager().GetString(65) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[49] = Game.GetLocalizationManager().GetString(66) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[50] = Game.GetLocalizationManager().GetString(91) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[51] = Game.GetLocalizationManager().GetString(92) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[52] = Game.GetLocalizationManager().GetString(93) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[53] = Game.GetLocalizationManager().GetString(94) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[54] = Game.GetLocalizationManager().GetString(95) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[55] = Game.GetLocalizationManager().GetString(96) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[56] = Game.GetLocalizationManager().GetString(97) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[57] = Game.GetLocalizationManager().GetString(98) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[58] = Game.GetLocalizationManager().GetString(99) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[59] = Game.GetLocalizationManager().GetString(100) + "\n\n" + MOVE_INSTRUCTION;
		
		HELP_MESSAGE_1 = Game.GetLocalizationManager().GetString(24);
		HELP_MESSAGE = Game.GetLocalizationManager().GetString(23);
		MATCHSTICK_INFO = Game.GetLocalizationManager().GetString(25);
		MATCHSTICK_INFO1 = Game.GetLocalizationManager().GetString(26);
		MATCHSTICK_INFO2 = Game.GetLocalizationManager().GetString(27);
		
		// Achievement texts are loaded last, after all level strings.
		InitAchievementText();
	}
	
	private static void InitAchievementText()
	{
		// Both arrays are sized by MAX_ACHIEVEMENT, so their indexes match the achievement ids;
		// names use ids 69 to 79 and descriptions 80 to 90.
		achievementText = new string[Achievements.MAX_ACHIEVEMENT];
		achievementText[0] = Game.GetLocalizationManager().GetString(69);
		achievementText[1] = Game.GetLocalizationManager().GetString(70);
		achievementText[2] = Game.GetLocalizationManager().GetString(71);
		achievementText[3] = Game.GetLocalizationManager().GetString(72);
		achievementText[4] = Game.GetLocalizationManager().GetString(73);
		achievementText[5] = Game.GetLocalizationManager().GetString(74);
		achievementText[6] = Game.GetLocalizationManager().GetString(75);
		achievementText[7] = Game.GetLocalizationManager().GetString(76);
		achievementText[8] = Game.GetLocalizationManager().GetString(77);
		achievementText[9] = Game.GetLocalizationManager().GetString(78);
		achievementText[10] = Game.GetLocalizationManager().GetString(79);
		
		achievementDesc = new string[Achievements.MAX_ACHIEVEMENT];
		achievementDesc[0] = Game.GetLocalizationManager().GetString(80);
		achievementDesc[1] = Game.GetLocalizationManager().GetString(81);
		achievementDesc[2] = Game.GetLocalizationManager().GetString(82);
		achievementDesc[3] = Game.GetLocalizationManager().GetString(83);
		achievementDesc[4] = Game.GetLocalizationManager().GetString(84);
		achievementDesc[5] = Game.GetLocalizationManager().GetString(85);
		achievementDesc[6] = Game.GetLocalizationManager().GetString(86);
		achievementDesc[7] = Game.GetLocalizationManager().GetString(87);
		achievementDesc[8] = Game.GetLocalizationManager().GetString(88);
		achievementDesc[9] = Game.GetLocalizationManager().GetString(89);
		achievementDesc[10] = Game.GetLocalizationManager().GetString(90);
		
		achievementUnlockText = Game.GetLocalizationManager().GetString(68);
	}
}
