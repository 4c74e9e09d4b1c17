using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: a gate that needs more stars, the chapter, the stars against those needed, the price of opening
/// it with gold, buy and close.
/// </summary>
static class NotenoughStarsWinPrefab
{
	[Prefab("Prefab/UI/NotenoughStarsWin")]
	static GameObject Build()
	{
		var root = new GameObject("NotenoughStarsWin");
		var win = root.AddComponent<NotEnoughStarsWin>();
		win.Set("uiTween", View.OpenTween(root));
		win.header = View.Label(root.transform, "Header");
		View.Label(root.transform, "Text", "Not enough stars to open the gate:");
		win.starsOpenText = View.Label(root.transform, "Stars");
		win.starsOpenText1 = View.Label(root.transform, "KeyStars");
		View.Label(root.transform, "Or", "or open it now for gold:");
		win.priceText = View.Label(root.transform, "Price");
		View.Button(root.transform, "btnBuy", win, "BtnBuyClick");
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
