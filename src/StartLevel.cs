/*
 * Shows the level start window with the level number and earned stars, and spends a life to load
 * the Game scene. If no lives remain, the window is replaced by the no-more-lives window, both on
 * Awake and when play is pressed.
 */
using UnityEngine;

public class StartLevel : BaseWindow {
    [SerializeField]
    private UILabel levelnumber;
    [SerializeField]
    private Animator[] stars;

    protected override void Awake()
    {
        base.Awake();
        if (GlobalDataKeeper.lifeCount <= 0)
        {
            MenuController.runtime.OpenWindow(MenuController.Window.NomoreLifeWin, true);
            Destroy(gameObject);
        }
    }

    void Start () {
        if (GlobalDataKeeper.curLevel > 10000)
        {
            // For levels above 10000 the first four digits are dropped, and a remainder of 1 to 5
            // becomes a Roman numeral: 20003 leaves 3, shown as III.
            string lev = GlobalDataKeeper.curLevel.ToString().Remove(0,4);
            if (lev == "1")
            {
                lev = "I";
            }
            if (lev == "2")
            {
                lev = "II";
            }
            if (lev == "3")
            {
                lev = "III";
            }
            if (lev == "4")
            {
                lev = "IV";
            }
            if (lev == "5")
            {
                lev = "V";
            }
            levelnumber.text = Localization.Get("Level") + " " + lev;
        }
        else
        {
            levelnumber.text = Localization.Get("Level") + " " + GlobalDataKeeper.curLevel.ToString();
        }
        // The stored star count for the current level sets how many star animators are shown, so
        // it must not exceed the length of the stars array.
        for (int j = 0; j < GlobalDataKeeper.runtime.levelStatus[GlobalDataKeeper.curLevel]; j++)
        {
            stars[j].gameObject.SetActive(true);
            stars[j].SetTrigger("playstatic");
        }
	}
	
	private void StarClick () 
    {
        if (GlobalDataKeeper.lifeCount > 0)
        {
            GlobalDataKeeper.lifeCount--;
            AnimatedPreloader.LoadLevel("Game");
        }
        else
        {
            MenuController.runtime.OpenWindow(MenuController.Window.NomoreLifeWin, true);
            Destroy(gameObject);
        }
	}

    public void PlayLevel()
    {
        // StarClick runs only after the main panel has finished hiding.
        uiTween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "StarClick") };
        uiTween.animationCurve = BaseWindow.hideCurve;
        uiTween.duration = 0.3f;

        if (friendTween != null)
        {
            // The friend tween's finish starts the main tween's reverse, so the two panels hide
            // one after the other.
            friendTween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(uiTween, "PlayReverse") };
            friendTween.animationCurve = BaseWindow.hideCurve;
            friendTween.duration = 0.3f;
            friendTween.PlayReverse();
        }else
        uiTween.PlayReverse();
    }

    public void Close()
    {   
        // On level select the window just closes. Anywhere else, level select is loaded.
        if (Application.loadedLevelName == "LevelSelect")
        {
            Destroy(gameObject);
        }
        else
        {
            AnimatedPreloader.LoadLevel("LevelSelect");
        }
    }
}
