/*
 * Offers lives for gold when the player has run out. Start looks up the lives item to show its
 * price, and the buy button spends gold and restores lives. Close decides where the player goes
 * next from the current scene and the remaining lives.
 */
using UnityEngine;
using System.Linq;
public class NomoreLife : BaseWindow {
    [SerializeField]
    private UILabel priceLable;
    private BuyableItem bitem = null;

	void Start () {

        bitem = GlobalDataKeeper.buyableItems.FirstOrDefault(a=>a.type == BuyableItem.Type.Lives);
        if (bitem != null)
        {
            priceLable.text = bitem.price.ToString();
        }
	}

    /// <summary>
    /// On level select the window just closes. In other scenes it reopens the level start window if
    /// a life is now available, or else loads level select.
    /// </summary>
    protected override void Close()
    {
        if (Application.loadedLevelName == "LevelSelect")
        {
            Destroy(gameObject);
        }else
        if (GlobalDataKeeper.lifeCount > 0)
        {   
            MenuController.runtime.OpenWindow(MenuController.Window.StartLevel, true);
            Destroy(gameObject);
        }
        else
        {
            AnimatedPreloader.LoadLevel("LevelSelect");
        }
    }

    public void BtnBuyClick()
    {
        if (bitem != null)
        {
            // Buying tops lives up to 5 at the item's price. The purchase is refused silently when
            // lives are already 5 or more, and it sends the player to the gold shop only when gold
            // is short.
            if (GlobalDataKeeper.goldCount >= (int)bitem.price && GlobalDataKeeper.lifeCount < 5)
            {
                GlobalDataKeeper.goldCount -= (int)bitem.price;
                GlobalDataKeeper.lifeCount = 5;
                // The analytics subtype depends on whether the purchase happened on the level
                // select map or in any other scene.
                if (Application.loadedLevelName == "LevelSelect")
                {
                    Kontagent.LogEvent(Kontagent.Subtype.eco_plus_five_lives, "plus_five_lives");
                }
                else
                {
                    Kontagent.LogEvent(Kontagent.Subtype.it_plus_five_lives, "plus_five_lives");
                }
            }
            else if (GlobalDataKeeper.goldCount < (int)bitem.price)
            {
                MenuController.runtime.OpenWindow(MenuController.Window.BuyGoldWin, true);
                return;
            }
            else
            {
                return;
            }
        }
        else
        {
            // Without a lives item, the fallback costs 5 gold for a single life.
            if (GlobalDataKeeper.goldCount >= 5 && GlobalDataKeeper.lifeCount < 5)
            {
                GlobalDataKeeper.goldCount -= 5;
                GlobalDataKeeper.lifeCount++;
            }
            else
            {
                return;
            }
        }
        // Reached only after a successful purchase, because every refused case returns above.
        CloseClick();
    }
}
