/*
 * Drives the lose screen shown when a level fails. On start it stops the game music, plays the
 * lose sound, shows the price of the bonus-balls item and logs level-fail and life-lost analytics
 * events. Buying more attempts spends gold and adds balls through the launcher, or opens the gold
 * shop when gold is short. Both buttons hide the window by reversing its tween and pick the
 * follow-up, RestartLevel or EndGame, by replacing the tween's finish callbacks, so that action
 * runs only after the hide animation ends.
 */
using UnityEngine;

public class LooseWindow : MonoBehaviour {
	[SerializeField]
    private UITweener tween;
    [SerializeField]
    private UILabel price;
    /// <summary>
    /// Stays null when the list holds no bonus-balls item, and the price label is then left
    /// unchanged.
    /// </summary>
    private BuyableItem bitem = null;

	void Start () {
        SoundController.MusicStop("gamemusic");
        SoundController.SoundPlay("loose", false);
        foreach (var item in GlobalDataKeeper.buyableItems)
        {
            if (item.type == BuyableItem.Type.BonusBalls)
            {
                bitem = item;
                break;
            }
        }
        if (bitem != null)
        {
            price.text = bitem.price.ToString();
        }
        // Levels above 10000 are logged as B_<block>_<index>: for curLevel 20003, floor(2.0003) is
        // 2 and 20003 - 20000 is 3, which gives B_2_3.
        if (GlobalDataKeeper.curLevel > 10000)
        {
            string name = "B_" + Mathf.FloorToInt(GlobalDataKeeper.curLevel * 0.0001f) + "_" + (GlobalDataKeeper.curLevel - 10000 * Mathf.FloorToInt(GlobalDataKeeper.curLevel * 0.0001f));
            Kontagent.LogEvent(Kontagent.Subtype.st_level_fail, name, Kontagent.DataType.level);
        }
        else
        {
            Kontagent.LogEvent(Kontagent.Subtype.st_level_fail, GlobalDataKeeper.curLevel.ToString(), Kontagent.DataType.level);
        }
        Kontagent.LogEvent(Kontagent.Subtype.it_life_lost, "life");
    }
	
	public void MoreAtemptClick()
    {
        if (GlobalDataKeeper.goldCount >= (int)bitem.price)
        {
            GlobalDataKeeper.goldCount -= (int)bitem.price;
            Kontagent.LogEvent(Kontagent.Subtype.eco_buy_balls, "buy_balls");
            Launcher.runtime.IncreaseBullet(bitem.count);
        }
        else
        {
			// The flag is set on BuyGoldWin before it opens, and the lose window stays open behind
			// the gold shop.
			BuyGoldWin.ReturnTimeScale = true;
            MenuController.runtime.OpenWindow(MenuController.Window.BuyGoldWin, true);
            return;
        }
        // Assigning a new list drops any earlier callback, so RestartLevel is the only action run
        // when the reverse tween finishes.
        tween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "RestartLevel") };
        tween.animationCurve = BaseWindow.hideCurve;
        tween.duration = 0.3f;
        tween.PlayReverse();
    }
    
    public void EndGameClick()
    {
        tween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "EndGame") };
        tween.animationCurve = BaseWindow.hideCurve;
        tween.duration = 0.3f;
        tween.PlayReverse();
    }

    public void RestartLevel()
    {
        GameController.runtime.ContinueLevel();
        Destroy(gameObject);
    }
    public void EndGame()
    {
        // When GenWindow is present the whole current scene is reloaded. Otherwise the try-again
        // window opens and this one is removed.
        if (GenWindow.runtime != null)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            MenuController.runtime.OpenWindow(MenuController.Window.TryAgain, true);
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
    }
}
