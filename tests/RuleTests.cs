using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules the jobs rest on, through the game's own classes in this process. They share the game's
/// statics, so they run one after another against one fresh PlayerPrefs file.
/// </summary>
[Collection("game statics")]
public class RuleTests
{
	static RuleTests()
	{
		Engine.prefsPath = PlayerRun.NewPrefs();
		Engine.output = TextWriter.Null;
	}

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
		Assert.Throws<System.Exception>(() => l_machine.GoToState("b"));

		l_machine.GoToState("a");
		l_machine.Run();
		l_machine.Run();
		Assert.Equal(1, l_a.inits);
		Assert.Same(l_machine, l_a.stateController);

		l_machine.GoToState("none");
		l_machine.GoToState("a");
		l_machine.Run();
		Assert.Equal(2, l_a.inits);
	}

	[Fact]
	public void EventManager_dispatch_reaches_every_listener_with_its_data()
	{
		List<string> l_seen = new List<string>();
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
		BonusHintHandler.ResetBonusCtr();
		List<bool> l_earned = new List<bool>();
		for (int i = 0; i < 5; i++)
			l_earned.Add(BonusHintHandler.AddBonusHint(false, false));
		Assert.Equal(new[] { false, false, false, false, true }, l_earned);

		// Four clears, then one with a hint, as GameCore reports it: the count starts again.
		for (int i = 0; i < 4; i++)
			BonusHintHandler.AddBonusHint(false, false);
		BonusHintHandler.ResetBonusCtr();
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
		Achievements.FailCtr = 13;
		Achievements.UpdateFailCtr();
		Assert.Empty(l_unlocked);
		Achievements.UpdateFailCtr();
		Achievements.FailCtr = 14;
		Achievements.UpdateFailCtr();
		EventManager.RemoveTriggerListener(l_listener);

		Assert.Equal(new object[] { Achievements.THE_PATIENT }, l_unlocked);
		Assert.True(Achievements.IsAchievementUnlocked(Achievements.THE_PATIENT));
		Assert.Equal(Achievements.UNLOCKED, PlayerPrefs.GetInt(Achievements.ACHIEVEMENT_ID + Achievements.THE_PATIENT));
	}
}
