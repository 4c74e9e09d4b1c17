using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the gems the levels place: green (two hits), simple1 (one hit) and simple2 (three hits, reset ten
/// seconds after the first). Each is on the "obstacles" layer with its sprite, collider, score label point and
/// animator, whose "die" clip ends with CountAndDestroy.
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
		gem.canRotate = true;
		gem.gameObject.AddComponent<BoxCollider2D>().Set("size", new Vector2(0.7f, 0.35f));
		return gem.gameObject;
	}

	/// <summary>A gem of the given script: the hit scores in order (the last one is the killing hit).</summary>
	internal static T Gem<T>(string name, GameController.CollectItemType type, params int[] hitScore) where T : BaseObstacles
	{
		var root = new GameObject(name);
		root.layer = LayerMask.NameToLayer("obstacles");
		root.AddComponent<SpriteRenderer>().sprite = Inspector.Asset<Sprite>(name);
		AnimationEvents.Add(root.AddComponent<Animator>(), "die", "CountAndDestroy", 0.5f);
		var gem = root.AddComponent<T>();
		gem.curChypType = type;
		return gem.Set("hitScore", hitScore).Set("scoretext", Inspector.Node("ScoreText", root.transform, 0, 0.3f).transform);
	}
}
