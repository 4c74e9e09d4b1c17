using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the enemy-mission monsters (spider, scorpion, croc, shark), standing at the bottom of the field where
/// the urns were: the Enemy with its collider tagged "enemy", its material and textures (white while hit), the point its
/// health bar follows, the glow left where it dies, and its animator ("hit" flashes white, then it walks on; "die").
/// </summary>
static class MonstersPrefab
{
	[Prefab("Prefab/monsters/spider")]
	static GameObject Spider() { return Monster(GameController.EnemyType.spider); }

	[Prefab("Prefab/monsters/scorpion")]
	static GameObject Scorpion() { return Monster(GameController.EnemyType.scorpion); }

	[Prefab("Prefab/monsters/croc")]
	static GameObject Croc() { return Monster(GameController.EnemyType.croc); }

	[Prefab("Prefab/monsters/shark")]
	static GameObject Shark() { return Monster(GameController.EnemyType.shark); }

	static GameObject Monster(GameController.EnemyType type)
	{
		string name = type.ToString();
		var root = new GameObject(name);
		root.tag = "enemy";
		root.layer = LayerMask.NameToLayer("obstacles");
		root.transform.position = new Vector3(0, -3.78f, 0.5f);
		root.AddComponent<BoxCollider2D>().Set("size", new Vector2(1.2f, 0.8f));
		var anim = root.AddComponent<Animator>();
		AnimationEvents.Add(anim, "hit", "SetWhiteTexture", 0);
		AnimationEvents.Add(anim, "hit", "SetNormalTexture", 0.2f);
		AnimationEvents.Add(anim, "hit", "AnimationEnd", 0.5f);
		AnimationEvents.Add(anim, "die", "DeathAnimationEnd", 1);
		var glow = Inspector.Prefab(() =>
		{
			var go = new GameObject("monster_dead_glow");
			go.AddComponent<AnimEventDestroy_Modellers>();
			AnimationEvents.Add(go.AddComponent<Animator>(), "", "AnimationEnd", 1);
			return go;
		});
		var enemy = root.AddComponent<Enemy>().Set("anim", anim).Set("material", Inspector.Asset<Material>(name))
			.Set("normTexture", Inspector.Asset<Texture>(name)).Set("whiteTexture", Inspector.Asset<Texture>(name + "_white"))
			.Set("monster_dead_glow", glow.transform);
		enemy.curEnemyType = type;
		enemy.fallowPoint = Inspector.Node("FallowPoint", root.transform, 0, 0.7f).transform;
		return root;
	}
}
