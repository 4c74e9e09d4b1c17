/*
 * Builds the level editor scene on top of a full playable level from Play. Its windows,
 * TouchController, GenWindow and snap grid share the same chips' parent, so edits and test play
 * act on the same objects. TouchController receives its inputs, buttons and palette prefabs by
 * field name. GenWindow receives the palettes, tool buttons, urn score inputs and the GameUI found
 * under the root. The three window prefabs are built first and handed to GenWinController. The
 * static tables below fix which prefab each palette field gets and the index order of the chip
 * buttons.
 */
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The level editor (GenWindow.isPlayMode picks the mode when the scene loads). The objects of a level being played
	/// (the Game scene's field, cannon and HUD); the editor under the interface root, where its windows open: GenWindow
	/// (mode, file and tool buttons, the chip, figure and boost palettes, the urn score inputs, the labels),
	/// TouchController (the palette prefabs, the selection and rotation icons, the position, moving, group and figure
	/// controls, the moving path line) and GenWinController with its three windows; the snap grid (gridUiversal).
	/// TouchController edits only while no window is open: its grandparent, the editor, then holds two children.
	/// </summary>
	static void generator()
	{
		Transform root;
		// The field returned by Play is the chips' parent. It goes to both TouchController and
		// GenWindow.
		var field = Play(out root);
		var editor = Inspector.Node("Editor", root);
		var windows = editor.AddComponent<GenWinController>();
		windows.parent = editor;
		// The windows are stored in this order: settings, level select, group creator.
		windows.WindowTransform = new[] { SettingsWindow().transform, SelectLevelWindow().transform, GroupCreatorWindow().transform };

		var tools = Inspector.Node("Tools", editor.transform);
		var touch = Inspector.Node("TouchController", tools.transform).AddComponent<TouchController>();
		var t = touch.transform;
		var inputs = Inspector.Node("Position", t).transform;
		var x = View.Input(inputs, "X");
		var y = View.Input(inputs, "Y");
		var r = View.Input(inputs, "R");
		// All three position inputs submit to the same SubmitValue handler.
		foreach (var input in new[] { x, y, r }) input.Set("onSubmit", new List<EventDelegate> { new EventDelegate(touch, "SubmitValue") });
		var moving = Inspector.Node("MoveSettings", t);
		View.Button(moving.transform, "btnSetStart", touch, "SetStartPoint");
		View.Button(moving.transform, "btnSetEnd", touch, "SetEndPoint");
		View.Button(moving.transform, "btnRemoveMoving", touch, "RemoveMovingObject");
		var canMove = View.Toggle(t, "btnCanMove", true, touch, "OnOfMoving");
		var createGroup = View.Button(t, "btnCreateGroup", touch, "CreateGroup");
		View.Button(t, "btnMirror", touch, "MirrorBtnClick");
		View.Button(t, "btnDelete", touch, "DeleteChip");
		View.Button(t, "btnRandomGroup", touch, "SetRandomGroup");
		var figureExists = View.Label(t, "FigureExists", "This name is taken");
		// The label starts fully transparent. The fade built on it is what TouchController
		// receives as hasFigureLable.
		figureExists.alpha = 0;
		var path = Inspector.Node("MovingPath", t).AddComponent<LineRenderer>();
		touch.Set("selectedIco", Icon("selectedIco")).Set("rotationIco", Icon("rotationIco")).Set("linerender", path)
			.Set("posX", x).Set("posY", y).Set("rotationZ", r).Set("parentMoveSeting", moving)
			.Set("btnAddMovingObject", View.Button(t, "btnAddMovingObject", touch, "AddMovingObject"))
			.Set("canMoveTogle", canMove).Set("moveSpeedInput", View.Input(moving.transform, "moveSpeed"))
			.Set("btnSaveFigure", View.Button(t, "btnSaveFigure", touch, "SaveFigure")).Set("nameFigure", View.Input(t, "nameFigure"))
			.Set("hasFigureLable", View.Fade(figureExists.gameObject, 1, 0, 1.5f, false))
			.Set("btnSelectGroup", View.Button(t, "btnSelectGroup", touch, "SelectGroup")).Set("obstaclesParent", field);
		// Each Palette row names a TouchController field and a path under Prefab/. A prefab that
		// fails to load leaves that field set to null and does not stop the build.
		for (int i = 0; i < Palette.GetLength(0); i++)
		{
			var prefab = Resources.Load("Prefab/" + Palette[i, 1]) as GameObject;
			touch.Set(Palette[i, 0], prefab != null ? prefab.transform : null);
		}

		var gen = Inspector.Node("GenWindow", editor.transform);
		var window = gen.AddComponent<GenWindow>();
		var g = gen.transform;
		var bar = Inspector.Node("Buttons", g);
		View.Button(bar.transform, "btnLoad", window, "btnLoadClick");
		var edit = Inspector.Node("EditButtons", bar.transform);
		View.Button(edit.transform, "btnSave", window, "btnSaveClick");
		View.Button(edit.transform, "btnPlay", window, "btnPlayClick");
		View.Button(edit.transform, "btnSetting", window, "btnSettingClick");
		View.Button(edit.transform, "btnCreate", window, "btnCreateClick");
		edit.SetActive(false);
		View.Button(bar.transform, "btnObstracles", window, "btnObstraclesOnClick");
		View.Button(bar.transform, "btnFigures", window, "btnFigureOnClick");
		View.Button(bar.transform, "btnBoosts", window, "btnTreeClick");
		var chips = View.Grid(g, "Chips", 60, 60, 7);
		// ConvertAll keeps ChipButtons' order, so index i of chipsBtn is the button built from
		// ChipButtons[i].
		var chipButtons = Array.ConvertAll(ChipButtons, name => PaletteButton(chips.transform, name, touch));
		var boosts = View.Grid(g, "Boosts", 60, 60, 7);
		// The boost buttons are not kept; their grid starts hidden.
		foreach (string name in BoostButtons) PaletteButton(boosts.transform, name, touch);
		boosts.gameObject.SetActive(false);
		var figures = Inspector.Node("Figures", g);
		// The figure button starts inactive; BtnFigure is given to GenWindow as btnFigure.
		var figure = View.Button(figures.transform, "btnFigure");
		var btnFigure = figure.AddComponent<BtnFigure>().Set("text", View.Label(figure.transform, "Name"));
		figure.SetActive(false);
		var figureGrid = View.Grid(figures.transform, "FigureGrid", 120, 40, 1);
		figures.SetActive(false);
		var urns = Inspector.Node("UrnScores", g).transform;
		var urnInputs = new UIInput[5];
		// The urn inputs are named 0 to 4, so input i belongs to urn i of the field.
		for (int i = 0; i < urnInputs.Length; i++) urnInputs[i] = View.Input(urns, i.ToString());
		var saved = View.Label(g, "Saved", "Saved");
		saved.alpha = 0;
		// The grid has no parent and starts inactive. Its two line nodes are handed to
		// gridUiversal.
		var grid = Inspector.Node("Grid");
		grid.SetActive(false);
		window.obstaklesParent = field;
		window.gridH = grid.AddComponent<gridUiversal>();
		window.gridH.firstObject = Inspector.Node("LineV", grid.transform);
		window.gridH.firstObjectV = Inspector.Node("LineH", grid.transform);
		window.touchcontroller = touch;
		// gameInterface is found by the name "GameUI", which Hud in Play creates under the same
		// root. If that node is renamed, Find returns null and .gameObject throws.
		window.Set("btnsGen", bar).Set("btnsGenMinusLoad", edit).Set("btnReturnToGen", View.Button(g, "btnReturnToGen", window, "btnGenMode"))
			.Set("btnViewGrids", View.Button(g, "btnViewGrids", window, "btnGridsClick")).Set("btnCursor", View.Button(g, "btnCursor", window, "btnCursorClick"))
			.Set("btnRotation", View.Button(g, "btnRotation", window, "btnRotationClick")).Set("btnBoost", View.Button(g, "btnBoost"))
			.Set("gameInterface", root.Find("GameUI").gameObject).Set("chipsBtn", chipButtons).Set("gridChipBtn", chips.gameObject)
			.Set("gridFiguresBtn", figures).Set("gridBoostBtn", boosts.gameObject).Set("levelNumLable", View.Label(g, "LevelNum"))
			.Set("savedLable", View.Fade(saved.gameObject, 1, 0, 1.5f, false)).Set("btnCreateGroup", createGroup).Set("btnCanMove", canMove.gameObject)
			.Set("urnInput", urnInputs).Set("bgBtnObstraclesOn", View.Sprite(bar.transform, "TabMark", "marks_1")).Set("btnFigure", btnFigure)
			.Set("figureGrid", figureGrid);
	}

	/// <summary>TouchController's palette prefabs: its field and the prefab it is handed, the one the game loads for that
	/// chip (Prefab/obstakles, Prefab/bost, Prefab/antiBoost). Where no script names a chip's prefab, it is the field's
	/// name.</summary>
	static readonly string[,] Palette =
	{
		{ "athlete_Gem", "obstakles/athlete_Gem" }, { "green_Gem", "obstakles/green_Gem" }, { "simple1_Gem", "obstakles/simple1_Gem" },
		{ "simple2_Gem", "obstakles/simple2_Gem" }, { "spring_Gem", "obstakles/spring_Gem" }, { "triple_Gem", "obstakles/triple_Gem" },
		{ "wall_Gem", "obstakles/wall_Gem" }, { "wings1_Gem", "obstakles/wings1_Gem" }, { "wings1L_Gem", "obstakles/wings1L_Gem" },
		{ "chain_gem", "obstakles/chain_gem" }, { "wind", "obstakles/wind" }, { "stone_Gem", "obstakles/stone_Gem" },
		{ "cannon_Gem", "obstakles/cannon_Gem" }, { "ten_Gem", "obstakles/ten_Gem" }, { "wings2_Gem", "obstakles/wings2_Gem" },
		{ "columnHead_Gem", "obstakles/columnHead_Gem" }, { "wall_Butt_Gem", "obstakles/wall_Butt_Gem" },
		{ "wall_Head_Gem", "obstakles/wall_Head_Gem" }, { "wall_bendL_Gem", "obstakles/wall_bendL_Gem" },
		{ "wall_big_roundL_Gem", "obstakles/wall_big_roundL_Gem" }, { "wall_smallL_Gem", "obstakles/wall_smallL_Gem" },
		{ "wall_Gem_tiled", "obstakles/wall_Gem_tiled" }, { "circlesMidle", "obstakles/circlesMidle" }, { "circlesSmall", "obstakles/circlesSmall" },
		{ "circlesSmColumn", "obstakles/circlesSmColumn" }, { "circlesMdColumn", "obstakles/circlesMdColumn" },
		{ "squirelsmall", "obstakles/squirelsmall" }, { "squirelBig", "obstakles/squirelBig" }, { "spike_Gem", "obstakles/spike_Gem" },
		{ "columnLong_Gem", "obstakles/columnLong_Gem" }, { "columnShort_Gem", "obstakles/column_short_Gem" },
		{ "columnRound1_Gem", "obstakles/columnRound1_Gem" }, { "columnRound2_Gem", "obstakles/columnRound2_Gem" },
		{ "portal", "obstakles/teleportGem" }, { "soapgem", "obstakles/soap_gem" }, { "alarmOf", "obstakles/alarm_of_gem" },
		{ "alarmOn", "obstakles/alarm_on_gem" },
		{ "cap_boost", "bost/Open_urn_bost" }, { "double_boost", "bost/Double_ball_bost" }, { "large_boost", "bost/Increase_ball_bost" },
		{ "less_boost", "bost/Decrese_ball_bost" }, { "score_boost", "bost/Score_bost" }, { "fire_boost", "bost/Fire_ball_bost" },
		{ "petrefecation", "antiBoost/PetrificationGem" }, { "suckerGem", "antiBoost/SuckerGem" }, { "blackHole", "antiBoost/BlackHole" },
		{ "lizunGem", "antiBoost/LizunGem" }
	};

	/// <summary>GenWindow's chip palette (chipsBtn). CheckAvailabilityChips unlocks buttons by index, so the chips that
	/// come later sit at those indices: spring, triple and the wings (16, 17, 20, 23) from level 16; the cannon and the
	/// tens (19, 21) from 31; the second wings (30, 37) from 46; the portal (38) from 76; the three soap sizes (4, 5, 39)
	/// from 91; the alarms (40, 41) from 106.</summary>
	static readonly string[] ChipButtons =
	{
		"btnGreen", "btnSimple", "btnSimple2", "btnAthlet", "btnSoapGem1", "btnSoapGem2", "btnWall", "btnWallL", "btnWallTiled",
		"btnWallBendL", "btnWallButt", "btnWallH", "btnWallBigRoundL", "btnWallMidleRoundL", "btnWallSmallL", "btnHeadColumn", "btnSpring",
		"btnTriple", "btnLongColumn", "btnCanon", "btnWingsL", "btnTens", "btnShortColumn", "btnWingsR", "btnRound1Column",
		"btnRound2Column", "btnCircleMidle", "btnCircleSmall", "btnMdColimnCircle", "btnSmColimnCircle", "btnWings2L", "btnSmallSquirel",
		"btnBigSquirel", "btnStone", "btnSpike", "btn_chain", "btnWind", "btnWings2R", "btnPortal", "btnSoapGem3", "btnAlarmOf", "btnAlarmOn"
	};

	/// <summary>The boosts and anti-boosts palette.</summary>
	static readonly string[] BoostButtons =
	{
		"btnDouble", "btnIncrease", "btnDecrease", "btnScoreIncrease", "btnFireball", "btnOpenBacket", "btnPetrefecation", "btnSucer",
		"btnBlackHole", "btnLizun"
	};

	/// <summary>A palette button: its press goes on to TouchController.OnPress, which reads the button's name.</summary>
	static GameObject PaletteButton(Transform parent, string name, TouchController touch)
	{
		// The button gets no click target of its own. UIForwardEvents with onPress set forwards
		// presses to TouchController's GameObject, where the button's name picks the chip.
		var button = View.Button(parent, name);
		var forward = button.AddComponent<UIForwardEvents>();
		forward.target = touch.gameObject;
		forward.onPress = true;
		return button;
	}

	static SpriteRenderer Icon(string name)
	{
		return Inspector.Prefab(() =>
		{
			// The icon prefab's GameObject and its sprite asset share the given name.
			var icon = new GameObject(name).AddComponent<SpriteRenderer>();
			icon.sprite = Inspector.Asset<Sprite>(name);
			return icon.gameObject;
		}).GetComponent<SpriteRenderer>();
	}

	/// <summary>GenSettingsWin: ball count and star scores; the cap mission with its five caps and random caps; the enemy
	/// with its type, health and ball damage; a collect row per goal chip type; the fruit count; the rewards.</summary>
	static GameObject SettingsWindow()
	{
		return Inspector.Prefab(() =>
		{
			var root = new GameObject("GenSettingsWin");
			var win = root.AddComponent<GenSettingsWin>();
			var t = root.transform;
			var caps = Inspector.Node("Caps", t).transform;
			var cap = new UIToggle[5];
			// All five cap toggles start off and report to the same CapsClick handler.
			for (int i = 0; i < cap.Length; i++) cap[i] = View.Toggle(caps, "cap" + (i + 1), false, win, "CapsClick");
			var enemy = Inspector.Node("Enemy", t).transform;
			// The popup lists GameController.EnemyType's names in declaration order.
			var enemyType = View.Popup(enemy, "EnemyType", Enum.GetNames(typeof(GameController.EnemyType)));
			enemyType.Set("onChange", new List<EventDelegate> { new EventDelegate(win, "EnemyTypeChange") });
			var collect = View.Grid(t, "CollectChips", 200, 40, 1);
			// There is one row per goal chip. Its input and node names carry the chip name, and
			// nameToSearch stores that name for CollectChipSettings.
			foreach (string chip in new[] { "green_Gem", "simple1_Gem", "simple2_Gem", "triple_Gem", "column_Gem", "wings1_Gem", "wings2_Gem", "ten_Gem", "cannon_Gem" })
			{
				var row = Inspector.Node("collect_" + chip, collect.transform);
				row.AddComponent<CollectChipSettings>().Set("genSetting", win).Set("input", View.Input(row.transform, "need_" + chip))
					.Set("totalLable", View.Label(row.transform, "Total")).Set("nameToSearch", chip);
			}
			var fruit = Inspector.Node("Fruit", t);
			// The reward row is a template. GenSettingsWin receives its transform as onereward,
			// along with the Rewards grid.
			var reward = Inspector.Prefab(() =>
			{
				var row = new GameObject("OneReward");
				var one = row.AddComponent<OneReward>().Set("input", View.Input(row.transform, "rewardValue"))
					.Set("popUpList", View.Popup(row.transform, "rewardType", Enum.GetNames(typeof(BuyableItem.Type))));
				View.Button(row.transform, "btnRemoveReward", one, "BtnCloseClick");
				return row;
			});
			win.Set("numLeveltext", View.Label(t, "Level")).Set("bulletCountInput", View.Input(t, "bulletCount"))
				.Set("star1Input", View.Input(t, "star1")).Set("star2Input", View.Input(t, "star2")).Set("star3Input", View.Input(t, "star3"))
				.Set("btnsCaps", caps.gameObject).Set("isCapmission", View.Toggle(t, "isCapMission", false, win, "BtnCapClick"))
				.Set("cap1", cap[0]).Set("cap2", cap[1]).Set("cap3", cap[2]).Set("cap4", cap[3]).Set("cap5", cap[4])
				.Set("randomCap", View.Toggle(caps, "randomCap", false, win, "RandomCapClick")).Set("randomCapValue", View.Input(caps, "randomCapValue"))
				.Set("isEnemyMission", View.Toggle(t, "isEnemyMission", false, win, "BtnEnemyClick")).Set("enemyHealthAndDamageParent", enemy.gameObject)
				.Set("EnemyType", enemyType).Set("enemyHealthInput", View.Input(enemy, "enemyHealth")).Set("ballDamageInput", View.Input(enemy, "bulletDamage"))
				.Set("isCollectChipMission", View.Toggle(t, "isCollectChipMission", false, win, "BtnCollectChipClick")).Set("collectChipGrid", collect)
				.Set("isFruitMissionTogle", View.Toggle(t, "isFruitMission", false, win, "BtnFruitClick")).Set("fruitInput", View.Input(fruit.transform, "fruitCount"))
				.Set("fruitTotalLable", View.Label(fruit.transform, "FruitTotal")).Set("fruitParent", fruit)
				.Set("onereward", reward.transform).Set("gridReward", View.Grid(t, "Rewards", 300, 40, 1));
			View.Button(t, "btnAddReward", win, "BtnAddRewardClick");
			View.Button(t, "btnSaveExit", win, "SaveEndExitClick");
			return root;
		});
	}

	/// <summary>GenSelectLevel: the chapter buttons, then the chapter's level and bonus level buttons, back and close.</summary>
	static GameObject SelectLevelWindow()
	{
		return Inspector.Prefab(() =>
		{
			var root = new GameObject("GenSelectLevel");
			var win = root.AddComponent<GenSelectLevel>();
			var chapters = Inspector.Node("Chapters", root.transform);
			// All thirteen chapter buttons call btnChapterClick, which can tell them apart only by
			// the button itself.
			foreach (string name in new[] { "btnEgipt_1", "btnEgipt_2", "btnBabilon", "btngrece_1", "btngrece_2", "btnAtlantis_1", "btnAtlantis_2",
				"btnKrit_1", "btnPompey_1", "btnRome_1", "btnIndy_1", "btnIndy_2", "btnTibet_1" })
				View.Button(chapters.transform, name, win, "btnChapterClick");
			var levels = Inspector.Node("Levels", root.transform);
			win.Set("chapterParent", chapters).Set("levelParent", levels).Set("levelbtns", LevelButtons(levels.transform, "btnLevel_", 15, win))
				.Set("bonusLevel", LevelButtons(levels.transform, "btnBonus_", 4, win)).Set("hintChapterLable", View.Label(levels.transform, "Chapter"))
				.Set("btnBack", View.Button(root.transform, "btnBack", win, "btnBackClick"))
				.Set("btnClose", View.Button(root.transform, "btnClose", win, "btnCloseClick"));
			return root;
		});
	}

	/// <summary>
	/// The buttons are numbered from 1 and each gets a "Label" child. For example, prefix
	/// "btnBonus_" with count 4 gives btnBonus_1 to btnBonus_4, all calling btnLevelClick.
	/// </summary>
	static UIButton[] LevelButtons(Transform parent, string prefix, int count, GenSelectLevel win)
	{
		var buttons = new UIButton[count];
		for (int i = 0; i < count; i++)
		{
			var button = View.Button(parent, prefix + (i + 1), win, "btnLevelClick");
			View.Label(button.transform, "Label");
			buttons[i] = button.GetComponent<UIButton>();
		}
		return buttons;
	}

	/// <summary>GroupCreator: a count button per chip sprite (in the order its Start unlocks them), the row and circle
	/// layout inputs and toggles, the preview, generate, put into the level and back.</summary>
	static GameObject GroupCreatorWindow()
	{
		return Inspector.Prefab(() =>
		{
			var root = new GameObject("GroupCreator");
			var creator = root.AddComponent<GroupCreator>();
			var t = root.transform;
			var grid = View.Grid(t, "Chips", 80, 80, 8);
			var buttons = new List<BtnFigureSettings>();
			// Each of the sixteen sprites gets a button with its sprite, a count input starting at
			// "0", and a BtnFigureSettings that reports to the creator.
			foreach (string sprite in new[] { "1w", "1_1", "1", "simple_2", "fruit_ball_1", "3", "wall_Gem_1", "cannon_Gem", "wings1_Gem_1", "ten_Gem",
				"stone_Gem", "column_shot", "wings1L_Gem_1", "move_Gem_1", "move_Gem_4", "wings2_Gem_1" })
			{
				var button = View.Button(grid.transform, "chip_" + sprite);
				View.Sprite(button.transform, "sprite", sprite);
				View.Input(button.transform, "count_" + sprite, "0");
				buttons.Add(button.AddComponent<BtnFigureSettings>());
				buttons[buttons.Count - 1].eventReciver = creator;
			}
			// The radius input starts hidden with a value of 100. The width, height and per-line
			// inputs default to 80, 80 and 5.
			var radius = View.Input(t, "radius", "100");
			radius.gameObject.SetActive(false);
			creator.Set("chipAtlas", Inspector.Node("Atlas", t).AddComponent<UIAtlas>()).Set("btnsChip", buttons.ToArray())
				.Set("gridTransform", Inspector.Node("Preview", t).transform).Set("gridChipBtn", grid).Set("totalValueLable", View.Label(t, "Total", "0"))
				.Set("width", View.Input(t, "width", "80")).Set("higth", View.Input(t, "higth", "80")).Set("maxPerLine", View.Input(t, "maxPerLine", "5"))
				.Set("radius", radius);
			View.Toggle(t, "horizontal", true, creator, "OrientationChange");
			View.Toggle(t, "circles", false, creator, "isOnCircles");
			View.Button(t, "btnGenerate", creator, "BtnGenerateClick");
			View.Button(t, "btnPutInGame", creator, "BtnPutInGameClick");
			View.Button(t, "btnBack", creator, "BackClick");
			return root;
		});
	}
}
