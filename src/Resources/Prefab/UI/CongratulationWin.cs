using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the level is won; OK goes on to the win window.
/// </summary>
static class CongratulationWinPrefab
{
	[Prefab("Prefab/UI/CongratulationWin")]
	static GameObject Build()
	{
		var root = new GameObject("CongratulationWin");
		var win = root.AddComponent<CongratulationWin>();
		win.Set("uiTween", View.OpenTween(root));
		View.Label(root.transform, "Title", "Congratulations!");
		View.Button(root.transform, "btnOk", win, "BtnOkClick");
		return root;
	}
}
