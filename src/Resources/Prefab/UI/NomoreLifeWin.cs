using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: no more lives, the price of a refill to five lives, buy and close.
/// </summary>
static class NomoreLifeWinPrefab
{
	[Prefab("Prefab/UI/NomoreLifeWin")]
	static GameObject Build()
	{
		var root = new GameObject("NomoreLifeWin");
		var win = root.AddComponent<NomoreLife>();
		View.Label(root.transform, "Text", "No more lives! Refill to 5 lives for gold:");
		win.Set("uiTween", View.OpenTween(root)).Set("priceLable", View.Label(root.transform, "Price"));
		View.Button(root.transform, "btnBuy", win, "BtnBuyClick");
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
