using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the field boosts: the Bosts script of the type with its sprite, collider, animator and score label
/// point, tagged "boost". The fire-ball boost appears when the last gem of a type is gone.
/// </summary>
static class BostsPrefab
{
	[Prefab("Prefab/bost/Fire_ball_bost")]
	static GameObject FireBall() { return Bost(GlobalDataKeeper.BoostType.Fire_ball_bost); }

	[Prefab("Prefab/bost/Open_urn_bost")]
	static GameObject OpenUrn() { return Bost(GlobalDataKeeper.BoostType.Open_urn_bost); }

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
