using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: a newly unlocked boost, its name, picture and count; close plays the closing animation, whose end
/// calls CloseWindow.
/// </summary>
static class NewBostWinPrefab
{
	[Prefab("Prefab/UI/NewBostWin")]
	static GameObject Build()
	{
		var root = new GameObject("NewBostWin");
		var win = root.AddComponent<NewBostWin>();
		var anim = root.AddComponent<Animator>();
		AnimationEvents.Add(anim, "close", "CloseWindow", 0.3f);
		View.Label(root.transform, "Header", "New boost!");
		win.Set("anim", anim).Set("nameBost", View.Label(root.transform, "Name")).Set("picture", View.Sprite(root.transform, "Picture"))
			.Set("countLable", View.Label(root.transform, "Count"));
		View.Button(root.transform, "btnClose", win, "BtnCloseClick");
		return root;
	}
}
