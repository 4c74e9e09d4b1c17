/*
 * Drives the Game scene through simulated taps, drags and play time, and checks the objects and
 * labels it leaves. Each test boots a fresh environment and sets GlobalDataKeeper statics that the
 * scene reads on load. It then calls Enter, and Ok to close the TaskWindow that holds time at 0.
 * Shoot and the Touch forms are the only input: a held drag aims and a short tap fires. Live and
 * BallsInFlight read only active objects of a component type, so assertions see just what is still
 * on the field.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static TestEnv;

public class GameplayTests
{
	/// <summary>Loads the Game scene for the level, as the start window does, and runs until the TaskWindow is up.</summary>
	internal static void Enter(int level)
	{
		// The scene reads the current level when it builds the field, so it is set before loading;
		// four seconds covers the preloader and the build, and the scene-name check fails fast if
		// loading stalled.
		GlobalDataKeeper.curLevel = level;
		AnimatedPreloader.LoadLevel("Game");
		Player.Wait(4);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	internal static void Ok()
	{
		// btnOk closes the open window; the half second lets the close finish before callers check
		// Windows() or the time scale.
		Player.Tap("btnOk");
		Player.Wait(0.5f);
	}

	/// <summary>A short tap fires along the last aim; then the ball's flight.</summary>
	internal static void Shoot(float seconds = 3)
	{
		// Callers pass a longer time when several balls must settle before the next check, as with
		// Shoot(7) for the first ball of level 1.
		Player.Touch(500, 300);
		Player.Wait(seconds);
	}


	internal static string Label(string name) { return UI.Find(name).GetComponent<UILabel>().text; }

	internal static T[] Live<T>() where T : Component
	{
		// Only objects active in the hierarchy count, so gems or labels switched off after a hit
		// drop out; objects without a T give null and are filtered away.
		return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	/// <summary>
	/// Maps each active Bullet to its Rigidbody2D so tests can read its velocity; bullets without
	/// one are left out.
	/// </summary>
	internal static Rigidbody2D[] BallsInFlight() { return Live<Bullet>().Select(b => b.GetComponent<Rigidbody2D>()).Where(r => r != null).ToArray(); }

	[Fact]
	public void TheLevelIsBuiltFromItsFileAndWaitsForTheTaskWindow()
	{
		TestEnv.Boot();
		// Opening level 20 makes every boost available, the fire ball being the last to open.
		// Marking the fire-ball boost used is what leaves two Bosts on the field and the stock
		// checked below at 2.
		GlobalDataKeeper.openedLevel = 20;
		GlobalDataKeeper.runtime.usedBost[(int)GlobalDataKeeper.BoostType.Fire_ball_bost] = true;
		Enter(4);
		Assert.Equal(new[] { "TaskWindow" }, Windows());
		var goals = UI.Find("TaskWindow").transform.Find("Goals/Grid");
		Assert.Equal("Get 600 points", goals.Find("Score").GetComponent<UILabel>().text);
		Assert.Equal("4", goals.Find("Collect/Count").GetComponent<UILabel>().text);
		// Time stands still while the TaskWindow is up, and Ok() restores it to 1.
		Assert.Equal(0, Time.timeScale);
		Ok();
		Assert.Empty(Windows());
		Assert.Equal(1, Time.timeScale);

		var field = UI.Find("Field").transform;
		// Group 00 holds two objects and moves sideways, checked by its x growing within half a
		// second.
		var group = field.Find("00");
		Assert.Equal(2, group.childCount);
		float x = group.position.x;
		Player.Wait(0.5f);
		Assert.True(group.position.x > x);
		var simple = Live<SimpleGem>();
		Assert.Equal(new[] { -1.5f, 0, 1.5f }, simple.Select(g => g.transform.position.x).OrderBy(v => v));
		// Euler angles come back in the range 0 to 360, so a gem turned by -30 degrees reads as
		// 330.
		Assert.Equal(new[] { 0, 30, 330 }, simple.Select(g => Mathf.RoundToInt(g.transform.rotation.eulerAngles.z)).OrderBy(v => v));
		var boosts = Live<Bosts>();
		Assert.Equal(2, boosts.Length);
		Assert.Contains(boosts, b => b.transform.position == new Vector3(0, -1.8f, 0));
		Assert.Equal(2, GlobalDataKeeper.runtime.countBosts[(int)GlobalDataKeeper.BoostType.Fire_ball_bost]);
		// bgMaterial is private, so it is read by reflection; if the field is renamed, GetField
		// returns null and the test fails with a NullReferenceException instead of an assertion.
		var background = (Material)typeof(GameController).GetField("bgMaterial", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameController.runtime);
		Assert.Equal("BG_0", background.mainTexture.name);
	}

	[Fact]
	public void HoldAndDragAimsTheCannonAndATapFiresAtMostThreeBalls()
	{
		TestEnv.Boot();
		Enter(1);
		Ok();
		// The longer Touch form drags 100 to the left while held, which aims without firing. The
		// launcher's z angle then lies between 300 and 350, a tilt of 10 to 60 degrees, and aim
		// points are visible.
		Player.Touch(500, 300, 1, -100, 0);
		Assert.InRange(Launcher.runtime.transform.rotation.eulerAngles.z, 300, 350);
		Assert.Contains(Live<AimPoint>(), p => p.sprite.enabled);
		Player.Touch(500, 300);
		Assert.True(BallsInFlight().Single().velocity.x < 0);
		Assert.Equal("9", Label("BulletCount"));
		// The first tap took the counter from 10 to 9. Of these three taps only two fire, giving
		// 7, because no more than three balls fly at once.
		for (int i = 0; i < 3; i++) Player.Touch(500, 300);
		Assert.Equal(3, BallsInFlight().Length);
		Assert.Equal("7", Label("BulletCount"));
		Player.Wait(4);
		Assert.Empty(BallsInFlight());
		// Once every ball has left the field, the in-flight counter is back to 0 and a fresh
		// Bullet sits under the launcher.
		Assert.Equal(0, Launcher.runtime.curBulletsCountAtOneTime);
		Assert.NotNull(Launcher.runtime.GetComponentInChildren<Bullet>());
	}

	[Fact]
	public void TheAimBoostsPreviewGoesOnPastTheGemTheBallBouncesOff()
	{
		TestEnv.Boot();
		GlobalDataKeeper.openedLevel = 20;
		Enter(1);
		Ok();
		Player.Tap("BoostAim");
		// Aimed at the gem under the cannon, then a little further right: each preview shows the bounce.
		foreach (int dx in new[] { 5, 20 })
		{
			Player.Touch(500, 300, 1, dx, 0);
			Player.Wait(0.5f);
			// Sixty visible aim points at both offsets show that the preview continues past the
			// bounce.
			Assert.Equal(60, Live<AimPoint>().Count(p => p.sprite.enabled));
		}
	}

	[Fact]
	public void TheFirstTapFiresAndBallsScoringTogetherShowALabelAndAnIconEach()
	{
		TestEnv.Boot();
		Enter(17);
		Ok();
		// Before any aim is set, a tap fires the ball where the cannon points: straight down.
		Player.Touch(500, 300);
		// A y speed below -6 means the ball leaves straight down at speed.
		Assert.True(BallsInFlight().Single().velocity.y < -6);
		// Two more at once: three direct hits on the middle urn within a second.
		Player.Touch(500, 300);
		Player.Touch(500, 300);
		Player.Wait(0.8f);
		// Each of the three direct urn hits gets its own +1200 label and DirectUrn icon, even
		// though all of them land within the same second.
		Assert.Equal(3, Live<ScoreLable>().Count(l => l.GetComponent<UILabel>().text == "+1200"));
		Assert.Equal(3, Live<SpawnIcon>().Count(i => i.GetComponent<UISprite>().spriteName == "DirectUrn"));
	}

	[Fact]
	public void GemHitsScoreWithLabelsLightStarsAndTheLastOfATypeSpawnsAFireBall()
	{
		TestEnv.Boot();
		GlobalDataKeeper.openedLevel = 20;
		Enter(1);
		Ok();
		Player.Touch(500, 300);
		Player.Wait(0.6f);
		// Score timeline: 50 after 0.6 s, then 155 (50 + 100 + 5) after 1.8 s, then 775 after a
		// further 5 s, by which time the first star has lit.
		Assert.Equal(50, GameUI.runtime.Score);
		Assert.Contains(Live<ScoreLable>(), l => l.GetComponent<UILabel>().text == "+50");
		Player.Wait(1.2f);
		Assert.Equal(50 + 100 + 5, GameUI.runtime.Score);
		Assert.Null(UI.Find("Star1"));
		Player.Wait(5);
		Assert.Equal(775, GameUI.runtime.Score);
		Assert.NotNull(UI.Find("Star1"));
		Assert.DoesNotContain(Live<BaseObstacles>(), g => g.transform.position.x == 0);
		// Clearing the last gem of its type leaves a fire-ball boost on the field and spawns a
		// FireBall icon.
		Assert.Equal(new[] { "Fire_ball_bost" }, Live<Bosts>().Select(b => b.name));
		Assert.Contains(Engine.Objects, o => o.GetComponent<SpawnIcon>() != null && o.GetComponent<UISprite>().spriteName == "FireBall");
	}

	[Fact]
	public void UrnsScoreTheirPointsAndCapsBreakInTwoHits()
	{
		TestEnv.Boot();
		Enter(2);
		Ok();
		Player.Tap("btnNext");
		var urn = GameController.runtime.urns[2];
		var cap = urn.transform.Find("Cap");
		// The first shot only cracks urn 2's cap (sprite cap_hit). The second breaks it for 200
		// plus the 1000 direct-urn bonus, and only the third counts the urn as hit.
		Shoot();
		Assert.True(cap.gameObject.activeSelf);
		Assert.Equal("cap_hit", cap.GetComponent<SpriteRenderer>().sprite.name);
		int score = GameUI.runtime.Score;
		Shoot();
		Assert.False(cap.gameObject.activeSelf);
		Assert.Equal(score + 200 + 1000, GameUI.runtime.Score);
		Assert.Contains(Engine.Objects, o => o.GetComponent<SpawnIcon>() != null && o.GetComponent<UISprite>().spriteName == "DirectUrn");
		Assert.False(urn.UrnIsHit());
		Shoot();
		Assert.True(urn.UrnIsHit());
		Assert.Equal("1/5", Label("UrnCount"));
	}

	[Fact]
	public void Level1IsWonByShootingAndTheWinWindowKeepsTheResult()
	{
		TestEnv.Boot();
		Enter(1);
		Ok();
		// Level 1 has 10 balls. Shoot(7) and the next Shoot() use two, leaving 8, and the loop
		// from 2 to 9 fires the other eight.
		Shoot(7);
		Assert.True(GameUI.runtime.Score >= 500);
		Shoot();
		Assert.Equal("8", Label("BulletCount"));
		for (int i = 2; i < 10; i++) Shoot();
		Player.Wait(0.5f);
		Assert.NotNull(UI.Find("Fireworks"));
		Player.Wait(2);
		Assert.Equal(new[] { "CongratulationWin" }, Windows());
		Ok();
		Player.Wait(1.5f);
		Assert.Equal(new[] { "WinWindow" }, Windows());
		int score = GameUI.runtime.Score;
		// The score label uses invariant thousands grouping, so for example 1234 shows as 1,234.
		Assert.Equal(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:#,#}", score), Label("Score"));
		// Every Animator after the first in the win window must be enabled.
		Assert.All(UI.Find("WinWindow").GetComponentsInChildren<Animator>().Skip(1), a => Assert.True(a.enabled));
		Assert.Equal(3, GlobalDataKeeper.runtime.levelStatus[1]);
		Assert.Equal(score, GlobalDataKeeper.runtime.hightScore[1]);
		Assert.Equal(1, GlobalDataKeeper.levelToPlayStarAnim);
		Assert.Equal(2, GlobalDataKeeper.lifeCount);
		Player.Tap("btnNext");
		Player.Wait(0.5f);
		// Next goes through the preloader to comic 2 and sets the map to start the following level
		// on arrival.
		Assert.Equal("Comics", AnimatedPreloader.levelToload);
		Assert.Equal(2, ComicsWindow.comicsNum);
		Assert.True(LevelSelect.autostartLevel);
	}

	[Fact]
	public void Level1IsLostIntoTheSideGapAndTheLooseWindowSellsBallsOrEnds()
	{
		TestEnv.Boot();
		Enter(1);
		Ok();
		// Dragging 300 to the left aims into the side gap, so none of the 10 shots scores.
		Player.Touch(500, 300, 1, -300, 0);
		for (int i = 0; i < 10; i++) Shoot(2.5f);
		Player.Wait(1);
		Assert.Equal(0, GameUI.runtime.Score);
		Assert.Equal(new[] { "LooseWindow" }, Windows());
		// Extra balls cost 20 gold. Buying once drops the stock to 10 and adds 5 balls; at 10 gold
		// the second try opens the gold shop on top and adds nothing.
		Assert.Equal("20", Label("Price"));
		Assert.Equal("no", UI.Find("LooseWindow").transform.Find("Goals/Grid/Score/Ok").GetComponent<UISprite>().spriteName);
		Assert.NotNull(UI.Find("LastBall"));
		Player.Tap("btnMore");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		Assert.Equal(10, GlobalDataKeeper.goldCount);
		Assert.Equal("5", Label("BulletCount"));
		Assert.Null(UI.Find("LastBall"));
		for (int i = 0; i < 5; i++) Shoot(2.5f);
		Player.Wait(1);
		Player.Tap("btnMore");
		Assert.Equal(new[] { "LooseWindow", "BuyGoldWin" }, Windows());
		Assert.Equal(10, GlobalDataKeeper.goldCount);
		Assert.Equal(0, Launcher.runtime.bulletsCount);
		Player.Tap("btnClose");
		Player.Wait(0.5f);
		Player.Tap("btnEnd");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "TryAgain" }, Windows());
		Assert.Equal("Level 1", Label("LevelNum"));
		Player.Tap("btnTry");
		Player.Wait(0.5f);
		Assert.Equal(new[] { "StartLevel" }, Windows());
	}

	[Fact]
	public void TheHudPausesResumesOpensOptionsAndEndsTheLevel()
	{
		TestEnv.Boot();
		Enter(1);
		Ok();
		Player.Tap("btnPause");
		Assert.Equal(new[] { "PauseWin" }, Windows());
		Assert.Equal(0, Time.timeScale);
		// A tap while paused must not fire, so the count stays at 10.
		Player.Touch(500, 300);
		Assert.Equal(10, Launcher.runtime.bulletsCount);
		Player.Tap("btnResume");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		Assert.Equal(1, Time.timeScale);
		Player.Tap("btnOptions");
		Assert.Equal(new[] { "OptionsWindow" }, Windows());
		// Opened inside a level, the options window shows its game buttons and stops time;
		// btnBackToMap leads back to the pause window, not to the map.
		Assert.True(UI.Find("BtnsGame") != null && UI.Find("BtnsMainMenu") == null);
		Assert.Equal(0, Time.timeScale);
		Player.Tap("btnBackToMap");
		Assert.Equal(new[] { "PauseWin" }, Windows());
		Player.Tap("btnEnd");
		Player.Wait(0.5f);
		Assert.Equal("Preloader", Application.loadedLevelName);
		Assert.Equal("LevelSelect", AnimatedPreloader.levelToload);
	}

	[Fact]
	public void OnceEveryMissionGoalIsMetTheBallsLeftGoOutInTheFinalSequence()
	{
		TestEnv.Boot();
		Enter(17);
		Ok();
		// Aims 140 to the left, then moves 70 to the right before each later shot, so that every
		// urn is hit once.
		Player.Touch(500, 300, 1, -140, 0);
		Shoot(2.5f);
		for (int i = 0; i < 3; i++)
		{
			Player.Touch(500, 300, 1, 70, 0);
			Shoot(2.5f);
		}
		int score = GameUI.runtime.Score;
		Player.Touch(500, 300, 1, 70, 0);
		Shoot(3);
		Assert.All(GameController.runtime.urns, u => Assert.True(u.UrnIsHit()));
		Assert.Equal(0, Launcher.runtime.bulletsCount);
		// The final hit adds 500 and 1000, and 2500 is added three times, once for each ball left
		// over and sent out in the final sequence, before the win window appears.
		Assert.Equal(score + 500 + 1000 + 3 * 2500, GameUI.runtime.Score);
		Player.Wait(3);
		Assert.Equal(new[] { "CongratulationWin" }, Windows());
	}
}
