using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view of the chain: a fixed anchor with four links hanging from it, each jointed to the one above (the first
/// is the element the chain copies when rebuilt), and the second anchor, which the chain turns off unless asked for.
/// </summary>
static class ChainPrefab
{
	[Prefab("Prefab/obstakles/chain_gem")]
	static GameObject Chain()
	{
		var root = new GameObject("chain_gem");
		var anchor = Inspector.Node("Anchor", root.transform).AddComponent<Rigidbody2D>();
		anchor.isKinematic = true;
		var second = Inspector.Node("SecondAnchor", root.transform, 0, -1.5f).AddComponent<Rigidbody2D>();
		second.isKinematic = true;
		second.gameObject.AddComponent<DistanceJoint2D>();
		var above = anchor;
		Transform first = null;
		for (int i = 1; i <= 4; i++)
		{
			var link = Inspector.Node("Link" + i, root.transform, 0, -0.3f * i);
			link.layer = LayerMask.NameToLayer("obstacles");
			var sprite = link.AddComponent<SpriteRenderer>();
			sprite.sprite = Inspector.Asset<Sprite>("chain_link");
			var body = link.AddComponent<Rigidbody2D>();
			link.AddComponent<CircleCollider2D>().radius = 0.12f;
			var joint = link.AddComponent<DistanceJoint2D>();
			joint.distance = 0.3f;
			joint.connectedBody = above;
			var element = link.AddComponent<ChainElement>().Set("sprite", sprite);
			element.dJoint = joint;
			above = body;
			if (i == 1) first = link.transform;
		}
		var chain = root.AddComponent<Chain>().Set("hitScore", new int[0]).Set("mainRigidbody", anchor).Set("secondRigidbody", second).Set("oneElement", first);
		chain.curChypType = GameController.CollectItemType.none;
		return root;
	}
}
