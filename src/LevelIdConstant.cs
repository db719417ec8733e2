// String constants used for load/save levels properties

using System.Collections.Generic;

/// <summary>
/// Static table of per-level rules, keyed by level resource path.
/// </summary>
public class LevelIdConstant
{
	public struct LevelProperties
	{
		public int currLvl;
		public bool isMove;
		public bool isAdd;
		public int numMoves;
	}
	
	/// <summary>
	/// Must match the length of ID_LEVEL and of puzzleInstruction.
	/// </summary>
	public static int MAX_LEVEL = 60;
	public static string[] ID_LEVEL = new string[] 
	{ 
		"levels/level_1",
		"levels/level_2",
		"levels/level_3",
		"levels/level_4",
		"levels/level_5",
		"levels/level_6",
		"levels/level_7",
		"levels/level_8",
		"levels/level_9",
		"levels/level_10",
		"levels/level_11",
		"levels/level_12",
		"levels/level_13",
		"levels/level_14",
		"levels/level_15",
		"levels/level_16",
		"levels/level_17",
		"levels/level_18",
		"levels/level_19",
		"levels/level_20",
		"levels/level_21",
		"levels/level_22",
		"levels/level_23",
		"levels/level_24",
		"levels/level_25",
		"levels/level_26",
		"levels/level_27",
		"levels/level_28",
		"levels/level_29",
		"levels/level_30",
		"levels/level_31",
		"levels/level_32",
		"levels/level_33",
		"levels/level_34",
		"levels/level_35",
		"levels/level_36",
		"levels/level_37",
		"levels/level_38",
		"levels/level_39",
		"levels/level_40",
		"levels/level_41",
		"levels/level_42",
		"levels/level_43",
		"levels/level_44",
		"levels/level_45",
		"levels/level_46",
		"levels/level_47",
		"levels/level_48",
		"levels/level_49",
		"levels/level_50",
		"levels/level_51",
		"levels/level_52",
		"levels/level_53",
		"levels/level_54",
		"levels/level_55",
		"levels/level_56",
		"levels/level_57",
		"levels/level_58",
		"levels/level_59",
		"levels/level_60"
	};
	/// <summary>
	/// Filled only by InitializeLevelProperties; empty until then.
	/// </summary>
	public static Dictionary<string, LevelProperties> LEVEL_PROPERTIES = new Dictionary<string, LevelProperties>();
	
	public const string LEVEL_CREATOR1 = "levels/level_creator1";
	public const string LEVEL_CREATOR2 = "levels/level_creator2";
	
	/// <summary>
	/// Table columns: index into ID_LEVEL, one-based level number, whether the puzzle is a move
	/// (true) or removal (false), and the number of moves allowed. Calling this twice throws from
	/// Dictionary.Add on duplicate keys.
	/// </summary>
	public static void InitializeLevelProperties()
	{	// numMoves - {shape/square/cross}
		//          level, currLvl, isMove,  numMoves // comments                          // solution  
		AddLevelProp( 0,       1,   true,  2);      // easy to solve - end              //  3<-->4
		AddLevelProp( 1,       2,   true,  2);      // easiest level - slide            //  2<-->4
		AddLevelProp( 2,       3,   false,  3);     // very easy - remove one match     //  remove 3
		AddLevelProp( 3,       4,   false,  6);     // kinda hard - remove one match    //  remove 5
		AddLevelProp( 4,       5,   false,  8);     // hard difficulty - remove one match //  remove 1
		AddLevelProp( 5,       6,   false,  6);     // hard difficulty - remove one match //  remove 2
		AddLevelProp( 6,       7,   true,  4);      // hard difficulty - end              //  1<-->3
		AddLevelProp( 7,       8,   true,  3);      // easier level - slide               //  2<-->3
		AddLevelProp( 8,       9,   false,  1);     // slightly harder - remove a match   //  remove 11
		AddLevelProp( 9,      10,   false,  2);     // a bit easier - remove a match      //  remove 8
		AddLevelProp(10,      11,   false,  2);     // a bit hard - remove a match        //  remove 2
		AddLevelProp(11,      12,   true,  2);      // hard - margin error during slide   //  2<-->3
		AddLevelProp(12,      13,   true,  2);      // hard - margin error during slide   //  1<-->4
		AddLevelProp(13,      14,   true,  3);      // slightly hard      //  2<-->3
		AddLevelProp(14,      15,   true,  3);      // a easy end square removal          //  2<-->3
		AddLevelProp(15,      16,   false,  4);     // easy, another easy end square      //  2<-->2
		AddLevelProp(16,      17,   false,  6);     // easy remove a match between square //  3<-->3
		AddLevelProp(17,      18,   true,  3);      // easy, a match between square       //  2<-->4
		AddLevelProp(18,      19,   true,  4);      // easy, found it!, easy remove       //  6<-->9
		AddLevelProp(19,      20,   true,  8);      // easy, found it!, easy remove       //  7<-->8  thru 8
		AddLevelProp(20,      21,   true,  8);      // easy, found it!, easy remove       //  1<-->3
		AddLevelProp(21,      22,   true,  2);      // easy, slide           divide and conquer   //  2<-->8
		AddLevelProp(22,      23,   true,  3);      // a bit hard, end sq    divide and conquer  //  2<-->3
		AddLevelProp(23,      24,   false,  3);     // very easy, remove a match!               // remove 5
		AddLevelProp(24,      25,   true,  2);      // a bit harder, end sq     divide and conquer   //  1<-->8
		AddLevelProp(25,      26,  false,  4);     // very simple remove   not so divide and conquer   // remove 11
		AddLevelProp(26,      27,   true,  4);      // very simple, use divide and conquer level 22            //  2<-->8
		AddLevelProp(27,      28,   true,   4);     // kind of hard, that's why it's afte 26, whose solution is the same    //  6<-->7
		AddLevelProp(28,      29,   true,  2);      // a simple slide, but very divide and conquer               //  2<-->9
		AddLevelProp(29,      30,   true,  4);      // simple, easy end square, divide and conquer                //  2<-->7
		AddLevelProp(30,      31,   true,  3);      // easy and very divide and conquer   //  1<-->8  thru 6
		AddLevelProp(31,      32,   false,  6);     // easy removal of an end square that makes nos. 1 w/ 9                 // remove 9
		AddLevelProp(32,      33,   true,  4);      // easy and very divide and conquer                                     //  1<-->7
		AddLevelProp(33,      34,   true,  4);      // easy and very divide and conquer    //  3<-->9
		AddLevelProp(34,      35,   true,  3);      // easy and very divide and conquer     //  7<-->8
		AddLevelProp(35,      36,   true,  6);      // easy and ea end sq removal that makes 3   //  8<-->9
		AddLevelProp(36,      37,   true,  3);      // easy and ea end sq removal that makes 3   // 2<-->9
		AddLevelProp(37,      38,   false,  2);     // easy and ea end sq removal that makes 6 as a square, loads of fun and zen   //     remove 5
		AddLevelProp(38,      39,   true,  3);      // easiuer and fun                             //    1<-->7
		AddLevelProp(39,      40,   false,  7);     // a bit harder, dimya nagpagewan - parang ubos na ang sticks, but not     //    remove 1
		AddLevelProp(40,      41,   false,  5);     // mind blowing solution but easy                                          // remove 9
		AddLevelProp(41,      42,   true,  3);      // easy slide, very divida and conquer that makes 7                                   //  1<-->9
		AddLevelProp(42,      43,   false,  3);     // easy simple and quick removal, but fun                                    //     remove 7
		AddLevelProp(43,      44,   false,  4);     // a bit easy removal, that makes 2                                          //     remove 6
		AddLevelProp(44,      45,   true,  4);      // easy, but mind boggling                                                   //    1<-->2
		AddLevelProp(45,      46,   true,  4);      // easy, but makes your eyes pop out                                         //    2<-->9
		AddLevelProp(46,      47,   false,  3);     // something aha kind of removal                                             //  remove 10
		AddLevelProp(47,      48,   true,  4);      // hmmm                                                                      //  2<-->7
		AddLevelProp(48,      49,   true,  4);      // very slick                                                                //    1<-->7
		AddLevelProp(49,      50,   false,  6);     // good remove that makes '9'                                                //    remove 4
		AddLevelProp(50,      51,   true,  4);      // very easy, thru 4 -  4                                                    //    7<-->8
		AddLevelProp(51,      52,   true,  6);      // nicey                                                                     //    8<-->9
		AddLevelProp(52,      53,   true,  3);      // very good                                                                 //    2<-->7
		AddLevelProp(53,      54,   true,  6);      // spectacular                                     //    1<-->4
		AddLevelProp(54,      55,   true,  3);      // beautiful end square w/ 7                                                 //    3<-->6
		AddLevelProp(55,      56,   true,  4);      // so who knew 8 thru 2 will make a 3                                       //    8<-->9  thru 2
		AddLevelProp(56,      57,   true,  5);      // whaaaaaaaah    //   1<-->3
		AddLevelProp(57,      58,   true,  4);      // o my \\o/  // 1<-->2
		AddLevelProp(58,      59,   false,  6);     // wow, end sq removal                                                  // remove 9
		AddLevelProp(59,      60,   true,  2);      // good                                                                      // 3<->7a
	}
	
	/// <summary>
	/// p_level indexes ID_LEVEL and must be 0 to 59; isAdd is always false for these levels.
	/// </summary>
	private static void AddLevelProp(int p_level, int p_currlvl, bool p_isMove, int p_moves)
	{
		LevelProperties lp;
		lp = new LevelProperties();
		lp.currLvl = p_currlvl;
		lp.isMove = p_isMove;
		lp.numMoves = p_moves;
		lp.isAdd = false;
		// Keys come from ID_LEVEL, so index 0 is stored under "levels/level_1" with currLvl 1.
		LEVEL_PROPERTIES.Add(ID_LEVEL[p_level], lp);
	}
}
