/*
 * Plays the menus and popups the way a user does: each test sends a script of waits, taps,
 * back-key presses and screen commands to a fresh player process through PlayerRun and checks the
 * printed lines. Screens splits the output at each screen command, so element 1 holds the first
 * listing, and LastListing keeps only the final listing without later output. Tests that need
 * state across launches pass one PlayerPrefs path to several runs, so each run starts from what
 * the previous one saved.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>
/// The menus and popups, played from the player as a user plays them, each run in its own process.
/// </summary>
public class MenuTests
{
	[Fact]
	public void Launch_shows_the_loading_scene_then_the_main_menu_after_3_seconds()
	{
		// The screens at 2.9 and 3.2 seconds fall on either side of the 3-second switch to the
		// main menu.
		string l_output = PlayerRun.Play("wait 2.9;screen;wait 0.3;screen;quit");

		// Everything printed before the main scene loads counts as the loading scene's output.
		string l_loading = l_output.Substring(0, l_output.IndexOf("[level] MainScene"));
		Assert.Contains("PushNotification.requestPush(\"device-0001\", \"YOUR_PUSH_APP_ID\", \"en\")", l_loading);
		Assert.Contains("currentActivity.displayAds()", l_loading);
		Assert.Contains("currentActivity.changeAdsPos(48)", l_loading);
		Assert.DoesNotContain("mainMenuUI", l_loading);
		// The last listing is the one taken at 3.2 seconds, after the switch.
		Assert.Contains("mainMenuUI/btnPlay", PlayerRun.LastListing(l_output));
		Assert.DoesNotContain("[exception]", l_output);
	}

	[Fact]
	public void Settings_toggles_change_buttons_and_volumes_and_are_kept_after_a_restart()
	{
		// NewPrefs only makes a path, and passing it to both runs lets the second launch read the
		// toggles the first one saved.
		string l_prefs = PlayerRun.NewPrefs();
		string l_first = PlayerRun.Play("wait 4;tap btnSettings;tap btnSfx;tap btnBgm;screen;quit", l_prefs);
		Assert.Contains("settingsPopup/btnSfx (160,160 64x32) btn_off", PlayerRun.LastListing(l_first));
		Assert.Contains("settingsPopup/btnBgm (256,160 64x32) btn_off", PlayerRun.LastListing(l_first));
		// With sound effects off, even the button's own click plays at volume 0.
		Assert.Contains("[sound] genericButton volume 0", l_first);

		// The listing is taken before tapping btnSfx, so it still shows the saved off state; that
		// tap then turns effects back on.
		string l_second = PlayerRun.Play("wait 4;tap btnSettings;screen;tap btnSfx;tap settingsPopup/btnExit;quit", l_prefs);
		Assert.Contains("[sound] matchstickBgm volume 0 loop", l_second);
		Assert.Contains("settingsPopup/btnSfx (160,160 64x32) btn_off", PlayerRun.LastListing(l_second));
		// Trim drops trailing whitespace so EndsWith checks that the exit tap's click at volume 1
		// is the last thing printed before quit.
		Assert.EndsWith("[sound] genericButton volume 1", l_second.Substring(0, l_second.IndexOf("[player] quit")).Trim());
	}

	[Fact]
	public void Info_popup_shows_the_about_text_and_closes()
	{
		string l_output = PlayerRun.Play("wait 4;tap btnInfo;screen;tap infoPopup/btnExit;screen;quit");

		Assert.Contains("label (96,136 288x114) \"Move or remove matchsticks to solve 60 puzzles", l_output);
		// After the exit tap the final listing must not hold the popup.
		Assert.DoesNotContain("infoPopup", PlayerRun.LastListing(l_output));
		// The trailing newline makes the match exact, so a state such as button_disabled would not
		// pass.
		Assert.Contains("mainMenuUI/btnInfo (208,275 64x32) button\n", PlayerRun.LastListing(l_output));
	}

	[Fact]
	public void Feedback_popup_shows_its_text_and_send_opens_the_email_composer()
	{
		string l_output = PlayerRun.Play("wait 4;tap btnFeedback;screen;tap btnSend;quit");

		Assert.Contains("\"We would love to hear from you!", PlayerRun.LastListing(l_output));
		Assert.Contains("[log] EtceteraAndroid.showEmailComposer to dorritor.app@evtarel.com.cn subject \"Match Stick Support\"", l_output);
	}

	[Fact]
	public void Exit_popup_no_closes_it_and_yes_ends_the_player()
	{
		// btnYes ends the player, so the following wait is never echoed, and the only listing is
		// the one taken after btnNo.
		string l_output = PlayerRun.Play("wait 4;tap btnExit;tap btnNo;screen;tap btnExit;tap btnYes;wait 1;quit");

		Assert.DoesNotContain("exitPopup", PlayerRun.LastListing(l_output));
		Assert.Contains("[player] tap btnYes", l_output);
		Assert.DoesNotContain("[player] wait 1", l_output);
	}

	[Fact]
	public void Main_menu_links_call_the_game_hall_open_more_games_and_log_the_social_buttons()
	{
		string l_output = PlayerRun.Play("wait 4;tap btnGameHall;tap btnMoreGames;tap btnFacebook;tap btnTwitter;quit");

		Assert.Contains("currentActivity.requestGameHallMethod(\"showHall\", [])", l_output);
		Assert.Contains("[url] https://play.google.com/store/apps/developer?id=DORRITOR+PH+play", l_output);
		Assert.Contains("[log] FACEBOOK", l_output);
		Assert.Contains("[log] TWITTER", l_output);
	}

	[Fact]
	public void Level_select_shows_three_pages_of_locked_open_and_finished_levels()
	{
		// PlayerRun.Prefs writes these as tab-separated lines; level_1 stored as 2 shows as
		// finished and level_2 stored as 1 as open, while level_3 has no entry and shows disabled.
		string l_prefs = PlayerRun.Prefs("i levels/level_1 2;i levels/level_2 1");
		string l_output = PlayerRun.Play("wait 4;tap btnPlay;screen;tap btnNextSet;tap btnNextSet;screen;tap btnBackToMain;screen;quit", l_prefs);

		// Element 0 is output before the first screen command, so indexes 1 to 3 are the first
		// page, the third page and the main menu.
		string[] l_screens = PlayerRun.Screens(l_output);
		Assert.Contains("levelSelectUI_A/btnLvl1 (56,216 48x32) button\n", l_screens[1]);
		Assert.Contains("levelSelectUI_A/imgFinLvl1 ", l_screens[1]);
		Assert.Contains("levelSelectUI_A/btnLvl2 (136,216 48x32) button\n", l_screens[1]);
		// The trailing space keeps this from matching imgFinLvl20 to imgFinLvl29, which share the
		// prefix.
		Assert.DoesNotContain("imgFinLvl2 ", l_screens[1]);
		Assert.Contains("levelSelectUI_A/btnLvl3 (216,216 48x32) button_disabled", l_screens[1]);
		Assert.DoesNotContain("btnPrevSet", l_screens[1]);
		// Level 41 takes level 1's position, so each page holds 20 buttons and the third page runs
		// 41 to 60.
		Assert.Contains("levelSelectUI_A/btnLvl41 (56,216 48x32) button_disabled", l_screens[2]);
		Assert.Contains("levelSelectUI_A/btnLvl60 ", l_screens[2]);
		Assert.DoesNotContain("btnNextSet", l_screens[2]);
		Assert.DoesNotContain("btnLvl20 ", l_screens[2]);
		Assert.Contains("mainMenuUI/btnPlay", l_screens[3]);
	}

	[Fact]
	public void Back_key_opens_the_exit_popup_closes_popups_and_goes_back_from_each_screen()
	{
		// Five listings follow: exit popup opened, exit popup closed, back from level select, back
		// from achievements, and back from a level with its instructions popup, which takes two
		// presses.
		string l_output = PlayerRun.Play("wait 4;key Escape;screen;key Escape;screen;tap btnPlay;key Escape;screen;"
			+ "tap btnAchievements;key Escape;screen;tap btnPlay;tap btnLvl1;key Escape;key Escape;screen;quit");

		string[] l_screens = PlayerRun.Screens(l_output);
		Assert.Contains("exitPopup/btnYes", l_screens[1]);
		Assert.DoesNotContain("exitPopup", l_screens[2]);
		Assert.Contains("mainMenuUI/btnPlay", l_screens[3]);
		Assert.DoesNotContain("levelSelectUI_A", l_screens[3]);
		Assert.Contains("mainMenuUI/btnPlay", l_screens[4]);
		Assert.DoesNotContain("AchievementsUi", l_screens[4]);
		Assert.Contains("levelSelectUI_A/btnLvl1", l_screens[5]);
		Assert.DoesNotContain("Puzzle/", l_screens[5]);
	}

	[Fact]
	public void Rate_popup_shows_on_the_fifth_launch_and_more_apps_popup_on_the_third()
	{
		// One prefs path across all ten launches, so the launch counts add up.
		string l_prefs = PlayerRun.NewPrefs();
		List<string> l_launches = new List<string>();
		l_launches.Add(PlayerRun.Play("wait 3.5;screen", l_prefs));
		l_launches.Add(PlayerRun.Play("wait 3.5;screen", l_prefs));
		l_launches.Add(PlayerRun.Play("wait 3.5;screen;tap btnDLYes;screen", l_prefs));
		l_launches.Add(PlayerRun.Play("wait 3.5;screen", l_prefs));
		// Remind later on the fifth launch brings the rate popup back five launches later, on the
		// tenth.
		l_launches.Add(PlayerRun.Play("wait 3.5;screen;tap btnRemindLater;screen", l_prefs));
		for (int i = 0; i < 4; i++)
			l_launches.Add(PlayerRun.Play("wait 3.5;screen", l_prefs));
		l_launches.Add(PlayerRun.Play("wait 3.5;screen;tap btnRateApp;screen", l_prefs));

		for (int i = 0; i < l_launches.Count; i++)
		{
			// Index i is launch i + 1: the more-games popup shows only on the third launch and the
			// rate popup only on the fifth and tenth.
			Assert.Equal(i == 2, l_launches[i].Contains("dlMorePopup/btnDLYes"));
			Assert.Equal(i == 4 || i == 9, l_launches[i].Contains("rateAppPopup/btnRateApp"));
		}
		Assert.Contains("\"Free games\\n Would you like to download more free games?\"", l_launches[2]);
		Assert.Contains("[url] http://mymenue.com/pogi/ako2.php?pname=com.example.matchstickpuzzles", l_launches[2]);
		Assert.Contains("\"Enjoying the puzzles? Please take a moment to rate the game.\"", l_launches[4]);
		// After Remind later the final listing of the fifth launch no longer holds the popup.
		Assert.DoesNotContain("rateAppPopup", PlayerRun.LastListing(l_launches[4]));
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.tacotyph.games.puzzle.matchstickpuzzles", l_launches[9]);
		// Tapping rate on the tenth launch closes the popup and leaves the main menu's Play button
		// enabled.
		Assert.Contains("mainMenuUI/btnPlay (48,275 64x32) button\n", PlayerRun.LastListing(l_launches[9]));
	}

	[Fact]
	public void Language_the_game_does_not_list_falls_back_to_english()
	{
		// A language code the game has no text for still gets the English info text.
		string l_output = PlayerRun.Play("wait 4;tap btnInfo;screen;quit", null, new Dictionary<string, string> { { "PLAYER_LANGUAGE", "xx" } });

		Assert.Contains("java.util.Locale.getDefault().getLanguage() -> \"xx\"", l_output);
		Assert.Contains("\"Move or remove matchsticks to solve 60 puzzles", PlayerRun.LastListing(l_output));
	}
}
