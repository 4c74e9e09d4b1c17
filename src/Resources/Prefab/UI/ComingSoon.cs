using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: more levels are coming soon, with the three stars playing, and close.
/// </summary>
static class ComingSoonPrefab
{
	[Prefab("Prefab/UI/ComingSoon")]
	static GameObject Build()
	{
		var root = new GameObject("ComingSoon");
		var win = root.AddComponent<ComigSoon>();
		View.Label(root.transform, "Text", "More levels coming soon!");
		var stars = StartLevelPrefab.Stars(root.transform);
		foreach (var star in stars) star.gameObject.SetActive(true);
		win.Set("uiTween", View.OpenTween(root)).Set("stars", stars);
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
