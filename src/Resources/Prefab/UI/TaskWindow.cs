using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the level's goals before play (the start window's goal list), pausing until OK.
/// </summary>
static class TaskWindowPrefab
{
	[Prefab("Prefab/UI/TaskWindow")]
	static GameObject Build()
	{
		var root = new GameObject("TaskWindow");
		var win = root.AddComponent<TaskWindow>();
		win.Set("uiTween", View.OpenTween(root));
		StartLevelPrefab.TaskInfo(root.transform);
		View.Button(root.transform, "btnOk", win, "BtnOkClick");
		return root;
	}
}
