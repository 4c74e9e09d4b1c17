/*
 * Shows a thanks window and keeps only one open through the static winIsOpen flag, which Awake
 * sets and Close clears after the hide tween.
 */
using UnityEngine;

public class ThanksWindow : MonoBehaviour {
    [SerializeField]
    private UITweener tweenPos;
    public static bool winIsOpen = false;
	
    void Awake()
    {
        // A second copy destroys itself. The flag stays true because the first copy is still open.
        if (winIsOpen)
        {
            Destroy(gameObject);
        }
        winIsOpen = true;
    }
    public void CloseWin()
    {
        tweenPos.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "Close") };
        tweenPos.animationCurve = BaseWindow.hideCurve;
        tweenPos.duration = 0.3f;
        tweenPos.PlayReverse();
    }
    
    private void Close()
    {
        winIsOpen = false;
        Destroy(gameObject);
    }
}
