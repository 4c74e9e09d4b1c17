/*
 * Popup for buying a single boost with in-game gold. InitWindow fills the shared base labels from
 * arrays indexed by the boost type's integer value, and it looks up price and count in the global
 * buyable list. A successful purchase deducts gold, stores the boost count, logs analytics and
 * tweens the window closed. While the window lives in the "Game" scene, time is paused, and
 * OnDestroy always resumes it at 1. OnDestroy also re-enables shooting and fires the base close
 * event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BostWin : BuyableItemBase
{
	[SerializeField]
	private TweenScale tweenScale;

	[SerializeField]
	protected UILabel countLable;
	[SerializeField]
	protected UILabel priceLable;
	
	protected int index;
	
	private void Awake()
	{
		// Registers this window as the shared instance, which Destroing clears when the window is
		// destroyed.
		runtime = this;
		
		if (Application.loadedLevelName == "Game")
		{
			Time.timeScale = 0;
		}
	}
	
	public void InitWindow(BuyableItem.Type type)
	{
		// Reset first so that a type with no listed item falls through to the fallback branch
		// below.
		bitem = null;
		
		// The enum value doubles as the index into nameItem, descriptionText and spritename, so
		// their order must follow BuyableItem.Type.
		index = (int)type;
		headerLable.text = Localization.Get(nameItem[index]);
		descriptionLable.text = Localization.Get(descriptionText[index]);
		picture.spriteName = spritename[index];
		
		bitem = GlobalDataKeeper.buyableItems.FirstOrDefault(a => a.type == type);
		
		if (bitem != null)
		{
			countLable.text = bitem.count.ToString();
			priceLable.text = bitem.price.ToString();
		}
		else
		{
			// Defaults used when no listed item matches: 3 boosts for 5 gold, the same numbers the
			// fallback branch of BtnBuyClick charges and grants.
			countLable.text = "3";
			priceLable.text = "5";
		}
	}
	
	/// <summary>
	/// Подтвердили покупку буста за голду
	/// </summary>
	public void BtnBuyClick()
	{
		if (bitem != null)
		{
			if (GlobalDataKeeper.goldCount >= (int)bitem.price)
			{
				GlobalDataKeeper.goldCount -= (int)bitem.price;
				Debug.Log((int)bitem.type);
				// The stored count is set to the pack count rather than added to it.
				GlobalDataKeeper.runtime.countBosts[(int)bitem.type] = bitem.count;
				// Analytics are only sent on this branch; the fallback purchase below logs
				// nothing.
				SendStatistic(bitem.type);
				
				BtnCloseClick();
			}
			else
			{
				// When gold is short, the gold-buying window is opened and this window stays open.
				MenuController.runtime.OpenWindow(MenuController.Window.BuyGoldWin, true);
			}
		}
		else
		{
			if (GlobalDataKeeper.goldCount >= 5)
			{
				GlobalDataKeeper.goldCount -= 5;
				GlobalDataKeeper.runtime.countBosts[index] = 3;
				BtnCloseClick();
			}
			else
			{
				MenuController.runtime.OpenWindow(MenuController.Window.BuyGoldWin, true);
			}
		}
	}
	
	public virtual void BtnCloseClick()
	{
		// Close runs only after the reverse scale tween finishes, so the window stays visible
		// during the 0.3 s hide.
		tweenScale.onFinished = new List<EventDelegate> { new EventDelegate(this, "Close") };

		tweenScale.animationCurve = BaseWindow.hideCurve;
		tweenScale.duration = 0.3F;
		tweenScale.PlayReverse();
	}

	private void SendStatistic(BuyableItem.Type type)
	{
		// Purchases made from the level map use the eco_ subtypes. Purchases made elsewhere use
		// it_ subtypes, and only that branch handles Aim, FireBullet and AntiBoostsDeactivator,
		// logging each of them under both an eco_ and an it_ subtype. Any other type logs nothing.
		if (Application.loadedLevelName == "LevelSelect")
		{
			switch (type)
			{
				case BuyableItem.Type.FireBall:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_fire_boost, "buy_fire_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.BigBall:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_bigball_boost, "buy_bigball_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.PointsBonus:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_score_boost, "buy_score_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.DoubleBall:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_freeball_boost, "freeball_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.UnlockBusket:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_busket_boost, "buy_busket_boost", Kontagent.DataType.bost);
					break;
			}
		}
		else
		{
			switch (type)
			{
				case BuyableItem.Type.FireBall:
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_fire_boost, "buy_fire_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.BigBall:
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_bigball_boost, "buy_bigball_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.PointsBonus:
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_score_boost, "buy_score_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.DoubleBall:
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_freeball_boost, "freeball_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.UnlockBusket:
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_busket_boost, "buy_busket_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.Aim:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_aim_boost, "buy_aim_boost", Kontagent.DataType.bost);
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_aim_boost, "buy_aim_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.FireBullet:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_powershot_boost, "buy_powershot_boost", Kontagent.DataType.bost);
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_powershot_boost, "buy_powershot_boost", Kontagent.DataType.bost);
					break;
				case BuyableItem.Type.AntiBoostsDeactivator:
					Kontagent.LogEvent(Kontagent.Subtype.eco_buy_deactivation_boost, "buy_deactivation_boost", Kontagent.DataType.bost);
					Kontagent.LogEvent(Kontagent.Subtype.it_buy_deactivation_boost, "buy_deactivation_boost", Kontagent.DataType.bost);
					break;
			}
		}
	}
	
	void Close()
	{
		if(gameObject != null)
		{
			Destroy(gameObject);
		}
	}
	
	private void OnDestroy()
	{
		// Raises event_winClose and clears the shared instance before time is restored.
		Destroing();
		
		if (Launcher.runtime != null)
		{
            Launcher.runtime.canShot = true;
		}
		
		// Undoes the pause set in Awake. It runs in every scene, not only in "Game".
		Time.timeScale = 1;
	}
}
