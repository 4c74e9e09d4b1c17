using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the reward of a first clear, its picture and count; close plays the closing animation, whose end
/// calls CloseWindow.
/// </summary>
static class RewardWindowPrefab
{
	[Prefab("Prefab/UI/RewardWindow")]
	static GameObject Build()
	{
		var root = new GameObject("RewardWindow");
		var win = root.AddComponent<RewardWindow>();
		var anim = root.AddComponent<Animator>();
		AnimationEvents.Add(anim, "close", "CloseWindow", 0.3f);
		View.Label(root.transform, "Header", "Reward!");
		win.Set("anim", anim).Set("nameBost", View.Label(root.transform, "Name")).Set("picture", View.Sprite(root.transform, "Picture"))
			.Set("countLable", View.Label(root.transform, "Count"));
		View.Button(root.transform, "btnClose", win, "BtnCloseClick");
		return root;
	}
}
