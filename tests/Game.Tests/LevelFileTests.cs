/*
 * Round-trips one LevelSettings carrying every kind of mission, group, chip, boost and reward
 * through SaveAndLoad in slot 77, then checks that each value comes back. TestEnv.Fresh runs
 * first, so the save starts from an empty store.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFileTests
{
	[Fact]
	public void SavedLevelLoadsBackWithTheSameValues()
	{
		TestEnv.Fresh();
		var level = new LevelSettings { ballCount = 12, starScore = new[] { 1000, 2000, 3000 }, isCapMission = true, randomCap = true, randomCapValue = 2 };
		level.capHasTop = new[] { true, false, true, false, false };
		level.capScores = new[] { 100, 200, 300, 400, 500 };
		level.isEnemyMission = true; level.enemyName = "croc"; level.enemyHealth = 20; level.ballDamage = 2;
		level.isChipCollectMission = true; level.ChangeCollectChipCount("green_Gem", 4);
		level.isFruitMission = true; level.fruitCount = 3;
		level.allGroup.Add(new groupSetting { nameGroup = "00", posGroup = new Vector3(1, 2, 0) });
		// Group 01 is the only moving one: its start, end and speed must survive, and group 00
		// must load back as not moving.
		level.allGroup.Add(new groupSetting { nameGroup = "01", posGroup = new Vector3(-1, 0.5f, 0), isMoving = true, startPos = new Vector2(-2, 0), endPos = new Vector2(2, 0), moveSpeed = 1.5f });
		level.allChip.Add(new chipSetting { nameChip = "green_Gem", posChip = new Vector3(0.5f, 1.25f, 0), rotationChip = new Vector3(0, 0, 45), groupname = "00", randomGroup = 1 });
		// A teleport gem outside any group uses the group name none and carries its two portal
		// exits.
		level.allChip.Add(new chipSetting { nameChip = "teleportGem", posChip = new Vector3(-3, -1, 0), groupname = "none", portalExit1 = new Vector3(2, 2, 0), portalExit2 = new Vector3(-2, 2, 0) });
		level.allBost.Add(new bostSettings { nameBoost = "Score_bost", posBost = new Vector3(0, -2, 0) });
		level.allRewards.Add(new rewardSettings("Gold", 50));

		SaveAndLoad.SaveLevel(level, 77);
		LevelSettings back = SaveAndLoad.LoadLevel(77);

		Assert.Equal(12, back.ballCount);
		Assert.Equal(new[] { 1000, 2000, 3000 }, back.starScore);
		Assert.True(back.isCapMission && back.randomCap);
		Assert.Equal(2, back.randomCapValue);
		Assert.Equal(level.capHasTop, back.capHasTop);
		Assert.Equal(level.capScores, back.capScores);
		Assert.Equal(("croc", 20, 2), (back.enemyName, back.enemyHealth, back.ballDamage));
		// Collect goals are stored per chip name, so green_Gem's count of 4 is read back through
		// the lookup, not through a field.
		Assert.Equal(4, back.GetValueCollectetChipByName("green_Gem"));
		Assert.Equal(3, back.fruitCount);
		Assert.Equal(new[] { "00", "01" }, back.allGroup.Select(g => g.nameGroup));
		Assert.Equal(new Vector3(1, 2, 0), back.allGroup[0].posGroup);
		Assert.False(back.allGroup[0].isMoving);
		Assert.True(back.allGroup[1].isMoving);
		Assert.Equal((new Vector2(-2, 0), new Vector2(2, 0), 1.5f), (back.allGroup[1].startPos, back.allGroup[1].endPos, back.allGroup[1].moveSpeed));
		Assert.Equal(2, back.allChip.Count);
		Assert.Equal(("green_Gem", "00", 1), (back.allChip[0].nameChip, back.allChip[0].groupname, back.allChip[0].randomGroup));
		Assert.Equal(new Vector3(0.5f, 1.25f, 0), back.allChip[0].posChip);
		// Only the z rotation is checked, since that is the one given 45 degrees.
		Assert.Equal(45f, back.allChip[0].rotationChip.z);
		Assert.Equal(new Vector3(2, 2, 0), back.allChip[1].portalExit1);
		Assert.Equal(new Vector3(-2, 2, 0), back.allChip[1].portalExit2);
		Assert.Equal("Score_bost", back.allBost.Single().nameBoost);
		Assert.Equal(new Vector3(0, -2, 0), back.allBost[0].posBost);
		Assert.Equal(("Gold", 50), (back.allRewards[0].type, back.allRewards[0].value));
	}
}
