/*
 * Offers to replay a failed level. It shows the level number, and on try again it hides its panels
 * and reopens the level start window. Closing loads level select.
 */
using UnityEngine;

public class TryAgain : BaseWindow {
    [SerializeField]
    private UILabel levNumb;
	void Start () {
        // Uses the same conversion as the start window: for level 10002 the first four digits are
        // removed, leaving 2, which is shown as II. This branch uses the fixed word Level rather
        // than the localized one.
        if (GlobalDataKeeper.curLevel > 10000)
        {
            string lev = GlobalDataKeeper.curLevel.ToString().Remove(0, 4);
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
            levNumb.text = "Level " + lev;
        }else
        levNumb.text = Localization.Get("Level") + " " + GlobalDataKeeper.curLevel.ToString();
	}
	
    public void TryAgainClick()
    {
        uiTween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "Try") };
        uiTween.animationCurve = BaseWindow.hideCurve;
        uiTween.duration = 0.3f;

        // When a friend panel exists it hides first, and its finish starts the main reverse tween,
        // whose callback is Try.
        if (friendTween != null)
        {
            friendTween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(uiTween, "PlayReverse") };
            friendTween.animationCurve = BaseWindow.hideCurve;
            friendTween.duration = 0.3f;
            friendTween.PlayReverse();
        }
        else
            uiTween.PlayReverse();
    }
    private void Try()
    {
        MenuController.runtime.OpenWindow(MenuController.Window.StartLevel, true);
        Destroy(gameObject);
    }
    /// <summary>
    /// Closing always leaves for level select.
    /// </summary>
    protected override void Close()
    {
        AnimatedPreloader.LoadLevel("LevelSelect");
    }
}
