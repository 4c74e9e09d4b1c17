using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the key that opens the gate; its animation ends after 1.5 s (AnimationEnd), then the key flies to
/// the gate and GateIsOpen opens it.
/// </summary>
static class OpenGateWindowPrefab
{
	[Prefab("Prefab/UI/OpenGateWindow")]
	static GameObject Build()
	{
		var root = new GameObject("OpenGateWindow");
		var win = root.AddComponent<OpenGateWindow>();
		var anim = root.AddComponent<Animator>();
		AnimationEvents.Add(anim, "", "AnimationEnd", 1.5f);
		View.Label(root.transform, "Text", "You have enough stars: the gate opens!");
		var key = View.Sprite(root.transform, "Key", "key");
		var fly = View.Move(key.gameObject, Vector3.zero, Vector3.zero, 1, false);
		fly.onFinished.Add(new EventDelegate(win, "GateIsOpen"));
		win.Set("anim", anim).Set("tpos", fly).Set("ligth", View.Sprite(key.transform, "Light", "light").gameObject);
		return root;
	}
}
