/*
 * Shown when a chapter door needs more stars than the player has. It shows the star count against
 * the requirement and lets the player unlock the door with gold instead. Callers subscribe to
 * event_openByGold, which Close fires only after a successful gold purchase. The window then
 * destroys itself, and OnDestroy drops the subscribers.
 */
using UnityEngine;
using System.Linq;
public class NotEnoughStarsWin : BaseWindow {
    public static NotEnoughStarsWin runtime;

    public delegate void EventHandler();
    public EventHandler event_openByGold;
    public UILabel starsOpenText;
    public UILabel starsOpenText1;
    public UILabel header;
    public UILabel priceText;

    private bool closeWithEvent = false;
    private BuyableItem bitem = null;
	protected override void Awake () {
        base.Awake();
        runtime = this;
        bitem = null;
        bitem = GlobalDataKeeper.buyableItems.FirstOrDefault(a => a.type == BuyableItem.Type.UnlockDoor);
        if (bitem != null)
        {
            priceText.text = bitem.price.ToString();
        }
        else
        {
            // Without an unlock-door item the label shows 5, but the buy button then always opens
            // the gold shop.
            priceText.text = "5";
        }
	}

    public void InitWindow(int stars,string nameWall)
    {
        starsOpenText.text = GlobalDataKeeper.starsCount.ToString() + "/" + stars.ToString();
        starsOpenText1.text = starsOpenText.text;
        // Only the first character of nameWall is used as the chapter number, so nameWall must not
        // be empty.
        header.text = Localization.Get("chapter") + " " + nameWall.Substring(0, 1);
    }

    protected override void Close()
    {
        if (closeWithEvent && event_openByGold != null)
        {
            event_openByGold();
        }
        Destroy(gameObject);
    }

    public void BtnBuyClick()
    {
        if (bitem != null && GlobalDataKeeper.goldCount >= (int)bitem.price)
        {
            GlobalDataKeeper.goldCount -= (int)bitem.price;
            // Set before CloseClick so that Close, which runs when the hide finishes, knows to
            // fire the unlock event.
            closeWithEvent = true;
            CloseClick();
        }
        else
        {
            MenuController.runtime.OpenWindow(MenuController.Window.BuyGoldWin, true);
        }
    }

    void OnDestroy() 
    {
        if (event_openByGold != null)
        {
            event_openByGold = null;
        }
    }
}
