/*
 * GameSceneTest adds game-scene helpers on top of PlayerTest, and GameTests uses them to play real
 * rounds. Play writes a save with the tutorial off, launches the menu and presses Play. Get, G, On
 * and Robots read live objects in-process through Engine.Objects, and Until advances the game in
 * 0.1 s steps until a condition holds. The tests cover the power-up picker, the boost, slot
 * power-ups, the true/false round, pause and settings, defeat and continue, missions and sharing.
 * Each one checks "show" dumps, log lines, scene fields and the save read back through Saved, so
 * Run only works once Play has created the session.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Game-scene helpers: start a game from a prepared save, read the scene in-process, wait for a condition.</summary>
public abstract class GameSceneTest : PlayerTest
{
	/// <summary>
	/// Returns the first component of type T found on any listed object; First throws when none
	/// carries one, so the test fails instead of getting null.
	/// </summary>
	protected static T Get<T>() where T : Component => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
	/// <summary>
	/// Looked up again on every access, so after a restart or scene load it finds the current GAME
	/// rather than a stale one.
	/// </summary>
	protected static GAME G => Get<GAME>();
	/// <summary>
	/// Matches the exact name and takes the first hit; activeInHierarchy means an object under an
	/// inactive parent counts as off.
	/// </summary>
	protected static bool On(string name) => Engine.Objects.First(o => o.name == name).activeInHierarchy;
	/// <summary>
	/// A snapshot in child order; robots destroyed later compare equal to null, which the
	/// true/false test relies on.
	/// </summary>
	protected static MOMON[] Robots => Enumerable.Range(0, G.Enemy_Parent.childCount).Select(i => G.Enemy_Parent.GetChild(i).GetComponent<MOMON>()).ToArray();

	/// <summary>Menu, splash, Play from a prepared save (tutorial off); the Play Games copy of an earlier session is dropped first.</summary>
	protected string Play(Action<Settings> edit, params string[] lines)
	{
		var cloud = Path.Combine(Data, "savedgames");
		if (Directory.Exists(cloud)) Directory.Delete(cloud, true);
		// Tutorial_on is cleared before edit runs, so a test's edit can still turn it back on.
		Prepare(st => { st.Tutorial_on = false; edit(st); });
		// The 3.5 s wait outlasts the splash, which MenuTests shows ending between 2.9 and 3.1 s.
		// The 0.1 s wait lets the game scene load before the extra lines run.
		return Start("Main_Menu", "wait 3.5", "press Main_Menu.Play_Game", "wait 0.1") + Run(lines);
	}

	/// <summary>
	/// Polls about max / 0.1 times (about 400 at the default 40 s) and returns all the collected
	/// output. The final Assert turns a timeout into a "timed out" failure.
	/// </summary>
	protected string Until(Func<bool> done, float max = 40)
	{
		string r = "";
		// done is checked before each wait, so a condition that already holds returns "" without
		// advancing time.
		for (float t = 0; t < max && !done(); t += 0.1f) r += Run("wait 0.1");
		Assert.True(done(), "timed out");
		return r;
	}

	/// <summary>Plays on to the next defeat, declines a video offer, and returns at the game-over screen.</summary>
	protected string GameOver()
	{
		// After a defeat, either the continue offer or the game-over screen comes first.
		string r = Until(() => G.Dialog.gameObject.activeSelf || G.Game_Over.gameObject.activeSelf);
		if (G.Dialog.gameObject.activeSelf) r += Run("press Dialog.doNoClicked");
		return r + Until(() => G.Game_Over.gameObject.activeSelf);
	}

	/// <summary>Whether the true/false round's shown sum "a + b = c" is right.</summary>
	protected static bool Truth()
	{
		// "3 + 4 = 7" splits into ["3","+","4","=","7"], so the numbers sit at 0, 2 and 4; 3 + 4
		// == 7 gives true.
		var p = G.QTE_Question.text.Split(' ');
		return int.Parse(p[0]) + int.Parse(p[2]) == int.Parse(p[4]);
	}
}

public class GameTests : GameSceneTest
{
	[Fact]
	public void Picker_StockAndCoins_NotEnoughCoins_Play()
	{
		// Power-up 3 comes from stock, power-up 0 costs 150 (300 → 150), and power-up 1 costs more
		// than the 150 left, which opens the buy-now dialog.
		string o = Play(st => { st.coins = 300; st.PU_Have[3] = 1; },
			"press PU_List.buyOrUse_PU 3", "press PU_List.buyOrUse_PU 0", "press PU_List.buyOrUse_PU 1", "show");
		Assert.Contains("PU_Picker/PU_btn_3/stock/count: 1", o);
		Assert.Contains("PU_Picker/coin_text: 150", o);
		Assert.Contains("Dialog/message_txt: Not Enough Coins\\nDo you want to buy now?", o);
		// The first No declines buying coins; as ShopTests shows, that opens a free-video offer,
		// which the second No declines.
		o = Run("press Dialog.doNoClicked", "press Dialog.doNoClicked", "press PU_List.Play_pressed", "wait 0.1");
		Assert.Contains("[tapjoy] event ECONOMY buy_powerup Slow Calculation 0 1", o);
		var st = Saved();
		Assert.Equal(150, st.coins);
		// Slots keep the pick order, and -1 marks the empty third slot because power-up 1 was
		// never added.
		Assert.Equal(new[] { 3, 0, -1 }, st.PU_Slot);
		Assert.Equal(1, st.PU_Have[0]);
		Assert.Equal(1, st.PU_Have[3]);
		Assert.False(On("PU_Picker"));
		Assert.True(On("slot_0") && On("slot_1") && !On("slot_2"));
	}

	[Fact]
	public void Boost_TimesOut_ThenBought()
	{
		// One stock of power-up 0 in slot 0 and 1500 coins, enough for the 1000-coin boost offered
		// at the start.
		string o = Play(st => { st.coins = 1500; st.PU_Have[0] = 1; st.PU_Slot = new[] { 0, -1, -1 }; }, "press PU_List.Play_pressed", "show");
		Assert.Contains("boostBtn/boostTxt: +100", o);
		Assert.Contains("boostBtn/priceTxt: 1000", o);
		Assert.False(On("slot_0"));
		// The boost offer lasts about 3 s; once it lapses the slot shows and no coins are spent.
		Run("wait 3.1");
		Assert.True(On("slot_0"));
		Assert.False(On("boostBtn"));
		Assert.Equal(1500, Saved().coins);

		// Restarting returns to the picker; buying the boost this time leaves 1500 − 1000 = 500.
		o = Run("press GAME.doGame_Restart", "press PU_List.Play_pressed", "press Ingame_PU.PU_BoostPressed");
		Assert.Contains("[tapjoy] event GAME buy_powerup_booster 1", o);
		Assert.Equal(500, Saved().coins);
		var burst = new System.Collections.Generic.HashSet<MOMON>();
		// Robots is re-read on every poll and unioned, so each robot seen leaving state 0 is
		// counted once. slot_0 showing again marks the end of the boost.
		Until(() => { burst.UnionWith(Robots.Where(r => r.get_State() != 0)); return On("slot_0"); });
		Assert.Equal(20, burst.Count);
		// The 100 points match the "+100" label checked earlier.
		Assert.Contains("Canvas/ScoreBoard: 100", Run("show"));
	}

	[Fact]
	public void PowerUpsFromSlots_LaserSlowBlast_WithCooldowns()
	{
		// Laser Beam in slot 0 (its cooldown is its own 240 s, not Slow Calculation's 145 s).
		Play(st => { st.PU_Have = new[] { 1, 1, 1, 0, 0, 0, 0 }; st.PU_Slot = new[] { 2, 0, 1 }; }, "press PU_List.Play_pressed", "wait 0.5",
			"press Ingame_PU.PU_Pressed 0", "wait 1");
		// Slot 0 holds power-up 2 because PU_Slot is {2, 0, 1}; isBurn is the laser's running
		// flag.
		Assert.True(G.isBurn);
		// After about 1 s of a 240 s cooldown the timer reads 3:59; "3:5" matches anything from
		// 3:50 to 3:59.
		Assert.Contains("slot_0/timer: 3:5", Run("show"));
		Until(() => !G.isBurn);
		Assert.False(G.Dialog.gameObject.activeSelf);
		// Pressing slot 0 again during its cooldown starts nothing; slot 1 holds power-up 0, which
		// sets slow motion.
		Run("press Ingame_PU.PU_Pressed 0", "press Ingame_PU.PU_Pressed 1", "wait 1");
		Assert.False(G.isBurn);
		Assert.True(G.isSlowMotion);
		string o = Run("show");
		Assert.Contains("slot_0/timer: 3:4", o);
		Assert.Contains("slot_1/timer: 0:13", o);
		// n > 3 makes the next check meaningful: slot 2 must destroy every robot on screen for one
		// point each, giving score + n.
		int score = G.Score, n = Robots.Length;
		Assert.True(n > 3);
		Run("press Ingame_PU.PU_Pressed 2", "wait 1.5");
		Assert.Equal(score + n, G.Score);
		Assert.False(G.Dialog.gameObject.activeSelf || G.Game_Over.gameObject.activeSelf);
		// Each of the three power-ups was used once from a stock of one, leaving all three at 0.
		Assert.Equal(new[] { 0, 0, 0 }, Saved().PU_Have.Take(3));
	}

	[Fact]
	public void TrueFalseRound_FromQteBonus_ThreeRightClearTheScreen()
	{
		Play(st => { }, "press PU_List.Play_pressed", "wait 3");
		s.Place("qte_bonus", 0, 300);
		// Waits for the round to switch on after a qte_bonus is placed.
		Until(() => G.QTE_isOn);
		string o = Run("show");
		Assert.Matches(@"QTE_Layer/QTE_Question: \d \+ \d = \d", o);
		Assert.Contains("QTE_Layer/QTE_rightBtn/label: TRUE", o);
		var robots = Robots;
		// The first robot's height is recorded to show that robots stay frozen during the round.
		float y = robots[0].transform.position.y;
		// A deliberately wrong answer after 1.6 s; the loop checks that the round keeps going and
		// still needs three right answers.
		Run("wait 1.6", Truth() ? "press GAME.Wrong_Answer" : "press GAME.Right_Answer");
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(y, robots[0].transform.position.y);
			Run(Truth() ? "press GAME.Right_Answer" : "press GAME.Wrong_Answer");
		}
		Assert.False(G.QTE_isOn);
		// One point per right answer: three answers give 3.
		Assert.Contains("Canvas/ScoreBoard: 3", Run("show"));
		Assert.All(robots, r => Assert.True(r == null || r.get_State() >= 3));
		Run("wait 1.5");
		// Each robot cleared by the round adds one point about 1.5 s later: 3 + robots.Length.
		Assert.Equal(3 + robots.Length, G.Score);
	}

	[Fact]
	public void PauseResume_Settings_Restart_Quit()
	{
		Play(st => { }, "press PU_List.Play_pressed", "wait 1");
		var r = Robots[0].transform;
		float y = r.position.y;
		string o = Run("press GAME.PauseGame", "wait 1", "show");
		Assert.Contains("Canvas/Pause/title: PAUSE", o);
		// While paused the robot keeps its height; after Resume it falls, so y decreases.
		Assert.True(r.position.y == y);
		Run("press GAME.Resume", "wait 0.5");
		Assert.True(r.position.y < y && !On("Pause"));
		// Escape toggles pause on and off.
		Run("key escape");
		Assert.True(G._paused && On("Pause"));
		Run("key escape");
		Assert.False(G._paused || On("Pause"));
		// Going to the background shows an interstitial, and coming back leaves the game paused.
		o = Run("background");
		Assert.Contains("[tapjoy] show interstitial", o);
		Run("foreground");
		Assert.True(G._paused && On("Pause"));
		Assert.Contains("Settings/setting/title: SETTINGS", Run("press GAME.openSettings", "show"));
		Run("key escape");
		Assert.True(On("Pause") && !On("Settings"));
		// Three escapes unwind audio → settings → pause → playing. Music was switched off, so no
		// sound resume is logged.
		o = Run("press GAME.openSettings", "press Option.openAudioSettings", "press Option.setMusicOnOff", "key escape", "key escape", "key escape");
		Assert.False(G._paused);
		Assert.DoesNotContain("[sound] resume", o);
		Run("press GAME.PauseGame");
		Assert.Contains("Dialog/message_txt: Restart Game?", Run("press GAME.restartGame", "show"));
		Run("key escape");
		Assert.True(On("Pause") && !On("Dialog"));
		// Confirming the restart empties the field and reopens the picker.
		o = Run("press GAME.restartGame", "press Dialog.doYesClicked", "wait 0.1");
		Assert.Contains("[tapjoy] event GAME restart_game 1", o);
		Assert.True(On("PU_Picker") && !On("Pause"));
		Assert.Empty(Robots);
		o = Run("press PU_List.Play_pressed", "press GAME.backToMainMenu", "show");
		Assert.Contains("Dialog/message_txt: Are You Sure You Want To Quit?", o);
		Assert.Contains("[scene] Main_Menu", Run("press Dialog.doYesClicked"));
		Assert.Equal("Main_Menu", s.Scene);
	}

	[Fact]
	public void Defeat_VideoContinue_GameOver_PlayAgain()
	{
		// With a level 1 save and no power-ups, the player is defeated without any input.
		Play(st => st.Level = 1, "press PU_List.Play_pressed");
		Until(() => G.Dialog.gameObject.activeSelf);
		Assert.Contains("Dialog/message_txt: Oh No!You are Defeated!", Run("show"));
		Assert.Contains("[tapjoy] show reward_video", Run("press Dialog.doYesClicked", "wait 0.1"));
		Assert.Contains("Dialog/message_txt: You are Fully Repaired!", Run("show"));
		Run("press Dialog.doOKClicked", "wait 2.5");
		Assert.False(G._paused);
		// After the continue the field is clear of destroyed robots and scoring keeps its earlier
		// points.
		Assert.True(G.Score > 0 && Robots.All(m => m.get_State() == 0));
		// The second defeat pauses the game without another continue offer.
		Until(() => G._paused);
		Assert.False(G.Dialog.gameObject.activeSelf);
		G.addScore(50);
		string o = Until(() => G.Game_Over.gameObject.activeSelf);
		int score = G.Score;
		Assert.Contains("[tapjoy] show interstitial", o);
		o = Run("show");
		Assert.Contains("Game_Over/Total_Score_txt: " + score, o);
		// Reads the private static title list by reflection; the rank label must be one of its
		// entries.
		var med = (string[])typeof(GAME).Assembly.GetType("TEXT").GetField("MED_POOL_TITLE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.Contains(G.rank_text.GetComponent<Text>().text, med);
		var st = Saved();
		Assert.Equal(score, st.highScore);
		Assert.Equal(G.Coins, st.coins);
		Assert.True(st.coins > 0);
		Assert.Equal(1, st.NumPlay);
		Assert.Contains("[playgames] leaderboard LEADERBOARD_ID_PLACEHOLDER: " + score, Run("press GAME.openRank"));
		Assert.Contains("ACHIEVEMENT_ID_SOLVER_PLACEHOLDER", Run("press GAME.openAchievement"));
		Assert.Contains("[tapjoy] event GAME play_again 1", Run("press GAME.doGame_Restart"));
		Assert.True(On("PU_Picker") && !On("Game_Over"));
		// A second game over shows no interstitial. The high score stays at the first game's
		// score, so this game did not beat it.
		o = Run("press PU_List.Play_pressed") + GameOver();
		Assert.DoesNotContain("show interstitial", o);
		st = Saved();
		Assert.Equal(2, st.NumPlay);
		Assert.Equal(score, st.highScore);
	}

	[Fact]
	public void Missions_Panel_Complete_NextLevel_AllClear()
	{
		// Progress {25, 5, 199}: the first two targets are met, so they show no "Current" line and
		// their image is on; the third is 1 short of 200.
		string o = Play(st => { st.Level = 1; st.Progress = new[] { 25, 5, 199 }; }, "press Mission.progress", "show");
		Assert.Contains("Mission/title_txt: MISSION OBJECTIVE", o);
		Assert.Contains("Mission/level_txt: LEVEL 1", o);
		Assert.Contains("Mission/Mission1_txt: Collect 25 Scores in a Game", o);
		Assert.Contains("Mission/Mission2_txt: Perform 5 Combos in a Game", o);
		Assert.Contains("Mission/Mission3_txt: Collect 200 Coins", o);
		Assert.Contains("Mission/Current3_txt: Current : 199", o);
		Assert.DoesNotContain("Current1_txt", o);
		Assert.True(On("Mission1_img") && !On("Mission3_img"));
		Run("press Mission.close", "press PU_List.Play_pressed");
		Assert.False(On("Mission"));
		Until(() => G.Dialog.gameObject.activeSelf);
		Run("press Dialog.doYesClicked", "wait 0.1", "press Dialog.doOKClicked");
		o = GameOver();
		// Coins are read after the game ends, so the saved value must be exactly this plus the
		// 1500 reward.
		long coins = G.Coins;
		o += Run("show");
		Assert.Contains("Mission/title_txt: MISSION COMPLETE", o);
		Assert.Contains("Mission/reward/reward_txt: 1500", o);
		var st = Saved();
		Assert.Equal(2, st.Level);
		Assert.Equal(coins + 1500, st.coins);
		Assert.Equal(new[] { 0, 0, 0 }, st.Progress);
		o = Run("press Mission.close", "show");
		Assert.Contains("Mission/title_txt: NEW MISSION", o);
		Assert.Contains("Mission/level_txt: LEVEL 2", o);
		Assert.Contains("Mission/Mission1_txt: Destroy 50 X-Mathbot", o);
		Assert.Contains("Mission/Mission3_txt: Finish 2 QTEs", o);
		Assert.Contains("Mission/reward/reward_txt: 2000", o);
		Run("press Mission.close");
		Assert.False(On("Mission"));

		// Level 21 is past the last mission: the panel caps the display at LEVEL 20 and lists no
		// objectives. Prepare overwrites the earlier save in the same folder.
		o = Play(st => st.Level = 21, "press Mission.progress", "show");
		Assert.Contains("Mission/allLevel: ALL MISSIONS CLEARED", o);
		Assert.Contains("Mission/level_txt: LEVEL 20", o);
		Assert.DoesNotContain("Mission1_txt", o);
	}

	[Fact]
	public void Share_WritesPng()
	{
		Play(st => { }, "press PU_List.Play_pressed");
		GameOver();
		Assert.Contains("[tapjoy] event GAME share_click 1", Run("press Share.Srahe", "wait 0.1"));
		// Every PNG written to the data folder must start with the PNG signature bytes, and at
		// least one must be named something other than score.png.
		var png = Directory.GetFiles(Data, "*.png");
		Assert.NotEmpty(png);
		Assert.All(png, f => Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(f).Take(4)));
		Assert.Contains(png, f => Path.GetFileName(f) != "score.png");
	}
}
