using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: after a lost level, try it again (through the start window) or close back to the map.
/// </summary>
static class TryAgainPrefab
{
	[Prefab("Prefab/UI/TryAgain")]
	static GameObject Build()
	{
		var root = new GameObject("TryAgain");
		var win = root.AddComponent<TryAgain>();
		win.Set("uiTween", View.OpenTween(root)).Set("levNumb", View.Label(root.transform, "LevelNum"));
		View.Label(root.transform, "Title", "Try again?");
		View.Button(root.transform, "btnTry", win, "TryAgainClick");
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
