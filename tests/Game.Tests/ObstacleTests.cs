using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;
using static TestEnv;

/// <summary>
/// The obstacles, the field boosts, the boosts a ball earns and the cap, fruit and chip-collect missions, each on a
/// level that holds it, with the ball fired by touch. The test levels 18-24 put what a test needs under the cannon
/// (a tap fires the ball straight down onto it) or on the path of an aimed shot.
/// </summary>
public class ObstacleTests
{
	/// <summary>A fresh game in the level (which opens the levels up to it), once its field boosts appeared.</summary>
	static void Play(int level)
	{
		TestEnv.Boot();
		GameplayTests.Enter(level);
		GameplayTests.Ok();
		Player.Wait(1.5f);
	}

	/// <summary>Holds and drags by dx pixels: the aim turns from where it was (at first straight down).</summary>
	static void Aim(float dx) { Player.Touch(500, 300, 1, dx, 0); }

	/// <summary>Aims as a player would, until the shot's path (a parabola from the muzzle) crosses the point.</summary>
	static void AimAt(Vector3 point)
	{
		var launcher = Launcher.runtime;
		var speed = typeof(Launcher).GetField("speed", BindingFlags.NonPublic | BindingFlags.Instance);
		Func<float> miss = () =>
		{
			Vector3 from = launcher.bulletInstantiatePosition.position;
			var v = (Vector2)speed.GetValue(launcher) * launcher.initialSpeed;
			float g = Physics.gravity.y, t = (-v.y - (float)Math.Sqrt(v.y * v.y - 2 * g * (from.y - point.y))) / g;
			return point.x - (from.x + v.x * t);
		};
		float off = miss(), drag = off * 50;
		for (int i = 0; i < 8 && Math.Abs(off) > 0.02f; i++)
		{
			Aim(drag);
			float next = miss();
			drag *= -next / (next - off);
			off = next;
		}
	}

	static T[] Live<T>() where T : Component { return GameplayTests.Live<T>(); }
	static GameObject[] Named(string name) { return Live<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray(); }
	static string Goal(string chip) { return UI.Find("Task_" + chip).transform.Find("Count").GetComponent<UILabel>().text; }
	static bool ScoreReached { get { return GameUI.runtime.Score >= GameController.runtime.levelSetting.starScore[0]; } }

	[Fact]
	public void GemsScoreEachHitAndCountWhenGoneASimple2HealsTenSecondsAfterItsFirstHitAndMetChipGoalsWin()
	{
		Play(18);
		var simple2 = Live<SimpleGem>().Single();
		Assert.Equal(new[] { "0/1", "0/1" }, new[] { Goal("ten_Gem"), Goal("triple_Gem") });
		// The tilted simple2 under the cannon sends each ball aside after one hit.
		GameplayTests.Shoot();
		Player.Wait(8);
		GameplayTests.Shoot();
		GameplayTests.Shoot();
		Assert.True(simple2 != null);
		GameplayTests.Shoot();
		Assert.True(simple2 == null);
		Assert.True(ScoreReached);
		Assert.Empty(Windows());
		Assert.Equal(4, Launcher.runtime.bulletsCount);
		// The next ball bounces down through the stack below: wings, column, triple and the three bricks and base of the ten gem.
		GameplayTests.Shoot(12);
		Assert.Empty(Live<BaseObstacles>());
		// The fire ball that the last gem of a type earns opens at level 20.
		Assert.Empty(Live<Bosts>());
		Assert.Equal(new[] { "1/1", "1/1" }, new[] { Goal("ten_Gem"), Goal("triple_Gem") });
		Player.Wait(5);
		Assert.Equal(new[] { "CongratulationWin" }, Windows());
	}

	[Fact]
	public void ACannonThrowsCoresThatCountWhenHitRefillsThemAndThrowsNothingOnceBurnt()
	{
		Play(19);
		Func<CoreGem[]> thrown = () => Live<CoreGem>().Where(c => c.transform.parent.name == "Field").ToArray();
		// The tap fires the ball through the fire-ball boost onto the cannon under it; tutorial 19 hides until the boost
		// is hit, then closes with its last page.
		Player.Tap("btnNext");
		GameplayTests.Shoot(2);
		Player.Tap("btnNext");
		Player.Wait(6);
		Assert.Empty(thrown());
		var cannon = Live<CanonGem>().Single(c => c.transform.position.x > 1);
		var loaded = cannon.GetComponentsInChildren<CoreGem>();
		// The far cannon is turned a quarter; the aimed ball hits its upper side, whose two cores fly out.
		Aim(150);
		GameplayTests.Shoot();
		var cores = thrown();
		Assert.Equal(2, cores.Length);
		Assert.All(cores, c => Assert.False(c.collider2D.isTrigger));
		Assert.Equal(2, loaded.Count(c => !c.GetComponent<SpriteRenderer>().enabled));
		Player.Wait(3);
		Assert.All(loaded, c => Assert.True(c.GetComponent<SpriteRenderer>().enabled));
		Assert.Equal("0/1", Goal("cannon_Gem"));
		// The cores land at random, so the cannon or another core may stand in the way: each shot aims at the highest
		// core out, until one of those aimed at is hit.
		for (int shot = 0; shot < 4 && cores.All(c => c != null); shot++)
		{
			cores = thrown();
			AimAt(cores.OrderBy(c => c.transform.position.y).Last().transform.position);
			GameplayTests.Shoot();
		}
		Assert.Contains(cores, c => c == null);
		Assert.Equal("1/1", Goal("cannon_Gem"));
	}

	[Fact]
	public void AChainLinkComesLooseOnItsThirdHitAndFallenLinksAreRemoved()
	{
		Play(20);
		var top = Live<ChainElement>().Single(l => l.name == "Link1");
		GameplayTests.Shoot();
		Assert.Equal(0.3f, top.GetComponent<SpriteRenderer>().color.r, 3);
		GameplayTests.Shoot();
		Assert.Equal(0.6f, top.GetComponent<SpriteRenderer>().color.r, 3);
		Assert.True(top.dJoint.enabled);
		GameplayTests.Shoot(1);
		Assert.False(top.dJoint.enabled);
		Player.Wait(3);
		Assert.Empty(Live<ChainElement>());
	}

	[Fact]
	public void AStoneBreaksOnItsThirdHitAWallNeverAndATiledWallIsAsTallAsItsLevelSays()
	{
		Play(20);
		var tiled = Live<TiledSprite>().Single();
		Assert.Equal(300, tiled.GetComponent<SpriteRenderer>().sprite.texture.height);
		Assert.Same(tiled.collider2D, Physics2D.OverlapCircle(new Vector2(3.5f, 1.45f), 0.01f));
		Assert.Null(Physics2D.OverlapCircle(new Vector2(3.5f, 1.55f), 0.01f));
		var stone = Live<StoneGem>().Single();
		var wall = Named("wall_Gem").Single();
		Aim(-150);
		GameplayTests.Shoot();
		GameplayTests.Shoot();
		Assert.True(stone != null);
		GameplayTests.Shoot();
		Assert.True(stone == null);
		// The next ball goes on to the wall below.
		GameplayTests.Shoot();
		Assert.True(wall != null && wall.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void SoapSlowsTheBallAndPopsAndASpikeKillsTheBallUntilAHitOnItsGemBringsItBack()
	{
		Play(21);
		var soaps = Live<SoapGem>().OrderBy(s => s.transform.position.y).ToArray();
		var spike = Live<Spike>().Single(s => s.name == "Spike1");
		Player.Touch(500, 300);
		Player.Wait(0.7f);
		Assert.InRange(GameplayTests.BallsInFlight().Single().velocity.sqrMagnitude, 0, 9.01f);
		// Five slow bounces pop the bubble; the ball falls on the spike under it, which kills it and hides.
		Player.Wait(3);
		Assert.True(soaps[1] == null);
		Assert.Empty(GameplayTests.BallsInFlight());
		Assert.Equal(0, Launcher.runtime.curBulletsCountAtOneTime);
		Assert.Single(Named("BallDeath(Clone)"));
		Assert.False(spike.gameObject.activeSelf);
		// The next ball bounces off the gem itself, whose hit brings the spikes back, and dies on one.
		GameplayTests.Shoot(2.5f);
		Assert.Equal(2, Named("BallDeath(Clone)").Length);
		// A fast ball pops a bubble at once.
		Aim(100);
		GameplayTests.Shoot();
		Assert.True(soaps[0] == null);
	}

	[Fact]
	public void AlarmsSwitchAllTogetherWindPushesTheBallAndMovingObjectsGoBackAndForth()
	{
		Play(22);
		Collider2D on = Named("alarm_on_gem").Single().GetComponent<Collider2D>(), off = Named("alarm_of_gem").Single().GetComponent<Collider2D>();
		Assert.True(on.enabled && !off.enabled);
		var mover = Live<MovingObject>().Single().transform;
		Aim(-100);
		Player.Touch(500, 300);
		var xs = Enumerable.Range(0, 40).Select(i => { Player.Wait(0.1f); return mover.position.x; }).ToArray();
		Assert.True(!on.enabled && off.enabled);
		Assert.InRange(xs.Min(), -3.05f, -2.8f);
		Assert.InRange(xs.Max(), -1.7f, -1.45f);
		// Aimed right, the ball crosses the wind.
		Aim(250);
		Player.Touch(500, 300);
		Player.Wait(0.2f);
		var ball = GameplayTests.BallsInFlight().Single();
		float vx = ball.velocity.x;
		Player.Wait(0.4f);
		Assert.True(ball.velocity.x > vx + 1);
	}

	[Fact]
	public void TheTeleportThrowsTheBallOutAtItsExitWhereFiveCapWallHitsEarnABigBall()
	{
		Play(22);
		var teleport = Live<TeleportGem>().Single();
		Player.Touch(500, 300);
		Player.Wait(0.5f);
		var ball = GameplayTests.BallsInFlight().Single();
		Assert.True(ball.isKinematic);
		Assert.Same(teleport.transform, ball.transform.parent);
		var entry = ball.velocity;
		for (int i = 0; i < 100 && ball.isKinematic; i++) Player.Wait(0.02f);
		Assert.Equal(0.65f, ball.transform.position.x, 3);
		Assert.Equal(entry.x, ball.velocity.x);
		Assert.InRange(ball.velocity.y, entry.y - 0.3f, entry.y);
		// Below the exit the ball bounces on a cap wall.
		Player.Wait(5);
		Assert.Equal("Increase_ball_bost", Live<Bosts>().Single().name);
	}

	[Fact]
	public void FruitInAnOpenUrnScores500AndCountsAndTheLevelWaitsThreeSecondsForFallingFruit()
	{
		Play(3);
		Assert.Equal("0/2", Goal("athlete_Gem"));
		// The ball knocks the fruit off its shelf; it falls into an urn.
		Player.Touch(500, 300);
		int score = 0;
		for (int i = 0; i < 60 && Live<CollectedItem>().Length == 2; i++)
		{
			score = GameUI.runtime.Score;
			Player.Wait(0.05f);
		}
		Assert.Equal(500, GameUI.runtime.Score - score);
		Assert.Equal("1/2", Goal("athlete_Gem"));
		Player.Wait(2);
		Aim(150);
		for (int i = 1; i < 10; i++) GameplayTests.Shoot(2.5f);
		Player.Wait(1);
		Assert.Empty(Windows());
		Player.Wait(2);
		Assert.Equal(new[] { "LooseWindow" }, Windows());
		Assert.True(ScoreReached);
	}

	[Fact]
	public void EachFieldBoostActsOnTheBallScoresAndIsLogged()
	{
		var server = new GameServer(null, TestEnv.ProxyPort);
		try
		{
			Play(23);
			// Under the cannon: score, big ball, open urn, fire ball, small ball, double ball.
			Player.Touch(500, 300);
			var ball = GameplayTests.BallsInFlight().Single().GetComponent<Bullet>();
			var scales = new HashSet<float>();
			int balls = 0, lit = -1;
			for (int i = 0; i < 80; i++)
			{
				Player.Wait(0.1f);
				if (ball != null) scales.Add(ball.transform.localScale.x);
				if (ball != null && ball.isFireBullet && lit < 0) lit = GameController.runtime.urns.Count(u => u.UrnIsHit());
				balls = Math.Max(balls, GameplayTests.BallsInFlight().Length);
			}
			Assert.Equal(new[] { 0.5f, 1, 2 }, scales.OrderBy(s => s));
			Assert.Equal(1, lit);
			Assert.Equal(2, balls);
			Assert.Equal("x2", GameplayTests.Label("ScoreMultiplier"));
			Assert.True(GameUI.runtime.Score > 6 * 1000);
			Assert.Empty(Live<Bosts>());
			foreach (var e in new[] { "score_boost_collect", "bigball_boost_collect", "busket_boost_collect", "fire_boost_collect", "freeball_boost_collect" })
				Assert.True(Logged(server, "&n=" + e + "&"), e);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void ABallEarnsAScoreBoostOnItsThirtiethHitAndADoubleBallOnceItTouchedBothSideWalls()
	{
		Play(24);
		var spring = Live<SpringObstacle>().Single();
		// The spring under the cannon scores every bounce and gives back the speed a bounce takes.
		Player.Touch(500, 300);
		var ball = GameplayTests.BallsInFlight().Single().GetComponent<Bullet>();
		Player.Wait(10);
		Assert.True(ball.GetHitCount < 30);
		Assert.Empty(Live<Bosts>());
		// The boost lands at random, so it is looked at when it comes, before the ball can hit it.
		for (int i = 0; i < 300 && Live<Bosts>().Length == 0; i++) Player.Wait(0.1f);
		Assert.True(ball.GetHitCount >= 30);
		Assert.Equal("Score_bost", Live<Bosts>().Single().name);
		Assert.True(spring != null);
		// Aimed right, the ball bounces off the right wall onto the floor of this level, along which it rolls to the left wall.
		Play(24);
		Aim(200);
		GameplayTests.Shoot(4);
		Assert.Equal("Double_ball_bost", Live<Bosts>().Single().name);
	}

	[Fact]
	public void ACapLevelCountsItsLitUrnsEarnsAnOpenUrnBoostForFiveHitsOnOneAndIsLostWhileAnUrnIsDark()
	{
		Play(23);
		int placed = Live<Bosts>().Length;
		Aim(150);
		GameplayTests.Shoot(2.5f);
		Assert.Equal("1/5", GameplayTests.Label("UrnCount"));
		for (int i = 1; i < 4; i++) GameplayTests.Shoot(2.5f);
		Assert.Equal(placed, Live<Bosts>().Length);
		GameplayTests.Shoot(2.5f);
		Assert.Equal("Open_urn_bost", Live<Bosts>().Last().name);
		Assert.Equal(placed + 1, Live<Bosts>().Length);
		for (int i = 5; i < 8; i++) GameplayTests.Shoot(2.5f);
		Player.Wait(2);
		Assert.Equal(new[] { "LooseWindow" }, Windows());
		Assert.True(ScoreReached);
	}
}
