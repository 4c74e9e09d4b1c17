/*
 * Builds the objects of a level in play and wires them together. Play lays out the field, walls,
 * urns and cap walls, fireworks, the dead-ball prefab, the energy wave and the evil man, then
 * hands them to a new GameController by field name through Set. Set returns the component it was
 * called on, which lets the calls chain. Cannon and Hud then build the launcher with its aim
 * preview and the GameUI under the interface root. Game and the editor scene both call Play, so
 * anything added there appears in both.
 */
using System;
using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// A level being played. The field (GameController): the chips' parent with its slide-in tween, the five urns with
	/// the round cap walls between them, the side walls, roof and floor, the fireworks, the final sequence's ball, the
	/// energy wave and the evil man. The cannon (Launcher) at the top with its ball, muzzle, animator, trajectory
	/// preview and sprites. The HUD (GameUI) with its labels, slider, stars, goal blocks, buttons and pooled labels.
	/// </summary>
	static void Game()
	{
		// Game uses neither the root nor the field that Play gives back; after the shared build it
		// only adds the HUDFPS node.
		Transform root;
		Play(out root);
		Inspector.Node("HUDFPS").AddComponent<HUDFPS>();
	}

	/// <summary>The objects of a level being played (all of the Game scene but its debug overlay); the generator scene's
	/// play mode uses them too. Returns the field, the chips' parent.</summary>
	static Transform Play(out Transform root)
	{
		// The camera is kept for Cannon, which stores it in the launcher; UIRoot supplies the
		// interface root that Hud builds under.
		var camera = MainCamera();
		UIRoot(out root);
		// The layer index is looked up once and shared by the side walls, roof, urns and cap
		// walls; the floor is given layer 0 instead.
		int obstacles = LayerMask.NameToLayer("obstacles");

		var field = Inspector.Node("Field");
		// The chips' parent starts 8 units below the origin, and the 0.5 second tween brings it to
		// the origin.
		View.Move(field, new Vector3(0, -8, 0), Vector3.zero, 0.5f, false);
		var walls = Inspector.Node("Walls").transform;
		// The side walls are 1 wide and 12 tall at x = ±4.6. The floor at y = -4.6 is 30 wide, so
		// it spans well past both side walls.
		Wall(walls, "LeftWall", "leftwall", obstacles, -4.6f, 0, 1, 12);
		Wall(walls, "RightWall", "rigthwall", obstacles, 4.6f, 0, 1, 12);
		Wall(walls, "Floor", "floor", 0, 0, -4.6f, 30, 1);
		// Only the roof's GameObject is kept, because GameController receives it as roofGo.
		var roof = Wall(walls, "Roof", "roof", obstacles, 0, 4.34f, 10, 1);
		// Urn i sits at x = 1.3·(i − 2), giving -2.6, -1.3, 0, 1.3 and 2.6, so the array runs left
		// to right. Its indices match the five UrnScore labels that Hud builds.
		var urns = new Urn[5];
		var urnRow = Inspector.Node("Urns").transform;
		for (int i = 0; i < urns.Length; i++) urns[i] = Urn(urnRow, "Urn" + (i + 1), 1.3f * (i - 2), obstacles);
		// Cap wall i sits at x = 1.3·i − 1.95, giving -1.95, -0.65, 0.65 and 1.95. Each one lies
		// halfway between two neighbouring urns, at the urns' own height of -3.4, and has a circle
		// collider of radius 0.2.
		for (int i = 0; i < 4; i++)
		{
			var post = Inspector.Node("CapWall" + (i + 1), urnRow, 1.3f * i - 1.95f, -3.4f);
			post.tag = "capWall";
			post.layer = obstacles;
			post.AddComponent<CircleCollider2D>().radius = 0.2f;
		}

		// The fireworks carry both the AnimationEnd event and an AnimEventDestroy_Modellers
		// component. The object is left inactive, and GameController receives it as fireworks.
		var fireworks = Inspector.Node("Fireworks");
		fireworks.AddComponent<AnimEventDestroy_Modellers>();
		AnimationEvents.Add(fireworks.AddComponent<Animator>(), "", "AnimationEnd", 2);
		View.Label(fireworks.transform, "Text", "[fireworks]");
		fireworks.SetActive(false);

		// The dead ball's Animator starts disabled, and the same Animator is given to BulletDead.
		// Only the prefab's transform is passed on, as deadBulletTransform.
		var deadBall = Inspector.Prefab(() =>
		{
			var go = new GameObject("BulletDead");
			go.AddComponent<SpriteRenderer>();
			var anim = go.AddComponent<Animator>();
			anim.enabled = false;
			AnimationEvents.Add(anim, "", "DestroyBullet", 0.6f);
			go.AddComponent<BulletDead>().Set("anim", anim);
			return go;
		});

		// The wave is a 10 × 8 trigger box. Its Rigidbody2D has gravity scale 0, so the body does
		// not fall, yet the wave still takes part in 2D trigger contacts.
		var wave = Inspector.Node("EnergyWave");
		var waveClip = wave.AddComponent<Animation>();
		AnimationEvents.Add(waveClip, "EnergyWave", "AnimationEnd", 1);
		wave.AddComponent<BoxCollider2D>().Set("size", new Vector2(10, 8)).isTrigger = true;
		wave.AddComponent<Rigidbody2D>().Set("gravityScale", 0f);
		var energyWave = wave.AddComponent<EnergyWave>().Set("anim", waveClip);

		// The evil man has no parent and sits at (3.5, 3.2), which is inside the side walls at
		// ±4.6.
		var evilMan = Inspector.Node("EvilMan", null, 3.5f, 3.2f);
		evilMan.AddComponent<EvilManSpawn>();
		View.Label(evilMan.transform, "Text", "[evil man]");

		// GameController gets urns directly and everything else by field name. obstaklesParent is
		// the field, the same transform that Play returns.
		var game = Inspector.Node("GameController").AddComponent<GameController>();
		game.urns = urns;
		game.Set("obstaklesParent", field.transform).Set("bgMaterial", Inspector.Asset<Material>("Background")).Set("fireworks", fireworks)
			.Set("deadBulletTransform", deadBall.transform).Set("roofGo", roof).Set("energyWave", energyWave).Set("evilMan", evilMan);

		Cannon(camera);
		Hud(root);
		return field.transform;
	}

	/// <summary>
	/// The box collider is centred on the node at (x, y) in the parent and takes the full width and
	/// height. The GameObject is returned so that Play can keep the roof.
	/// </summary>
	static GameObject Wall(Transform parent, string name, string tag, int layer, float x, float y, float width, float height)
	{
		var wall = Inspector.Node(name, parent, x, y);
		wall.tag = tag;
		wall.layer = layer;
		wall.AddComponent<BoxCollider2D>().Set("size", new Vector2(width, height));
		return wall;
	}

	/// <summary>An urn at the bottom: its box collider, animator, sprites, cap, score label point and particles.</summary>
	static Urn Urn(Transform parent, string name, float x, int layer)
	{
		// The urn shares the cap walls' height of -3.4. Its 0.9 × 0.5 box is shifted 0.12 down,
		// and the cap 0.4 above starts hidden.
		var go = Inspector.Node(name, parent, x, -3.4f);
		go.tag = "urn";
		go.layer = layer;
		go.AddComponent<BoxCollider2D>().Set("size", new Vector2(0.9f, 0.5f)).center = new Vector2(0, -0.12f);
		var cap = Inspector.Node("Cap", go.transform, 0, 0.4f).AddComponent<SpriteRenderer>();
		cap.gameObject.SetActive(false);
		return go.AddComponent<Urn>().Set("anim", go.AddComponent<Animator>()).Set("cap", cap).Set("scoreHitCap", 50).Set("timeToPlayAnim", 3)
			.Set("urnBot", Inspector.Node("UrnBot", go.transform).AddComponent<SpriteRenderer>())
			.Set("urnTop", Inspector.Node("UrnTop", go.transform).AddComponent<SpriteRenderer>())
			.Set("scoretext", Inspector.Node("ScoreText", go.transform, 0, 0.6f).transform)
			.Set("particle", Inspector.Node("Particle", go.transform).AddComponent<ParticleSystem>())
			.Set("caphitSprite", Inspector.Asset<Sprite>("cap_hit"));
	}

	/// <summary>The cannon at the top: it turns in its parent, which keeps the fired balls.</summary>
	static void Cannon(Camera camera)
	{
		// The stand has no parent and sits at y = 3.3, just below the roof at 4.34.
		var stand = Inspector.Node("Cannon", null, 0, 3.3f);
		var go = Inspector.Node("Launcher", stand.transform);
		var canon = Inspector.Node("CanonSprite", go.transform).AddComponent<SpriteRenderer>();
		// The muzzle is a child of the Launcher, 0.45 below its centre, so it turns with the
		// cannon.
		var muzzle = Inspector.Node("BulletPosition", go.transform, 0, -0.45f);
		var ghost = Inspector.Node("GhostBullet", muzzle.transform);
		ghost.tag = "ghost";
		ghost.layer = LayerMask.NameToLayer("ghost");
		// The ghost's circle has radius 0.15, the same as the real ball's body collider, so the
		// preview meets obstacles at the same distances. Its kinematic body means it is not moved
		// by physics forces.
		ghost.AddComponent<Rigidbody2D>().isKinematic = true;
		ghost.AddComponent<CircleCollider2D>().radius = 0.15f;
		// Sixty aim points hang under the muzzle, each with its sprite renderer turned off, and
		// GhostBullet receives them as one array.
		var points = new AimPoint[60];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = Inspector.Node("AimPoint", muzzle.transform).AddComponent<AimPoint>();
			points[i].sprite = points[i].gameObject.AddComponent<SpriteRenderer>();
			points[i].sprite.enabled = false;
		}
		var preview = ghost.AddComponent<GhostBullet>().Set("aimSprits", points)
			.Set("blueSprite", Inspector.Asset<Sprite>("aim_blue")).Set("greenSprite", Inspector.Asset<Sprite>("aim_green"));

		var launcher = go.AddComponent<Launcher>();
		// Ball() builds the prefab, and the launcher keeps only its transform.
		launcher.bulletPrefab = Ball().transform;
		launcher.bulletInstantiatePosition = muzzle.transform;
		launcher.camera = camera;
		launcher.initialSpeed = 50;
		launcher.magnitude = 0.14f;
		launcher.modXMinMAx = 0.12f;
		launcher.maxY = 0.05f;
		// canonsPicture holds the sprites in the order canon, canon_fire, canon_aim.
		launcher.Set("anim", go.AddComponent<Animator>()).Set("ghostBullet", preview).Set("canonPicture", canon)
			.Set("canonsPicture", Sprites("canon", "canon_fire", "canon_aim"));
	}

	/// <summary>The ball: its sprite, body collider, fire trigger (off until it burns) and fire sprite, bounce.</summary>
	static GameObject Ball()
	{
		// The ball has two circle colliders. The solid body has radius 0.15. The disabled trigger
		// has radius 0.3, twice the body, so when it is on it reaches contacts the body alone
		// would miss.
		return Inspector.Prefab(() =>
		{
			var ball = new GameObject("Bullet");
			ball.tag = "bullet";
			ball.layer = LayerMask.NameToLayer("bullet");
			var sprite = ball.AddComponent<SpriteRenderer>();
			var body = ball.AddComponent<CircleCollider2D>();
			body.radius = 0.15f;
			var fire = ball.AddComponent<CircleCollider2D>();
			fire.radius = 0.3f;
			fire.isTrigger = true;
			fire.enabled = false;
			var fireSprite = Inspector.Node("Fire", ball.transform).AddComponent<SpriteRenderer>();
			fireSprite.gameObject.SetActive(false);
			// A single PhysicsMaterial2D asset, with bounciness set to 0.7, is handed on as both
			// ballMaterial and ballMaterialAim.
			var bounce = Inspector.Asset<PhysicsMaterial2D>("Ball").Set("bounciness", 0.7f);
			ball.AddComponent<Bullet>().Set("sRender", sprite).Set("collisionCollider", body).Set("fireCollider", fire).Set("fireSprite", fireSprite)
				.Set("Lable", Inspector.Node("Lable", ball.transform, 0, 0.3f).transform).Set("ballMaterial", bounce).Set("ballMaterialAim", bounce)
				.Set("sprits", Sprites("ball", "ball_big", "ball_small", "ball_gray", "ball_green")).Set("maxSpeed", 10f)
				.Set("scoreHitBullet", 10f).Set("scoreHitBoost", 10f).Set("scoreRoofHit", 100f).Set("percentEnemyHit", 0.1f);
			return ball;
		});
	}

	/// <summary>The HUD: ball count (blinking at three and fewer), score with slider and stars, gold, level number,
	/// the goal blocks (score, urns, a block per collected chip type), the enemy's health bar, the urns' scores, the
	/// multiplier, the pause/options/gold buttons and the pooled score labels and bonus icons.</summary>
	static void Hud(Transform root)
	{
		// Everything in the HUD hangs under GameUI on the interface root; the editor scene finds
		// that node by this name.
		var hud = Inspector.Node("GameUI", root).transform;
		var bullets = View.Label(hud, "BulletCount");
		var lastBall = View.Label(hud, "LastBall", "Last ball!");
		// The blink tween is built on the label before the label is hidden. The tween itself is
		// what GameUI receives, as lastBallText.
		var lastBallBlink = View.Fade(lastBall.gameObject, 1, 0.3f, 0.5f, true, UITweener.Style.PingPong);
		lastBall.gameObject.SetActive(false);
		var scoreTask = View.Label(View.Sprite(hud, "ScoreTaskBlock").transform, "ScoreTask");
		var urnCount = View.Label(View.Sprite(hud, "UrnBlock").transform, "UrnCount");
		// The label's parent is the UrnBlock sprite, so this hides the whole urn goal block.
		urnCount.transform.parent.gameObject.SetActive(false);
		var slider = View.Slider<UISlider>(hud, "ScoreSlider", 0);
		var stars = new GameObject[3];
		for (int i = 0; i < stars.Length; i++) stars[i] = View.Label(hud, "Star" + (i + 1), "[star]").gameObject;

		var grid = View.Grid(hud, "TaskGrid", 80, 0);
		// There is one count label for every CollectItemType name except the last. Label i goes
		// with the value cast from i. For example, with 10 names, labels 0 to 8 are built, each
		// under a Task_<name> sprite with icon ico_<name>.
		var texts = new UILabel[Enum.GetNames(typeof(GameController.CollectItemType)).Length - 1];
		for (int i = 0; i < texts.Length; i++)
		{
			string name = ((GameController.CollectItemType)i).ToString();
			texts[i] = View.Label(View.Sprite(grid.transform, "Task_" + name, "ico_" + name).transform, "Count");
		}

		var health = Inspector.Node("EnemyHealthBar", hud);
		// FallowObject goes on the bar's root, and the triangle, bar and green line are children
		// of that root, so they move with it.
		health.AddComponent<FallowObject>();
		var bar = Inspector.Node("Bar", health.transform);
		var healthBar = health.AddComponent<EnemyHealthBar>().Set("rigthTriangle", Inspector.Node("Triangle", health.transform).transform)
			.Set("healthBarParent", bar.transform).Set("greenLine", View.Sprite(bar.transform, "GreenLine"));

		var urnScores = Inspector.Node("UrnScores", hud).transform;
		var urnLabels = new UILabel[5];
		// There are five labels, one for each urn in Play, numbered 1 to 5 by index.
		for (int i = 0; i < urnLabels.Length; i++) urnLabels[i] = View.Label(urnScores, "UrnScore" + (i + 1));

		var ui = hud.gameObject.AddComponent<GameUI>();
		// The three buttons share the "btns" tag with the boost buttons that HudBoost builds.
		foreach (var button in new[] { View.Button(hud, "btnPause", ui, "PauseClick"), View.Button(hud, "btnOptions", ui, "OptionsClick"), View.Button(hud, "btnBuyGold", ui, "BuyGoldClick") })
			button.tag = "btns";
		var boosts = View.Grid(hud, "Boosts", 0, 90, 1).transform;
		// Each boost pairs a GlobalDataKeeper.BoostType with the BuyableItem.Type it is bought as,
		// plus its icon and tooltip text.
		HudBoost(boosts, "Aim", GlobalDataKeeper.BoostType.Aim_bost, BuyableItem.Type.Aim, "bost_aim_1", "AimDesc");
		HudBoost(boosts, "AntiBoost", GlobalDataKeeper.BoostType.Anti_boost_bost, BuyableItem.Type.AntiBoostsDeactivator, "bost_button_1", "DeactivBoostDesc");
		HudBoost(boosts, "FireBullet", GlobalDataKeeper.BoostType.Fire_bullet_bost, BuyableItem.Type.FireBullet, "bost_fireshot_1", "FireShotBoostDesc");
		HudBoost(boosts, "IceBomb", GlobalDataKeeper.BoostType.Ice_bomb_bost, BuyableItem.Type.FreezingBomb, "bost_ice_bomb_1", "Ice bomb freezes everything around when it explodes");
		// The bullet count label gets its own ping-pong fade, separate from the last-ball blink.
		ui.Set("bulletLable", bullets).Set("bulletTweenAlpha", View.Fade(bullets.gameObject, 1, 0.3f, 0.5f, false, UITweener.Style.PingPong))
			.Set("lastBallText", lastBallBlink).Set("scoreLable", View.Label(hud, "Score")).Set("goldCount", View.Label(hud, "Gold"))
			.Set("scoreTask", scoreTask).Set("levelNumber", View.Label(hud, "LevelNumber")).Set("enemyProgressBar", healthBar)
			.Set("urnContLable", urnCount).Set("scoreSlider", slider).Set("starsGold", stars)
			.Set("line1star", Inspector.Node("Line1Star", slider.transform).transform).Set("line2star", Inspector.Node("Line2Star", slider.transform).transform)
			.Set("gridTask", grid).Set("texts", texts).Set("scoreMultiplierText", View.Label(hud, "ScoreMultiplier")).Set("urnLable", urnLabels)
			.Set("ScoreLableForObstacles", Inspector.Prefab(() =>
			{
				// The score label prefab has no parent; ScoreLable is given the same UILabel it
				// sits on.
				var label = View.Label(null, "ScoreLable");
				label.gameObject.AddComponent<ScoreLable>().Set("lable", label);
				return label.gameObject;
			}).transform)
			.Set("SpawnIconTransform", Inspector.Prefab(() =>
			{
				var icon = View.Sprite(null, "SpawnIcon");
				icon.gameObject.AddComponent<SpawnIcon>().Set("icon", icon);
				return icon.gameObject;
			}).transform)
			.Set("circleForIceBomb", Inspector.Prefab(() =>
			{
				// The bomb's TweenScale grows it to (2, 2, 1) over 0.5 seconds, keeping z at 1.
				// The tween starts disabled, and when it finishes it calls IceBomb.BlowUpBomb.
				var bomb = new GameObject("IceBomb");
				var blow = bomb.AddComponent<TweenScale>().Set("to", new Vector3(2, 2, 1));
				blow.duration = 0.5f;
				blow.enabled = false;
				blow.onFinished.Add(new EventDelegate(bomb.AddComponent<IceBomb>().Set("tscale", blow), "BlowUpBomb"));
				return bomb;
			}).transform);
	}

	/// <summary>An in-game boost button of the HUD's boost bar: its icon and the stock in its circle.</summary>
	static void HudBoost(Transform parent, string name, GlobalDataKeeper.BoostType type, BuyableItem.Type item, string icon, string tooltip)
	{
		// The button is named "Boost" followed by name. Its stock circle is offset by (30, -30)
		// and holds the count label. isGameBost is set because this bar is used during a level.
		var button = View.Button(parent, "Boost" + name);
		button.tag = "btns";
		button.GetComponent<UISprite>().spriteName = icon;
		var circle = View.Sprite(button.transform, "Circle", "plane_number_1", 30, -30);
		button.AddComponent<BtnBoost>().Set("countLable", View.Label(circle.transform, "Count")).Set("bostIcon", button.GetComponent<UISprite>())
			.Set("circleOnLable", circle.gameObject).Set("curTypeBost", type).Set("inetType", item).Set("tooltipText", tooltip).Set("isGameBost", true);
	}

	/// <summary>
	/// The sprites come back in the same order as the names, and an empty list gives an empty
	/// array.
	/// </summary>
	static Sprite[] Sprites(params string[] names)
	{
		return Array.ConvertAll(names, n => Inspector.Asset<Sprite>(n));
	}
}
