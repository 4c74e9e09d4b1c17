using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the level's goals before play (pausing until OK), and the goal list that other windows show.
/// </summary>
static class TaskWindowPrefab
{
	[Prefab("Prefab/UI/TaskWindow")]
	static GameObject Build()
	{
		var root = new GameObject("TaskWindow");
		var win = root.AddComponent<TaskWindow>();
		win.Set("uiTween", View.OpenTween(root));
		TaskInfo(root.transform, false);
		View.Button(root.transform, "btnOk", win, "BtnOkClick");
		return root;
	}

	/// <summary>The goal list (TaskInfoController): the score goal and the cap, fruit, enemy and chip-collect rows,
	/// each with its status sprite; looseWin marks unmet goals "no".</summary>
	internal static TaskInfoController TaskInfo(Transform parent, bool looseWin)
	{
		var info = Inspector.Node("TaskInfo", parent).AddComponent<TaskInfoController>();
		info.looseWin = looseWin;
		var grid = View.Grid(info.transform, "Tasks", 300, 40, 1);
		var score = View.Label(grid.transform, "ScoreText");
		var urns = View.Label(grid.transform, "Urns", "Light up the buckets");
		var fruit = View.Label(grid.transform, "Fruit", "Collect the fruit");
		var enemy = View.Label(grid.transform, "Enemy", "Defeat the enemy");
		var collect = View.Label(grid.transform, "Collect");
		info.Set("grid", grid).Set("scoreText", score).Set("posY", 0f)
			.Set("urnGo", urns.gameObject).Set("fruitGo", fruit.gameObject).Set("enemyGo", enemy.gameObject).Set("collectGo", collect.gameObject)
			.Set("countCollet", View.Label(collect.transform, "CollectCount")).Set("collectPicture", View.Sprite(collect.transform, "CollectIcon"))
			.Set("enemySprite", View.Sprite(enemy.transform, "EnemyIcon"))
			.Set("scoreOkSprite", View.Sprite(score.transform, "ScoreOk", "ok")).Set("capOkSprite", View.Sprite(urns.transform, "CapOk", "ok"))
			.Set("fruitOkSprite", View.Sprite(fruit.transform, "FruitOk", "ok")).Set("enemyOkSprite", View.Sprite(enemy.transform, "EnemyOk", "ok"))
			.Set("collectOkSprite", View.Sprite(collect.transform, "CollectOk", "ok"));
		return info;
	}
}
