/*
 * Loads localized text and the game font from Game.GetLocalizationManager into static fields that
 * other code reads. InitializeStrings must run after that manager is ready and before any field is
 * read; until then the fields hold null. It reads the shared move and remove instructions first.
 * It then builds one instruction per level by appending one of them to that level's text. It ends
 * by filling the achievement name and description arrays, whose indices match the constants in
 * Achievements.
 */
using UnityEngine;

// constant strings, will be translated while we're at it
// Localization Manager should be initialized before initialize the string(s)
public static class StringsConstant 
{
	public const string GAME_FONT_NAME = "defaultFont";
	public const string GAME_FEEDBACK_FONT = "feedbackFont";
	
	// used as dependency for all level instructions
	public static string MOVE_INSTRUCTION = null;
	/// <summary>
	/// Appended to every remove-type puzzle instruction, so it must be set before puzzleInstruction
	/// is built.
	/// </summary>
	public static string REMOVE_INSTRUCTION;
	/// <summary>
	/// Reads the same resource key as MATCHSTICK_INFO, so both hold the same text.
	/// </summary>
	public static string ABOUT_MESSAGE;
	/// <summary>
	/// One entry per level, with index i for level i + 1, sized by LevelIdConstant.MAX_LEVEL.
	/// </summary>
	public static string[] puzzleInstruction;
	/// <summary>
	/// Achievement names and their matching descriptions are both indexed by the Achievements
	/// constants, e.g. index 8 for THE_WIZARD.
	/// </summary>
	public static string[] achievementText;
	public static string[] achievementDesc;
	/// <summary>
	/// A single unlock message text shared by every achievement.
	/// </summary>
	public static string achievementUnlockText;
	
	
	/// <summary>
	/// Loaded by the name GAME_FONT_NAME, and null until InitializeStrings runs.
	/// </summary>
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
		// Each line below calls Game.GetLocalizationManager() again rather than keeping it, so
		// every call needs a ready manager.
		GAME_FONT = Game.GetLocalizationManager().getFont(GAME_FONT_NAME);
		// Both shared instructions are read before the per-level array below. A null value would
		// be joined as empty, and the level text would end with only two line breaks.
		MOVE_INSTRUCTION = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.move_inst);
		REMOVE_INSTRUCTION = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.remove_inst);
		// These fields are plain copies, not looked up on each read, so they keep the text of the
		// language active at this call.
		FEEDBACK = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.message_feedback);
		ABOUT_MESSAGE = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.matchstick_info);
		GAME_TITLE = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.title_trans_path);
		CREATE_A_PUZZLE_MSG1 = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle_create_msg1);
		
		//==================
		puzzleInstruction = new string[LevelIdConstant.MAX_LEVEL];
		// Index 0 holds puzzle1_inst, then a blank line, then the move text. Each entry's choice
		// of move or remove text agrees with the isMove flag given to the same index in
		// LevelIdConstant.InitializeLevelProperties, which is true here.
		puzzleInstruction[0] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle1_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[1] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle2_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Index 2 is the first remove puzzle (isMove false in LevelIdConstant), so it gets
		// REMOVE_INSTRUCTION; indices 2 to 5 form a run of four.
		puzzleInstruction[2] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle3_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[3] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle4_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[4] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle5_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[5] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle6_inst) + "\n\n" + REMOVE_INSTRUCTION; // 5
		// Back to the move text for indices 6 and 7, matching isMove true for levels 7 and 8.
		puzzleInstruction[6] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle7_inst)+ "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[7] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle8_inst)+ "\n\n" + MOVE_INSTRUCTION;
		// Indices 8 to 10 use the remove text, as levels 9 to 11 have isMove false.
		puzzleInstruction[8] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle9_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[9] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle10_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[10] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle11_inst) + "\n\n" + REMOVE_INSTRUCTION; // 10
		// Indices 11 to 14 are move puzzles again.
		puzzleInstruction[11] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle12_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[12] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle13_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[13] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle14_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[14] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle15_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Levels 16 and 17 (indices 15 and 16) have isMove false and get the remove text.
		puzzleInstruction[15] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle16_inst) + "\n\n" + REMOVE_INSTRUCTION; // 15
		puzzleInstruction[16] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle17_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[17] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle18_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[18] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle19_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[19] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle20_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[20] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle21_inst) + "\n\n" + MOVE_INSTRUCTION; // 20
		puzzleInstruction[21] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle22_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[22] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle23_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Index 23 is a lone remove puzzle between move puzzles; its level 24 entry has isMove
		// false.
		puzzleInstruction[23] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle24_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[24] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle25_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Index 25 likewise uses the remove text, for level 26.
		puzzleInstruction[25] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle26_inst) + "\n\n" + REMOVE_INSTRUCTION; // 25
		puzzleInstruction[26] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle27_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[27] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle28_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[28] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle29_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[29] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle30_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[30] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle31_inst) + "\n\n" + MOVE_INSTRUCTION; // 30
		// Index 31 (level 32) is the next removal, and the run from 32 to 36 returns to the move
		// text.
		puzzleInstruction[31] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle32_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[32] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle33_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[33] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle34_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[34] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle35_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[35] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle36_inst) + "\n\n" + MOVE_INSTRUCTION; // 35
		puzzleInstruction[36] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle37_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Index 37 is a removal, and index 38 is a move puzzle.
		puzzleInstruction[37] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle38_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[38] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle39_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Indices 39 and 40 both use the remove text, as do 42 and 43 below, with index 41 between
		// them a move puzzle.
		puzzleInstruction[39] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle40_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[40] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle41_inst) + "\n\n" + REMOVE_INSTRUCTION; // 40
		puzzleInstruction[41] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle42_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[42] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle43_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[43] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle44_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[44] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle45_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[45] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle46_inst) + "\n\n" + MOVE_INSTRUCTION; // 45
		// Index 46 is a removal between two move runs.
		puzzleInstruction[46] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle47_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[47] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle48_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[48] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle49_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Index 49 uses the remove text; from index 50 on, every entry is a move puzzle except
		// index 58.
		puzzleInstruction[49] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle50_inst) + "\n\n" + REMOVE_INSTRUCTION;
		puzzleInstruction[50] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle51_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[51] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle52_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[52] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle53_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[53] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle54_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[54] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle55_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[55] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle56_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[56] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle57_inst) + "\n\n" + MOVE_INSTRUCTION;
		puzzleInstruction[57] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle58_inst) + "\n\n" + MOVE_INSTRUCTION;
		// Index 58 (level 59) is the last removal.
		puzzleInstruction[58] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle59_inst) + "\n\n" + REMOVE_INSTRUCTION;
		// The last index, 59, reads puzzle60_inst. Adding a level takes a new resource key, a new
		// line here and a larger MAX_LEVEL together.
		puzzleInstruction[59] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.puzzle60_inst) + "\n\n" + MOVE_INSTRUCTION;
		
		// These help and info assignments do not depend on the arrays above.
		HELP_MESSAGE_1 = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.help_message_1);
		HELP_MESSAGE = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.help_message);
		MATCHSTICK_INFO = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.matchstick_info);
		MATCHSTICK_INFO1 = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.matchstick_info1);
		MATCHSTICK_INFO2 = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.matchstick_info2);
		
		// Private and reached only through this call, so the achievement texts are read again
		// whenever InitializeStrings runs.
		InitAchievementText();
	}
	
	private static void InitAchievementText()
	{
		// Sized by Achievements.MAX_ACHIEVEMENT (11), a mutable static. The eleven fixed writes
		// below throw if it is smaller, and any extra entries stay null.
		achievementText = new string[Achievements.MAX_ACHIEVEMENT];
		// Index 0 is THE_PREACHER. Each ACHIEVEMENT_n key fills index n, so the order must follow
		// the Achievements constants.
		achievementText[0] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_0);
		achievementText[1] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_1);
		achievementText[2] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_2);
		achievementText[3] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_3);
		achievementText[4] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_4);
		achievementText[5] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_5);
		achievementText[6] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_6);
		achievementText[7] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_7);
		achievementText[8] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_8);
		achievementText[9] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_9);
		// Index 10, THE_GIFTED, is the highest constant in Achievements.
		achievementText[10] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_10);
		
		// Descriptions follow the same index rule and size as the names above.
		achievementDesc = new string[Achievements.MAX_ACHIEVEMENT];
		achievementDesc[0] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_0);
		achievementDesc[1] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_1);
		achievementDesc[2] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_2);
		achievementDesc[3] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_3);
		achievementDesc[4] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_4);
		achievementDesc[5] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_5);
		achievementDesc[6] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_6);
		achievementDesc[7] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_7);
		achievementDesc[8] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_8);
		achievementDesc[9] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_9);
		achievementDesc[10] = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_DESC_10);
		
		// One shared unlock message, read after both arrays, with no per-achievement variant.
		achievementUnlockText = Game.GetLocalizationManager().GetString(_ILocalizedResource_Impl.ACHIEVEMENT_UNLOCK);
	}
}
