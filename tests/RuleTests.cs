/*
 * Checks rules through the game's own classes in this process rather than through the player. The
 * static constructor sends PlayerPrefs to a fresh file and discards the engine's printed output;
 * the collection attribute keeps these tests from running at the same time, since they share the
 * game's statics. Each test removes the listeners it adds to EventManager, so later tests do not
 * receive its events. The level-status test alone plays through IsolatedGame, whose separate load
 * context has its own copy of those statics.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules the game rests on, through the game's own classes in this process. They share the game's
/// statics, so they run one after another against one fresh PlayerPrefs file.
/// </summary>
[Collection("game statics")]
public class RuleTests
{
	/// <summary>
	/// Runs before the class's first use, so no test writes to an earlier PlayerPrefs file or
	/// floods the test output.
	/// </summary>
	static RuleTests()
	{
		Engine.prefsPath = PlayerRun.NewPrefs();
		Engine.output = TextWriter.Null;
	}

	/// <summary>
	/// Counts Init calls; Run does nothing, so only entering a state is measured.
	/// </summary>
	private class CountingState : StateMachine.State
	{
		public int inits;
		public override void Init(StateMachine p_machine) { base.Init(p_machine); inits++; }
		public override void Run(int p_depth) { }
	}

	[Fact]
	public void StateMachine_unknown_state_throws_and_a_left_state_is_initialised_again()
	{
		StateMachine l_machine = new StateMachine();
		CountingState l_a = new CountingState();
		l_machine.Add("a", l_a);
		// The unknown name must raise exactly System.Exception, since Assert.Throws does not
		// accept subclasses.
		Assert.Throws<System.Exception>(() => l_machine.GoToState("b"));

		l_machine.GoToState("a");
		l_machine.Run();
		l_machine.Run();
		// Two Run calls after one entry still give one Init, and Init hands the state its machine.
		Assert.Equal(1, l_a.inits);
		Assert.Same(l_machine, l_a.stateController);

		// Going to "none" does not throw as "b" did, and leaving and re-entering "a" runs Init a
		// second time.
		l_machine.GoToState("none");
		l_machine.GoToState("a");
		l_machine.Run();
		Assert.Equal(2, l_a.inits);
	}

	[Fact]
	public void EventManager_dispatch_reaches_every_listener_with_its_data()
	{
		// With no listener registered, a dispatch reaches nobody and does not throw.
		EventManager.DispatchTriggerEvent("test", GameTriggerConstant.TRIGGER_GAME_PLAY, 7);
		EventManager.DispatchTriggerEvent("test", GameTriggerConstant.TRIGGER_LEVEL_RESET);

		List<string> l_seen = new List<string>();
		// Expected order: both listeners in registration order for each dispatch; the ID prints by
		// name, and a dispatch without data adds empty text.
		EventHandler l_first = (p_caller, p_event) => l_seen.Add("first " + p_caller + " " + p_event.ID + " " + p_event.data);
		EventHandler l_second = (p_caller, p_event) => l_seen.Add("second " + p_event.data);
		EventManager.AddTriggerListener(l_first);
		EventManager.AddTriggerListener(l_second);
		EventManager.DispatchTriggerEvent("test", GameTriggerConstant.TRIGGER_GAME_PLAY, 7);
		EventManager.DispatchTriggerEvent("test", GameTriggerConstant.TRIGGER_LEVEL_RESET);
		EventManager.RemoveTriggerListener(l_first);
		EventManager.RemoveTriggerListener(l_second);

		Assert.Equal(new[] { "first test TRIGGER_GAME_PLAY 7", "second 7", "first test TRIGGER_LEVEL_RESET ", "second " }, l_seen);
	}

	[Fact]
	public void BonusHintHandler_every_fifth_counted_clear_earns_a_hint_and_a_hinted_clear_resets()
	{
		// The counter is static and other tests may have moved it, so it starts from zero here.
		BonusHintHandler.ResetBonusCtr();
		List<bool> l_earned = new List<bool>();
		for (int i = 0; i < 5; i++)
			l_earned.Add(BonusHintHandler.AddBonusHint(false, false));
		// Only the fifth call returns true.
		Assert.Equal(new[] { false, false, false, false, true }, l_earned);

		// Four clears, then one with a hint, as GameCore reports it: the count starts again.
		for (int i = 0; i < 4; i++)
			BonusHintHandler.AddBonusHint(false, false);
		BonusHintHandler.ResetBonusCtr();
		// After the reset, three more calls with one or neither flag set all return false.
		Assert.False(BonusHintHandler.AddBonusHint(false, true));
		Assert.False(BonusHintHandler.AddBonusHint(false, false));
		Assert.False(BonusHintHandler.AddBonusHint(true, false));
	}

	[Fact]
	public void Achievements_counter_milestone_unlocks_once_and_dispatches_the_unlock()
	{
		List<object> l_unlocked = new List<object>();
		EventHandler l_listener = (p_caller, p_event) =>
		{
			if (p_event.ID == GameTriggerConstant.TRIGGER_UNLOCK_ACHIEVEMENT)
				l_unlocked.Add(p_event.data);
		};
		EventManager.AddTriggerListener(l_listener);
		Achievements.InitializeLevelProperties();
		// Starting at 13, one update does not unlock; after a second update and FailCtr set to 14,
		// exactly one unlock has been dispatched, so repeated updates do not unlock twice.
		Achievements.FailCtr = 13;
		Achievements.UpdateFailCtr();
		Assert.Empty(l_unlocked);
		Achievements.UpdateFailCtr();
		Achievements.FailCtr = 14;
		Achievements.UpdateFailCtr();
		EventManager.RemoveTriggerListener(l_listener);

		Assert.Equal(new object[] { Achievements.THE_PATIENT }, l_unlocked);
		Assert.True(Achievements.IsAchievementUnlocked(Achievements.THE_PATIENT));
		// The unlock is kept in PlayerPrefs under ACHIEVEMENT_ID plus the achievement id.
		Assert.Equal(Achievements.UNLOCKED, PlayerPrefs.GetInt(Achievements.ACHIEVEMENT_ID + Achievements.THE_PATIENT));
	}

	/// <summary>
	/// The sticks of one section, each checked to lie on an edge of the playing area of the same
	/// orientation.
	/// </summary>
	private static HashSet<(int, int)> Sticks(level_builder p_level, List<string> p_rows, System.Func<int, int, level_builder.Orientation> p_orientation)
	{
		HashSet<(int, int)> l_sticks = new HashSet<(int, int)>();
		for (int y = 0; y < p_rows.Count; y++)
		{
			for (int x = 0; x < p_rows[y].Length; x++)
			{
				level_builder.Orientation l_orientation = p_orientation(x, y);
				// Positions with no orientation are empty; every stick must share its orientation
				// with the playing-area edge at that position.
				if (l_orientation == level_builder.Orientation.none)
					continue;
				Assert.Equal(p_level.GetLevelEdgeOrientation(x, y), l_orientation);
				l_sticks.Add((x, y));
			}
		}
		return l_sticks;
	}

	[Fact]
	public void Every_level_parses_with_sticks_on_edges_and_solutions_exactly_numMoves_away()
	{
		LevelIdConstant.InitializeLevelProperties();
		// A move level keeps the stick count and leaves numMoves puzzle positions empty; a removal
		// level keeps a subset and drops numMoves sticks, such as 7 sticks down to 5 for a
		// numMoves of 2.
		foreach (string l_id in LevelIdConstant.ID_LEVEL)
		{
			level_builder l_level = new level_builder(l_id);
			LevelIdConstant.LevelProperties l_properties = LevelIdConstant.LEVEL_PROPERTIES[l_id];
			HashSet<(int, int)> l_puzzle = Sticks(l_level, l_level.puzzle, l_level.GetPuzzleEdgeOrientation);
			Assert.True(l_level.numberOfSolutions > 0, l_id);
			for (int i = 0; i < l_level.numberOfSolutions; i++)
			{
				HashSet<(int, int)> l_solution = Sticks(l_level, l_level.answers[i], (x, y) => l_level.GetSolutionEdgeOrientation(i, x, y));
				if (l_properties.isMove)
					Assert.True(l_solution.Count == l_puzzle.Count && l_puzzle.Except(l_solution).Count() == l_properties.numMoves, l_id);
				else
					Assert.True(l_solution.IsSubsetOf(l_puzzle) && l_puzzle.Count - l_solution.Count == l_properties.numMoves, l_id);
			}
		}
	}

	[Fact]
	public void Level_builder_splits_sections_at_blank_lines_and_makes_two_diagonals_of_an_X()
	{
		List<GameObject> l_grids = new List<GameObject>();
		// Grids are collected as the builders send them during construction; index 1 is taken as
		// level_creator2's grid.
		EventHandler l_grid = (p_caller, p_event) =>
		{
			if (p_event.ID == GameTriggerConstant.TRIGGER_SEND_GRID_INSTANCE)
				l_grids.Add((GameObject)p_event.data);
		};
		EventManager.AddTriggerListener(l_grid);
		level_builder l_level = new level_builder("levels/level_1");
		level_builder l_creator = new level_builder("levels/level_creator2");
		EventManager.RemoveTriggerListener(l_grid);

		// level_1 gives 7 playing-area rows, 7 puzzle rows and 4 solutions.
		Assert.Equal(new[] { 7, 7, 4 }, new[] { l_level.playingArea.Count, l_level.puzzle.Count, l_level.numberOfSolutions });
		Assert.Equal(7, l_level.answers[3].Count);
		Assert.Empty(l_creator.answers);
		// An X at position (1,1) holds both diagonal flags, and the grid builds one edge child per
		// diagonal, both named edge1_1.
		Assert.Equal(level_builder.Orientation.diagonalLeft | level_builder.Orientation.diagonalRight, l_creator.GetLevelEdgeOrientation(1, 1));
		List<string> l_tags = new List<string>();
		foreach (Transform l_edge in l_grids[1].transform)
		{
			if (l_edge.name == "edge1_1")
				l_tags.Add(l_edge.gameObject.tag);
		}
		Assert.Equal(new[] { "LeftDiag", "RightDiag" }, l_tags);
	}

	[Fact]
	public void Level_status_reads_level_0_as_open_and_past_the_last_level_as_locked_without_writing_it()
	{
		// The play runs the game's startup in a separate load context, so its GameCoreWrapper
		// instance and statics are apart from this class's.
		IsolatedGame l_game = new IsolatedGame();
		string l_prefs = PlayerRun.NewPrefs();
		l_game.Play("wait 4", l_prefs);
		// dynamic is needed because the instance's type comes from the other load context; results
		// are cast to int to compare with this copy's constants.
		dynamic l_core = l_game.Static("GameCoreWrapper", "Instance");

		Assert.Equal(GameCoreWrapper.LEVEL_STATS_OPEN, (int)l_core.GetLevelStatus(0));
		Assert.Equal(GameCoreWrapper.LEVEL_STATS_OPEN, (int)l_core.GetLevelStatus(1));
		// With 60 levels, level 0 reads as open and 61 as locked.
		Assert.Equal(GameCoreWrapper.LEVEL_STATS_LOCKED, (int)l_core.GetLevelStatus(61));
		// Setting level 61 is ignored: it still reads as locked and no level_61 key reaches the
		// prefs file.
		l_core.SetLevelStatus(61, GameCoreWrapper.LEVEL_STATS_FINISHED);
		Assert.Equal(GameCoreWrapper.LEVEL_STATS_LOCKED, (int)l_core.GetLevelStatus(61));
		Assert.DoesNotContain("level_61", File.ReadAllText(l_prefs));
	}
}
