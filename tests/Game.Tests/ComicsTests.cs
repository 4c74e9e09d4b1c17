/*
 * Follows the comic screens and the map dialogs. It covers the first comic advanced by taps, an
 * intro comic advanced by a ten-second timer, and map dialogs that move on by either. Small
 * helpers read the shown text, which of the numbered Frame1 to Frame9 objects exist, the picture's
 * texture name, the dialog line and each side's portrait. Every test boots, reaches its scene
 * through the preloader, and watches AnimatedPreloader.levelToload to see where the comic or the
 * map sends the player next.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class ComicsTests
{
	static string Text() { return UI.Find("Text").GetComponent<UILabel>().text; }

	/// <summary>
	/// Joins the numbers of the FrameN objects found, so "1" means only Frame1 is shown, "4,5" two
	/// frames, and "" none.
	/// </summary>
	static string Frame() { return string.Join(",", Enumerable.Range(1, 9).Where(i => UI.Find("Frame" + i) != null)); }

	static string Picture() { return UI.Find("Picture").GetComponent<UITexture>().mainTexture.name; }

	[Fact]
	public void FirstGameShowsComicOneFrameByFrameOnNextThenAsksForLevelOne()
	{
		TestEnv.Boot();
		Player.Tap("btnPlay");
		// Four seconds lets the preloader finish loading Comics.
		Player.Wait(4);
		Assert.Equal("Comics", Application.loadedLevelName);
		Assert.Equal("Long ago the gems of the valley shone day and night.", Text());
		Assert.Equal("1", Frame());
		Assert.Equal("comic1_page1", Picture());
		// Three taps take frame 1 to frame 4, and at frame 4 the picture changes to the second
		// page.
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Assert.Equal("But one old cannon still stood on the hill.", Text());
		Assert.Equal("4", Frame());
		Assert.Equal("comic1_page2", Picture());
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Assert.Equal("6", Frame());
		// Frame 6 is the last one of comic 1, and the target is still the Comics load that brought
		// it up.
		Assert.Equal("Comics", AnimatedPreloader.levelToload);

		// A tap past the last frame loads Game for level 1 through the preloader.
		Player.Tap("btnNext");
		Assert.Equal("Preloader", Application.loadedLevelName);
		Assert.Equal("Game", AnimatedPreloader.levelToload);
		Assert.Equal(1, GlobalDataKeeper.curLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFirstClearsIntroComicAdvancesEveryTenSecondsThenAsksForTheMap()
	{
		TestEnv.Boot();
		// What WinWindow.Close does on a first clear of level 1.
		Assert.True(int.TryParse(TextKeeper.Get("1_intro"), out ComicsWindow.comicsNum));
		// ComicsWindow.comicsNum now holds the number parsed from the "1_intro" text, whose frames
		// here run from 7 to 9.
		AnimatedPreloader.LoadLevel("Comics");
		Player.Wait(3.1f);
		Assert.Equal("Comics", Application.loadedLevelName);
		Assert.Equal("The first gems glow again!", Text());
		Assert.Equal("7", Frame());
		Assert.Equal("comic2_page1", Picture());
		// Frame 7 is still up at 12.8 s and frame 8 at 13.1 s, so the ten-second timer fires in
		// that last 0.3 s.
		Player.Wait(9.7f);
		Assert.Equal("7", Frame());
		Player.Wait(0.3f);
		Assert.Equal("Far away, the sorcerer looks up from his tower.", Text());
		Assert.Equal("8", Frame());
		Player.Wait(10);
		Assert.Equal("9", Frame());
		Assert.Equal("Comics", AnimatedPreloader.levelToload);

		// Ten seconds after frame 9 the comic ends and the target becomes the map.
		Player.Wait(10);
		Assert.Equal("LevelSelect", AnimatedPreloader.levelToload);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// The dialog's text lives at Bottom/Frame/Text under the Dialog object.
	/// </summary>
	static string Line() { return UI.Find("Dialog").transform.Find("Bottom/Frame/Text").GetComponent<UILabel>().text; }

	/// <summary>
	/// Gives the name of the sprite on the Left or Right object, or null when that side shows none.
	/// </summary>
	static string Portrait(string side)
	{
		var sprite = UI.Find(side).GetComponent<UI2DSprite>().sprite2D;
		return sprite == null ? null : sprite.name;
	}

	[Fact]
	public void MapDialogsShowTheSpeakerAdvanceOnNextOrTenSecondsAndLetTheMapGoOn()
	{
		TestEnv.Boot();
		// What WinWindow leaves on a first clear of level 1.
		GlobalDataKeeper.curLevel = 1;
		// Level 1 is stored with status 3 and the next one opened, as after a three-star clear.
		GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(3);
		AnimatedPreloader.LoadLevel("LevelSelect");
		Player.Wait(5);
		// After a five-second map load, btnClose shuts the window that comes up first, and the
		// level's dialog follows.
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		// After the level's stars: its star_ dialog.
		Assert.Equal("Well done! Every star you earn brings the next gate closer.", Line());
		// The opening line is the sage's, on the right: the left side has no portrait and the text
		// frame sits at x 196. The reply moves the frame to -196.
		Assert.Equal(new[] { null, "sage" }, new[] { Portrait("Left"), Portrait("Right") });
		Assert.Equal(196, UI.Find("Frame").transform.localPosition.x);
		Player.Tap("btnNext");
		Assert.Equal("Then I will earn them all!", Line());
		Assert.Equal(new[] { "hero", "sage" }, new[] { Portrait("Left"), Portrait("Right") });
		Assert.Equal(-196, UI.Find("Frame").transform.localPosition.x);
		// btnScip ends the whole dialog at once.
		Player.Tap("btnScip");
		Assert.Null(UI.Find("Dialog"));

		// The road opens and the avatar walks to level 2, whose dialog comes before its start window.
		for (int i = 0; i < 50 && UI.Find("Dialog") == null; i++) Player.Wait(0.1f);
		Assert.Equal("Bounce your shots off the walls to reach the hidden gems.", Line());
		// At 9.7 s the line has not changed; at 10 s it has.
		Player.Wait(9.7f);
		Assert.Equal("Bounce your shots off the walls to reach the hidden gems.", Line());
		Player.Wait(0.3f);
		Assert.Equal("Walls are my friends. Got it!", Line());
		// Next on the last line closes the dialog, and the level 2 start window is left showing.
		Player.Tap("btnNext");
		Player.Wait(0.5f);
		Assert.Null(UI.Find("Dialog"));
		Assert.Equal("Level 2", UI.Find("LevelNumber").GetComponent<UILabel>().text);
		Assert.Empty(Engine.Errors);
	}
}
