/*
 * Plays the shop end to end on the running game and checks what each step leaves behind. It covers
 * the product id a pack tap sends to Store, the NoClickPanel that blocks input while a purchase is
 * pending, and the gold balance. It also covers the monetization lines a local GameServer logs,
 * the Sorry message when the price list has no gold packs, and the pause while the shop is open
 * over a level. Every test sets up its own state, through OpenGoldShopOnTheMap or TestEnv.Boot,
 * before it taps.
 */
using System;
using System.Linq;
using System.Text;
using StandIn;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// The progress and pref are set before Start; the half-second wait lets the window open before
	/// its slots, named by number, are tapped.
	/// </summary>
	static void OpenGoldShopOnTheMap()
	{
		MapTests.Progress(3, 0);
		PlayerPrefsX.SetBool("newBostisShow2", true);
		MapTests.Start();
		MapTests.ToMap();
		Player.Tap("btnAddGold");
		Player.Wait(0.5f);
	}

	[Fact]
	public void AnUnpaidPurchaseBlocksInputThenCreditsNothing()
	{
		OpenGoldShopOnTheMap();
		int gold = GlobalDataKeeper.goldCount;
		Player.Tap("3");
		Assert.Equal(new[] { "gold_1200" }, Store.Requests);
		Assert.NotNull(UI.Find("NoClickPanel"));
		Player.Wait(0.6f);
		Assert.Null(UI.Find("NoClickPanel"));
		Assert.Equal(gold, GlobalDataKeeper.goldCount);
	}

	[Fact]
	public void APaidPurchaseCreditsThePackAndLogsTheMonetization()
	{
		var server = new GameServer(null, TestEnv.ProxyPort);
		try
		{
			OpenGoldShopOnTheMap();
			int gold = GlobalDataKeeper.goldCount;
			// Answering true ahead of the tap makes the purchase succeed, so slot "0" adds 100
			// gold within 0.6 s.
			Store.AnswerForTest(true);
			Player.Tap("0");
			Player.Wait(0.6f);
			Assert.Equal(gold + 100, GlobalDataKeeper.goldCount);
			Assert.Null(UI.Find("NoClickPanel"));
			string[] expected = { "/mtu/?s=" + Client.UID + "&v=99", "n=tier_1&", "st3=store", "st3=currency" };
			Assert.All(expected, e => Assert.True(TestEnv.Logged(server, e), e));
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void APriceListWithoutGoldPacksHidesTheSlotsAndSaysSorry()
	{
		TestEnv.Boot();
		GlobalDataKeeper.buyableItems.RemoveAll(i => i.type == BuyableItem.Type.Gold);
		MenuController.runtime.OpenWindow(MenuController.Window.BuyGoldWin);
		Player.Wait(0.5f);
		Assert.NotNull(UI.Find("Sorry"));
		Assert.Null(UI.Find("0"));
	}

	[Fact]
	public void TheGameHudOpensTheGoldShopPausedAndClosingItResumes()
	{
		TestEnv.Boot();
		GlobalDataKeeper.curLevel = 1;
		AnimatedPreloader.LoadLevel("Game");
		Player.Wait(4);
		Player.Tap("btnOk");
		Player.Wait(0.5f);
		Player.Tap("btnBuyGold");
		Player.Wait(0.5f);
		Assert.NotNull(UI.Find("BuyGoldWin"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("$ 0.99", UI.Find("0").transform.Find("Price").GetComponent<UILabel>().text);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Null(UI.Find("BuyGoldWin"));
		Assert.Equal(1, Time.timeScale);
	}
}
