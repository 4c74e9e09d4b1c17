using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the gold packs, six slots (named 0 to 5 by their index; a click buys, a hover lights the pack) with
/// price, amount and bonus, the "sorry" label, the panel that blocks input during a purchase, and close.
/// </summary>
static class BuyGoldWinPrefab
{
	[Prefab("Prefab/UI/BuyGoldWin")]
	static GameObject Build()
	{
		var root = new GameObject("BuyGoldWin");
		var win = root.AddComponent<BuyGoldWin>();
		var grid = View.Grid(root.transform, "Packs", 0, 60, 1);
		int slots = 6;
		var price = new UILabel[slots];
		var count = new UILabel[slots];
		var bonus = new UILabel[slots];
		var anim = new Animator[slots];
		for (int i = 0; i < slots; i++)
		{
			var slot = View.Sprite(grid.transform, i.ToString(), "gold_pack");
			View.OnClick(slot.gameObject, win, "BuyBtnClick", slot.gameObject);
			View.OnHover(slot.gameObject, win, "OnHoverIn", "OnHoverOut", slot.gameObject);
			count[i] = View.Label(slot.transform, "Count", "", -100, 0);
			bonus[i] = View.Label(slot.transform, "Bonus", "", 0, 0);
			price[i] = View.Label(slot.transform, "Price", "", 100, 0);
			anim[i] = slot.gameObject.AddComponent<Animator>();
		}
		var noClick = Inspector.Node("NoClickPanel", root.transform);
		View.Label(noClick.transform, "Text", "Please wait...");
		noClick.SetActive(false);
		win.Set("tweenPos", View.OpenTween(root)).Set("price", price).Set("count", count).Set("bonus", bonus).Set("anim", anim)
			.Set("noClickPanel", noClick).Set("grid", grid).Set("lableSorry", View.Label(root.transform, "Sorry", "The store is not available.").gameObject);
		View.Button(root.transform, "btnClose", win, "CloseWin");
		return root;
	}
}
