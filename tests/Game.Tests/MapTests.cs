/*
 * Checks the level map and its windows starting from saved progress. Progress writes per-level
 * stars into a fresh store, Start runs to the main menu, and ToMap enters the map through the
 * preloader. Win applies a level win the way the win window does, and it runs before the map is
 * entered. Tests then read labels, level buttons and open windows after waiting out animations,
 * and most end by asserting that no engine errors were logged. Star totals shown as have/need
 * compare the stars won with what the next gate asks for.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static TestEnv;

public class MapTests
{
	/// <summary>Saved progress for a fresh start: the stars of each level from level 1 (0 = open, not won yet).</summary>
	internal static void Progress(params int[] stars)
	{
		TestEnv.Fresh();
		// Keys are level1, level2 and so on; a trailing 0 marks the first open level.
		for (int i = 0; i < stars.Length; i++) PlayerPrefsX.SetInt("level" + (i + 1), stars[i]);
	}

	/// <summary>Starts the game with the saved progress and runs to the main menu.</summary>
	internal static void Start()
	{
		Player.Start();
		// Nine seconds of play time carries start-up through to the main menu, which the assertion
		// then confirms.
		Player.Wait(9);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	/// <summary>Goes to the map through the preloader, as every way back to the map does.</summary>
	internal static void ToMap()
	{
		AnimatedPreloader.LoadLevel("LevelSelect");
		Player.Wait(4);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	/// <summary>Progress as WinWindow leaves it after winning the current level with the given stars.</summary>
	static void Win(int level, int stars)
	{
		GlobalDataKeeper.curLevel = level;
		// This raises the stored stars and opens the next level; only the level's first reward is
		// queued as a window.
		GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(stars);
		var settings = GlobalDataKeeper.GetLevelByName("level_" + level);
		if (settings.allRewards.Count > 0)
		{
			RewardWindow.reward = settings.allRewards[0].type;
			RewardWindow.count = settings.allRewards[0].value;
			MenuController.runtime.AddWindowToQueue(MenuController.Window.RewardWindow);
		}
	}


	static string Text(string name)
	{
		var go = UI.Find(name);
		// Returns null instead of throwing when the label's object is not on screen, so tests can
		// assert that a window is absent.
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	static Levelbtn Level(int n)
	{
		return LevelSelect.runtime.allLevel[n];
	}

	/// <summary>The count on a boost button, or null when the count is hidden (a locked boost).</summary>
	static string BoostCount(string boost)
	{
		var count = UI.Find(boost).transform.Find("Circle/Count");
		// The circle count is inactive for locked boosts; an unlocked boost with no stock shows +
		// instead of a number.
		return count.gameObject.activeInHierarchy ? count.GetComponent<UILabel>().text : null;
	}

	static int StarsShown(int level)
	{
		// Each lit star on a level button is a UILabel whose text is *.
		return Level(level).GetComponentsInChildren<UILabel>().Count(l => l.text == "*");
	}

	[Fact]
	public void MapShowsTheSavedProgressAndCentresOnTheCurrentLevel()
	{
		Progress(3, 2, 1, 3, 3, 3, 3, 0);
		PlayerPrefsX.SetInt("goldCount", 40);
		PlayerPrefsX.SetInt("lifeCount", 2);
		Start();
		Player.Tap("btnPlay");
		Player.Wait(4);
		Assert.Equal("2", Text("Lives"));
		Assert.Equal("40", Text("Gold"));
		// 18 is the sum of the saved stars, 3+2+1+3+3+3+3+0, against the 30 that the chapter 2
		// gate asks for in the gate tests.
		Assert.Equal("18/30", Text("Stars"));
		// The life timer reads mm:ss with minutes below 30.
		Assert.Matches("^[0-2][0-9]:[0-5][0-9]$", Text("LifeTimer"));
		Assert.Equal(new[] { 3, 2, 1, 0, 0 }, new[] { 1, 2, 3, 8, 9 }.Select(StarsShown));
		// Level 9 is still locked, so its number label is empty.
		Assert.Equal(new[] { "8", "" }, new[] { 8, 9 }.Select(n => Level(n).transform.Find("Number").GetComponent<UILabel>().text));
		// The first visit centres on the avatar (at level 1, below the lower bound, so the bound is used).
		var map = UI.Find("Map").transform;
		Assert.Equal(-MapScale.CenterMapShift, map.localPosition.y);

		Player.Tap("Level8");
		Player.Wait(0.5f);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		ToMap();
		// Once a level has been opened, the next visit centres the map on that level's button.
		Assert.Equal(-Level(8).transform.localPosition.y, UI.Find("Map").transform.localPosition.y);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnOpenLevelStartsWithItsGoalsAndBoostsAndPlayCostsALife()
	{
		Progress(3, 3, 3, 3, 3, 3, 3, 0);
		// With no lives, tapping an open level offers lives instead of the start window. Buying
		// for 30 leaves 0 gold and 5 lives, and the add-life button is then disabled.
		PlayerPrefsX.SetInt("lifeCount", 0);
		Start();
		ToMap();
		Player.Tap("Level8");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "NomoreLifeWin" }, Windows());
		Assert.Equal("30", Text("Price"));
		Player.Tap("btnBuy");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		Assert.Equal(5, GlobalDataKeeper.lifeCount);
		Assert.Equal(0, GlobalDataKeeper.goldCount);
		Assert.False(UI.Find("btnAddLife").GetComponent<UIButton>().enabled);

		Player.Tap("Level9");
		// The tap on locked level 9 opens nothing. Won level 7 shows three star animators, while
		// unwon level 8 shows none.
		Player.Tap("Level7");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "StartLevel" }, Windows());
		Assert.Equal("Level 7", Text("LevelNumber"));
		Assert.Equal(3, UI.Find("StartLevel").GetComponentsInChildren<Animator>().Length);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Player.Tap("Level8");
		Player.Wait(0.5f);
		Assert.Equal("Level 8", Text("LevelNumber"));
		Assert.Empty(UI.Find("StartLevel").GetComponentsInChildren<Animator>());
		// The score goal is written with a thousands separator.
		Assert.Equal("Get 1,000 points", Text("Score"));
		Assert.Null(UI.Find("Buckets"));
		// Score opens at level 3, big ball at 8; extra ball (10), open basket (15) and fire ball (20) are locked.
		Assert.Equal(new[] { "3", "3" }, new[] { BoostCount("BoostScore"), BoostCount("BoostBigBall") });
		foreach (var locked in new[] { "BoostDoubleBall", "BoostOpenUrn", "BoostFireBall" })
		{
			Assert.Null(BoostCount(locked));
			Assert.Equal("bost_lock_2", UI.Find(locked).GetComponent<UISprite>().spriteName);
			Player.Tap(locked);
		}
		Player.Tap("BoostScore");
		Assert.NotNull(UI.Find("InUse"));
		// Tapping the score boost marks slot 2 in usedBost; the taps on locked boosts above left
		// every other slot false.
		Assert.Equal(new[] { false, false, true, false, false, false, false, false, false, false }, GlobalDataKeeper.runtime.usedBost);

		// Play spends a life, from 5 to 4, and loads Game through the preloader.
		Player.Tap("btnPlay");
		Player.Wait(0.5f);
		Assert.Equal(4, GlobalDataKeeper.lifeCount);
		Assert.Equal("Preloader", Application.loadedLevelName);
		Assert.Equal("Game", AnimatedPreloader.levelToload);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ABoostWithNoStockIsBoughtForGoldOrSendsToTheGoldShop()
	{
		Progress(3, 3, 3, 3, 3, 3, 3, 0);
		PlayerPrefsX.SetInt("goldCount", 40);
		// Zero stock in slots 2 (score) and 7 (big ball) makes those buttons show + and open the
		// purchase window.
		PlayerPrefsX.SetInt("countBosts2", 0);
		PlayerPrefsX.SetInt("countBosts7", 0);
		Start();
		ToMap();
		Player.Tap("Level8");
		Player.Wait(0.5f);
		Assert.Equal("+", BoostCount("BoostScore"));
		Player.Tap("BoostScore");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "StartLevel", "BostWin" }, Windows());
		Assert.Equal(new[] { "3", "30" }, new[] { Text("Count"), Text("Price") });
		Player.Tap("btnBuy");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "StartLevel" }, Windows());
		// Buying 3 score boosts for 30 takes gold from 40 to 10 and fills the stock, without
		// marking the boost used.
		Assert.Equal(10, GlobalDataKeeper.goldCount);
		Assert.Equal(3, GlobalDataKeeper.runtime.countBosts[2]);
		Assert.Equal("3", BoostCount("BoostScore"));
		Assert.False(GlobalDataKeeper.runtime.usedBost[2]);

		Player.Tap("BoostBigBall");
		Player.Wait(0.5f);
		Player.Tap("btnBuy");
		Player.Wait(0.5f);
		// The big ball costs more than the 10 gold left, so the gold shop opens on top and neither
		// gold nor stock changes.
		Assert.Equal(new[] { "StartLevel", "BostWin", "BuyGoldWin" }, Windows());
		Assert.Equal(0, GlobalDataKeeper.runtime.countBosts[7]);
		Assert.Equal(10, GlobalDataKeeper.goldCount);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWonLevelPlaysItsStarsOpensTheRoadMovesTheAvatarAndAutostarts()
	{
		Progress(3, 0);
		Start();
		Win(2, 2);
		ToMap();
		// Right after arrival, the new stars are not drawn and level 3 is open (0). The star
		// animation then draws 2, and the total becomes 3+2 = 5.
		Assert.Equal(0, StarsShown(2));
		Assert.Equal(0, GlobalDataKeeper.runtime.levelStatus[3]);
		Assert.True(Levelbtn.animationIsplaing);
		Player.Wait(1);
		Assert.Equal(2, StarsShown(2));
		Assert.Equal("5/30", Text("Stars"));
		// Level 3 unlocks the score boost: it is announced, then the level's first-clear reward is granted.
		Assert.Equal(new[] { "NewBostWin" }, Windows());
		Assert.Equal("Score boost", Text("Name"));
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "RewardWindow" }, Windows());
		Assert.Equal("20", Text("Count"));
		// The 20 gold shown in the reward window has been added, giving 50.
		Assert.Equal(50, GlobalDataKeeper.goldCount);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		// The newly opened level's number appears after its animation. The avatar then walks
		// there, and the start window opens by itself.
		Assert.Equal("", Level(3).transform.Find("Number").GetComponent<UILabel>().text);
		Player.Wait(1.5f);
		Assert.Equal("3", Level(3).transform.Find("Number").GetComponent<UILabel>().text);
		Player.Wait(1.1f);
		Assert.Equal(Level(3).GetHeroPos(), LevelSelect.runtime.avatar.transform.localPosition);
		Assert.Equal(new[] { "StartLevel" }, Windows());
		Assert.Equal("Level 3", Text("LevelNumber"));
		Assert.True(UI.Find("Fruit") != null && UI.Find("Collect") == null);
		Assert.Equal(3, GlobalDataKeeper.openedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFirstWinKeepsTheStarsOfTheLevelAfterIt()
	{
		Progress(3, 0, 2);
		Start();
		Win(2, 1);
		ToMap();
		Player.Wait(1);
		// Level 3 was saved with 2 stars, and opening it after a first win on level 2 must not
		// reset it to 0.
		Assert.Equal(2, GlobalDataKeeper.runtime.levelStatus[3]);
	}

	[Fact]
	public void TheAvatarWaitsForTheMapTaskOfALevelWithAnEnemy()
	{
		Progress(3, 3, 3, 0);
		// newBostisShow1 is set and autostart is off, so no window should be open after the walk.
		PlayerPrefsX.SetBool("newBostisShow1", true);
		Start();
		Win(4, 3);
		LevelSelect.autostartLevel = false;
		ToMap();
		Player.Wait(4);
		var enemy = LevelSelect.runtime.avatar.transform.Find("Scump/Enemy");
		Assert.True(enemy.gameObject.activeSelf);
		// The enemy from level 5's map task stands on the avatar for a while, and it is hidden
		// once the avatar reaches level 5.
		Assert.Equal("spider", enemy.GetComponent<UISprite>().spriteName);
		Player.Wait(2);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(Level(5).GetHeroPos(), LevelSelect.runtime.avatar.transform.localPosition);
		Assert.Empty(Windows());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALevelWithABonusLevelOpensItBesideTheNextWithoutStartingIt()
	{
		Progress(3, 3, 3, 3, 0);
		Start();
		Win(5, 3);
		ToMap();
		// Winning level 5 opens both level 6 and bonus level 10001.
		Assert.Equal(new[] { 0, 0 }, new[] { GlobalDataKeeper.runtime.levelStatus[6], GlobalDataKeeper.runtime.levelStatus[10001] });
		Player.Wait(1);
		Assert.Equal(new[] { "RewardWindow" }, Windows());
		Player.Tap("btnClose");
		Player.Wait(3);
		Assert.False(Level(10001).autostart);
		// The bonus level gets its number but is not started; the start window that opens is level
		// 6's, and the bonus level is titled Level I.
		Assert.Equal("10001", Level(10001).transform.Find("Number").GetComponent<UILabel>().text);
		Assert.Equal("Level 6", Text("LevelNumber"));
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Player.Tap("Level10001");
		Player.Wait(0.5f);
		Assert.Equal("Level I", Text("LevelNumber"));
		// Opening the bonus level leaves openedLevel at 6.
		Assert.Equal(6, GlobalDataKeeper.openedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AGateWithTooFewStarsAsksForStarsOrOpensForGold()
	{
		// Fourteen one-star levels plus one star on level 15 give 15 stars, below the 30 that
		// chapter 2 asks for.
		Progress(1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0);
		PlayerPrefsX.SetInt("goldCount", 60);
		Start();
		Win(15, 1);
		ToMap();
		Assert.Null(UI.Find("btnGate"));
		// After the stars, the arrows lead the avatar to the gate, which has too few stars.
		Player.Wait(3);
		Assert.Equal(new[] { "NotenoughStarsWin" }, Windows());
		// The player is 15 stars short and the gate can be bought for 50 gold; until then
		// GetWallStatus stays 0.
		Assert.Equal(new[] { "Chapter 2", "15/30", "50" }, new[] { Text("Header"), Text("Stars"), Text("Price") });
		Assert.Equal(0, GlobalDataKeeper.runtime.GetWallStatus("2_Gate"));
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		Player.Tap("btnGate");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "NotenoughStarsWin" }, Windows());
		Player.Tap("btnBuy");
		Player.Wait(0.5f);
		// Buying takes gold from 60 to 10, marks the gate open (1) and opens level 16, which then
		// starts by itself.
		Assert.Equal(10, GlobalDataKeeper.goldCount);
		Assert.Equal(1, GlobalDataKeeper.runtime.GetWallStatus("2_Gate"));
		Assert.Equal(0, GlobalDataKeeper.runtime.levelStatus[16]);
		Player.Wait(3);
		Assert.Equal("Level 16", Text("LevelNumber"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnoughStarsOpenTheGateAndItStaysOpen()
	{
		Progress(2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 0);
		Start();
		Win(15, 3);
		LevelSelect.autostartLevel = false;
		ToMap();
		Player.Wait(1);
		// Fourteen two-star levels plus three stars on level 15 make 31, which covers the 30
		// needed.
		Assert.Equal("31/30", Text("Stars"));
		Assert.Equal(new[] { "OpenGateWindow" }, Windows());
		// Level 16 stays at -1 while the gate window plays, and becomes 0 once it has closed.
		Assert.Equal(-1, GlobalDataKeeper.runtime.levelStatus[16]);
		Player.Wait(3);
		Assert.Empty(Windows());
		Assert.Equal(0, GlobalDataKeeper.runtime.levelStatus[16]);
		Assert.Equal(1, GlobalDataKeeper.runtime.GetWallStatus("2_Gate"));
		Player.Wait(3);
		Assert.Equal("16", Level(16).transform.Find("Number").GetComponent<UILabel>().text);
		Player.Tap("btnExit");
		Player.Wait(0.5f);
		Player.Tap("btnQuit");
		// Quitting writes prefs to PlayerPrefs.txt as tab-separated key and value lines, so the
		// gate's open state is stored.
		Assert.Contains("2_Gate\t1", File.ReadAllLines(Path.Combine(TestEnv.PersistentPath, "PlayerPrefs.txt")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheLevelAfterTheLastChapterIsComingSoon()
	{
		// 121 entries: levels 1 to 120 won with 3 stars and level 121 open. Gates 2 to 8 are all
		// marked open.
		Progress(Enumerable.Repeat(3, 120).Append(0).ToArray());
		for (int k = 2; k <= 8; k++) PlayerPrefsX.SetInt(k + "_Gate", 1);
		PlayerPrefsX.SetInt("prewStarsCount", 360);
		Start();
		ToMap();
		Assert.Equal("360/523", Text("Stars"));
		// Level 121 lies past the last chapter, so it opens ComingSoon while curLevel is still set
		// to 121.
		Player.Tap("Level121");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "ComingSoon" }, Windows());
		Assert.Equal(121, GlobalDataKeeper.curLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HeaderButtonsOpenTheLifeGoldOptionsAndQuitWindowsAndTheMainMenu()
	{
		Progress(3, 0);
		PlayerPrefsX.SetBool("newBostisShow2", true);
		Start();
		ToMap();
		Player.Tap("btnAddLife");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "NomoreLifeWin" }, Windows());
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Player.Tap("btnAddGold");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "BuyGoldWin" }, Windows());
		// Shop entry 0 sells 100 gold for $ 0.99 with no bonus; entry 5 holds 6000.
		Assert.Equal(new[] { "$ 0.99", "100", "+0%" }, new[] { "Price", "Count", "Bonus" }.Select(l => UI.Find("0").transform.Find(l).GetComponent<UILabel>().text));
		Assert.Equal("6000", UI.Find("5").transform.Find("Count").GetComponent<UILabel>().text);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Player.Tap("btnOptions");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "OptionsWindow" }, Windows());
		Assert.True(UI.Find("BtnsGame") != null && UI.Find("BtnsMainMenu") == null);
		// Opened from the map, the options window does not stop time, unlike inside a level.
		Assert.Equal(1f, Time.timeScale);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Player.Tap("btnExit");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "QuitConfirm" }, Windows());
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		Player.Tap("btnMainMenu");
		Player.Wait(4);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RewardsGrantTheBoostsNamedByTheirItemType()
	{
		TestEnv.Boot();
		// Each BuyableItem type up to BigBall doubles as a boost index. A reward named after the
		// type with count 2 must bring that slot's stock to 5.
		for (int i = 0; i <= (int)BuyableItem.Type.BigBall; i++)
		{
			RewardWindow.reward = ((BuyableItem.Type)i).ToString();
			RewardWindow.count = 2;
			MenuController.runtime.OpenWindow(MenuController.Window.RewardWindow);
			Player.Wait(0.1f);
			Assert.Equal(5, GlobalDataKeeper.runtime.countBosts[i]);
		}
		// The gate, start-gold and gold items each show their own picture.
		var pictures = new[] { "UnlockDoor", "StartGold", "Gold" }.Select(item =>
		{
			RewardWindow.reward = item;
			MenuController.runtime.OpenWindow(MenuController.Window.RewardWindow);
			Player.Wait(0.1f);
			return UI.Find("Picture").GetComponent<UISprite>().spriteName;
		});
		Assert.Equal(new[] { "key", "bost_increase_preview", "gold_preview_1" }, pictures);
	}

	[Fact]
	public void TheRoadLeftToPlayAfterAComicGoesOnOnceThePopupsAreClosed()
	{
		Progress(3, 0);
		Start();
		Win(2, 3);
		// A pending continuation at level 3 stands for the road left after a comic. It must wait
		// until the boost announcement and the next popup are closed, then open level 3 and reset
		// to -1.
		LevelSelect.levelToContinueAnim = 3;
		ToMap();
		Player.Wait(0.5f);
		Assert.Equal(new[] { "NewBostWin" }, Windows());
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Player.Tap("btnClose");
		Player.Wait(3);
		Assert.Equal("Level 3", Text("LevelNumber"));
		Assert.Equal(-1, LevelSelect.levelToContinueAnim);
		Assert.Empty(Engine.Errors);
	}
}
