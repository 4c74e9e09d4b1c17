/*
 * Pauses the game while shown by setting timeScale to 0 in Start. The resume and end buttons share
 * playTween, which reverses the tween. The callback each button sets first decides the outcome:
 * either the game resumes at timeScale 1, or a life-lost event is logged and level select loads.
 */
using UnityEngine;

public class PauseWin : MonoBehaviour {
    [SerializeField]
    private UITweener uiTween;
	void Start () {
        Time.timeScale = 0;
	}

    public void ResumeClick()
    {
        // The callback must be assigned before playTween so that it is in place when the reverse
        // finishes.
        uiTween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "GoOn") };
        playTween();
    }
	
    public void EndGameClick()
    {
        uiTween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "TheEnd") };
        playTween();
    }
    private void playTween()
    {
        uiTween.animationCurve = BaseWindow.hideCurve;
        uiTween.duration = 0.3f;
        uiTween.delay = 0f;
        uiTween.PlayReverse();
    }

    public void GoOn()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    public void TheEnd()
    {
        Kontagent.LogEvent(Kontagent.Subtype.it_life_lost, "life");
        Destroy(gameObject);
        AnimatedPreloader.LoadLevel("LevelSelect");
    }
}
