using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the credits window, a scroll view whose text scrolls by itself until dragged, and close.
/// </summary>
static class CreditsWindowPrefab
{
	[Prefab("Prefab/UI/CreditsWindow")]
	static GameObject Build()
	{
		var root = new GameObject("CreditsWindow");
		var win = root.AddComponent<CreditsWindow>();
		var scroll = Inspector.Node("ScrollView", root.transform).AddComponent<UIScrollView>();
		var text = View.Label(scroll.transform, "Credits", "Credits");
		win.Set("scrollView", scroll).Set("anim", View.Move(text.gameObject, Vector3.zero, new Vector3(0, 1000, 0), 30))
			.Set("uiTween", View.OpenTween(root));
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
