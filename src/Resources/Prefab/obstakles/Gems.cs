using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the gems the levels place and count: green (two hits), simple1 (one hit), simple2 (three hits,
/// reset ten seconds after the first), column (two), triple (three), wings (two; wings1L is wings1's mirror image) and
/// ten (three bricks, each lit by a hit and gone with the DestroyBrick event, then the base); and the fruit. Each gem is on the
/// "obstacles" layer with its sprite, collider, score label point and animator, whose "die" clip ends with
/// CountAndDestroy.
/// </summary>
static class GemsPrefab
{
	[Prefab("Prefab/obstakles/green_Gem")]
	static GameObject Green()
	{
		var gem = Gem<GreenGem>("green_Gem", GameController.CollectItemType.green_Gem, 50, 100);
		gem.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
		return gem.gameObject;
	}

	[Prefab("Prefab/obstakles/simple1_Gem")]
	static GameObject Simple1() { return Simple("simple1_Gem", false, GameController.CollectItemType.simple1_Gem, 100); }

	[Prefab("Prefab/obstakles/simple2_Gem")]
	static GameObject Simple2() { return Simple("simple2_Gem", true, GameController.CollectItemType.simple2_Gem, 50, 50, 150); }

	static GameObject Simple(string name, bool isSimple2, GameController.CollectItemType type, params int[] hitScore)
	{
		var gem = Gem<SimpleGem>(name, type, hitScore).Set("isSimple2", isSimple2);
		return Box(gem, 0.7f, 0.35f);
	}

	[Prefab("Prefab/obstakles/column_short_Gem")]
	static GameObject Column() { return Box(Gem<ColumnGem>("column_short_Gem", GameController.CollectItemType.column_Gem, 50, 150), 0.3f, 1); }

	[Prefab("Prefab/obstakles/triple_Gem")]
	static GameObject Triple()
	{
		var gem = Gem<TripleGem>("triple_Gem", GameController.CollectItemType.triple_Gem, 50, 50, 200);
		gem.gameObject.AddComponent<CircleCollider2D>().radius = 0.35f;
		return gem.gameObject;
	}

	[Prefab("Prefab/obstakles/wings1_Gem")]
	static GameObject Wings1() { return Wings("wings1_Gem", false, GameController.CollectItemType.wings1_Gem); }

	[Prefab("Prefab/obstakles/wings1L_Gem")]
	static GameObject Wings1L() { return Wings("wings1L_Gem", false, GameController.CollectItemType.wings1_Gem); }

	[Prefab("Prefab/obstakles/wings2_Gem")]
	static GameObject Wings2() { return Wings("wings2_Gem", true, GameController.CollectItemType.wings2_Gem); }

	static GameObject Wings(string name, bool wings2, GameController.CollectItemType type)
	{
		return Box(Gem<WingsGem>(name, type, 50, 150).Set("wings2", wings2), 0.8f, 0.3f);
	}

	[Prefab("Prefab/obstakles/ten_Gem")]
	static GameObject Ten()
	{
		var gem = Gem<TenGem>("ten_Gem", GameController.CollectItemType.ten_Gem, 50, 50, 50, 200);
		var bricks = new SpriteRenderer[3];
		for (int i = 0; i < bricks.Length; i++)
		{
			bricks[i] = Inspector.Node("Brick" + (i + 1), gem.transform, 0.25f * (i - 1), 0.2f).AddComponent<SpriteRenderer>();
			AnimationEvents.Add(gem.GetComponent<Animator>(), "hit" + i, "DestroyBrick", 0.3f);
		}
		gem.Set("brickSprite", bricks).Set("glowBrick", Inspector.Asset<Sprite>("brick_glow"));
		return Box(gem, 0.8f, 0.5f);
	}

	/// <summary>The fruit: a falling ball on the "collectItem" layer, counted when it enters an open urn.</summary>
	[Prefab("Prefab/obstakles/athlete_Gem")]
	static GameObject Fruit()
	{
		var fruit = new GameObject("athlete_Gem");
		fruit.layer = LayerMask.NameToLayer("collectItem");
		fruit.AddComponent<SpriteRenderer>().sprite = Inspector.Asset<Sprite>("fruit_ball_1");
		fruit.AddComponent<Animator>();
		fruit.AddComponent<Rigidbody2D>();
		fruit.AddComponent<CircleCollider2D>().radius = 0.2f;
		fruit.AddComponent<CollectedItem>().Set("hitScore", new int[0]).curChypType = GameController.CollectItemType.athlete_Gem;
		return fruit;
	}

	internal static GameObject Box(BaseObstacles gem, float width, float height)
	{
		gem.canRotate = true;
		gem.gameObject.AddComponent<BoxCollider2D>().Set("size", new Vector2(width, height));
		return gem.gameObject;
	}

	/// <summary>A counted gem of the given script: the hit scores in order (the last one is the killing hit).</summary>
	internal static T Gem<T>(string name, GameController.CollectItemType type, params int[] hitScore) where T : BaseObstacles
	{
		return Obstacle<T>(name, type, "CountAndDestroy", hitScore);
	}

	/// <summary>An obstacle of the given script on the "obstacles" layer, whose "die" clip ends with the given method.</summary>
	internal static T Obstacle<T>(string name, GameController.CollectItemType type, string onDeath, params int[] hitScore) where T : BaseObstacles
	{
		var root = new GameObject(name);
		root.layer = LayerMask.NameToLayer("obstacles");
		root.AddComponent<SpriteRenderer>().sprite = Inspector.Asset<Sprite>(name);
		AnimationEvents.Add(root.AddComponent<Animator>(), "die", onDeath, 0.5f);
		var gem = root.AddComponent<T>();
		gem.curChypType = type;
		return gem.Set("hitScore", hitScore).Set("scoretext", Inspector.Node("ScoreText", root.transform, 0, 0.3f).transform);
	}
}
