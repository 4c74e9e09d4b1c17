/*
 * Asks the player to confirm quitting. The quit button exits the application, and the close button
 * reverses the tween and destroys the window when the tween finishes.
 */
using UnityEngine;

public class QuitConfirmWin : MonoBehaviour {
    [SerializeField]
    private UITweener tweenPos;
	public void QuitClick()
    {
        Application.Quit();
    }

    public void CloseClick()
    {
        tweenPos.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "Close") };
        tweenPos.animationCurve = BaseWindow.hideCurve;
        tweenPos.duration = 0.3f;
        tweenPos.PlayReverse();
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
