using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The level map: a button per level from 1 to 121 in chapters of 15 (the bonus level 10001 beside level 5), a star
	/// gate before the first level of each chapter from 2 to 8, the map's ambience (dunes, trees and cargo that
	/// EffectMapController plays), the avatar with its map task checker, the header (lives, life timer, gold, stars
	/// toward the next gate, and its buttons), the stars that fly to the key, the no-click panel and the dialog.
	/// </summary>
	static void LevelSelect()
	{
		MainCamera();
		Transform root;
		UIRoot(out root);
		var select = Inspector.Node("LevelSelect", root).AddComponent<LevelSelect>();

		var header = Inspector.Node("Header", select.transform, 0, 340);
		var key = View.Sprite(header.transform, "Key", "key", 300, 0);
		var addLife = View.Button(header.transform, "btnAddLife", select, "AddLifeClick");
		var addGold = View.Button(header.transform, "btnAddGold", select, "AddGoldClick");
		// The two buy buttons pulse, each starting at its own moment.
		foreach (var pulsing in new[] { addLife, addGold })
		{
			pulsing.AddComponent<Animator>();
			pulsing.AddComponent<BtnEffect>();
		}
		View.Button(header.transform, "btnOptions", select, "btnOptionsClick");
		View.Button(header.transform, "btnMainMenu", select, "BtnMainMenuClick");
		View.Button(header.transform, "btnExit", select, "btnExitClick");

		var map = Inspector.Node("Map", select.transform);
		map.AddComponent<MapScale>().Set("mapBottom", 0f).Set("mapTop", MapTop);
		var center = Inspector.Node("MapCenter", map.transform).AddComponent<UICenterOnChild>();
		var levels = new Levelbtn[121];
		for (int n = 1; n <= levels.Length; n++)
		{
			levels[n - 1] = LevelButton(map.transform, n, n % 2 == 1 ? -150 : 150, LevelY(n));
			if (n > 1) levels[n - 1].Set("road", View.Sprite(levels[n - 1].transform, "Road", "road").gameObject);
		}
		var bonus = LevelButton(map.transform, 10001, -350, 750);
		bonus.Set("road", View.Sprite(bonus.transform, "Road", "road").gameObject);
		levels[4].Set("bonusLevel", bonus);

		// Chapter k's gate stands on the last level of chapter k - 1 and opens the first level of chapter k; each asks
		// for 30 stars more than the one before (of the 45 that each chapter can give).
		var walls = new Wallbtn[7];
		for (int k = 2; k <= 8; k++)
		{
			walls[k - 2] = Gate(map.transform, select, k, levels[15 * (k - 1)], 30 * (k - 1));
			levels[15 * (k - 1) - 1].Set("wall", walls[k - 2]);
		}

		// The map's ambience: in each chapter a dune that the wind blows over, a swaying tree (still until
		// EffectMapController starts it), a tree that sheds its foliage and a cargo.
		var dunes = new Animation[8];
		var trees = new Animation[8];
		var foliage = new Animation[8];
		var cargo = new Animation[8];
		for (int c = 0; c < 8; c++)
		{
			float y = LevelY(15 * c + 8);
			dunes[c] = Ambience(map.transform, "Dune", "wind_sand", 350, y);
			trees[c] = Ambience(map.transform, "Tree", "tree", -350, y - 300);
			trees[c].enabled = false;
			foliage[c] = Ambience(map.transform, "FoliageTree", "tree_foliage", -350, y + 300);
			cargo[c] = Ambience(map.transform, "Cargo", "cargo", 350, y + 450);
		}
		Inspector.Node("Effects", map.transform).AddComponent<EffectMapController>().Set("windSandAnimation", dunes)
			.Set("treeAnimation", trees).Set("treeWithFoliageAnimation", foliage).Set("cargoAnimation", cargo);

		// Where level 1's avatar stands, until a position is saved.
		var avatar = View.Sprite(map.transform, "Avatar", "avatar", -150, 190).gameObject.AddComponent<Avatar>();
		var move = View.Move(avatar.gameObject, Vector3.zero, Vector3.zero, 1, false);
		move.onFinished.Add(new EventDelegate(avatar, "MooveIsFinished"));
		var scump = Inspector.Node("Scump", avatar.transform, 60, 0).AddComponent<Scump>();
		scump.Set("enemyIcon", View.Sprite(scump.transform, "Enemy"));
		avatar.Set("tPos", move).Set("levelselect", select).Set("scump", scump);

		var flying = new TweenPosition[3];
		for (int i = 0; i < flying.Length; i++)
		{
			flying[i] = View.Move(View.Sprite(select.transform, "FlyingStar" + (i + 1), "star").gameObject, Vector3.zero, Vector3.zero, 0.8f);
			flying[i].onFinished.Add(new EventDelegate(select, "StarFinished"));
			flying[i].gameObject.SetActive(false);
		}
		var noClick = Inspector.Node("NoClickPanel", select.transform);
		noClick.SetActive(false);

		// The buy button that LevelSelect disables at five lives is the one that buys lives.
		select.avatar = avatar;
		select.allwall = walls;
		select.Set("lifeLable", View.Label(header.transform, "Lives", "", -300, 0)).Set("lifeTimer", View.Label(header.transform, "LifeTimer", "", -250, 0))
			.Set("goldLable", View.Label(header.transform, "Gold", "", -100, 0)).Set("keyLable", View.Label(header.transform, "Stars", "", 250, 0))
			.Set("starProgress", View.Slider<UIProgressBar>(header.transform, "StarProgress", 0)).Set("keySprite", key.gameObject)
			.Set("btnBuyGold", addLife.GetComponent<UIButton>()).Set("centerChild", center).Set("noClickPanel", noClick)
			.Set("starTween", flying).Set("dialogController", Dialog(select.transform));
		Inspector.Node("HUDFPS").AddComponent<HUDFPS>();
	}

	/// <summary>How high level n stands: 150 a level, and 150 more past each gate below it.</summary>
	static float LevelY(int n)
	{
		return 150 * (n + Mathf.Min((n - 1) / 15, 7));
	}

	/// <summary>The top of the map (the main menu's map too), 450 above level 121.</summary>
	static readonly float MapTop = LevelY(121) + 450;

	/// <summary>
	/// The star gate of chapter k, named "k_Gate" (the name begins with the chapter it opens), before the level it
	/// opens. Its arrows are its own children: a locked gate hides itself with them (InitWall hides the arrows' parent)
	/// and shows itself again when it becomes reachable.
	/// </summary>
	static Wallbtn Gate(Transform map, LevelSelect select, int k, Levelbtn next, int stars)
	{
		var gate = Inspector.Node(k + "_Gate", map, 0, next.transform.localPosition.y - 150);
		var wall = gate.AddComponent<Wallbtn>();
		var door = View.Sprite(gate.transform, "Door", "open_gate_1");
		var doorAnimation = door.gameObject.AddComponent<UISpriteAnimation>();
		doorAnimation.enabled = false;
		var fireworks = Inspector.Node("Fireworks", gate.transform);
		fireworks.SetActive(false);
		wall.starsNeedToOpen = stars;
		return wall.Set("levelselect", select).Set("levelToOpenNext", next).Set("hero", Inspector.Node("Hero", gate.transform, 0, -60).transform)
			.Set("bg", View.Button(gate.transform, "btnGate", wall, "WallClick").GetComponent<UISprite>())
			.Set("point", new[] { View.Sprite(gate.transform, "Arrow1", "arrow", -60, -40), View.Sprite(gate.transform, "Arrow2", "arrow", 0, -40), View.Sprite(gate.transform, "Arrow3", "arrow", 60, -40) })
			.Set("starslable", View.Label(gate.transform, "StarsToOpen")).Set("gateSprite", door).Set("gateAnimation", doorAnimation)
			.Set("gateFireworks", fireworks);
	}

	/// <summary>A piece of the map's ambience with the clip that EffectMapController plays on it.</summary>
	static Animation Ambience(Transform map, string name, string clip, float x, float y)
	{
		var anim = View.Sprite(map, name, name.ToLowerInvariant(), x, y).gameObject.AddComponent<Animation>();
		anim.clip = Inspector.Asset<AnimationClip>(clip);
		return anim.Set("playAutomatically", false);
	}

	/// <summary>
	/// A level button: its picture (locked or open), number, three stars, the road leading to it, where the avatar
	/// stands, and its star, road and drop-down animations, each ending with the button's AnimationEnd.
	/// </summary>
	static Levelbtn LevelButton(Transform map, int number, float x, float y)
	{
		var bg = View.Sprite(map, "Level" + number, "level_lock", x, y);
		var btn = bg.gameObject.AddComponent<Levelbtn>();
		var stars = new UISprite[3];
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = View.Sprite(bg.transform, "Star" + (i + 1), "star_small", 30 * i - 30, -40);
			stars[i].gameObject.AddComponent<UILabel>().text = "*";
		}
		var anim = bg.gameObject.AddComponent<Animation>();
		AnimationEvents.Add(anim, "Stars", "AnimationEnd", 1);
		AnimationEvents.Add(anim, "Road", "AnimationEnd", 1);
		AnimationEvents.Add(anim, "DropDoun", "AnimationEnd", 0.5f);
		return btn.Set("levelNumber", number).Set("hero", Inspector.Node("Hero", bg.transform, 0, 40).transform).Set("bg", bg)
			.Set("stars", stars).Set("numberLable", View.Label(bg.transform, "Number")).Set("anim", anim);
	}

	/// <summary>
	/// The character dialog (hidden until a level has one): the speech frame and its text, the comic picture, the
	/// two characters, next and skip.
	/// </summary>
	static TutorialController Dialog(Transform parent)
	{
		var dialog = Inspector.Node("Dialog", parent).AddComponent<TutorialController>();
		var bottom = View.Move(Inspector.Node("Bottom", dialog.transform, 0, -250), new Vector3(0, -500, 0), new Vector3(0, -250, 0), 0.3f, false);
		var top = View.Move(Inspector.Node("Top", dialog.transform, 0, 100), new Vector3(0, 500, 0), new Vector3(0, 100, 0), 0.3f, false);
		var frame = View.Sprite(bottom.transform, "Frame", "fraze_frame");
		dialog.Set("tPosBot", bottom).Set("tPosTop", top).Set("frazeFrame", frame).Set("textLable", View.Label(frame.transform, "Text"))
			.Set("pictureComiks", View.Sprite(top.transform, "Picture")).Set("leftCharacter", Character(top.transform, "Left", -300))
			.Set("rigthCharacter", Character(top.transform, "Right", 300))
			.Set("btnScip", View.Button(dialog.transform, "btnScip", dialog, "btnScipClick", 400, -350));
		View.Button(dialog.transform, "btnNext", dialog, "btnNextClick", 300, -350);
		dialog.gameObject.SetActive(false);
		return dialog;
	}

	static CharacterDialogSwitch Character(Transform parent, string name, float x)
	{
		var character = Inspector.Node(name, parent, x, 0).AddComponent<CharacterDialogSwitch>();
		var scale = character.gameObject.AddComponent<TweenScale>();
		scale.enabled = false;
		return character.Set("sprite2d", character.gameObject.AddComponent<UI2DSprite>()).Set("tScale", scale);
	}
}
