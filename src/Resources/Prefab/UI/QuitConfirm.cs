/*
 * Builds the quit confirmation prefab: a QuitConfirmWin with its open tween, a question label, and
 * quit and close buttons that call QuitClick and CloseClick.
 */
using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the quit confirmation, quit or close.
/// </summary>
static class QuitConfirmPrefab
{
	[Prefab("Prefab/UI/QuitConfirm")]
	static GameObject Build()
	{
		var root = new GameObject("QuitConfirm");
		var win = root.AddComponent<QuitConfirmWin>();
		win.Set("tweenPos", View.OpenTween(root));
		View.Label(root.transform, "Question", "Quit the game?");
		View.Button(root.transform, "btnQuit", win, "QuitClick");
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
