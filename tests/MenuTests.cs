/*
 * Covers the main menu across real launches of the player. Every Start in a test shares the data
 * folder, so the save and counters such as loginTimes carry over between launches. The tests check
 * the splash timing, sign-in, the interstitial and rate prompt on later launches, the quit dialog,
 * leaderboards, links, audio and help pages, customer care, logout and back navigation.
 */
using Xunit;

public class MenuTests : PlayerTest
{
	/// <summary>
	/// 3.5 s gets past the splash, which the first test shows ending between 2.9 and 3.1 s.
	/// </summary>
	const string Menu = "wait 3.5";

	[Fact]
	public void LaunchSplashSignInMusicRatePromptInterstitial()
	{
		// At 2.9 s the splash is still up and sign-in has been logged, but the menu music has not
		// started.
		string o = Start("Main_Menu", "wait 2.9", "show");
		Assert.Contains("Canvas/Splash/title: SPLASH", o);
		Assert.Contains("[playgames] signed in", o);
		Assert.DoesNotContain("[sound] music", o);
		o = Run("wait 0.2", "show");
		Assert.Contains("[sound] music sounds/music/m_menu", o);
		Assert.DoesNotContain("SPLASH", o);
		Assert.DoesNotContain("show interstitial", o);
		Assert.Equal(1, Saved().loginTimes);
		// The second launch shows an interstitial and no rate prompt; the third shows the prompt
		// after only 0.1 s.
		o = Start("Main_Menu", Menu, "show");
		Assert.Contains("[tapjoy] show interstitial", o);
		Assert.DoesNotContain("Do you love", o);
		o = Start("Main_Menu", "wait 0.1", "show");
		Assert.Contains("Canvas/Dialog/message_txt: Do you love this game?", o);
		Assert.False(Saved().hasRateGame);
		// Yes opens the store page and records hasRateGame, so the prompt is not asked again.
		o = Run("press Dialog.doYesClicked");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=", o);
		Assert.True(Saved().hasRateGame);
	}

	[Fact]
	public void QuitAsksAndBackAnswersNo()
	{
		string o = Start("Main_Menu", Menu, "key escape", "show");
		Assert.Contains("Canvas/Dialog/message_txt: Are You Sure You Want To Quit?", o);
		// A second escape answers No: the dialog closes and no quit is logged.
		o = Run("key escape", "show", "wait 0.5");
		Assert.DoesNotContain("Dialog", o);
		Assert.DoesNotContain("[quit]", o);
		o = Run("press Main_Menu.quitGame", "show", "press Dialog.doYesClicked");
		Assert.Contains("Are You Sure You Want To Quit?", o);
		// The quit line must be the last output after Yes.
		Assert.EndsWith("[quit]\n", o);
	}

	[Fact]
	public void LeaderboardShowsScoreOfFinishedGameAndAchievements()
	{
		string o = StartGame(1000, "press PU_List.Play_pressed", "press Ingame_PU.PU_BoostPressed");
		// Polls every 0.5 s for up to 30 s until the defeat dialog appears.
		for (int i = 0; i < 60 && !o.Contains("Defeated"); i++) o += Run("wait 0.5", "show");
		Assert.Contains("Watch Video to Continue", o);
		o = Run("press Dialog.doNoClicked", "wait 4", "show");
		// Takes the total score from the game-over dump; an empty match means the screen never
		// showed.
		var score = System.Text.RegularExpressions.Regex.Match(o, @"Total_Score_txt: (\d+)").Groups[1].Value;
		Assert.NotEqual("", score);
		o = Run("press GAME.doBackToMM", "wait 0.1", "press Main_Menu.openRank", "press Main_Menu.openAchievement");
		Assert.Contains("[scene] Main_Menu", o);
		Assert.Matches(@"\[playgames\] leaderboard \S+: " + score + "\n", o);
		Assert.Matches(@"\[playgames\] achievements: .*ACHIEVEMENT_ID_SOLVER", o);
		// After the account toggle, the same score is still reported, following a "signed in
		// Player" line.
		o = Run("press Main_Menu.openSettings", "press Option.loginLogoutGoogle", "press Option.closeOption", "press Main_Menu.openRank");
		Assert.Matches(@"signed in Player\n(.*\n)*\[playgames\] leaderboard \S+: " + score, o);
	}

	[Fact]
	public void FacebookAndTwitterOpenTheirPages()
	{
		string o = Start("Main_Menu", Menu, "press Main_Menu.doGoToFacebook", "press Main_Menu.doGoToTwitter");
		Assert.Contains("[url] https://www.facebook.com/", o);
		Assert.Contains("[url] https://twitter.com/", o);
	}

	[Fact]
	public void PlayLoadsGameAndTutorialTurnsTutorialOn()
	{
		string o = StartGame(0, "show");
		Assert.Contains("[scene] Game", o);
		// Loading the game scene leaves the shared game state with a sound object.
		Assert.True(Game_state.inst.sound != null);
		Assert.Contains("Canvas/PU_Picker/coin_text: 0", o);
		Assert.DoesNotContain("Canvas/Tutorial", o);
		// The Tutorial button opens the game scene with the tutorial shown and stores Tutorial_on
		// in the save.
		o = Start("Main_Menu", Menu, "press Main_Menu.Tutorial", "wait 0.1", "show");
		Assert.Contains("[scene] Game", o);
		Assert.Contains("Canvas/Tutorial", o);
		Assert.True(Saved().Tutorial_on);
	}

	[Fact]
	public void AudioPageTogglesMusicAndSfxAndSavesOnClose()
	{
		string o = Start("Main_Menu", Menu, "press Main_Menu.openSettings", "press Option.openAudioSettings", "show");
		Assert.Contains("audioSetting/music_txt: MUSIC : ON", o);
		Assert.Contains("audioSetting/sfx_txt: SFX : ON", o);
		o = Run("press Option.setMusicOnOff", "press Option.setSFXOnOff", "show");
		Assert.Contains("[sound] stop sounds/music/m_menu", o);
		Assert.Contains("music_txt: MUSIC : OFF", o);
		Assert.Contains("sfx_txt: SFX : OFF", o);
		// Toggling changes the labels and the music at once, but the save still holds the old
		// values until closeOtherOption writes them.
		Assert.True(Saved().isMusicOn);
		Run("press Option.closeOtherOption");
		Assert.False(Saved().isMusicOn);
		Assert.False(Saved().isSFXOn);
		// Turning music back on restarts the menu track.
		o = Run("press Option.openAudioSettings", "press Option.setMusicOnOff", "show");
		Assert.Contains("[sound] music sounds/music/m_menu", o);
		Assert.Contains("MUSIC : ON", o);
	}

	[Fact]
	public void HelpPagesWrapWithTitle()
	{
		string o = Start("Main_Menu", Menu, "press Main_Menu.openSettings", "press Option.openHelp", "show");
		// Pages wrap: left from page 0 goes to 2, and right from 2 goes back to 0, so there are
		// three pages.
		Assert.Contains("Canvas/Settings/help/title: EXAMPLE HOW TO DRAW 0", o);
		Assert.Contains("EXAMPLE HOW TO DRAW 2", Run("press Help.help_left", "show"));
		Assert.Contains("EXAMPLE HOW TO DRAW 0", Run("press Help.help_right", "show"));
		Assert.Contains("EXAMPLE HOW TO DRAW 1", Run("press Help.help_right", "show"));
	}

	[Fact]
	public void CreditsAndCustomerCare()
	{
		string o = Start("Main_Menu", Menu, "press Main_Menu.openSettings", "press Option.openCredit", "show", "press Option.openCustCare");
		Assert.Contains("Canvas/Settings/credit/title: CREDITS", o);
		// While signed in, the support link carries the player's email and the device model.
		Assert.Matches(@"\[url\] https://studio\.example/support\.php\?.*&email=player%40example\.com&deviceModel=Desktop\n", o);
		o = Run("press Option.closeOtherOption", "press Option.loginLogoutGoogle", "press Option.openCustCare");
		Assert.Matches(@"\[url\] \S+support\.php\?\S*&deviceModel=Desktop\n", o);
		// After signing out the link keeps the device model but has no email parameter.
		Assert.DoesNotContain("email=", o);
	}

	[Fact]
	public void LogoutStartsFreshDataAndLoginReloadsCloudSave()
	{
		// 777 coins in the prepared save, shown later after logging back in.
		Prepare(st => st.coins = 777);
		string o = Start("Main_Menu", Menu, "press Main_Menu.openSettings", "show");
		Assert.Contains("Canvas/Settings/setting/login_txt: LOGOUT", o);
		o = Run("press Option.loginLogoutGoogle", "show");
		Assert.Contains("[playgames] signed out", o);
		Assert.Contains("login_txt: LOGIN", o);
		// Logging out leaves a fresh save with 0 coins.
		Assert.Equal(0, Saved().coins);
		o = Run("press Option.loginLogoutGoogle", "show", "press Option.closeOption", "press Main_Menu.openShop", "show");
		Assert.Contains("[playgames] signed in", o);
		Assert.Contains("login_txt: LOGOUT", o);
		// Logging back in brings back the 777 coins.
		Assert.Contains("Canvas/Shop/coin_txt: 777", o);
	}

	[Fact]
	public void BackAndCloseReturnPageByPage()
	{
		// Escape closes one page per press: help, then settings, then pause.
		string o = StartGame(0, "press PU_List.Play_pressed", "press GAME.PauseGame", "press GAME.openSettings", "press Option.openHelp", "key escape", "show");
		Assert.Contains("Canvas/Settings/setting/title: SETTINGS", o);
		Assert.DoesNotContain("help/title", o);
		o = Run("key escape", "show");
		Assert.DoesNotContain("Canvas/Settings", o);
		Assert.Contains("Canvas/Pause/title: PAUSE", o);
		Assert.DoesNotContain("PAUSE", Run("key escape", "show"));
		o = Start("Main_Menu", Menu, "press Main_Menu.openSettings", "press Option.openAudioSettings", "key escape", "show");
		Assert.Contains("Canvas/Settings/setting/title: SETTINGS", o);
		Assert.DoesNotContain("audioSetting", o);
		o = Run("press Option.openCredit", "press Option.closeOtherOption", "show");
		Assert.Contains("setting/title: SETTINGS", o);
		Assert.DoesNotContain("CREDITS", o);
		o = Run("key escape", "show");
		Assert.DoesNotContain("Canvas/Settings", o);
		// From the shop, escape closes only the shop; the next escape asks to quit.
		o = Run("press Main_Menu.openSettings", "press Option.closeOption", "press Main_Menu.openShop", "key escape", "show");
		Assert.DoesNotContain("Canvas/Settings", o);
		Assert.DoesNotContain("Canvas/Shop", o);
		Assert.Contains("Are You Sure You Want To Quit?", Run("key escape", "show"));
	}
}
