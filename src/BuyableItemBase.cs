/*
 * Shared base for item-purchase popups. It holds the static current-window reference, a close
 * event, the header, description and picture widgets, and three parallel arrays giving the
 * localization key, the description key and the sprite for each item type. Subclasses call
 * Destroing when they are destroyed.
 */
using UnityEngine;

public class BuyableItemBase : MonoBehaviour
{
	public static BuyableItemBase runtime;

	public delegate void BostwinDelegate();

	public event BostwinDelegate event_winClose;

	[SerializeField]
	protected UILabel headerLable;
	[SerializeField]
	protected UILabel descriptionLable;
	[SerializeField]
	protected UISprite picture;

	protected BuyableItem bitem;

	/// <summary>
	/// The three arrays are parallel and are indexed by the integer value of BuyableItem.Type. Each
	/// has 14 entries, so they must be changed together.
	/// </summary>
	protected string[] nameItem = new string[]{"Ice bomb", "Aim", "ScoreBoost", "FireBallBoost", "DeactivBoost", "ExtraBoost", "BasketBoost", "BigBallBoost", "FireShotBoost", "BonusBalls", "Lives", "UnlockDoor", "StartGold", "Gold"};
	protected string[] descriptionText = new string[]{"Ice bomb freezes everything around when it explodes", "AimDesc", "ScoreBoostDesc", "FireBallBoostDesc", "DeactivBoostDesc", "ExtraBallBoostDesc", "BasketBoostDesc", "BigBallBoostDesc", "FireShotBoostDesc", "BonusBallsDesc", "LivesDesc", "UnlockDoorDesc", "StartGoldDesc", "GoldDesc"};
	protected string[] spritename = new string[]{"bost_ice_bomb_2", "bost_aim_preview", "bost_score_preview", "bost_fireball_preview", "bost_button_preview", "bost_double_preview", "bost_open_preview", "bost_increase_preview", "bost_fireball_preview", "bost_increase_preview", "heart_2", "key", "bost_increase_preview", "gold_preview_1"};

	/// <summary>
	/// Notifies subscribers before dropping the static reference, so handlers can still read
	/// runtime during the event.
	/// </summary>
	protected void Destroing()
	{
		if (event_winClose != null)
		{
			event_winClose();
		}
		runtime = null;
	}
}
