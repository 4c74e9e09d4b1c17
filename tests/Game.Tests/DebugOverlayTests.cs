/*
 * Exercises the debug GUI through Player.Gui, which acts on a GUI control by its label or by its
 * current content, and through Gui.Screen, which lists what was drawn as "button …", "label …" and
 * "field …" entries. On the main menu, SDK buttons are recorded in bfgManager.Calls. In the game
 * and on the map an FPS button toggles a cheat panel, and each cheat is checked against the game
 * and progress state it changes.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static TestEnv;

public class DebugOverlayTests
{
	[Fact]
	public void MainMenuSdkButtonsCallTheSdk()
	{
		TestEnv.Boot();
		// Cleared first so that only these four presses are compared, in order.
		bfgManager.Calls.Clear();
		Player.Gui("Branding");
		Player.Gui("Show more G");
		Player.Gui("Show Supp");
		Player.Gui("Show Ads");
		Assert.Equal(new[] { "startBranding", "showMoreGames", "showSupport", "startAds" }, bfgManager.Calls);
	}


	[Fact]
	public void FpsButtonShowsTheGameCheatsThatWinAndGiveBallsAndGold()
	{
		TestEnv.Boot();
		GlobalDataKeeper.curLevel = 1;
		AnimatedPreloader.LoadLevel("Game");
		Player.Wait(4);
		// Closes the level's task window so that play can start.
		Player.Tap("btnOk");
		Player.Wait(1);
		// The cheat buttons are drawn only after FPS is pressed, and a second press hides them
		// again.
		Assert.DoesNotContain("button Win 1 star", Gui.Screen);
		Player.Gui("FPS");
		Assert.Contains("button Win 1 star", Gui.Screen);
		// Counts are taken before the cheats, so the asserts check differences rather than fixed
		// totals.
		int balls = Launcher.runtime.GetBulletCount(), gold = GlobalDataKeeper.goldCount;
		Player.Gui("Get 3 bals");
		Player.Gui("Get 100 gold");
		Assert.Equal(balls + 3, Launcher.runtime.GetBulletCount());
		Assert.Equal(gold + 100, GlobalDataKeeper.goldCount);
		// Win 2 star sets the score to starScore[1]; the index is zero-based, so that is the
		// second star. The win window then opens.
		Player.Gui("Win 2 star");
		Player.Wait(0.5f);
		Assert.Equal(GameController.runtime.levelSetting.starScore[1], GameUI.runtime.Score);
		Assert.Equal(new[] { "CongratulationWin" }, Windows());
		Player.Gui("FPS");
		Assert.DoesNotContain("button Win 1 star", Gui.Screen);
	}

	[Fact]
	public void MapCheatsOpenAndCloseLevelsAndGiveGoldAndLives()
	{
		MapTests.Progress(3, 0);
		PlayerPrefsX.SetBool("newBostisShow2", true);
		MapTests.Start();
		MapTests.ToMap();
		Player.Wait(1);
		Player.Gui("FPS");
		Player.Gui("Get Life");
		Player.Gui("Get 100 Gold");
		Assert.Equal(5, GlobalDataKeeper.lifeCount);
		Assert.Equal(130, GlobalDataKeeper.goldCount);

		// Open Next lvl acts on curLevel: with curLevel at 2, level 2 gets status 3 and the map
		// reloads. The panel is opened again with FPS before each later cheat.
		GlobalDataKeeper.curLevel = 2;
		Player.Gui("Open Next lvl");
		Player.Wait(1);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.Equal(3, GlobalDataKeeper.runtime.levelStatus[2]);
		Player.Wait(5);

		Player.Gui("FPS");
		// Open All sets every level to 3 and also opens the 2_Gate wall, which reads 1.
		Player.Gui("Open All lvl");
		Player.Wait(1);
		Assert.All(GlobalDataKeeper.runtime.levelStatus.Values, s => Assert.Equal(3, s));
		Assert.Equal(1, GlobalDataKeeper.runtime.GetWallStatus("2_Gate"));

		Player.Gui("FPS");
		// Close All restores the first-launch values (0 for level 1, -1 for level 2) and sets
		// curLevel back to 1.
		Player.Gui("Close All lvl");
		Player.Wait(1);
		Assert.Equal(0, GlobalDataKeeper.runtime.levelStatus[1]);
		Assert.Equal(-1, GlobalDataKeeper.runtime.levelStatus[2]);
		Assert.Equal(1, GlobalDataKeeper.curLevel);

		Player.Gui("FPS");
		// Open Chapter sets levels 1 to 14 to 3 and leaves level 16 locked at -1.
		Player.Gui("Open Chapter");
		Player.Wait(1);
		Assert.All(Enumerable.Range(1, 14), n => Assert.Equal(3, GlobalDataKeeper.runtime.levelStatus[n]));
		Assert.Equal(-1, GlobalDataKeeper.runtime.levelStatus[16]);
	}
}
