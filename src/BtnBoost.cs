/*
 * A boost button that shows its stock from GlobalDataKeeper.runtime.countBosts. With no stock it
 * opens the purchase window. With stock it either spends a boost in game through GameUI or toggles
 * it as selected for the coming level via usedBost. Start locks buttons whose unlock level is
 * above the opened level, dims the urn boost on levels without a cap mission, and hides the
 * anti-boost button on levels with no scumps. Both lock paths destroy the UIButton, and OnClick
 * and OnHover then treat btn as null.
 */
using UnityEngine;

public class BtnBoost : MonoBehaviour 
{
	[SerializeField]
	UILabel countLable;
	[SerializeField]
	GameObject UseSprite;
	[SerializeField]
	UISprite bostIcon;
	[SerializeField]
	GameObject circleOnLable;
	[SerializeField]
	GlobalDataKeeper.BoostType curTypeBost;
	[SerializeField]
	BuyableItem.Type inetType;
	[SerializeField]
	string tooltipText;
	[SerializeField]
	bool isGameBost;

	UISprite circleSrite;
	UIButton btn;
	int count;


	void Start()
	{
		btn = GetComponent<UIButton>();
		circleSrite = circleOnLable.GetComponent<UISprite>();
		if(GlobalDataKeeper.runtime == null)
		{
			gameObject.SetActive(false);
			return;
		}
		count = GlobalDataKeeper.runtime.countBosts[(int)curTypeBost];
		if(!isGameBost)
			GlobalDataKeeper.runtime.usedBost[(int)curTypeBost] = false;
		if(GlobalDataKeeper.runtime.levelToOpenBoost[(int)curTypeBost] > GlobalDataKeeper.openedLevel)
		{
			DisableBost();
		}
		else if(curTypeBost == GlobalDataKeeper.BoostType.Open_urn_bost && GlobalDataKeeper.runtime != null)
		{
			if(!GlobalDataKeeper.GetLevelByName("level_"+GlobalDataKeeper.curLevel.ToString()).isCapMission)
			{
				SetNotAvailable();
			}
		}
		if(curTypeBost == GlobalDataKeeper.BoostType.Anti_boost_bost && GameController.runtime != null && GameController.runtime.levelSetting.allScump.Count == 0)
		{
			gameObject.SetActive(false);
		}

		UpdateLable();
	}

	void OnHover(bool isOver)
	{
		// The hover sprite swap is for pre-level buttons only, but the tooltip shows for both
		// kinds.
		if(enabled && !isGameBost)
		if(btn != null)
		{
			if(isOver)
			{
				circleSrite.spriteName = "plane_number_1_hover";
			}
			else
			{
				circleSrite.spriteName = "plane_number_1";
			}
		}
		TooltipShow(isOver);
	}
	
	
	void OnClick()
	{
		if(isGameBost && !GameController.canMoving)
			return;
		if(btn == null || !btn.enabled)
			return;
		// UpdateLable is subscribed to the window's close so the count refreshes after a purchase,
		// and the launcher is stopped from shooting.
		if(count <= 0)
		{
			MenuController.runtime.OpenWindow(MenuController.Window.BostWin, true);
			(BuyableItemBase.runtime as BostWin).InitWindow(inetType);
			BuyableItemBase.runtime.event_winClose += UpdateLable;
			if(Launcher.runtime != null)
				Launcher.runtime.canShot = false;
		}
		else
		{
			if(isGameBost)
			{
				// The count drops only when GameUI accepts the boost, but the label is refreshed
				// either way.
				if(GameUI.runtime != null)
				if(GameUI.runtime.UseBost(curTypeBost))
				{
					--GlobalDataKeeper.runtime.countBosts[(int)curTypeBost];
					switch(inetType)
					{
						case BuyableItem.Type.Aim:
						Kontagent.LogEvent(Kontagent.Subtype.it_aim_boost_used, "aim_boost_used", Kontagent.DataType.bost);
						break;
						case BuyableItem.Type.FireBullet:
						Kontagent.LogEvent(Kontagent.Subtype.it_powershot_boost_used, "powershot_boost_used", Kontagent.DataType.bost);
						break;
						case BuyableItem.Type.AntiBoostsDeactivator:
						Kontagent.LogEvent(Kontagent.Subtype.it_deactivation_boost_used, "deactivation_boost_used", Kontagent.DataType.bost);
						break;
					}
				}
				UpdateLable();
			}
			else
			{
				// A selected boost shows the use marker in place of the count; a second click
				// reverses it.
				if(GlobalDataKeeper.runtime.usedBost[(int)curTypeBost])
				{
					GlobalDataKeeper.runtime.usedBost[(int)curTypeBost] = false;
					UseSprite.SetActive(false);
					countLable.gameObject.SetActive(true);
				}
				else
				{
					GlobalDataKeeper.runtime.usedBost[(int)curTypeBost] = true;
					UseSprite.SetActive(true);
					countLable.gameObject.SetActive(false);
				}
			}
		}
	}
	
	void UpdateLable()
	{
		count = GlobalDataKeeper.runtime.countBosts[(int)curTypeBost];
		// Zero or a negative count shows "+" instead of a number.
		if(count <= 0)
		{
			countLable.text = "+";
			
		}
		else
		{
			countLable.text = count.ToString();
		}
	}
	
	public void DisableBost()
	{
		Destroy(btn);
		if(!isGameBost)
			bostIcon.spriteName = "bost_lock_2";
		else
			bostIcon.spriteName = "bost_lock_1";
		countLable.gameObject.SetActive(false);
		if(UseSprite != null)
			UseSprite.SetActive(false);
		circleOnLable.SetActive(false);
	}

	public void SetNotAvailable()
	{
		Destroy(btn);
		bostIcon.alpha = 0.5f;
	}
	
	void OnDestroy()
	{
		// Unsubscribes so a later window close does not call into this destroyed button.
		if(BuyableItemBase.runtime != null)
			BuyableItemBase.runtime.event_winClose -= UpdateLable;
	}

	void TooltipShow(bool show)
	{
		// With no tooltip key, nothing is shown or hidden.
		if(show && !string.IsNullOrEmpty(tooltipText))
		{
			UITooltip.ShowText(Localization.Get(tooltipText));
		}
		else if(!string.IsNullOrEmpty(tooltipText))
		{
			UITooltip.ShowText(null);
		}
	}
}
