using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the obstacles that act on the ball: the spring (scores every hit and gives back the speed a bounce
/// takes), the spike gem (four spikes that kill a ball; a hit on the gem itself brings them back), the soap bubble (a
/// trigger of its size round a solid core; gone after its "death" clip), the teleport (a trigger that catches balls,
/// with two exits), the alarms (on, and off without a collider) and the wind (a trigger pushing to the right).
/// </summary>
static class DevicesPrefab
{
	[Prefab("Prefab/obstakles/spring_Gem")]
	static GameObject Spring()
	{
		var spring = Device<SpringObstacle>("spring_Gem", true).Set("hitScore", new[] { 20 }).Set("bounceWhenCollision", 1.4f);
		spring.Set("scoretext", Inspector.Node("ScoreText", spring.transform, 0, 0.3f).transform).canRotate = true;
		spring.gameObject.AddComponent<BoxCollider2D>().Set("size", new Vector2(0.8f, 0.25f));
		return spring.gameObject;
	}

	[Prefab("Prefab/obstakles/spike_Gem")]
	static GameObject Spike()
	{
		var gem = Device<SpikeGem>("spike_Gem", true);
		gem.canRotate = true;
		AnimationEvents.Add(gem.GetComponent<Animator>(), "hit", "CreateNewSpike", 0.5f);
		gem.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
		var ballDeath = Inspector.Prefab(() =>
		{
			var death = new GameObject("BallDeath");
			death.AddComponent<SpriteRenderer>();
			death.AddComponent<Animator>();
			return death;
		}).transform;
		var spikes = new Spike[4];
		for (int i = 0; i < spikes.Length; i++)
		{
			Vector3 at = Quaternion.Euler(0, 0, -90 * i) * new Vector3(0, 0.4f, 0);
			var spike = Inspector.Node("Spike" + (i + 1), gem.transform, at.x, at.y);
			spike.layer = gem.gameObject.layer;
			spike.AddComponent<SpriteRenderer>().sprite = Inspector.Asset<Sprite>("spike");
			spike.AddComponent<Animator>();
			spike.AddComponent<CircleCollider2D>().radius = 0.12f;
			spikes[i] = spike.AddComponent<Spike>().Set("ballDeath", ballDeath);
		}
		return gem.Set("spike", spikes).gameObject;
	}

	[Prefab("Prefab/obstakles/soap_gem")]
	static GameObject Soap()
	{
		var soap = Device<SoapGem>("soap_gem", true);
		AnimationEvents.Add(soap.GetComponent<Animator>(), "death", "DestroyGem", 0.5f);
		soap.gameObject.AddComponent<CircleCollider2D>().radius = 0.44f;
		var core = soap.gameObject.AddComponent<CircleCollider2D>();
		core.radius = 0.3f;
		var sizes = new[] { "soap_large", "soap_middle", "soap_small" };
		return soap.Set("colisionCollider", core).Set("soapSprite", System.Array.ConvertAll(sizes, Inspector.Asset<Sprite>))
			.Set("animControllers", System.Array.ConvertAll(sizes, Inspector.Asset<RuntimeAnimatorController>)).gameObject;
	}

	[Prefab("Prefab/obstakles/teleportGem")]
	static GameObject Teleport()
	{
		var teleport = Device<TeleportGem>("teleportGem", false);
		var trap = teleport.gameObject.AddComponent<CircleCollider2D>();
		trap.radius = 0.4f;
		trap.isTrigger = true;
		teleport.spaunPoint = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			var exit = Inspector.Node("Exit" + (i + 1), teleport.transform, 2 * i - 1, 1);
			exit.AddComponent<SpriteRenderer>().sprite = Inspector.Asset<Sprite>("teleport_exit");
			exit.AddComponent<CircleCollider2D>().radius = 0.2f;
			teleport.spaunPoint[i] = exit.transform;
		}
		return teleport.Set("sRenderer", teleport.GetComponent<SpriteRenderer>()).gameObject;
	}

	[Prefab("Prefab/obstakles/alarm_on_gem")]
	static GameObject AlarmOn() { return Alarm("alarm_on_gem", true); }

	[Prefab("Prefab/obstakles/alarm_of_gem")]
	static GameObject AlarmOff() { return Alarm("alarm_of_gem", false); }

	static GameObject Alarm(string name, bool isOn)
	{
		var alarm = Device<AlarmGem>(name, true);
		alarm.isOn = isOn;
		alarm.gameObject.AddComponent<CircleCollider2D>().enabled = isOn;
		return alarm.gameObject;
	}

	[Prefab("Prefab/obstakles/wind")]
	static GameObject Wind()
	{
		var wind = new GameObject("wind");
		wind.AddComponent<BoxCollider2D>().Set("size", new Vector2(2, 3)).isTrigger = true;
		wind.AddComponent<WindComponent>().Force = new Vector2(6, 0);
		return wind;
	}

	/// <summary>An obstacle that scores nothing and is not counted, on the "obstacles" layer with its sprite.</summary>
	internal static T Device<T>(string name, bool animated) where T : BaseObstacles
	{
		var root = new GameObject(name);
		root.layer = LayerMask.NameToLayer("obstacles");
		root.AddComponent<SpriteRenderer>().sprite = Inspector.Asset<Sprite>(name);
		if (animated) root.AddComponent<Animator>();
		var device = root.AddComponent<T>().Set("hitScore", new int[0]);
		device.curChypType = GameController.CollectItemType.none;
		return device;
	}
}
