/*
 * Checks that the save persists across launches, that the local file does not hold coins in plain
 * text while the cloud copy does, and that a missing or damaged file starts a fresh game.
 */
using System;
using System.IO;
using Xunit;

public class SaveTests : PlayerTest
{
	const string Menu = "wait 3.5";
	/// <summary>
	/// The cloud copy is stored as plain XML.
	/// </summary>
	string Cloud => Path.Combine(Data, "savedgames", "player1");

	[Fact]
	public void SaveSurvivesRestartEncryptedAndCloudCopyReadOnSignIn()
	{
		Start("Main_Menu", Menu, "press Main_Menu.openShop", "press SHOP_MENU.cheat_coin");
		// The local file must show neither the coins element nor its value.
		string file = File.ReadAllText(SaveFile);
		Assert.DoesNotContain("coins", file);
		Assert.DoesNotContain("1000000", file);
		Assert.Contains("<coins>1000000</coins>", File.ReadAllText(Cloud));
		File.Delete(Cloud);
		Assert.Contains("Canvas/Shop/coin_txt: 1,000,000", Start("Main_Menu", Menu, "press Main_Menu.openShop", "show"));
		// A local save of 5 coins written afterwards still yields 1,000,000 on the next launch,
		// and that value is what gets saved.
		Prepare(st => st.coins = 5);
		Assert.Contains("Canvas/Shop/coin_txt: 1,000,000", Start("Main_Menu", Menu, "press Main_Menu.openShop", "show"));
		Assert.Equal(1000000, Saved().coins);
	}

	[Fact]
	public void SaveRoundTripAndMissingOrDamagedFileStartsFresh()
	{
		var when = new DateTime(2024, 5, 6, 7, 8, 9);
		Prepare(st => { st.coins = 42; st.highScore = 7; st.hasRateGame = true; st.PU_Have[3] = 2; st.PU_Slot = new[] { 1, -1, 6 };
			st.Tutorial_on = false; st.lastBonus = when; st.isSFXOn = false; st.Level = 9; st.Progress[2] = 11; st.isAdsRemoved = true; });
		var s = Saved();
		Assert.Equal((42L, 7L, true, 2, 6, false, when, false, 9, 11, true),
			(s.coins, s.highScore, s.hasRateGame, s.PU_Have[3], s.PU_Slot[2], s.Tutorial_on, s.lastBonus, s.isSFXOn, s.Level, s.Progress[2], s.isAdsRemoved));
		// null means no file at all. Each case clears the folder first, and the launch must still
		// play music and start with 0 coins and the tutorial on.
		foreach (var bad in new[] { null, "not a save", "<Settings>AAAA</Settings>" })
		{
			Directory.Delete(Data, true);
			Directory.CreateDirectory(Data);
			if (bad != null) File.WriteAllText(SaveFile, bad);
			string o = Start("Main_Menu", Menu, "press Main_Menu.openShop", "show");
			Assert.Contains("[sound] music sounds/music/m_menu", o);
			Assert.Contains("Canvas/Shop/coin_txt: 0", o);
			Assert.True(Saved().Tutorial_on);
			Assert.Equal(0, Saved().coins);
		}
	}
}
