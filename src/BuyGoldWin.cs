/*
 * Shop window for gold packs bought with real money through Store. Start collects the Gold-type
 * items, sorts them by gold amount and writes each one into the matching label slot. Slots left
 * over are hidden, and a "sorry" label appears when none remain. Buttons are identified by their
 * GameObject name parsed as a slot index, which also selects the pack. An input-blocking panel
 * covers the window from a buy click until the store callback returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyGoldWin : MonoBehaviour {
    /// <summary>
    /// Static flag checked in Close: when it is set, closing resets time scale to 1 and clears the
    /// flag.
    /// </summary>
    public static bool ReturnTimeScale;

	[SerializeField]
	private UITweener tweenPos;
	[SerializeField]
	private UILabel[] price;
	[SerializeField]
	private UILabel[] count;
	[SerializeField]
	private UILabel[] bonus;
	[SerializeField]
	private Animator[] anim;
	[SerializeField]
	private GameObject noClickPanel;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private GameObject lableSorry;

	private List<BuyableItem> goldList;

	void Start () 
	{
		if (Application.loadedLevelName == "Game")
		{
			Time.timeScale = 0;
		}
		if (GlobalDataKeeper.buyableItems.Count > 0)
		{
			goldList = new List<BuyableItem>();
			for (int i = 0; i < GlobalDataKeeper.buyableItems.Count; i++)
			{
				if (GlobalDataKeeper.buyableItems[i].type == BuyableItem.Type.Gold)
				{
					goldList.Add(GlobalDataKeeper.buyableItems[i]);
				}
			}
			// Ascending by gold amount, e.g. packs of 500, 100 and 1200 fill slots 0, 1 and 2 as
			// 100, 500 and 1200.
			goldList.Sort(compare);
			for (int i = 0; i < goldList.Count; i++)
			{
				price[i].text = "$ " + goldList[i].price.ToString();
				count[i].text = goldList[i].count.ToString();
				// The char + string concatenations produce text such as "+10%".
				bonus[i].text = '+' + goldList[i].bonusGold.ToString() + '%';
			}
		}

		// Slots without a pack are hidden, so the grid closes up; the "sorry" label shows when no
		// price label is active in the hierarchy.
		for (int i = goldList == null ? 0 : goldList.Count; i < price.Length; i++)
		{
			price[i].transform.parent.gameObject.SetActive(false);
		}
		lableSorry.SetActive(!hasItem);
		grid.Reposition();
		// Starts off so the window accepts clicks; BuyBtnClick turns it back on.
		noClickPanel.SetActive(false);
	}

	/// <summary>
	/// Three-way comparison on count that orders packs smallest first. The final else cannot be
	/// reached for integers.
	/// </summary>
	private int compare(BuyableItem x, BuyableItem y)
	{
		if (x.count > y.count)
			return 1;
		else if (x.count == y.count)
			return 0;
		else if (x.count < y.count)
			return -1;
		else
			return 0;
	}

	/// <summary>
	/// True when any price label is active in the hierarchy, so it reflects the hiding loop in
	/// Start.
	/// </summary>
	private bool hasItem
	{
		get
		{
			for (int i = 0; i < price.Length; i++)
			{
				if (price[i].gameObject.activeInHierarchy)
				{
					return true;
				}
			}
			return false;
		}
	}

	public void OnHoverIn(GameObject go)
	{
		// The button's name must be a slot number such as "0"; int.Parse throws on anything else.
		int temp = int.Parse(go.name);
		anim[temp].SetBool("hover", true);
	}

	public void OnHoverOut(GameObject go)
	{
		int temp = int.Parse(go.name);
		anim[temp].SetBool("hover", false);
	}

	public void BuyBtnClick(GameObject go)
	{
		noClickPanel.SetActive(true);
		int temp = int.Parse(go.name);

		PurchaseItem(temp);
	}

	public void PurchaseItem(int index)
	{
		BuyableItem pack = goldList[index];
		// Product id is built from the pack size, e.g. a 500-gold pack requests "gold_500".
		Store.Purchase("gold_" + pack.count, delegate(bool paid)
		{
			if (paid)
			{
				GlobalDataKeeper.goldCount += pack.count;
				Kontagent.MonetizationTrack(pack.price);
				// Tier follows the slot, so slot 1 logs "tier_2" under both eco_tier_2 and
				// it_tier_2. Those enum members must exist, or Enum.Parse throws.
				string tier = "tier_" + (index + 1);
				Kontagent.LogEvent((Kontagent.Subtype)System.Enum.Parse(typeof(Kontagent.Subtype), "eco_" + tier), tier);
				Kontagent.LogEvent((Kontagent.Subtype)System.Enum.Parse(typeof(Kontagent.Subtype), "it_" + tier), tier);
			}
			// Runs whether or not payment succeeded, so the window becomes clickable again either
			// way.
			noClickPanel.SetActive(false);
		});
	}

	public void CloseWin()
	{
		tweenPos.onFinished = new List<EventDelegate> { new EventDelegate(this, "Close") };
		tweenPos.animationCurve = BaseWindow.hideCurve;
		tweenPos.duration = 0.3F;
		tweenPos.PlayReverse();
	}

	void Close()
	{
        if (ReturnTimeScale)
        {
            ReturnTimeScale = false;
            Time.timeScale = 1;
        }
        
		Destroy(this.gameObject);
	}
}
