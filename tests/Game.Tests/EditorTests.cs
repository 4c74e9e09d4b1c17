/*
 * Drives the level editor scene from end to end: placing, selecting, dragging, snapping, rotating,
 * grouping, undo and redo, settings, saving and loading level XML, and playing the edited level.
 * Start copies the LevelsXML files from src into the data path, so each test edits its own copy;
 * Edit then leaves play mode and picks level 1. Pointer helpers turn world coordinates into screen
 * pixels. At, Turn and Chip read positions and angles rounded to a tenth, so tests can name chips
 * by where they stand. Saves are checked by reading the files back or through SaveAndLoad.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class EditorTests
{
	static string Folder { get { return Path.Combine(TestEnv.DataPath, "LevelsXML"); } }

	/// <summary>A fresh start in the generator scene on the editor's folder as it ships (level 1, no patterns): play mode.</summary>
	static void Start()
	{
		TestEnv.Fresh();
		// Wiping the folder keeps files saved by an earlier test out of this one.
		if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
		Directory.CreateDirectory(Folder);
		// Walks up from the test binaries' folder until a folder holding src/Game.csproj is found,
		// then copies its src/LevelsXML files in.
		var d = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) d = d.Parent;
		foreach (var f in Directory.GetFiles(Path.Combine(d.FullName, "src", "LevelsXML"))) File.Copy(f, Path.Combine(Folder, Path.GetFileName(f)));
		Player.Start("generator");
		Player.Wait(0.5f);
	}

	/// <summary>The first click turns the scene into the editor; level 1 is chosen in the chapter picker.</summary>
	static void Edit()
	{
		Start();
		// 512, 384 is world point (0, 0), the same origin Click uses, so this touch lands at the
		// centre of the field.
		Player.Touch(512, 384);
		Player.Wait(0.2f);
		Choose("btnEgipt_1", "btnLevel_1");
	}

	static void Choose(string chapter, string level)
	{
		Player.Tap(chapter);
		Player.Tap(level);
		Player.Wait(0.1f);
	}

	// Pointer input at world points (the camera is at the origin, 100 pixels to a unit).
	static void Click(float x, float y) { Player.Touch(512 + 100 * x, 384 + 100 * y, 0.05f); }
	/// <summary>
	/// LeftShift is keyed before and after the click, so the click adds to the selection instead of
	/// replacing it.
	/// </summary>
	static void ShiftClick(float x, float y)
	{
		Player.Key(KeyCode.LeftShift);
		Click(x, y);
		Player.Key(KeyCode.LeftShift);
	}
	/// <summary>
	/// Presses at the point, holds for one second, and moves by dx and dy units. For example,
	/// Drag(1, 2, 0.5f, -1) presses at (612, 584) and moves +50 and -100 pixels.
	/// </summary>
	static void Drag(float x, float y, float dx, float dy) { Player.Touch(512 + 100 * x, 384 + 100 * y, 1, 100 * dx, 100 * dy); }
	/// <summary>
	/// The mouse is put over the target point first, because the palette button places its chip
	/// where the pointer is.
	/// </summary>
	static void Place(string button, float x, float y)
	{
		Player.Mouse(512 + 100 * x, 384 + 100 * y);
		Assert.True(Player.Tap(button));
	}

	/// <summary>
	/// Only active objects count, so chips that were deleted, undone or dropped off the field drop
	/// out of the list.
	/// </summary>
	static GameObject[] Chips()
	{
		return Engine.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<BaseObstacles>() != null || o.GetComponent<Bosts>() != null)).ToArray();
	}
	/// <summary>
	/// Single throws if no chip, or more than one, rounds to this spot.
	/// </summary>
	static Transform Chip(float x, float y) { return Chips().Single(o => At(o.transform) == new Vector2(x, y)).transform; }
	/// <summary>Where a chip is, to a tenth of a unit (a drag's last frame, when the button comes up, moves no chip).</summary>
	static Vector2 At(Transform t) { return new Vector2((float)Math.Round(t.position.x, 1), (float)Math.Round(t.position.y, 1)); }
	/// <summary>
	/// The z Euler angle, rounded to a tenth of a degree.
	/// </summary>
	static float Turn(Transform t) { return (float)Math.Round(t.rotation.eulerAngles.z, 1); }
	static bool Shown(string name) { return UI.Find(name) != null; }
	static string Text(string name) { return UI.Find(name).GetComponent<UILabel>().text; }
	static string Label(string name) { return UI.Find(name).GetComponentInChildren<UILabel>().text; }
	/// <summary>
	/// Each level is kept as level_N.xml in the copied folder.
	/// </summary>
	static string Saved(int level) { return File.ReadAllText(Path.Combine(Folder, "level_" + level + ".xml")); }

	[Fact]
	public void TheSceneOpensInPlayModeAndTheFirstClickTurnsItIntoTheEditorWithTheChapterPicker()
	{
		Start();
		Assert.True(GenWindow.isPlayMode && GameController.runtime.enabled);
		Assert.True(Shown("TaskWindow") && Shown("btnReturnToGen") && Shown("GameUI"));
		Assert.False(Shown("btnLoad") || Shown("Chips"));
		// Level 1's file gives 10 balls.
		Assert.Equal("10", Text("BulletCount"));

		Player.Touch(512, 384);
		Player.Wait(0.2f);
		// One touch leaves play mode, turns the GameController off and hides the play UI.
		Assert.False(GenWindow.isPlayMode || GameController.runtime.enabled || Shown("GameUI") || Shown("btnReturnToGen"));
		Assert.True(Shown("ChatperWin") && Shown("btnLoad") && Shown("btnSave"));
		Assert.Equal(9, Chips().Length);
		Assert.Equal("Level 1", Text("LevelNum"));
		// While the chapter picker is still open, selecting a chip and pressing Delete removes
		// nothing.
		Click(-2, 0.5f);
		Player.Key(KeyCode.Delete);
		Assert.Equal(9, Chips().Length);

		// The second chapter lists levels 16 to 30 and two bonus levels, 20001 and 20002; there is
		// no third bonus button.
		Player.Tap("btnEgipt_2");
		Assert.Equal(new[] { "Египет ч2", "Level 16", "Level 30", "Bonus 20001", "Bonus 20002" }, new[] { "Chapter", "btnLevel_1", "btnLevel_15", "btnBonus_1", "btnBonus_2" }.Select(Label));
		Assert.False(Shown("btnBonus_3"));
		Player.Tap("btnBack");
		Choose("btnEgipt_1", "btnLevel_1");
		Assert.False(Shown("ChatperWin"));
		// Level 1's palette offers only some chips; spring, cannon, portal and the others stay
		// hidden.
		Assert.True(Shown("btnGreen") && Shown("btnWind") && Shown("btnStone"));
		Assert.False(Shown("btnSpring") || Shown("btnCanon") || Shown("btnWings2R") || Shown("btnPortal") || Shown("btnSoapGem1") || Shown("btnAlarmOn"));
	}

	[Fact]
	public void ALevelWithoutAFileKeepsTheFieldAndTheNextSaveWritesItUnderTheChosenNumber()
	{
		Edit();
		Player.Tap("btnLoad");
		// Bonus 1 of chapter 1 has no file. The load logs a FileNotFoundException, the picker
		// stays open and the field keeps level 1's nine chips.
		Choose("btnEgipt_1", "btnBonus_1");
		Assert.Contains(Engine.Errors, e => e.Contains("FileNotFoundException"));
		Assert.True(Shown("ChatperWin"));
		Assert.Equal(9, Chips().Length);
		Player.Tap("btnClose");
		// The level number still switches to 10001, so the next save writes level_10001.xml.
		Assert.Equal("Level 10001", Text("LevelNum"));
		Click(-2, 0.5f);
		Player.Key(KeyCode.Delete);
		Player.Tap("btnSave");
		Assert.True(UI.Find("Saved").GetComponent<UILabel>().alpha > 0);

		// Level 1's file was left untouched, while the new bonus file holds 8 chips without the
		// deleted one and unlocks the wider palette.
		Player.Tap("btnLoad");
		Choose("btnEgipt_1", "btnLevel_1");
		Assert.Equal(9, Chips().Length);
		Assert.False(Shown("btnAlarmOn"));
		Player.Tap("btnLoad");
		Choose("btnEgipt_1", "btnBonus_1");
		Assert.Equal(8, Chips().Length);
		Assert.DoesNotContain(Chips(), c => At(c.transform) == new Vector2(-2, 0.5f));
		Assert.True(Shown("btnSpring") && Shown("btnPortal") && Shown("btnAlarmOn"));
	}

	[Fact]
	public void PaletteChipsArePlacedAtThePointerAndTheSelectionIsDraggedTogetherOrOffTheField()
	{
		Edit();
		Place("btnGreen", 1, 2);
		Place("btnSimple", -1, 2);
		var green = Chip(1, 2);
		var simple = Chip(-1, 2);
		Assert.Equal(("green_Gem", "simple1_Gem"), (green.name, simple.name));
		// Placed chips go under Field and get a DoubleClick component.
		Assert.True(green.parent == simple.parent && green.parent.name == "Field" && green.GetComponent<DoubleClick>() != null);

		Click(1, 2);
		// With both chips selected, dragging one moves both by (0.5, -1): green goes from (1, 2)
		// to (1.5, 1) and simple from (-1, 2) to (-0.5, 1).
		ShiftClick(-1, 2);
		Drag(1, 2, 0.5f, -1);
		Assert.Equal((new Vector2(1.5f, 1), new Vector2(-0.5f, 1)), (At(green), At(simple)));
		var other = Chip(0, 0.5f);
		// A plain click replaces the selection, so only this chip moves.
		Click(0, 0.5f);
		Drag(0, 0.5f, 0, -1);
		Assert.Equal((new Vector2(1.5f, 1), new Vector2(0, -0.5f)), (At(green), At(other)));

		Click(1.5f, 1);
		// Four units to the right puts the chip at x 5.5, off the field, which deactivates it.
		Drag(1.5f, 1, 4, 0);
		Assert.False(green.gameObject.activeSelf);
		Assert.True(simple.gameObject.activeSelf);
	}

	[Fact]
	public void DragsSnapToTheGridOf08Then04Then02AndArrowsNudgeByAStepOrFiveWithShift()
	{
		Edit();
		var chip = Chip(0, 0.5f);
		Click(0, 0.5f);
		Player.Tap("btnViewGrids");
		Assert.True(Shown("Grid"));
		// With the grid shown the step is 0.8, and the grid is drawn as 2 * 6 + 2 * 4 + 2 = 22
		// child objects.
		Assert.Equal(2 * 6 + 2 * 4 + 2, UI.Find("Grid").transform.childCount);
		// Snapped to 0.8, the chip lands at (0.37, 0.6) → (0, 0.8), and z stays at 1.
		Drag(0, 0.5f, 0.37f, 0.1f);
		Assert.Equal(new Vector3(0, 0.8f, 1), chip.position);
		// One arrow press moves the chip by one step, 0.8. With Shift it moves five steps, 4
		// units, so y goes from 0.8 to -3.2.
		Player.Key(KeyCode.RightArrow);
		Assert.Equal(new Vector2(0.8f, 0.8f), At(chip));
		Player.Key(KeyCode.LeftShift);
		Player.Key(KeyCode.DownArrow);
		Player.Key(KeyCode.LeftShift);
		Assert.Equal(new Vector2(0.8f, -3.2f), At(chip));

		// The second tap sets the step to 0.4: (0.8 - 0.3, -3.2 + 0.5) = (0.5, -2.7) snaps to
		// (0.4, -2.8).
		Player.Tap("btnViewGrids");
		Drag(0.8f, -3.2f, -0.3f, 0.5f);
		Assert.Equal(new Vector3(0.4f, -2.8f, 1), chip.position);
		// The third tap sets 0.2: x 0.4 + 0.13 = 0.53 snaps to 0.6.
		Player.Tap("btnViewGrids");
		Drag(0.4f, -2.8f, 0.13f, 0);
		Assert.Equal(new Vector3(0.6f, -2.8f, 1), chip.position);
		// The fourth tap hides the grid, and an arrow then moves the chip by 0.01, from -2.8 to
		// -2.79.
		Player.Tap("btnViewGrids");
		Assert.False(Shown("Grid"));
		Player.Key(KeyCode.UpArrow);
		Assert.Equal(-2.79, chip.position.y, 3);
	}

	[Fact]
	public void InRotationModeTheChipTurnsAsTheMouseMovesAcross()
	{
		Edit();
		var chip = Chip(1.5f, -0.8f);
		Click(1.5f, -0.8f);
		Player.Tap("btnRotation");
		// In rotation mode a 100-pixel move to the left turns the chip to 50 degrees.
		Player.Mouse(700, 200);
		Player.Touch(700, 200, 1, -100, 0);
		Assert.Equal(50, Turn(chip), 0);
		// Back in cursor mode, a drag moves the chip and keeps its angle.
		Player.Tap("btnCursor");
		Drag(1.5f, -0.8f, 0, 1);
		Assert.Equal(new Vector2(1.5f, 0.2f), At(chip));
		Assert.Equal(50, Turn(chip), 0);
	}

	[Fact]
	public void ZUndoesAndXRedoesEachPlacementMovePasteDeleteAndDropOffTheField()
	{
		Edit();
		Place("btnGreen", 1, 2);
		var green = Chip(1, 2);
		// Z undoes the placement by deactivating the chip, and X brings it back.
		Player.Key(KeyCode.Z);
		Assert.False(green.gameObject.activeSelf);
		Player.Key(KeyCode.X);
		Assert.True(green.gameObject.activeSelf);

		Drag(1, 2, 0, -1);
		Player.Key(KeyCode.Z);
		Assert.Equal(new Vector2(1, 2), At(green));
		Player.Key(KeyCode.X);
		Assert.Equal(new Vector2(1, 1), At(green));

		// C and V paste a copy on the same spot, making 7 green gems: the level's 5, the placed
		// one and the copy.
		Player.Key(KeyCode.C);
		Player.Key(KeyCode.V);
		var copy = Chips().Single(c => c.transform != green && At(c.transform) == new Vector2(1, 1)).transform;
		Assert.Equal(("green_Gem", 7), (copy.name, Chips().Count(c => c.name == "green_Gem")));
		Player.Key(KeyCode.Z);
		Assert.False(copy.gameObject.activeSelf);
		Player.Key(KeyCode.X);
		Assert.True(copy.gameObject.activeSelf);

		Player.Key(KeyCode.Delete);
		Assert.False(copy.gameObject.activeSelf);
		Player.Key(KeyCode.Z);
		Assert.True(copy.gameObject.activeSelf);
		Player.Key(KeyCode.X);
		Assert.False(copy.gameObject.activeSelf);

		// Dropping the chip off the field is undone like a delete: the first Z brings it back at
		// (1, 1).
		Click(1, 1);
		Drag(1, 1, 4.5f, 0);
		Assert.False(green.gameObject.activeSelf);
		Player.Key(KeyCode.Z);
		Assert.True(green.gameObject.activeSelf);
		Player.Key(KeyCode.Z);
		Assert.Equal(new Vector2(1, 1), At(green));

		// A new placement clears the redo history, so X then changes nothing.
		Place("btnSimple", -1, 2);
		Player.Key(KeyCode.X);
		Assert.Equal(new Vector2(1, 1), At(green));
		Player.Tap("btnSave");
		// The saved file is read back and must hold 11 chips.
		Assert.Equal(11, SaveAndLoad.LoadLevel(1).allChip.Count);

		// Undo still works on a placement made after loading a level.
		Player.Tap("btnLoad");
		Choose("btnEgipt_1", "btnLevel_1");
		Place("btnSimple2", 3, 2);
		var placed = Chip(3, 2);
		Player.Key(KeyCode.Z);
		Assert.False(placed.gameObject.activeSelf);
	}

	[Fact]
	public void ASelectionBecomesACentredGroupThatADoubleClickSelectsAndAMirrorCopies()
	{
		Edit();
		var left = Chip(-2, 0.5f);
		var right = Chip(-1, 0.5f);
		Click(-2, 0.5f);
		ShiftClick(-1, 0.5f);
		// Grouping puts both chips under a new group named "00", centred at their midpoint (-1.5,
		// 0.5), with world positions kept. The group is also added to groupList.
		Player.Tap("btnCreateGroup");
		var group = left.parent;
		Assert.Equal(("00", group), (group.name, right.parent));
		Assert.Equal(group.GetComponent<GroupInspector>(), GenWindow.runtime.groupList.Single());
		Assert.Equal((new Vector2(-1.5f, 0.5f), new Vector2(-2, 0.5f), new Vector2(-1, 0.5f)), (At(group), At(left), At(right)));

		// Clicking another chip and then a grouped one selects that chip alone, so X and Y show -1
		// and 0.5.
		Click(0, 0.5f);
		Click(-1, 0.5f);
		Assert.Equal(("-1", "0.5"), (UI.Find("X").GetComponent<UIInput>().value, UI.Find("Y").GetComponent<UIInput>().value));
		// A second click on the same chip selects its group. The drag moves the group and its
		// chips by (0, -1), and X then shows the group's -1.5.
		Click(-1, 0.5f);
		Drag(-1, 0.5f, 0, -1);
		Assert.Equal((new Vector2(-1.5f, -0.5f), new Vector2(-2, -0.5f), new Vector2(-1, -0.5f)), (At(group), At(left), At(right)));
		Assert.Equal("-1.5", UI.Find("X").GetComponent<UIInput>().value);

		// The mirror puts copies on the field at x 1 and 2, matching the chips at -1 and -2 across
		// x = 0, and turns them 180 degrees.
		Player.Tap("btnMirror");
		var copies = Chips().Where(c => At(c.transform).y == -0.5f && c.transform.parent.name == "Field").Select(c => c.transform).ToArray();
		Assert.Equal(new[] { 1f, 2f }, copies.Select(c => At(c).x).OrderBy(x => x));
		Assert.All(copies, c => Assert.Equal(180, Turn(c)));

		// The group's chips get random group 0, and the chip selected next gets 1.
		Player.Tap("btnRandomGroup");
		Click(1, 0.5f);
		Player.Tap("btnRandomGroup");
		Assert.Equal((0, 0, 1), (left.GetComponent<DoubleClick>().randomGroup, right.GetComponent<DoubleClick>().randomGroup, Chip(1, 0.5f).GetComponent<DoubleClick>().randomGroup));
	}

	[Fact]
	public void FromLevel16AChipGetsAStartAndEndPointAndASpeedAndMovesSoInPlay()
	{
		Edit();
		// Level 1 offers no moving-object button; bonus level 10001 does.
		Click(1, 0.5f);
		Assert.False(Shown("btnAddMovingObject"));
		Player.Tap("btnLoad");
		Choose("btnEgipt_1", "btnBonus_1");
		Player.Tap("btnClose");
		var chip = Chip(2, 0.5f);
		Click(2, 0.5f);
		// btnCanMove turns GameController.canMoving off while editing, and play turns it back on.
		Player.Tap("btnCanMove");
		Assert.False(GameController.canMoving);
		Player.Tap("btnAddMovingObject");
		Assert.True(Shown("MoveSettings"));
		// The chip is dragged up to its end point (2, 2), while startPos keeps the spot where it
		// began.
		Drag(2, 0.5f, 0, 1.5f);
		Player.Tap("btnSetEnd");
		Player.Type("moveSpeed", "2");
		var moving = chip.GetComponent<MovingObject>();
		Assert.Equal((new Vector2(2, 0.5f), new Vector2(2, 2), 2f), (moving.startPos, At(moving.transform), moving.moveSpeed));
		Assert.True(Shown("MovingPath"));
		Player.Tap("btnPlay");
		Player.Wait(0.5f);
		Player.Tap("btnOk");
		var played = Chips().Single(c => c.GetComponent<MovingObject>() != null).transform;
		Assert.True(GameController.canMoving);
		Assert.Equal(new Vector2(2, 0.5f), At(played));
		// Starting from its start point, after one second the chip is above 1.5, and 0.6 s later
		// it is lower: it has turned back.
		Player.Wait(1);
		float up = played.position.y;
		Player.Wait(0.6f);
		Assert.True(up > 1.5f && played.position.y < up);
	}

	[Fact]
	public void ASelectionSavedAsAFigureIsKeptInPatternXmlAndItsButtonPlacesItAsANewCentredGroup()
	{
		Edit();
		Click(1, 0.5f);
		ShiftClick(2, 0.5f);
		ShiftClick(1.5f, -0.8f);
		Player.Type("nameFigure", "trio");
		// The first save under a new name leaves FigureExists hidden; saving the same name again
		// shows it.
		Player.Tap("btnSaveFigure");
		Assert.Equal(0, UI.Find("FigureExists").GetComponent<UILabel>().alpha);
		Player.Tap("btnSaveFigure");
		Assert.True(UI.Find("FigureExists").GetComponent<UILabel>().alpha > 0);
		// btnSave also writes the figures, and LoadPattern reads "trio" back with its 3 chips.
		Player.Tap("btnSave");
		Assert.Equal(3, SaveAndLoad.LoadPattern()["trio"].Count);

		Player.Tap("btnPlay");
		Player.Wait(0.5f);
		Player.Tap("btnReturnToGen");
		Player.Wait(0.1f);
		Player.Tap("btnFigures");
		Assert.Equal("trio", Label("btnFigure(Clone)"));
		// The figure becomes group "00" at the origin, with its chips centred. The chips were at
		// (1, 0.5), (2, 0.5) and (1.5, -0.8), with centre (1.5, 0.067), so they come back at
		// (-0.5, 0.43), (0.5, 0.43) and (0, -0.87).
		Player.Tap("btnFigure(Clone)");
		var group = UI.Find("Field").transform.Find("00");
		Assert.Equal(new[] { "green_Gem", "green_Gem", "simple1_Gem" }, group.GetComponentsInChildren<BaseObstacles>().Select(c => c.name).OrderBy(n => n));
		Assert.Equal(new[] { "(-0.50, 0.43)", "(0.00, -0.87)", "(0.50, 0.43)" }, group.GetComponentsInChildren<BaseObstacles>().Select(c => ((Vector2)c.transform.position).ToString("F2")).OrderBy(p => p));
		Assert.Equal(Vector3.zero, group.position);
	}

	[Fact]
	public void TheGroupCreatorLaysCountedChipsInRowsOrACircleAndPutsThemInAsAGroup()
	{
		Edit();
		Player.Tap("btnCreate");
		Assert.True(Shown("CreateGroupWin"));
		// Chips outside level 1's palette are not offered in the creator.
		Assert.False(Shown("chip_1w") || Shown("chip_cannon_Gem"));
		// Generating with nothing chosen must log no error.
		Player.Tap("btnGenerate");
		Assert.Empty(Engine.Errors);
		Player.Tap("chip_1_1");
		Player.Type("count_1_1", "4");
		Player.Tap("chip_1");
		Player.Type("count_1", "2");
		// Total adds the chosen counts: 4 + 2 = 6.
		Assert.Equal("6", Text("Total"));
		// At most 3 chips per line gives two rows of 3 with 0.8 spacing, centred: x at -0.8, 0 and
		// 0.8, and y at 0.4 and -0.4.
		Player.Type("maxPerLine", "3");
		Player.Tap("btnGenerate");
		Player.Tap("btnPutInGame");
		Assert.False(Shown("CreateGroupWin"));
		var rows = UI.Find("Field").transform.Find("00").GetComponentsInChildren<BaseObstacles>();
		Assert.Equal(new[] { "green_Gem", "green_Gem", "green_Gem", "green_Gem", "simple1_Gem", "simple1_Gem" }, rows.Select(c => c.name));
		Assert.Equal(new[] { -0.8f, 0, 0.8f, -0.8f, 0, 0.8f }, rows.Select(c => At(c.transform).x));
		Assert.Equal(new[] { 0.4f, 0.4f, 0.4f, -0.4f, -0.4f, -0.4f }, rows.Select(c => At(c.transform).y));

		Player.Tap("btnCreate");
		Player.Tap("chip_1_1");
		Player.Type("count_1_1", "4");
		Player.Tap("circles");
		// A radius of 150 pixels is 1.5 units. Four chips are placed at 0, 90, 180 and 270 degrees
		// counter-clockwise from +x, and they become the second group, "01".
		Player.Type("radius", "150");
		Player.Tap("btnGenerate");
		Player.Tap("btnPutInGame");
		var circle = UI.Find("Field").transform.Find("01").GetComponentsInChildren<BaseObstacles>();
		Assert.Equal(new[] { new Vector2(1.5f, 0), new Vector2(0, 1.5f), new Vector2(-1.5f, 0), new Vector2(0, -1.5f) }, circle.Select(c => At(c.transform)));
		Assert.Equal(2, GenWindow.runtime.groupList.Count);
	}

	[Fact]
	public void TheSettingsWindowAndTheUrnInputsChangeTheLevelThatTheNextSaveWrites()
	{
		Edit();
		Player.Tap("btnSetting");
		Assert.Equal(new[] { "10", "500", "1500", "3000" }, new[] { "bulletCount", "star1", "star2", "star3" }.Select(n => UI.Find(n).GetComponent<UIInput>().value));
		// Each mission's panel stays hidden until its toggle is tapped.
		Assert.False(Shown("Caps") || Shown("Enemy") || Shown("Fruit"));
		Player.Type("bulletCount", "7");
		Player.Type("star3", "4000");
		Player.Tap("isCapMission");
		// cap2 sets the second of the five capHasTop flags.
		Player.Tap("cap2");
		Player.Tap("randomCap");
		Player.Type("randomCapValue", "9");
		// A typed 9 is read back as 5.
		Assert.Equal("5", UI.Find("randomCapValue").GetComponent<UIInput>().value);
		Player.Tap("isEnemyMission");
		Player.Type("EnemyType", "croc");
		Player.Type("enemyHealth", "30");
		Player.Type("bulletDamage", "2");
		Player.Tap("isCollectChipMission");
		// The collect labels count the chips on the field: 5 green and 3 simple, with no cannon
		// listed.
		Assert.Equal(("5", "3"), (Label("collect_green_Gem"), Label("collect_simple1_Gem")));
		Assert.False(Shown("collect_cannon_Gem"));
		// The 9 typed for green is saved as 5, the number on the field, while the 2 for simple is
		// kept.
		Player.Type("need_green_Gem", "9");
		Player.Type("need_simple1_Gem", "2");
		Player.Tap("isFruitMission");
		Player.Type("fruitCount", "3");
		// With no fruit on the field the total is 0, and the typed 3 reads back as 0.
		Assert.Equal(("0", "0"), (Text("FruitTotal"), UI.Find("fruitCount").GetComponent<UIInput>().value));
		Player.Tap("btnAddReward");
		Player.Type("rewardType", "Gold");
		Player.Type("rewardValue", "50");
		Player.Tap("btnSaveExit");
		Assert.False(Shown("SettingWin"));
		// The input named "2", outside the settings window, sets capScores[2].
		Player.Type("2", "250");
		Player.Tap("btnSave");

		var level = SaveAndLoad.LoadLevel(1);
		Assert.Equal((7, 4000, 250), (level.ballCount, level.starScore[2], level.capScores[2]));
		Assert.Equal((true, true, 5), (level.isCapMission, level.randomCap, level.randomCapValue));
		Assert.Equal(new[] { false, true, false, false, false }, level.capHasTop);
		Assert.Equal((true, "croc", 30, 2), (level.isEnemyMission, level.enemyName, level.enemyHealth, level.ballDamage));
		Assert.Equal((true, 5, 2), (level.isChipCollectMission, level.GetValueCollectetChipByName("green_Gem"), level.GetValueCollectetChipByName("simple1_Gem")));
		Assert.Equal((true, 0), (level.isFruitMission, level.fruitCount));
		Assert.Equal(("Gold", 50), (level.allRewards.Single().type, level.allRewards[0].value));
	}

	[Fact]
	public void WhatASaveWritesLoadsBackAsItWasAndTheEditorSavesItselfEvery120Seconds()
	{
		Edit();
		Click(-2, 0.5f);
		ShiftClick(-1, 0.5f);
		Player.Tap("btnCreateGroup");
		// the same chips grouped again leave the first group empty: it is not saved
		Player.Tap("btnCreateGroup");
		Player.Tap("btnRandomGroup");
		Player.Tap("btnBoosts");
		Place("btnFireball", 0, 2);
		Player.Tap("btnObstracles");
		Click(1.5f, -0.8f);
		// The R input sets the selected chip's angle to 30.
		Player.Type("R", "30");
		Drag(0, -1.8f, -2, -1);
		Player.Tap("btnSave");
		string saved = Saved(1);
		Assert.Equal("00", SaveAndLoad.LoadLevel(1).allGroup.Single().nameGroup);
		// Fingerprints each chip as name, rounded position and angle, sorted, so the reload can be
		// compared as a whole.
		var before = Chips().Select(c => c.name + At(c.transform) + Turn(c.transform)).OrderBy(c => c).ToArray();
		Assert.Contains("Fire_ball_bost(0.0, 2.0)0", before);
		Assert.Contains("simple1_Gem(1.5, -0.8)30", before);

		Player.Tap("btnLoad");
		Choose("btnEgipt_1", "btnLevel_1");
		// Reloading gives back the same chips, and group "00" with its 2 members.
		Assert.Equal(before, Chips().Select(c => c.name + At(c.transform) + Turn(c.transform)).OrderBy(c => c));
		Assert.Equal(2, UI.Find("Field").transform.Find("00").childCount);
		Player.Tap("btnSave");
		// Saving again writes the same lines, compared without regard to order.
		Assert.Equal(saved.Split('\n').OrderBy(l => l), Saved(1).Split('\n').OrderBy(l => l));

		Place("btnSimple2", 3, 2);
		// The autosave fires between 119 and 121 seconds after the placement, writing positions in
		// the form "(3.00, 2.00".
		Player.Wait(119);
		Assert.DoesNotContain("(3.00, 2.00", Saved(1));
		Player.Wait(2);
		Assert.Contains("(3.00, 2.00", Saved(1));
	}

	/// <summary>Sets the ball count and the first star's score, then Play: the level is saved and the scene reloads to play
	/// it; the task window is closed and every ball is shot.</summary>
	static void Play(string balls, string star1)
	{
		Player.Tap("btnSetting");
		Player.Type("bulletCount", balls);
		Player.Type("star1", star1);
		Player.Tap("btnSaveExit");
		Player.Tap("btnPlay");
		Player.Wait(0.5f);
		Assert.True(GenWindow.isPlayMode && GameController.runtime.enabled);
		Assert.Equal(balls, Text("BulletCount"));
		// The second word of the Score label, with its thousands commas removed: "100,000" is
		// compared as "100000".
		Assert.Equal(star1, Text("Score").Split(' ')[1].Replace(",", ""));
		Player.Tap("btnOk");
		// One touch per ball, half a second apart, and then eight seconds for the result window to
		// appear.
		for (int i = 0; i < int.Parse(balls); i++)
		{
			Player.Wait(0.5f);
			Player.Touch(500, 300);
		}
		Player.Wait(8);
	}

	[Fact]
	public void PlaySavesAndPlaysTheLevelAndTheWinOrLossWindowReloadsTheSceneForAnotherGo()
	{
		Edit();
		// One ball can never reach 100000, so the level is lost. btnEnd then reloads the scene
		// with a new GameController.
		Play("1", "100000");
		Assert.Equal((1, 100000), (SaveAndLoad.LoadLevel(1).ballCount, SaveAndLoad.LoadLevel(1).starScore[0]));
		Assert.True(Shown("LooseWindow"));
		var played = GameController.runtime;
		Player.Tap("btnEnd");
		Player.Wait(0.5f);
		Assert.True(GameController.runtime != played && GameController.runtime.enabled && Shown("TaskWindow"));

		Player.Tap("btnReturnToGen");
		Player.Wait(0.1f);
		Assert.False(GenWindow.isPlayMode || Shown("ChatperWin"));
		// Two balls against a first star of 100 wins instead, and btnOk reloads the same way.
		Play("2", "100");
		Assert.True(Shown("CongratulationWin"));
		played = GameController.runtime;
		Player.Tap("btnOk");
		Player.Wait(0.5f);
		Assert.True(GameController.runtime != played && GameController.runtime.enabled && Shown("TaskWindow"));
	}

	[Fact]
	public void InSceneEditorsSetAnAntiBoostsScoreASuckersArmsAndTurnATiledWallsHeightAndAChainsLinks()
	{
		Edit();
		Player.Tap("btnBoosts");
		Place("btnBlackHole", -2, -1);
		// The arrow press, with the grid off, moves the black hole by 0.01, which is why it is
		// saved at x -1.99. The GUI field showing 0 is then set to 750.
		Player.Key(KeyCode.RightArrow);
		Player.Gui("0", "750");
		Player.Wait(0.1f);
		Assert.Equal(750, Engine.Objects.Single(o => o.GetComponent<BlackHole>() != null).GetComponent<BlackHole>().scoreToFire);
		Place("btnSucer", 1, -1);
		var sucker = Engine.Objects.Single(o => o.GetComponent<SuckerGem>() != null).GetComponent<SuckerGem>();
		// The field showing the sucker's current arm count is set to 6, and "R" turns rotation on.
		Player.Gui(sucker.pointCount.ToString(), "6");
		Player.Gui("R");
		Assert.Equal(6, sucker.pointCount);
		Assert.True(sucker.isRotating);

		Player.Tap("btnObstracles");
		Place("btnWallTiled", -2, 1);
		var wall = Engine.Objects.Single(o => o.GetComponent<TiledSprite>() != null).GetComponent<TiledSprite>();
		// Setting the height to 250 also rebuilds the sprite's texture at 250 pixels high.
		Player.Gui(wall.height.ToString(), "250");
		Assert.Equal(250, wall.height);
		Assert.Equal(250, wall.GetComponent<SpriteRenderer>().sprite.texture.height);

		Place("btn_chain", 2, 1);
		int links = Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<ChainElement>() != null);
		Player.Gui("");
		var panel = Gui.Screen.ToList();
		// The Element Count field is the entry drawn right after its label; its current text is
		// what Player.Gui looks the field up by.
		string count = panel[panel.IndexOf("label Element Count") + 1].Substring("field ".Length);
		Player.Gui(count, "7");
		Player.Gui("Rebild");
		Player.Wait(0.1f);
		// Setting 7 and pressing Rebild leaves six more active link objects than before.
		Assert.Equal(links + 6, Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<ChainElement>() != null));

		Player.Tap("btnSave");
		string saved = Saved(1);
		// The save writes these edits as XML attributes of the chips.
		Assert.Contains("name=\"BlackHole\" scores=\"750\" pos=\"(-1.99, -1.00, 1.00)\"", saved);
		Assert.Contains("suckerCount=\"6\" canRotating=\"True\"", saved);
		Assert.Contains("higth=\"250\"", saved);
	}
}
