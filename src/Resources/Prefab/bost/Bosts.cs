using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the field boosts: the Bosts script of the type with its sprite, collider, animator and score label
/// point, tagged "boost". The boosts that a hit does not destroy (score, double ball) start with the animator off; the
/// hit turns it on, and its clip ends with DestroyBost.
/// </summary>
static class BostsPrefab
{
	[Prefab("Prefab/bost/Fire_ball_bost")]
	static GameObject FireBall() { return Bost(GlobalDataKeeper.BoostType.Fire_ball_bost); }

	[Prefab("Prefab/bost/Increase_ball_bost")]
	static GameObject IncreaseBall() { return Bost(GlobalDataKeeper.BoostType.Increase_ball_bost); }

	[Prefab("Prefab/bost/Decrese_ball_bost")]
	static GameObject DecreaseBall() { return Bost(GlobalDataKeeper.BoostType.Decrese_ball_bost); }

	[Prefab("Prefab/bost/Open_urn_bost")]
	static GameObject OpenUrn() { return Bost(GlobalDataKeeper.BoostType.Open_urn_bost); }

	[Prefab("Prefab/bost/Score_bost")]
	static GameObject Score() { return Vanishing(GlobalDataKeeper.BoostType.Score_bost); }

	[Prefab("Prefab/bost/Double_ball_bost")]
	static GameObject DoubleBall() { return Vanishing(GlobalDataKeeper.BoostType.Double_ball_bost); }

	static GameObject Vanishing(GlobalDataKeeper.BoostType type)
	{
		var root = Bost(type);
		var anim = root.GetComponent<Animator>();
		anim.enabled = false;
		AnimationEvents.Add(anim, "", "DestroyBost", 0.5f);
		return root;
	}

	internal static GameObject Bost(GlobalDataKeeper.BoostType type)
	{
		var root = new GameObject(type.ToString());
		root.tag = "boost";
		var sprite = root.AddComponent<SpriteRenderer>();
		sprite.sprite = Inspector.Asset<Sprite>(type.ToString());
		var collider = root.AddComponent<CircleCollider2D>();
		collider.radius = 0.25f;
		root.AddComponent<Bosts>().Set("curBost", type).Set("anim", root.AddComponent<Animator>()).Set("sRender", sprite)
			.Set("collider", collider).Set("Lable", Inspector.Node("Lable", root.transform, 0, 0.3f).transform);
		return root;
	}
}
