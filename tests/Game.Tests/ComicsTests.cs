using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class ComicsTests
{
	static string Text() { return UI.Find("Text").GetComponent<UILabel>().text; }

	static string Frame() { return string.Join(",", Enumerable.Range(1, 9).Where(i => UI.Find("Frame" + i) != null)); }

	static string Picture() { return UI.Find("Picture").GetComponent<UITexture>().mainTexture.name; }

	[Fact]
	public void FirstGameShowsComicOneFrameByFrameOnNextThenAsksForLevelOne()
	{
		TestEnv.Boot();
		Player.Tap("btnPlay");
		Player.Wait(4);
		Assert.Equal("Comics", Application.loadedLevelName);
		Assert.Equal("Long ago the gems of the valley shone day and night.", Text());
		Assert.Equal("1", Frame());
		Assert.Equal("comic1_page1", Picture());
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Assert.Equal("But one old cannon still stood on the hill.", Text());
		Assert.Equal("4", Frame());
		Assert.Equal("comic1_page2", Picture());
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Assert.Equal("6", Frame());
		Assert.Equal("Comics", AnimatedPreloader.levelToload);

		Player.Tap("btnNext");
		Assert.Equal("Preloader", Application.loadedLevelName);
		Assert.Equal("Game", AnimatedPreloader.levelToload);
		Assert.Equal(1, GlobalDataKeeper.curLevel);
	}

	[Fact]
	public void AFirstClearsIntroComicAdvancesEveryTenSecondsThenAsksForTheMap()
	{
		TestEnv.Boot();
		// What WinWindow.Close does on a first clear of level 1.
		Assert.True(int.TryParse(TextKeeper.Get("1_intro"), out ComicsWindow.comicsNum));
		AnimatedPreloader.LoadLevel("Comics");
		Player.Wait(3.1f);
		Assert.Equal("Comics", Application.loadedLevelName);
		Assert.Equal("The first gems glow again!", Text());
		Assert.Equal("7", Frame());
		Assert.Equal("comic2_page1", Picture());
		Player.Wait(9.7f);
		Assert.Equal("7", Frame());
		Player.Wait(0.3f);
		Assert.Equal("Far away, the sorcerer looks up from his tower.", Text());
		Assert.Equal("8", Frame());
		Player.Wait(10);
		Assert.Equal("9", Frame());
		Assert.Equal("Comics", AnimatedPreloader.levelToload);

		Player.Wait(10);
		Assert.Equal("LevelSelect", AnimatedPreloader.levelToload);
	}
}
