/*
 * A star gate on the level-select map. Its wallStatus is stored per GameObject name: below 0 it is
 * grey and locked, 0 means reachable, and 1 means open. Awake restores the status and opens the
 * gate at once if it is reachable and the player has enough stars. Opening unlocks the following
 * level and chains the Levelbtn road and drop animations, which can end by moving the avatar to
 * that level. With too few stars, a window offers opening for gold, which calls back into
 * OpenGateByGold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Wallbtn : MonoBehaviour
{
	[SerializeField]
	private LevelSelect levelselect;
	[SerializeField]
	private UISprite[] point;
	[SerializeField]
	private UISprite bg;
	[SerializeField]
	private Levelbtn levelToOpenNext;
	[SerializeField]
	private Levelbtn prewLevel;

	public int starsNeedToOpen;
	[SerializeField]
	private UILabel starslable;
	[SerializeField]
	private Transform hero;

	[SerializeField]
	private UISprite gateSprite;
	[SerializeField]
	private UISpriteAnimation gateAnimation;
	[SerializeField]
	private GameObject gateFireworks;

	private int wallStatus;
	private int curentPointScale;
	private void Awake()
	{
		wallStatus = GlobalDataKeeper.runtime.GetWallStatus(this.gameObject.name);
		InitWall();
		// Auto-opens only on status 0; a grey gate waits for the marker animation in ScaleEnd to
		// make it reachable.
		if (wallStatus == 0 && GlobalDataKeeper.starsCount >= starsNeedToOpen)
		{
			WallClick();
		}
	}

	/// <summary>
	/// Начальная инициализация стены
	/// </summary>
	public void InitWall()
	{
		if (wallStatus < 0)
		{
			this.gameObject.SetActive(true);
			bg.spriteName = "gate_1_gray";
			point[0].transform.parent.gameObject.SetActive(false);
		}
		else if (wallStatus == 0)
		{
			this.gameObject.SetActive(true);
			bg.spriteName = "gate_1";
			// allLevel is zero-based while level numbers start at 1. The marker is hidden when the
			// next level is still locked.
			if(levelToOpenNext != null && LevelSelect.runtime.allLevel[levelToOpenNext.GetLevelNumber() - 1].GetLevelstatus() < 0)
			{
				point[0].transform.parent.gameObject.SetActive(false);
			}
		}
		else if (wallStatus > 0)
		{
			this.gameObject.SetActive(true);
			bg.spriteName = "gate_1";
			if (levelToOpenNext != null && LevelSelect.runtime.allLevel[levelToOpenNext.GetLevelNumber() - 1].GetLevelstatus() < 0)
			{
				point[0].transform.parent.gameObject.SetActive(false);
			}

			// When the open animation is not running, the last open frame is shown directly, so
			// already-open gates appear open on load.
			if (!gateAnimation.enabled)
			{
				gateSprite.spriteName = "open_gate_6";
			}
		}
		starslable.text = starsNeedToOpen.ToString();
	}

	/// <summary>
	/// Открывает дверь, вызывается при нажатии если хватает звезд или при завершении уровня
	/// </summary>
	public void OpenDoor()
	{
		// The status is set to 1 before WallClick, so WallClick skips its own effects block; the
		// effects are played here instead.
		wallStatus = 1;
		GlobalDataKeeper.runtime.SetWallStatus(this.gameObject.name, 1);
		
		gateAnimation.enabled = true;
		gateFireworks.SetActive(true);
		SoundController.SoundPlay("opengate");
		InitWall();

		WallClick();
		
		int gateIndex = int.Parse(name.Substring(0, 1)) - 1;
	}

	/// <summary>
	/// Анимация маркера стены
	/// </summary>
	public void StartPointAnimation()
	{
		// Moves the hero to the gate's parent, so GetHeroPos returns a position in that space.
		hero.parent = transform.parent;

		if (point.Length > 0)
		{
			foreach (UISprite tempSprite in point)
			{
				TweenScale ts = tempSprite.gameObject.AddComponent<TweenScale>();
				tempSprite.color = Color.white;
				tempSprite.transform.localScale = Vector3.zero;
				ts.from = Vector3.zero;
				ts.duration = 0.3f;
				ts.onFinished = new List<EventDelegate> { new EventDelegate(this, "ScaleEnd") };
				// Every marker gets a disabled tween starting from zero scale; only the first is
				// enabled, and ScaleEnd enables the rest one by one.
				ts.enabled = false;
			}
			point[0].gameObject.GetComponent<TweenScale>().enabled = true;
		}
	}

	/// <summary>
	/// конец анимации стрелочек вдоль стены, запуск следующей анимации
	/// </summary>
	public void ScaleEnd()
	{
		// curentPointScale is never reset, so the chain of marker animations runs once per
		// instance. After the last marker, a gate below status 1 becomes reachable and the avatar
		// walks to it.
		if (++curentPointScale < point.Length)
		{
			point[curentPointScale].gameObject.GetComponent<TweenScale>().enabled = true;
		}
		else
		{
			if (wallStatus < 1)
			{
				GlobalDataKeeper.runtime.SetWallStatus(this.gameObject.name, 0);
				wallStatus = 0;
			}
			levelselect.avatar.MoveAvatar(this);
		}
	}

	/// <summary>
	/// срабатывает при клике или окончании анимации героя на бой
	/// </summary>
	public void SetWallStatus(int value)
	{
		// An opened gate ignores further status changes.
		if (wallStatus < 1)
		{
			wallStatus = value;
			GlobalDataKeeper.runtime.SetWallStatus(gameObject.name, value);
			
			InitWall();
		}
	}

	/// <summary>
	/// срабатывает при перемещении аватарки
	/// </summary>
	public int GetWallStatus()
	{
		return wallStatus;
	}

	/// <summary>
	/// Открывает проход, если хватает звезд, иначе показывает окно нехватки звезд
	/// </summary>
	public void WallClick()
	{
		if (levelToOpenNext != null)
		{
			//проверка для загонов, чтобы нельзя было прыгнуть на вторую
			if (LevelSelect.runtime.allLevel[levelToOpenNext.GetLevelNumber() - 1].GetLevelstatus() <= 0 || LevelSelect.runtime.allLevel[levelToOpenNext.GetLevelNumber()].GetLevelstatus() >= 0)
			{
				return;
			}
		}

		if (prewLevel != null)
		{
			// The previous level must have a positive status before the gate can open.
			if (LevelSelect.runtime.allLevel[prewLevel.GetLevelNumber() - 1].GetLevelstatus() <= 0)
			{
				return;
			}
		}

		if (GlobalDataKeeper.starsCount >= starsNeedToOpen)
		{
			if (levelToOpenNext != null)
			{
				GlobalDataKeeper.runtime.OpenNextLevel(levelToOpenNext.GetLevelNumber() - 1);
				levelToOpenNext.StartAnimation(Levelbtn.AnimState.Road);
				levelToOpenNext.event_RoadAnimEnded = RoadAnimEnd;
			}

			GlobalDataKeeper.runtime.SetWallStatus(this.gameObject.name, 1);

			// Opening effects play only when the gate was not already open.
			if (wallStatus < 1)
			{
				gateAnimation.enabled = true;
				gateFireworks.SetActive(true);
				SoundController.SoundPlay("opengate");
			}

			wallStatus = 1;
			InitWall();
			// The first character of the GameObject name must be a digit; e.g. "3gate" logs
			// "stargate_2_passed".
			int gateIndex = int.Parse(name.Substring(0,1)) - 1;
			Kontagent.LogEvent(Kontagent.Subtype.st_stargates, "stargate_" + gateIndex + "_passed");
		}
		else
		{
			MenuController.runtime.OpenWindow(MenuController.Window.NotenoughStarsWin, true);
			// Subscribes so that a gold purchase in that window opens this gate.
			NotEnoughStarsWin.runtime.event_openByGold += OpenGateByGold;
			NotEnoughStarsWin.runtime.InitWindow(starsNeedToOpen, name);
		}
	}

	public void OpenGateByGold()
	{
		// Unsubscribes at once so the handler fires only once per subscription.
		if (NotEnoughStarsWin.runtime.event_openByGold != null)
		{
			NotEnoughStarsWin.runtime.event_openByGold -= OpenGateByGold;
		}
		
		wallStatus = 1;
		if (levelToOpenNext != null)
		{
			GlobalDataKeeper.runtime.OpenNextLevel(levelToOpenNext.GetLevelNumber() - 1);

			levelToOpenNext.StartAnimation(Levelbtn.AnimState.Road);
			levelToOpenNext.event_RoadAnimEnded = RoadAnimEnd;
		}
		GlobalDataKeeper.runtime.SetWallStatus(this.gameObject.name, 1);

		gateAnimation.enabled = true;
		gateFireworks.SetActive(true);
		SoundController.SoundPlay("opengate");

		// Unlike WallClick, this path always plays the effects and asks LevelSelect to recheck its
		// doors.
		LevelSelect.runtime.CheckDoor();
		InitWall();
	}

	public Vector3 GetHeroPos()
	{
		return hero.gameObject.transform.localPosition;
	}

	private void RoadAnimEnd(Levelbtn btn)
	{
		// The road-end handler is cleared before the drop animation starts. The drop-end handler
		// is attached only for buttons flagged autostart.
		levelToOpenNext.event_RoadAnimEnded = null;
		levelToOpenNext.StartAnimation(Levelbtn.AnimState.DropDoun);

		if (levelToOpenNext.autostart)
		{
			levelToOpenNext.event_DropAnimEnded = AnimDropDownEnd;
		}
	}

	private void AnimDropDownEnd(Levelbtn btn)
	{
		levelToOpenNext.event_DropAnimEnded = null;

		// Only level buttons numbered below 1000 move the avatar.
		if (btn.GetLevelNumber() < 1000)
		{
			levelselect.avatar.MoveAvatar(btn);
		}
	}
}
