/*
 * Warning popup that sets the static WinWasShow flag when created and, on close, plays its scale
 * tween in reverse over 0.3 s before destroying itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarningWindow : MonoBehaviour
{
    public static bool WinWasShow;

    [SerializeField] private TweenScale uiTween;

    void Awake()
    {
        WinWasShow = true;
    }

    public void CloseClick()
    {
        uiTween.onFinished = new List<EventDelegate>() { new EventDelegate(this, "Close") };
        uiTween.animationCurve = BaseWindow.hideCurve;
        uiTween.duration = 0.3f;
        uiTween.delay = 0;
        uiTween.PlayReverse();
    }

    void Close()
    {
        Destroy(gameObject);
    }

    
}
