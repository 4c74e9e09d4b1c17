using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the anti-boosts the evil man brings in when the score crosses their threshold: each tagged "antibost"
/// (the energy wave clears it), with its collider and sprites, which stay off for its first second behind the appear
/// effect. Black hole and slime catch a ball in their trigger, petrification turns a ball that hits it to stone, and the
/// sucker grows arms that pin balls.
/// </summary>
static class AntiBoostsPrefab
{
	[Prefab("Prefab/antiBoost/BlackHole")]
	static GameObject BlackHole()
	{
		var hole = AntiBoost<BlackHole>("BlackHole", 0.4f, true);
		return hole.Set("sRenderer", hole.gameObject.AddComponent<SpriteRenderer>()).gameObject;
	}

	[Prefab("Prefab/antiBoost/LizunGem")]
	static GameObject Slime()
	{
		var slime = AntiBoost<LizunGem>("LizunGem", 0.35f, true);
		slime.gameObject.AddComponent<Animator>();
		return slime.Set("picture1", Inspector.Node("Picture1", slime.transform).AddComponent<SpriteRenderer>())
			.Set("picture2", Inspector.Node("Picture2", slime.transform).AddComponent<SpriteRenderer>()).gameObject;
	}

	[Prefab("Prefab/antiBoost/PetrificationGem")]
	static GameObject Petrification()
	{
		var stone = AntiBoost<PetrificationGem>("PetrificationGem", 0.3f, false);
		return stone.Set("srender", stone.gameObject.AddComponent<SpriteRenderer>()).gameObject;
	}

	/// <summary>The sucker's body, and the arm it copies around itself: a kinematic trigger whose joint reels a caught ball in.</summary>
	[Prefab("Prefab/antiBoost/SuckerGem")]
	static GameObject Sucker()
	{
		var sucker = AntiBoost<SuckerGem>("SuckerGem", 0.25f, false);
		sucker.gameObject.AddComponent<SpriteRenderer>();
		return sucker.Set("side", Inspector.Prefab(() =>
		{
			var arm = new GameObject("SuckerSide");
			arm.AddComponent<Rigidbody2D>().isKinematic = true;
			var grip = arm.AddComponent<CircleCollider2D>();
			grip.radius = 0.15f;
			grip.isTrigger = true;
			var joint = arm.AddComponent<DistanceJoint2D>();
			joint.distance = 0.3f;
			arm.AddComponent<SuckerSide>().Set("joint", joint).Set("col", grip);
			return arm;
		})).gameObject;
	}

	static T AntiBoost<T>(string name, float radius, bool isTrigger) where T : BaseAntiBosts
	{
		var root = new GameObject(name);
		root.tag = "antibost";
		var collider = root.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		collider.isTrigger = isTrigger;
		var antiBoost = root.AddComponent<T>();
		antiBoost.appearedEffect = Inspector.Node("AppearedEffect", root.transform);
		return antiBoost;
	}
}
