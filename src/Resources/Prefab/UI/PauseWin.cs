using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the game paused; resume, or end the level.
/// </summary>
static class PauseWinPrefab
{
	[Prefab("Prefab/UI/PauseWin")]
	static GameObject Build()
	{
		var root = new GameObject("PauseWin");
		var win = root.AddComponent<PauseWin>();
		win.Set("uiTween", View.OpenTween(root));
		View.Label(root.transform, "Title", "Pause");
		View.Button(root.transform, "btnResume", win, "ResumeClick");
		View.Button(root.transform, "btnEnd", win, "EndGameClick");
		return root;
	}
}
