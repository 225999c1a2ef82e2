/*
 * Checks the game scene's rules against a seeded save: Play fills the save through its callback
 * and runs commands, and the tests then push or read GAME's state. They cover spawn bands and
 * speed steps by score, the true/false round every 40 points, mission progress and rewards, the
 * power-up picker's coins and slots, and armored kills.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameRuleTests : GameSceneTest
{
	[Fact]
	public void SpecialRobotBands_AndSpeedSteps()
	{
		// The robots GAME spawns (first seen standing) while the game runs for the given seconds.
		List<MOMON> Spawned(float secs)
		{
			var seen = new List<MOMON>();
			for (float t = 0; t < secs; t += 0.1f)
			{
				Run("wait 0.1");
				// Each robot is added once, the first time it is seen live.
				seen.AddRange(Robots.Where(r => r.get_State() == 0 && !seen.Contains(r)));
			}
			return seen;
		}
		Play(st => st.coins = 1000, "press PU_List.Play_pressed", "wait 3.1");
		var low = Spawned(9);
		Assert.True(low.Count >= 6);
		Assert.All(low, r => Assert.Equal("Robot(Clone)", r.name));
		Assert.Equal(150, G.Enemy_Speed);
		G.addScore(9);
		Run("wait 0.1");
		Assert.Equal(150, G.Enemy_Speed);
		// Nine points keep speed 150 and the tenth lifts it to 155. At score 100 it reads 200,
		// which is 150 plus 5 for each 10 points.
		G.addScore(1);
		Run("wait 0.1");
		Assert.Equal(155, G.Enemy_Speed);

		// The boost lifts the score to 100 (and the next true/false round to 140): the top band, 20% armored, 40% X.
		Run("press GAME.doGame_Restart", "press PU_List.Play_pressed", "press Ingame_PU.PU_BoostPressed");
		Until(() => !G.waitForBoost);
		Run("wait 0.5", "press GAME.setGod_Mode");
		Assert.Equal(200, G.Enemy_Speed);
		var high = Spawned(30);
		// The score stays under 140, the next true/false round, so the whole 30 s sample stays in
		// one band.
		Assert.True(G.Score < 140 && high.Count >= 15);
		Assert.Contains(high, r => r.name == "RobotArmor(Clone)" && r.get_type() == 1);
		Assert.Contains(high, r => r.name == "RobotX(Clone)" && r.get_type() == 2);
		Assert.Contains(high, r => r.name == "Robot(Clone)");
		G.addScore(400);
		Run("wait 1");
		Assert.Equal(370, G.Enemy_Speed);
	}

	[Fact]
	public void TrueFalse_EveryFortyPoints_ButtonsAndTimeouts()
	{
		Color Marker(int i) => G.QTE_Trans_Count.GetChild(i).GetComponent<UnityEngine.UI.Image>().color;
		Play(st => { }, "press PU_List.Play_pressed", "wait 1");
		G.addScore(39);
		Run("wait 0.5");
		Assert.False(On("QTE_Layer"));
		G.addScore(1);
		Run("wait 0.1");
		// Thirty-nine points open nothing and the 40th opens the layer, with the next round set
		// for 80.
		Assert.True(On("QTE_Layer"));
		Assert.Equal(80, G.QTE_next_score);
		Until(() => G.QTE_isOn);
		var robots = Robots;
		bool t = Truth();
		Run("press GAME.Right_Answer");
		// Markers fill from index 4 down. A correct answer (Right on a true statement, Wrong on a
		// false one) turns its marker green and a wrong one red.
		Assert.Equal(t ? Color.green : Color.red, Marker(4));
		bool t2 = Truth();
		Run("press GAME.Wrong_Answer");
		Assert.Equal(t2 ? Color.red : Color.green, Marker(3));
		Run("wait 1.4");
		Assert.Equal(Color.white, Marker(2));
		Run("wait 0.2");
		// An unanswered question times out between 1.4 s and 1.6 s and is marked red.
		Assert.Equal(Color.red, Marker(2));
		Run(Truth() ? "press GAME.Wrong_Answer" : "press GAME.Right_Answer");
		Assert.Equal(Color.red, Marker(1));
		Assert.True(G.QTE_isOn);
		Run("wait 1.6");
		Assert.False(G.QTE_isOn || On("QTE_Layer"));
		// Each correct answer adds one point to the 40, so two correct answers give 42. All five
		// markers are white again and the robots are still alive.
		Assert.Equal(40 + (t ? 1 : 0) + (t2 ? 0 : 1), G.Score);
		Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(Color.white, Marker(i)));
		Assert.All(robots, r => Assert.Equal(0, r.get_State()));
	}

	[Fact]
	public void MissionTables_Progress_Reward_LastLevel()
	{
		Play(st => { st.Level = 4; st.coins = 10; });
		var m = Get<Mission>();
		m.checkMission(Score: 100, Coin: 300, armorMathBot: 20);
		Assert.Equal(new[] { 20, 300, 100 }, Saved().Progress);
		Assert.False(On("Mission"));
		// Kills and coins add up (capped at the goal), a score goal keeps the best game's score; a goal met shows the panel.
		m.checkMission(Score: 50, Coin: 250, armorMathBot: 20);
		Assert.Equal(new[] { 40, 500, 100 }, Saved().Progress);
		Assert.Contains("Mission/title_txt: MISSION OBJECTIVE", Run("show"));
		Run("press Mission.close");
		m.checkMission(Score: 150, armorMathBot: 20);
		var st = Saved();
		Assert.Equal(5, st.Level);
		// Level 4's reward of 4000 is added to the 10 saved coins; the coins passed to
		// checkMission are not added.
		Assert.Equal(4010, st.coins);
		Assert.Equal(new[] { 0, 0, 0 }, st.Progress);
		string o = Run("show");
		Assert.Contains("Mission/title_txt: MISSION COMPLETE", o);
		Assert.Contains("Mission/reward/reward_txt: 4000", o);
		Assert.Contains("Mission/level_txt: LEVEL 5", Run("press Mission.close", "show"));

		SaveData.getInst().CurrentSave.Level = 20;
		m.checkMission(Score: 5000, powerup: 30, Coin: 30000);
		st = Saved();
		Assert.Equal(21, st.Level);
		// Clearing level 20 adds 50000 to 4010 and moves the level to 21, while the panel still
		// reads LEVEL 20. A further call at 21 changes nothing.
		Assert.Equal(54010, st.coins);
		o = Run("press Mission.close", "show");
		Assert.Contains("Mission/allLevel: ALL MISSIONS CLEARED", o);
		Assert.Contains("Mission/level_txt: LEVEL 20", o);
		m.checkMission(Score: 5000, powerup: 30, Coin: 30000);
		Assert.Equal(21, Saved().Level);
		Assert.Equal(54010, Saved().coins);
	}

	[Fact]
	public void Picker_Refunds_SlotLimit_PlayDeducts()
	{
		string o = Play(st => { st.coins = 600; st.PU_Have[3] = 1; st.PU_percentage[1] = 1; st.PU_Slot = new[] { 5, -1, -1 }; },
			"press PU_List.buyOrUse_PU 0", "press PU_List.buyOrUse_PU 1", "show");
		// 600 minus 165 is 435 for power-ups 0 and 1. Dropping 1 refunds 285, and dropping 0
		// refunds the remaining 150, back to 600.
		Assert.Contains("PU_Picker/coin_text: 165", o);
		Assert.Contains("PU_Picker/coin_text: 450", Run("press PU_List.buyOrUse_PU 1", "show"));
		Assert.Contains("PU_Picker/coin_text: 600", Run("press PU_List.buyOrUse_PU 0", "show"));
		Assert.Contains("PU_Picker/coin_text: 600", Run("press PU_List.buyOrUse_PU 3", "press PU_List.buyOrUse_PU 3", "show"));
		o = Run("press PU_List.buyOrUse_PU 3", "press PU_List.buyOrUse_PU 0", "press PU_List.buyOrUse_PU 1", "press PU_List.buyOrUse_PU 2", "show");
		// With 3, 0 and 1 picked, picking 2 charges nothing and opens no dialog.
		Assert.Contains("PU_Picker/coin_text: 165", o);
		Assert.False(On("Dialog"));
		o = Run("press PU_List.buyOrUse_PU 3", "show", "press PU_List.Play_pressed");
		Assert.Contains("PU_Picker/coin_text: 165", o);
		var st = Saved();
		Assert.Equal(165, st.coins);
		Assert.Equal(new[] { -1, 0, 1 }, st.PU_Slot);
		Assert.Equal(new[] { 1, 1, 0, 1, 0, 0, 0 }, st.PU_Have);
	}

	[Fact]
	public void ArmoredRobotBlastedCountsOnce()
	{
		Play(st => { st.coins = 1000; st.PU_Have[1] = 1; st.PU_Slot = new[] { 1, -1, -1 }; },
			"press PU_List.Play_pressed", "press Ingame_PU.PU_BoostPressed");
		Until(() => !G.waitForBoost);
		Run("press GAME.setGod_Mode");
		Until(() => Robots.Any(r => r.get_type() == 1));
		// Counts armored robots already tallied plus those still standing, so the blast must add
		// each exactly once.
		int armored = G.armorMathBot + Robots.Count(r => r.get_type() == 1);
		Run("press Ingame_PU.PU_Pressed 0", "wait 2");
		Assert.Equal(armored, G.armorMathBot);
	}
}
