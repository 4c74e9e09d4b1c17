/*
 * Drives the boot sequence and the main menu through the test harness. Each test starts from
 * TestEnv.Fresh or TestEnv.Boot, acts through Player taps, typed values and waits, then checks
 * found UI objects, the game's static state and what Engine recorded. Playing scans every engine
 * object's AudioSource to tell which clip is sounding, and the boot and sound tests share it.
 * Windows animate in and out, so a half-second wait comes before Windows() is read.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static TestEnv;

public class BootTests
{
	/// <summary>
	/// True only if some object has an AudioSource that is playing a clip with exactly this name;
	/// objects with no source are skipped by the null check. The match is case-sensitive:
	/// SoundPlay("Star") is checked here as "star".
	/// </summary>
	static bool Playing(string clip)
	{
		return Engine.Objects.Select(o => o.GetComponent<AudioSource>()).Any(a => a != null && a.isPlaying && a.clip.name == clip);
	}


	[Fact]
	public void FirstLaunchShowsTheLogosLoadsTheDataAndOpensTheMainMenu()
	{
		// Fresh rather than Boot, so the logo sequence and the first data load happen in front of
		// the test.
		TestEnv.Fresh();
		Player.Start();
		Player.Wait(1);
		// At one second only the first logo is up; two seconds later only the second one is.
		Assert.True(UI.Find("LorvozaLogo") != null && UI.Find("BELLEROLogo") == null);
		Player.Wait(2);
		Assert.True(UI.Find("BELLEROLogo") != null && UI.Find("LorvozaLogo") == null);
		// The shop list is already loaded (19 items), but runtime stays null until the main menu
		// scene is up, nine seconds in.
		Assert.Equal(19, GlobalDataKeeper.buyableItems.Count);
		Assert.Null(GlobalDataKeeper.runtime);
		Player.Wait(6);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Level 1 starts at 0 and level 2 at -1, the same values the map's Close All cheat brings
		// back.
		Assert.Equal(0, GlobalDataKeeper.runtime.levelStatus[1]);
		Assert.Equal(-1, GlobalDataKeeper.runtime.levelStatus[2]);
		Assert.Equal(1, GlobalDataKeeper.openedLevel);
		Assert.True(Playing("menumusic"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayAsksForTheComicsOnAFirstGameAndForTheMapLater()
	{
		TestEnv.Boot();
		Assert.True(Player.Tap("btnPlay"));
		Assert.Equal("Preloader", Application.loadedLevelName);
		// With openedLevel still 1, Play routes through Preloader to comic 1.
		Assert.Equal("Comics", AnimatedPreloader.levelToload);
		Assert.Equal(1, ComicsWindow.comicsNum);

		// Boot again resets state, so only openedLevel = 2 differs and Play now targets the map.
		TestEnv.Boot();
		GlobalDataKeeper.openedLevel = 2;
		Player.Tap("btnPlay");
		Assert.Equal("LevelSelect", AnimatedPreloader.levelToload);
	}

	[Fact]
	public void HelpPagesWrapBothWaysAndTheWindowsClose()
	{
		TestEnv.Boot();
		Player.Tap("btnHelp");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "HelpWindow" }, Windows());
		Assert.Equal("1/3", UI.Find("PageNumber").GetComponent<UILabel>().text);
		// Going back from page 1 wraps to 3/3 and shows Page3 alone; going forward from there
		// wraps to 1/3.
		Player.Tap("btnPrew");
		Assert.Equal("3/3", UI.Find("PageNumber").GetComponent<UILabel>().text);
		Assert.True(UI.Find("Page3") != null && UI.Find("Page1") == null);
		Player.Tap("btnNext");
		Assert.Equal("1/3", UI.Find("PageNumber").GetComponent<UILabel>().text);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Empty(Windows());

		Player.Tap("btnCredits");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "CreditsWindow" }, Windows());
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
	}

	[Fact]
	public void QuitConfirmQuitsAfterSavingProgress()
	{
		TestEnv.Boot();
		Player.Tap("btnExit");
		Player.Wait(0.5f);
		// Closing the exit dialog with btnClose must leave no window open and must not request a
		// quit.
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		Assert.False(Engine.QuitRequested);
		Player.Tap("btnExit");
		Player.Wait(0.5f);
		Player.Tap("btnQuit");
		Assert.True(Engine.QuitRequested);
		// Quitting writes PlayerPrefs.txt under PersistentPath as tab-separated key and value
		// lines, so the booted gold of 30 shows up as "goldCount\t30".
		Assert.Contains("goldCount\t30", File.ReadAllLines(Path.Combine(TestEnv.PersistentPath, "PlayerPrefs.txt")));
	}

	[Fact]
	public void OptionsSlidersSetTheVolumesAndAreKept()
	{
		TestEnv.Boot();
		// Opened straight through MenuController rather than by a menu button.
		MenuController.runtime.OpenWindow(MenuController.Window.OptionsWindow);
		Player.Wait(0.5f);
		// From the main menu the window shows its main-menu buttons, not the in-game set.
		Assert.True(UI.Find("BtnsMainMenu") != null && UI.Find("BtnsGame") == null);
		Assert.Null(UI.Find("SoundOff"));
		// Sound at 0 brings up the SoundOff mark, and music at 0.5 leaves MusicOff hidden.
		Player.Type("SoundSlider", "0");
		Player.Type("MusicSlider", "0.5");
		Assert.Equal(0f, SoundController.SoundVolume);
		Assert.Equal(0.5f, SoundController.MusicVolume);
		Assert.NotNull(UI.Find("SoundOff"));
		Assert.Null(UI.Find("MusicOff"));
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Assert.Empty(Windows());

		// Reopening reads the sliders back from the kept volumes.
		MenuController.runtime.OpenWindow(MenuController.Window.OptionsWindow);
		Player.Wait(0.5f);
		Assert.Equal(0f, UI.Find("SoundSlider").GetComponent<UISlider>().value);
		Assert.Equal(0.5f, UI.Find("MusicSlider").GetComponent<UISlider>().value);
		Assert.NotNull(UI.Find("SoundOff"));
	}

	[Fact]
	public void SoundControllerPlaysAndStopsNamedSoundsOnItsPool()
	{
		TestEnv.Boot();
		// SoundPlay reports whether the name was found. "Star" plays the clip named "star", and an
		// unknown name returns false and plays nothing.
		Assert.True(SoundController.SoundPlay("Star", false));
		Assert.True(Playing("star"));
		Assert.False(SoundController.SoundPlay("nosuchsound", false));
		Assert.True(SoundController.SoundStop("star"));
		Assert.False(Playing("star"));
		// Starting gamemusic takes the music slot from menumusic.
		SoundController.MusicPlay("gamemusic", true);
		Assert.True(Playing("gamemusic") && !Playing("menumusic"));
		// With a clip played once over the track, the music volume still reaches the track.
		SoundController.MusicPlay("menumusic", false);
		SoundController.MusicVolume = 0.5f;
		// The looping gamemusic source is checked by clip name, not by the clip played last.
		Assert.Equal(0.5f, Engine.Objects.Select(o => o.GetComponent<AudioSource>()).First(a => a != null && a.clip.name == "gamemusic").volume);
	}
}
