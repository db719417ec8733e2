/*
 * Drives the game through PlayerRun with scripts of semicolon-separated commands (waits, taps and
 * drags on named objects or on points, keys, screen listings and quit) and checks what the run
 * prints and the settings file it leaves. Levels.Solve supplies a level's answer in the same
 * command syntax, so the tests follow the level data and not fixed sticks. Screens cuts the output
 * at each screen command: chunk 0 holds what is printed before the first listing, and chunk n
 * holds the nth listing plus what is printed until the next one. So a sound or web call made after
 * a listing is checked in that listing's chunk. Tests that pass a prefs file read it back
 * afterwards or share it between two runs to see what survives a restart.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Playing the puzzles and the rules that play rests on, from the player, each run in its own
/// process.
/// </summary>
public class GameplayTests
{
	/// <summary>
	/// Shared opening: after a 4-second wait, goes from the title's play button to level 1 and
	/// closes its instruction popup, leaving the board ready for moves.
	/// </summary>
	private const string LEVEL_1 = "wait 4;tap btnPlay;tap btnLvl1;tap instructionPopup/btnExit;";

	[Fact]
	public void Move_level_played_to_the_end_clears_marks_it_finished_and_opens_the_next()
	{
		// The answer is played three times: the first clear, again after the retry, and again
		// after reopening level 1 from level select.
		string l_solve = Levels.Solve(1);
		string l_prefs = PlayerRun.NewPrefs();
		// Screens in order: 1 instruction popup; 2 after one drag, its chunk also holding the
		// clear sound from the solve that follows; 3 the clear popup; 4 after the retry; 5 level
		// select after the second clear; 6 level 2's instructions, reached through the next-level
		// button after the third clear.
		string l_output = PlayerRun.Play("wait 4;tap btnPlay;tap btnLvl1;screen;tap instructionPopup/btnExit;drag matchStick5_0 edge3_0;screen;"
			+ l_solve + ";screen;tap btnRetryLvl;screen;" + l_solve + ";tap levelClearPopup/btnExit;screen;"
			+ "tap btnLvl1;tap instructionPopup/btnExit;" + l_solve + ";tap btnNextLvl;screen;quit", l_prefs);

		string[] l_screens = PlayerRun.Screens(l_output);
		Assert.Contains("\"Move 2 matchsticks to make 6 squares of the same size, with no loose matchsticks.\\n\\nDrag a matchstick onto a free edge to move it.\"", l_screens[1]);
		// After the drag onto edge3_0 the stick still lists at 259,211, the same place that the
		// retry on screen 4 and the reset in the hint test give.
		Assert.Contains("Puzzle/matchStick5_0/stick (259,211 32x3)", l_screens[2]);
		Assert.Contains("[sound] cleared volume 1", l_screens[2]);
		Assert.Contains("levelClearPopup/btnNextLvl", l_screens[3]);
		Assert.DoesNotContain("levelClearPopup", PlayerRun.Listing(l_screens, 4));
		Assert.Contains("Puzzle/matchStick5_0/stick (259,211 32x3)", l_screens[4]);
		Assert.Contains("levelSelectUI_A/imgFinLvl1 ", l_screens[5]);
		// The trailing newline keeps "button_disabled", which the Key R test expects for a locked
		// level 2, from matching.
		Assert.Contains("levelSelectUI_A/btnLvl2 (136,216 48x32) button\n", l_screens[5]);
		Assert.Contains("\"Move 2 matchsticks to make 2 squares", l_screens[6]);
		// A line of type, key and value separated by tabs is the format PlayerPrefs.Save writes
		// for an int, so this reads the value from the file the run left at quit.
		Assert.Contains("i\tlevels/level_2\t1", File.ReadAllText(l_prefs));
	}

	[Fact]
	public void Wrong_answer_plays_the_failed_sound_shows_the_cross_and_resets_after_1_3_seconds()
	{
		string l_prefs = PlayerRun.NewPrefs();
		// Timing trace: screen 1 is taken straight after the second drag, screen 2 one second
		// later and screen 3 at 1.3 seconds, so the reset must happen after 1 second and by 1.3.
		string l_output = PlayerRun.Play(LEVEL_1 + "drag matchStick5_0 edge1_2;drag matchStick6_1 edge1_0;screen;wait 1;screen;wait 0.3;screen;quit", l_prefs);

		string[] l_screens = PlayerRun.Screens(l_output);
		// The failed sound comes before the first screen command, so it lands in chunk 0.
		Assert.Contains("[sound] failed volume 1", l_screens[0]);
		Assert.Contains("crossMatchstick (216,200 48x48)", l_screens[1]);
		// At one second matchStick6_1 still lists where the drag put it (189,211, lying flat); by
		// 1.3 seconds it is back upright at 291,179.
		Assert.Contains("Puzzle/matchStick6_1/stick (189,211 32x3)", l_screens[2]);
		Assert.DoesNotContain("crossMatchstick", l_screens[3]);
		Assert.Contains("Puzzle/matchStick6_1/stick (291,179 3x32)", l_screens[3]);
		Assert.Contains("i\tfailCtrId\t1", File.ReadAllText(l_prefs));
	}

	[Fact]
	public void Removal_level_burns_each_tapped_stick_and_checks_the_board_after_the_removals()
	{
		// Solve(3) gives three "tap matchStickX_Y" commands; the first is played alone so the
		// board can be seen between removals.
		string[] l_removals = Levels.Solve(3).Split(';');
		string l_output = PlayerRun.Play("wait 4;tap btnPlay;tap btnLvl3;tap instructionPopup/btnExit;screen;" + l_removals[0] + ";screen;"
			+ l_removals[1] + ";" + l_removals[2] + ";screen;quit", PlayerRun.Prefs("i levels/level_3 1"));

		string[] l_screens = PlayerRun.Screens(l_output);
		// Drops the leading "tap " to keep the stick's name.
		string l_stick = l_removals[0].Substring(4);
		Match l_place = Regex.Match(l_screens[1], "Puzzle/" + l_stick + @"/stick \((\d+),(\d+) (\d+)x(\d+)\)");
		// Horizontal centre of the stick from its listing: left edge plus half the width, e.g. 259
		// + 32 / 2 = 275 for a flat stick listed as 259,211 32x3.
		int l_centreX = int.Parse(l_place.Groups[1].Value) + int.Parse(l_place.Groups[3].Value) / 2;
		// The sparks' listed left edge plus 12 is compared to the stick's centre, with 2 pixels of
		// leeway either way.
		int l_sparksX = int.Parse(Regex.Match(PlayerRun.Listing(l_screens, 2), @"sparksEffects \((\d+),").Groups[1].Value) + 12;
		Assert.InRange(l_sparksX, l_centreX - 2, l_centreX + 2);
		Assert.DoesNotContain(l_stick, PlayerRun.Listing(l_screens, 2));
		// No clear after the first removal: the board is judged only once all three are made.
		Assert.DoesNotContain("cleared", l_screens[1]);
		Assert.Contains("[sound] cleared volume 1", l_screens[2]);
		Assert.Contains("levelClearPopup/btnNextLvl", l_screens[3]);
	}

	[Fact]
	public void Game_bar_retries_shows_instructions_goes_on_back_and_shares_the_level()
	{
		// Only the first move of level 2's answer is played; the prefs mark level 3 as well, so
		// the next-puzzle button has somewhere to go.
		string l_move = Levels.Solve(2).Split(';')[0];
		string l_output = PlayerRun.Play("wait 4;tap btnPlay;tap btnLvl2;tap instructionPopup/btnExit;screen;" + l_move
			+ ";tap btnRetry;screen;tap instructionPopup/btnExit;tap btnInstruction;screen;tap instructionPopup/btnExit;tap gamePlayUi/btnFacebook;"
			+ "tap btnNextPuzzle;screen;tap instructionPopup/btnExit;screen;tap btnBackToLvlSelect;screen;quit", PlayerRun.Prefs("i levels/level_2 2;i levels/level_3 1"));

		string[] l_screens = PlayerRun.Screens(l_output);
		// Takes the moved stick's listed place from screen 1, after the move, and expects the same
		// text on screen 2, after the retry.
		string l_stick = Regex.Match(l_screens[1], "Puzzle/" + l_move.Split(' ')[1] + @"/stick \(.*?\)").Value;
		Assert.Contains("gamePlayUi/btnNextPuzzle", l_screens[1]);
		Assert.Contains("instructionPopup/btnExit", l_screens[2]);
		Assert.Contains(l_stick, l_screens[2]);
		Assert.Contains("\"Move 2 matchsticks to make 2 squares", l_screens[3]);
		// The share URL is checked in two pieces, so the text between them is not pinned down.
		Assert.Contains("[url] http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&", l_screens[3]);
		Assert.Contains("images/level2.jpg&name=Matchstick puzzles&caption=Can you help me solve level 2&", l_screens[3]);
		Assert.Contains("\"Remove 3 matchsticks", l_screens[4]);
		// Level 3 is the last level the prefs open, and its bar has no next-puzzle button.
		Assert.DoesNotContain("gamePlayUi/btnNextPuzzle", l_screens[5]);
		Assert.Contains("levelSelectUI_A/btnLvl1", l_screens[6]);
		Assert.DoesNotContain("Puzzle/", l_screens[6]);
	}

	[Fact]
	public void Hints_use_free_ones_first_show_the_picture_reset_the_level_and_leave_the_buy_popup_when_none_are_left()
	{
		// The hint count starts at 2: one under hintids and one under the key 12321.
		string l_prefs = PlayerRun.Prefs("i firstrundata 1;i sfxsettingsID 1;i hintids 1;i 12321 1");
		string l_output = PlayerRun.Play(LEVEL_1 + "screen;drag matchStick5_0 edge1_2;tap btnShowHint;screen;tap showHintPopup/btnExit;screen;"
			+ "tap btnShowHint;tap showHintPopup/btnExit;screen;tap gamePlayUi/btnBuyHint;screen;quit", l_prefs);

		string[] l_screens = PlayerRun.Screens(l_output);
		// Screen trace: 1 level 1 before any move shows "x2"; 2 the hint picture; 3 after the
		// popup closes, the dragged stick back at its start and "x1"; 4 after the second hint,
		// with no hint button left; 5 the buy popup.
		Assert.Contains("label (24,14 48x21) \"x2\"", l_screens[1]);
		Assert.Contains("showHintPopup/imgHint (160,120 160x128) hint_1", l_screens[2]);
		Assert.Contains("Puzzle/matchStick5_0/stick (259,211 32x3)", l_screens[3]);
		Assert.Contains("label (24,14 48x21) \"x1\"", l_screens[3]);
		// The first hint spends the one under 12321 and reports it with quantity 0 to the upload
		// call; the second spends hintids, which the file later shows as 0.
		Assert.Contains("upload.php sid=268435462&phoneid=device-0001&vid=12321&qty=0", l_screens[3]);
		Assert.DoesNotContain("btnShowHint", PlayerRun.Listing(l_screens, 4));
		Assert.Contains("buyHintPopup/btnBuyPack1Hints", l_screens[5]);
		Assert.Contains("i\thintids\t0", File.ReadAllText(l_prefs));
	}

	[Fact]
	public void Every_fifth_first_clear_without_a_hint_earns_a_hint_shown_in_the_clear_popup()
	{
		string l_script = "wait 4;tap btnPlay;";
		// Each level is solved on first play with no hint; the screen after each solve shows that
		// level's clear popup, so chunk n is level n's popup.
		for (int l_level = 1; l_level <= 5; l_level++)
			l_script += "tap btnLvl" + l_level + ";tap instructionPopup/btnExit;" + Levels.Solve(l_level) + ";screen;tap levelClearPopup/btnExit;";
		string l_output = PlayerRun.Play(l_script + "tap btnLvl1;tap instructionPopup/btnExit;screen;quit");

		string[] l_screens = PlayerRun.Screens(l_output);
		for (int i = 1; i <= 4; i++)
			Assert.DoesNotContain("extraHint", PlayerRun.Listing(l_screens, i));
		Assert.Contains("levelClearPopup/extraHint", l_screens[5]);
		// A fresh run starts at 5 hints (see the Key R test), so one earned hint makes 6.
		Assert.Contains("label (24,14 48x21) \"x6\"", l_screens[6]);
	}

	[Fact]
	public void Achievement_unlocks_shows_its_banner_is_submitted_and_shows_its_icon()
	{
		// Sharing from level 1 unlocks the first achievement; the submit call is printed before
		// the first screen and so is checked in chunk 0.
		string l_output = PlayerRun.Play(LEVEL_1 + "tap gamePlayUi/btnFacebook;screen;tap btnBackToLvlSelect;tap btnBackToMain;tap btnAchievements;screen;quit");

		string[] l_screens = PlayerRun.Screens(l_output);
		Assert.Contains("requestGameHallMethod(\"submitAchievement\", [\"achievementId0\", null]) -> true", l_screens[0]);
		Assert.Contains("\"Achievement unlocked!\\nThe Preacher\"", l_screens[1]);
		Assert.Contains("AchievementsUi/achieve0 (16,224 48x48) achieveIcon0", l_screens[2]);
		Assert.Contains("AchievementsUi/achieve1 (248,224 48x48) achieveIconLock1", l_screens[2]);
	}

	[Fact]
	public void Puzzle_creator_adds_and_removes_sticks_tests_edits_prints_the_map_and_goes_back()
	{
		// Edges 1_0 and 3_0 are tapped to add sticks and matchStick3_0 to remove one; key A has
		// the creator log its map, which the log asserts below check.
		string l_output = PlayerRun.Play("wait 4;tap btnPlay;tap btnLvlCreator1;screen;tap instructionPopup/btnExit;tap edge1_0;tap edge3_0;tap matchStick3_0;"
			+ "tap btnTestPuzzle;drag matchStick5_4 edge7_0;screen;tap btnEditPuzzle;tap edge0_1;key A;tap btnBackToLvlSelect;"
			+ "tap btnLvlCreator2;tap 148 244;key A;tap btnInstruction;screen;quit");

		string[] l_screens = PlayerRun.Screens(l_output);
		Assert.Contains("\"Tap an edge to add a matchstick", l_screens[1]);
		Assert.Contains("Puzzle/matchStick5_4/stick (242,264 32x3)", l_screens[2]);
		Assert.Contains("levelCreatorUi/btnEditPuzzle", l_screens[2]);
		Assert.Contains("[log] s-sssssssssss\n|ssssssssssss\nsssssssssssss\n", l_output);
		// The character class accepts either slash in the second map, which comes from the tap on
		// point 148,244 in the second creator slot.
		Assert.Matches(@"\[log\] sssssssssssss\ns[/\\]sssssssssss\n", l_output);
		Assert.Contains("\"Tap an edge to add a matchstick", l_screens[3]);
	}

	[Fact]
	public void Puzzle_creator_is_not_judged_when_test_mode_reaches_its_999_moves()
	{
		string l_script = "wait 4;tap btnPlay;tap btnLvlCreator1;tap instructionPopup/btnExit;tap btnTestPuzzle;";
		// 999 drags go back and forth; the last one (i = 998, even) goes to edge7_0, which gives
		// the 242,264 place asserted below, the same one the creator test shows after that drag.
		for (int i = 0; i < 999; i++)
			l_script += i % 2 == 0 ? "drag matchStick5_4 edge7_0;" : "drag matchStick5_4 edge5_4;";
		// Waiting 1.5 seconds is longer than the 1.3 by which the wrong-answer test sees a failed
		// board reset, so a judgement would have shown.
		string l_output = PlayerRun.Play(l_script + "wait 1.5;screen;quit");

		Assert.DoesNotContain("[sound] failed", l_output);
		Assert.DoesNotContain("[exception]", l_output);
		Assert.Contains("Puzzle/matchStick5_4/stick (242,264 32x3)", PlayerRun.LastListing(l_output));
	}

	[Fact]
	public void Key_R_wipes_the_saved_progress_so_the_next_start_is_a_first_run()
	{
		string l_prefs = PlayerRun.Prefs("i firstrundata 1;i hintids 0;i levels/level_2 2");
		// The first run only presses R; the second run, on the same file, must see defaults again.
		PlayerRun.Play("wait 4;key R;quit", l_prefs);
		string l_output = PlayerRun.Play("wait 4;tap btnPlay;screen;tap btnLvl1;tap instructionPopup/btnExit;screen;quit", l_prefs);

		string[] l_screens = PlayerRun.Screens(l_output);
		Assert.Contains("levelSelectUI_A/btnLvl2 (136,216 48x32) button_disabled", l_screens[1]);
		// A wiped run has the starting 5 hints.
		Assert.Contains("label (24,14 48x21) \"x5\"", l_screens[2]);
	}

	[Fact]
	public void Progress_levels_settings_hints_and_achievements_survive_a_restart()
	{
		string l_prefs = PlayerRun.NewPrefs();
		// The first run spends one hint, clears level 1, turns the music off in settings and
		// shares to unlock the first achievement, all saved to the same file.
		PlayerRun.Play(LEVEL_1 + "tap btnShowHint;tap showHintPopup/btnExit;" + Levels.Solve(1) + ";tap levelClearPopup/btnExit;"
			+ "tap btnBackToMain;tap btnSettings;tap btnBgm;tap settingsPopup/btnExit;tap btnPlay;tap btnLvl1;tap instructionPopup/btnExit;tap gamePlayUi/btnFacebook;quit", l_prefs);
		string l_output = PlayerRun.Play("wait 4;tap btnAchievements;screen;tap btnBackToMain;tap btnPlay;screen;tap btnLvl1;tap instructionPopup/btnExit;screen;quit", l_prefs);

		string[] l_screens = PlayerRun.Screens(l_output);
		// The title music starts at volume 0 because of the saved setting.
		Assert.Contains("[sound] matchstickBgm volume 0 loop", l_screens[0]);
		Assert.Contains("AchievementsUi/achieve0 (16,224 48x48) achieveIcon0", l_screens[1]);
		Assert.Contains("levelSelectUI_A/imgFinLvl1 ", l_screens[2]);
		Assert.Contains("levelSelectUI_A/btnLvl2 (136,216 48x32) button\n", l_screens[2]);
		// 5 starting hints less the one spent gives 4.
		Assert.Contains("label (24,14 48x21) \"x4\"", l_screens[3]);
	}

	[Fact]
	public void Board_check_passes_any_listed_solution_and_fails_a_board_missing_a_solution_stick()
	{
		// Solve(1, 3) picks another listed answer for level 1, which must clear just as the
		// default one does.
		string l_other = PlayerRun.Play(LEVEL_1 + Levels.Solve(1, 3) + ";quit");
		Assert.Contains("[sound] cleared volume 1", l_other);

		string[] l_removals = Levels.Solve(3).Split(';');
		(int x, int y) l_kept = Levels.Sections("level_3")[2].First();
		string l_wrong = PlayerRun.Play("wait 4;tap btnPlay;tap btnLvl3;tap instructionPopup/btnExit;" + l_removals[0] + ";" + l_removals[1]
			+ ";tap matchStick" + l_kept.x + "_" + l_kept.y + ";quit",
			PlayerRun.Prefs("i levels/level_3 1"));
		Assert.Contains("[sound] failed volume 1", l_wrong);
		Assert.DoesNotContain("cleared", l_wrong);
	}
}
