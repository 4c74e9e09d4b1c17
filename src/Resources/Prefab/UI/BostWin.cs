using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: buy a boost pack for gold, its name, description, picture, pack size and price, buy and close.
/// </summary>
static class BostWinPrefab
{
	[Prefab("Prefab/UI/BostWin")]
	static GameObject Build()
	{
		var root = new GameObject("BostWin");
		var win = root.AddComponent<BostWin>();
		win.Set("tweenScale", View.OpenTween(root)).Set("headerLable", View.Label(root.transform, "Header"))
			.Set("descriptionLable", View.Label(root.transform, "Description")).Set("picture", View.Sprite(root.transform, "Picture"))
			.Set("countLable", View.Label(root.transform, "Count")).Set("priceLable", View.Label(root.transform, "Price"));
		View.Button(root.transform, "btnBuy", win, "BtnBuyClick");
		View.Button(root.transform, "btnClose", win, "BtnCloseClick");
		return root;
	}
}
