/*
 * Plays levels through the HUD to check boosts, anti-boosts, the monster and the tutorials,
 * asserting on live objects, boost stock, windows and the analytics lines a local GameServer
 * records. Each test calls TestEnv.Boot, then Enter and Ok to start a level, with Shoot, Live,
 * Windows and Label coming from the static imports. Stock reads the runtime boost count array by
 * enum value, so asserts on it see the live stock. Steps within one level run in order, so a later
 * check depends on the balls and stock left by earlier ones.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static TestEnv;
using static GameplayTests;

public class SpecialsTests
{
	static int Stock(GlobalDataKeeper.BoostType type) { return GlobalDataKeeper.runtime.countBosts[(int)type]; }

	[Fact]
	public void HudBoostsAimFireTheShotPlaceTheIceBombAndOpenTheShopWhenOutOfStock()
	{
		// The server runs for the whole play so boost purchases and uses can be found in its log;
		// finally stops it even when an assert fails.
		var server = new GameServer(null, TestEnv.ProxyPort);
		try { HudBoosts(server); }
		finally { server.Stop(); }
	}

	static void HudBoosts(GameServer server)
	{
		TestEnv.Boot();
		// Unlocking the ice bomb from level 1 and zeroing the aim and anti-boost stock make those
		// two buttons show "+" and open the buy window on tap.
		GlobalDataKeeper.openedLevel = 60;
		GlobalDataKeeper.runtime.levelToOpenBoost[(int)GlobalDataKeeper.BoostType.Ice_bomb_bost] = 1;
		GlobalDataKeeper.runtime.countBosts[(int)GlobalDataKeeper.BoostType.Aim_bost] = 0;
		GlobalDataKeeper.runtime.countBosts[(int)GlobalDataKeeper.BoostType.Anti_boost_bost] = 0;
		Enter(25);
		Ok();
		Assert.Equal("+", UI.Find("BoostAim").transform.Find("Circle/Count").GetComponent<UILabel>().text);
		Player.Tap("BoostAim");
		Assert.Equal(new[] { "BostWin" }, Windows());
		Assert.False(Launcher.runtime.canShot);
		// Buying closes the window and lets the launcher shoot again; the balance is checked at 0
		// after the purchase.
		Player.Tap("btnBuy");
		Player.Wait(0.5f);
		Assert.Empty(Windows());
		Assert.Equal(0, GlobalDataKeeper.goldCount);
		Assert.True(Launcher.runtime.canShot);
		Assert.True(Logged(server, "&n=buy_aim_boost&", "st1=items&st2=item_added&st3=buy"));

		Player.Tap("BoostAim");
		Assert.True(Launcher.runtime.aimUsed);
		// Stock was 0, so reaching 2 after one use means the purchase added three.
		Assert.Equal(2, Stock(GlobalDataKeeper.BoostType.Aim_bost));
		Assert.True(Logged(server, "&n=aim_boost_used&", "st1=items&st2=item_removed&st3=used"));
		Player.Touch(500, 300, 1, -70, 0);
		Assert.True(Live<AimPoint>().Count(p => p.sprite.enabled) > 30);
		for (int i = 0; i < 3; i++) Shoot(1);
		// The aim ends after three shots.
		Assert.False(Launcher.runtime.aimUsed);

		Player.Tap("BoostFireBullet");
		Player.Tap("BoostFireBullet");
		Assert.True(Launcher.runtime.GetComponentInChildren<Bullet>().isFireBullet);
		Assert.Equal(2, Stock(GlobalDataKeeper.BoostType.Fire_bullet_bost));

		Player.Tap("BoostIceBomb");
		Assert.False(Launcher.runtime.canShot);
		Player.Mouse(812, 544);
		// Hovering shows the bomb at world (3, 1.6) before the touch drops it; a second later the
		// bomb is gone and one green gem remains, at y -0.6.
		Assert.Equal(new Vector2(3, 1.6f), (Vector2)Live<IceBomb>().Single().transform.position);
		Player.Touch(812, 544);
		Player.Wait(1);
		Assert.Empty(Live<IceBomb>());
		Assert.Equal(new[] { -0.6f }, Live<GreenGem>().Select(g => g.transform.position.y));
		Assert.True(Launcher.runtime.canShot);
		Assert.Equal(3, Stock(GlobalDataKeeper.BoostType.Ice_bomb_bost));

		GlobalDataKeeper.goldCount = 40;
		Player.Tap("BoostAntiBoost");
		Player.Tap("btnBuy");
		Assert.True(Logged(server, "&n=buy_deactivation_boost&", "st1=items&st2=item_added&st3=buy"));
	}

	[Fact]
	public void AntiBoostsComeWithTheEvilManPastTheirScoreAndCatchBallsUntilTheEnergyWave()
	{
		// Level 55 brings the anti-boosts in; playing it unlocks the HUD button that clears them.
		TestEnv.Boot();
		Enter(55);
		Ok();
		Assert.Null(UI.Find("EvilMan"));
		// A direct hit on the middle urn: 1200 points cross every threshold.
		Shoot();
		Assert.Equal(1200, GameUI.runtime.Score);
		Assert.NotNull(UI.Find("EvilMan"));
		var antiBoosts = Live<BaseAntiBosts>();
		// This order fixes the indexes used below: 1 is LizunGem, the slime, and 3 is SuckerGem.
		Assert.Equal(new[] { "BlackHole", "LizunGem", "PetrificationGem", "SuckerGem" }, antiBoosts.Select(a => a.name));
		// The black hole on the middle line swallows the next ball; the slime left of it holds one until another comes.
		Shoot();
		Assert.Empty(BallsInFlight());
		Assert.Equal(0, Launcher.runtime.curBulletsCountAtOneTime);

		Player.Touch(500, 300, 1, -70, 0);
		Shoot(2);
		var held = antiBoosts[1].GetComponentInChildren<Bullet>();
		// While held, the ball is kinematic and untagged; the next shot frees it with the "bullet"
		// tag and no parent.
		Assert.True(held.rigidbody2D.isKinematic && held.CompareTag("Untagged"));
		Assert.Equal(0, Launcher.runtime.curBulletsCountAtOneTime);
		Shoot(0.4f);
		Assert.False(held.rigidbody2D.isKinematic);
		Assert.Equal("bullet", held.tag);
		Assert.Null(held.transform.parent);

		// A ball off the stone to the right turns to stone a second later; the sucker low on the left pins one.
		Player.Touch(500, 300, 1, 140, 0);
		Shoot(3);
		var stone = Live<SpriteRenderer>().Single(r => r.sprite != null && r.sprite.name == "ball_gray");
		Assert.True(stone.GetComponent<Bullet>() == null && stone.rigidbody2D.isKinematic);

		Player.Touch(500, 300, 1, -210, 0);
		Shoot(1.5f);
		var sucker = antiBoosts[3].transform;
		Assert.Equal(4, sucker.GetComponentsInChildren<SuckerSide>().Length);
		// The pinned ball is the one rigidbody under the sucker that has no SuckerSide; it keeps
		// moving while kinematic.
		var pinned = Live<Rigidbody2D>().Single(r => r.transform.parent == sucker && r.GetComponent<SuckerSide>() == null).transform;
		Vector3 at = pinned.position;
		Player.Wait(0.5f);
		Assert.True(pinned.rigidbody2D.isKinematic && pinned.position != at);

		Player.Tap("BoostAntiBoost");
		Player.Wait(0.1f);
		Assert.Empty(Live<BaseAntiBosts>());
		Assert.Equal(2, Stock(GlobalDataKeeper.BoostType.Anti_boost_bost));
	}

	/// <summary>Waits (15 s at most) until the monster walks in to 1.1 units from the middle, then fires three balls straight
	/// down, which reach its row in about 0.6 s.</summary>
	static void ShootThreeAtTheMonster(Transform monster)
	{
		for (int frame = 0; frame < 900; frame++)
		{
			float x = Mathf.Abs(monster.position.x);
			Player.Wait(1 / 60f);
			// Breaks only once the monster is both nearer the middle than a frame ago and inside
			// 1.1: from 1.2 to 1.05 it stops, but from 0.9 to 1.0 it keeps waiting.
			if (Mathf.Abs(monster.position.x) < System.Math.Min(x, 1.1f)) break;
		}
		for (int i = 0; i < 3; i++) Shoot(0.1f);
		Player.Wait(1.5f);
	}

	[Fact]
	public void TheMonsterWalksUnderItsHealthBarBallsHurtItAndItsDeathMeetsTheGoal()
	{
		TestEnv.Boot();
		Enter(5);
		Ok();
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Assert.All(GameController.runtime.urns, u => Assert.False(u.gameObject.activeSelf));
		var monster = GameController.runtime.enemy;
		var bar = UI.Find("EnemyHealthBar").transform;
		float x = monster.position.x;
		Player.Wait(0.5f);
		Assert.NotEqual(x, monster.position.x);
		Assert.Equal(monster.GetComponent<Enemy>().fallowPoint.position, bar.position);
		// The green line is 16 per health point less 3, so 6 health gives 93 and 3 health gives
		// 45.
		Assert.Equal(16 * 6 - 3, bar.Find("Bar/GreenLine").GetComponent<UISprite>().width);
		ShootThreeAtTheMonster(monster);
		Assert.Equal(3, monster.GetComponent<Enemy>().health);
		Assert.Equal(16 * 3 - 3, bar.Find("Bar/GreenLine").GetComponent<UISprite>().width);
		Assert.True(GameController.runtime.levelSetting.isEnemyMission);
		ShootThreeAtTheMonster(monster);
		Assert.False(GameController.runtime.levelSetting.isEnemyMission);
		Assert.Null(UI.Find("EnemyHealthBar"));
		Assert.Equal(0, bar.Find("Bar/GreenLine").GetComponent<UISprite>().width);
		// With the monster goal met, the eight-second wait leaves time for CongratulationWin to
		// open.
		Player.Wait(8);
		Assert.Equal(new[] { "CongratulationWin" }, Windows());
	}

	[Fact]
	public void TutorialsFollowTheTaskWindowPageByPageAndTheBoostTutorialWaitsForItsBoost()
	{
		TestEnv.Boot();
		Enter(14);
		Ok();
		Assert.Equal(new[] { "tutorial_14(Clone)" }, Windows());
		Assert.Equal("Hit the basket boost with a ball!", Label("Text"));
		Shoot();
		Assert.Equal(10, Launcher.runtime.bulletsCount);
		Player.Tap("btnNext");
		Assert.Null(UI.Find("tutorial_14(Clone)"));
		Shoot(0.9f);
		Assert.Equal("The basket boost lights up a basket for you.", Label("Text"));
		Assert.Null(UI.Find("Urns"));
		// The ball is held kinematic while the page is open and moves again once the last page
		// closes.
		Assert.True(BallsInFlight().Single().isKinematic);
		Assert.Equal("1/5", Label("UrnCount"));
		Player.Tap("btnNext");
		Assert.NotNull(UI.Find("Urns"));
		Assert.Equal("Light up every basket to pass the level.", Label("Text"));
		Player.Tap("btnNext");
		Player.Wait(0.1f);
		Assert.Empty(Windows());
		Assert.False(BallsInFlight().Single().isKinematic);

		Enter(13);
		Ok();
		// The enemy waits at y -10 until both pages are dismissed, then stands at -3.78.
		Assert.Equal(-10, GameController.runtime.enemy.position.y);
		Player.Tap("btnNext");
		Player.Tap("btnNext");
		Assert.Equal(-3.78f, GameController.runtime.enemy.position.y);

		Enter(5);
		Ok();
		Assert.False(Launcher.runtime.aimUsed);
		Player.Tap("btnNext");
		Assert.Equal("Here is an aim to help you: for three shots you see the ball's whole path.", Label("Text"));
		Player.Tap("btnNext");
		// Closing the aim page turns the aim on.
		Assert.True(Launcher.runtime.aimUsed);
	}
}
