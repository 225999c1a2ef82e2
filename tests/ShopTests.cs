/*
 * Tests the shop through its three tabs. The Shop helper prepares a save, launches the menu, waits
 * out the splash and opens the shop before the test's own lines. The tests cover buying and
 * upgrading a power-up to its maximum, cancelled and paid purchases, removing ads, the daily gift
 * with its 12-hour wait, the video reward, the coin cheat, and tab switching.
 */
using System;
using System.IO;
using Xunit;

public class ShopTests : PlayerTest
{
	string Shop(Action<Settings> edit, params string[] lines)
	{
		Prepare(edit);
		return Start("Main_Menu", "wait 3.5", "press Main_Menu.openShop") + Run(lines);
	}

	[Fact]
	public void PowerUpShopBrowseBuyUpgradeToMaximum()
	{
		// 453 + 17196 + 100 = 17749: exactly one buy plus one upgrade of Double Score, leaving
		// 100. Upgrade level 3 is one below the top, which is 4.
		string o = Shop(st => { st.coins = 453 + 17196 + 100; st.Level = 15; st.PU_percentage = new[] { 4, 4, 4, 4, 3, 4, 4 }; }, "show");
		Assert.Contains("shop_powerup/PUname: Slow Calculation", o);
		// Left from the first power-up wraps to the last; three lefts from there reach Double
		// Score.
		Assert.Contains("shop_powerup/PUname: No Special Mathbot", Run("press PU_Shop.left", "show"));
		Assert.Contains("shop_powerup/PUname: Slow Calculation", Run("press PU_Shop.right", "show"));
		o = Run("press PU_Shop.left", "press PU_Shop.left", "press PU_Shop.left", "show");
		Assert.Contains("shop_powerup/PUname: Double Score", o);
		Assert.Contains("buttonBuy/buyPrice: BUY\\n453", o);
		Assert.Contains("buttonUpgrade/upgradePrice: UPGRADE\\n17196", o);
		// The highlighted cooldown is the current level: 62 at level 3, and 50 after the upgrade.
		Assert.Contains("PUDescription: Cooldown : 120/96/77/<color=#88FF33>62</color>/50", o);
		Assert.DoesNotContain("PU_slot", o);
		o = Run("press PU_Shop.click_buy", "show");
		Assert.Contains("Dialog/message_txt: Do you want to buy Double Score Power Up?", o);
		// Opening the confirm dialog charges nothing; Yes then takes 453 (→ 17296) and the upgrade
		// takes 17196 (→ 100).
		Assert.Equal(17749, Saved().coins);
		o = Run("press Dialog.doYesClicked", "press PU_Shop.click_upgrade", "show");
		Assert.Contains("PU_slot/stock: 1", o);
		Assert.Contains("Dialog/message_txt: Do you want to upgrade Double Score Power Up?", o);
		o = Run("press Dialog.doYesClicked", "show", "press Main_Menu.openAchievement");
		Assert.Contains("upgradePrice: MAXIMUM", o);
		Assert.Contains("/<color=#88FF33>50</color>", o);
		Assert.Contains("Canvas/Shop/coin_txt: 100", o);
		Assert.Contains("YOUR_ACHIEVEMENT_MASTER_OF_POWER_ID", o);
		var st = Saved();
		Assert.Equal(100, st.coins);
		Assert.Equal(1, st.PU_Have[4]);
		Assert.Equal(4, st.PU_percentage[4]);
		Assert.Equal(4, st.Progress[0]);
		// At the maximum level, the upgrade button opens no dialog.
		Assert.DoesNotContain("Dialog", Run("press PU_Shop.click_upgrade", "show"));
		o = Run("press PU_Shop.click_buy", "show");
		Assert.Contains("Not Enough Coins\\nDo you want to buy now?", o);
		Assert.Contains("shop_coin/title: COIN SHOP", Run("press Dialog.doYesClicked", "show"));
		// With 100 coins the buy fails again; declining the coin shop leads to the free-video
		// offer, and its 300 coins give 400.
		o = Run("press SHOP_MENU.SHOP_open_power", "press PU_Shop.click_buy", "press Dialog.doNoClicked", "show");
		Assert.Contains("Dialog/message_txt: Watch video to get free coins?", o);
		o = Run("press Dialog.doYesClicked", "wait 0.1", "show");
		Assert.Contains("[tapjoy] show reward_video", o);
		Assert.Contains("You Got 300 Coins!", o);
		Assert.Equal(400, Saved().coins);
	}

	[Fact]
	public void CoinShopUnpaidCancelsPaidAddsCoinsAndRemovesAds()
	{
		// An unpaid purchase is cancelled and adds no coins.
		string o = Shop(st => st.hasRateGame = true, "press SHOP_MENU.SHOP_open_coins", "press IAPShop.buyIAP 0", "show");
		Assert.Contains("[tapjoy] show interstitial", o);
		Assert.Contains("[store] purchase cancelled coinpack1", o);
		Assert.Contains("Dialog/message_txt: Purchase Cancelled", o);
		Assert.Equal(0, Saved().coins);
		// Makes the next purchase succeed with this order id, so coinpack2 adds 17,000.
		Soomla.Store.SoomlaStore.PayNextPurchase("order-1");
		o = Run("press Dialog.doOKClicked", "press IAPShop.buyIAP 1", "press SHOP_MENU.SHOP_open_ads", "show");
		Assert.Contains("[tapjoy] purchase ", o);
		Assert.Contains("[tapjoy] event PURCHASE coinpack2 player1 order-1", o);
		Assert.Contains("Canvas/Shop/coin_txt: 17,000", o);
		Assert.Equal(17000, Saved().coins);
		Assert.Contains("shop_ads/adsRemoval_btn", o);
		Soomla.Store.SoomlaStore.PayNextPurchase("order-2");
		o = Run("press IAPShop.buyIAP 3", "show");
		Assert.Contains("[store] purchase paid removeads", o);
		Assert.DoesNotContain("adsRemoval_btn", o);
		Assert.True(Saved().isAdsRemoved);
		// After ads are removed, a new launch shows no interstitial and no removal button.
		o = Start("Main_Menu", "wait 3.5", "press Main_Menu.openShop", "press SHOP_MENU.SHOP_open_ads", "show");
		Assert.Contains("[sound] music sounds/music/m_menu", o);
		Assert.DoesNotContain("interstitial", o);
		Assert.DoesNotContain("adsRemoval_btn", o);
	}

	[Fact]
	public void FreeCoinsDailyGiftAndVideo()
	{
		// A gift last taken a day ago is ready. Taking it adds 500 and starts a 12-hour wait;
		// pressing again opens no dialog.
		string o = Shop(st => st.lastBonus = DateTime.Now.AddDays(-1), "press SHOP_MENU.SHOP_open_ads", "show");
		Assert.Contains("shop_ads/reward_txt: Your Free Coin Gift is Ready. Get it Now!", o);
		Assert.Contains("shop_ads/video_txt: Watch Video to Get 300 Coins?", o);
		o = Run("press AdsShop.getDailyBonusCoin", "show");
		Assert.Contains("Dialog/message_txt: You Got 500 Coins!", o);
		Assert.Contains("reward_txt: Please Wait 12 Hour(s) to Get Free Coins", o);
		Assert.Contains("Canvas/Shop/coin_txt: 500", o);
		Assert.Equal(500, Saved().coins);
		o = Run("press Dialog.doOKClicked", "press AdsShop.getDailyBonusCoin", "show");
		Assert.DoesNotContain("Dialog", o);
		o = Run("press AdsShop.watchVideo", "wait 0.1", "show");
		Assert.Contains("[tapjoy] show reward_video", o);
		Assert.Contains("Dialog/message_txt: You Got 300 Coins!", o);
		Assert.Contains("Canvas/Shop/coin_txt: 800", o);
		Assert.Equal(800, Saved().coins);
	}

	[Fact]
	public void DailyGiftNeedsTwelveHours()
	{
		// 11 h 59 min ago leaves 1 minute, shown as 1 hour. The cloud folder is then deleted so it
		// cannot override the next prepared save, where exactly 12 hours counts as ready.
		string o = Shop(st => st.lastBonus = DateTime.Now.AddHours(-12).AddMinutes(1), "press SHOP_MENU.SHOP_open_ads", "show", "press AdsShop.getDailyBonusCoin", "show");
		Assert.Contains("reward_txt: Please Wait 1 Hour(s) to Get Free Coins", o);
		Assert.DoesNotContain("You Got", o);
		Assert.Equal(0, Saved().coins);
		Directory.Delete(Path.Combine(Data, "savedgames"), true);
		o = Shop(st => st.lastBonus = DateTime.Now.AddHours(-12), "press SHOP_MENU.SHOP_open_ads", "show");
		Assert.Contains("reward_txt: Your Free Coin Gift is Ready. Get it Now!", o);
	}

	[Fact]
	public void CheatAddsAMillionCoins()
	{
		string o = Shop(st => st.coins = 5, "press SHOP_MENU.cheat_coin", "show");
		// 5 + 1,000,000 = 1,000,005, shown with thousands separators.
		Assert.Contains("Canvas/Shop/coin_txt: 1,000,005", o);
		Assert.Equal(1000005, Saved().coins);
	}

	[Fact]
	public void TabsAndCloseWithCoinLabelFromSave()
	{
		// Each tab hides the others; closing the shop returns to the menu, where escape asks to
		// quit.
		string o = Shop(st => st.coins = 1234, "show");
		Assert.Contains("Canvas/Shop/coin_txt: 1,234", o);
		Assert.Contains("shop_powerup/PUname", o);
		o = Run("press SHOP_MENU.SHOP_open_coins", "show");
		Assert.Contains("shop_coin/title: COIN SHOP", o);
		Assert.DoesNotContain("shop_powerup", o);
		o = Run("press SHOP_MENU.SHOP_open_ads", "show");
		Assert.Contains("shop_ads/title: FREE COINS", o);
		Assert.DoesNotContain("shop_coin", o);
		o = Run("press SHOP_MENU.SHOP_open_power", "show");
		Assert.Contains("shop_powerup/PUname", o);
		Assert.DoesNotContain("shop_ads", o);
		Assert.DoesNotContain("Canvas/Shop", Run("press SHOP_MENU.SHOP_close", "show"));
		Assert.Contains("Are You Sure You Want To Quit?", Run("key escape", "show"));
	}
}
