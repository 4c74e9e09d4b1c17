using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view of the cannon gem: its body (a centre hit), two side colliders (CanonSide: left and right hits) and two
/// cores a side. A core waits in the cannon as a trigger off the "obstacles" layer; thrown, it leaves a solid copy
/// ("core", one hit, counted as cannon_Gem) within debugRadius and comes back after debugTimeToRespawn.
/// </summary>
static class CannonPrefab
{
	[Prefab("Prefab/obstakles/cannon_Gem")]
	static GameObject Cannon()
	{
		var cannon = DevicesPrefab.Device<CanonGem>("cannon_Gem", true);
		cannon.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
		cannon.canRotate = true;
		var left = new CoreGem[2];
		var right = new CoreGem[2];
		for (int i = 0; i < 2; i++)
		{
			left[i] = Core(cannon.transform, -0.12f, 0.2f * i - 0.1f);
			right[i] = Core(cannon.transform, 0.12f, 0.2f * i - 0.1f);
		}
		Side(cannon, "Left", -0.35f, CanonGem.Sidehit.left);
		Side(cannon, "Right", 0.35f, CanonGem.Sidehit.rigth);
		return cannon.Set("coresLeft", left).Set("coresRigth", right).Set("debugRadius", 1.2f).Set("debugTimeToRespawn", 5f).gameObject;
	}

	static CoreGem Core(Transform cannon, float x, float y)
	{
		var core = GemsPrefab.Gem<CoreGem>("core", GameController.CollectItemType.cannon_Gem, 100);
		core.gameObject.layer = 0;
		core.transform.parent = cannon;
		core.transform.localPosition = new Vector3(x, y, 0);
		var body = core.gameObject.AddComponent<CircleCollider2D>();
		body.radius = 0.12f;
		body.isTrigger = true;
		return core.Set("spriterender", core.GetComponent<SpriteRenderer>());
	}

	static void Side(CanonGem cannon, string name, float x, CanonGem.Sidehit side)
	{
		var go = Inspector.Node(name, cannon.transform, x, 0);
		go.layer = cannon.gameObject.layer;
		go.AddComponent<CircleCollider2D>().radius = 0.15f;
		go.AddComponent<CanonSide>().Set("canongem", cannon).Set("side", side);
	}
}
