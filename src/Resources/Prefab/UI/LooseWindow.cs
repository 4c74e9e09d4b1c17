using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: out of balls with a goal unmet; the goal list marks what is missing; buy more balls for gold and go
/// on, or end the level.
/// </summary>
static class LooseWindowPrefab
{
	[Prefab("Prefab/UI/LooseWindow")]
	static GameObject Build()
	{
		var root = new GameObject("LooseWindow");
		var win = root.AddComponent<LooseWindow>();
		View.Label(root.transform, "Title", "Out of balls!");
		StartLevelPrefab.TaskInfo(root.transform).looseWin = true;
		var more = View.Button(root.transform, "btnMore", win, "MoreAtemptClick");
		win.Set("tween", View.OpenTween(root)).Set("price", View.Label(more.transform, "Price"));
		View.Button(root.transform, "btnEnd", win, "EndGameClick");
		return root;
	}
}
