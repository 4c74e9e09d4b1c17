using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the level's result, score, level number and stars (the window's animation calls PlayStar three times,
/// each lighting the next earned star's animator), Next and Close.
/// </summary>
static class WinWindowPrefab
{
	[Prefab("Prefab/UI/WinWindow")]
	static GameObject Build()
	{
		var root = new GameObject("WinWindow");
		var clip = root.AddComponent<Animator>();
		for (int i = 0; i < 3; i++) AnimationEvents.Add(clip, "", "PlayStar", 0.5f + 0.3f * i);
		var stars = new Animator[3];
		for (int i = 0; i < 3; i++)
		{
			stars[i] = Inspector.Node("Star" + (i + 1), root.transform).AddComponent<Animator>();
			stars[i].enabled = false;
		}
		var win = root.AddComponent<WinWindow>();
		win.Set("uiTween", View.OpenTween(root)).Set("anim", stars)
			.Set("score", View.Label(root.transform, "Score")).Set("levelNum", View.Label(root.transform, "LevelNum"));
		View.Label(root.transform, "Title", "Level complete!");
		View.Button(root.transform, "btnNext", win, "NextLevel");
		View.Button(root.transform, "btnClose", win, "CloseWindow");
		return root;
	}
}
