using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the start-level window, the level number, the stars earned, the level's goals, the pre-level boosts
/// (score, extra ball, big ball, open basket, fire ball), play and close.
/// </summary>
static class StartLevelPrefab
{
	[Prefab("Prefab/UI/StartLevel")]
	static GameObject Build()
	{
		var root = new GameObject("StartLevel");
		var win = root.AddComponent<StartLevel>();
		win.Set("uiTween", View.OpenTween(root)).Set("levelnumber", View.Label(root.transform, "LevelNumber"))
			.Set("stars", Stars(root.transform));
		TaskInfo(root.transform);
		var boosts = View.Grid(root.transform, "Boosts", 120, 0).transform;
		Boost(boosts, "Score", GlobalDataKeeper.BoostType.Score_bost, BuyableItem.Type.PointsBonus, "bost_score_1", "ScoreBoostDesc");
		Boost(boosts, "DoubleBall", GlobalDataKeeper.BoostType.Double_ball_bost, BuyableItem.Type.DoubleBall, "bost_double_1", "ExtraBallBoostDesc");
		Boost(boosts, "BigBall", GlobalDataKeeper.BoostType.Increase_ball_bost, BuyableItem.Type.BigBall, "bost_increase_1", "BigBallBoostDesc");
		Boost(boosts, "OpenUrn", GlobalDataKeeper.BoostType.Open_urn_bost, BuyableItem.Type.UnlockBusket, "bost_open_1", "BasketBoostDesc");
		Boost(boosts, "FireBall", GlobalDataKeeper.BoostType.Fire_ball_bost, BuyableItem.Type.FireBall, "bost_fireball_1", "FireBallBoostDesc");
		View.Button(root.transform, "btnPlay", win, "PlayLevel");
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}

	/// <summary>Three hidden stars, each with its animator (trigger "playstatic").</summary>
	internal static Animator[] Stars(Transform parent)
	{
		var stars = new Animator[3];
		for (int i = 0; i < stars.Length; i++)
		{
			var star = View.Label(parent, "Star" + (i + 1), "*", 60 * i - 60, 120);
			stars[i] = star.gameObject.AddComponent<Animator>();
			star.gameObject.SetActive(false);
		}
		return stars;
	}

	/// <summary>
	/// The goal list (TaskInfoController): the score goal and the bucket, fruit, enemy and chip rows with their
	/// status sprites, in a grid that closes the gaps of hidden rows.
	/// </summary>
	internal static TaskInfoController TaskInfo(Transform parent)
	{
		var task = Inspector.Node("Goals", parent, 0, 60).AddComponent<TaskInfoController>();
		var grid = View.Grid(task.transform, "Grid", 0, 40, 1);
		var score = View.Label(grid.transform, "Score");
		var urn = Row(grid.transform, "Buckets", "Light up the buckets");
		var fruit = Row(grid.transform, "Fruit", "Collect the fruit");
		var enemy = Row(grid.transform, "Enemy", "Kill the enemy");
		var collect = Row(grid.transform, "Collect", "Collect");
		task.Set("grid", grid).Set("scoreText", score).Set("scoreOkSprite", View.Sprite(score.transform, "Ok", "ok"))
			.Set("urnGo", urn).Set("capOkSprite", View.Sprite(urn.transform, "Ok", "ok"))
			.Set("fruitGo", fruit).Set("fruitOkSprite", View.Sprite(fruit.transform, "Ok", "ok"))
			.Set("enemyGo", enemy).Set("enemySprite", View.Sprite(enemy.transform, "Icon")).Set("enemyOkSprite", View.Sprite(enemy.transform, "Ok", "ok"))
			.Set("collectGo", collect).Set("countCollet", View.Label(collect.transform, "Count")).Set("collectPicture", View.Sprite(collect.transform, "Icon"))
			.Set("collectOkSprite", View.Sprite(collect.transform, "Ok", "ok"));
		return task;
	}

	static GameObject Row(Transform grid, string name, string text)
	{
		return View.Label(grid, name, text).gameObject;
	}

	/// <summary>A pre-level boost button: its icon, the count in its circle and the "in use" mark.</summary>
	static void Boost(Transform parent, string name, GlobalDataKeeper.BoostType type, BuyableItem.Type item, string icon, string tooltip)
	{
		var go = View.Button(parent, "Boost" + name);
		go.GetComponent<UISprite>().spriteName = icon;
		var circle = View.Sprite(go.transform, "Circle", "plane_number_1", 30, -30);
		var use = View.Label(go.transform, "InUse", "[in use]");
		use.gameObject.SetActive(false);
		go.AddComponent<BtnBoost>().Set("countLable", View.Label(circle.transform, "Count")).Set("UseSprite", use.gameObject)
			.Set("bostIcon", go.GetComponent<UISprite>()).Set("circleOnLable", circle.gameObject).Set("curTypeBost", type)
			.Set("inetType", item).Set("tooltipText", tooltip);
	}
}
