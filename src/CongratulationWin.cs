/*
 * Confirmation popup that, when the hide tween finishes, either reloads the current scene or opens
 * the win window.
 */
using UnityEngine;
using System.Collections.Generic;

public class CongratulationWin : MonoBehaviour
{
    [SerializeField]
    private UITweener uiTween;
    
    float x ;
    
    public void BtnOkClick()
    {
        uiTween.onFinished = new List<EventDelegate> { new EventDelegate(this, "Ok") };
        uiTween.animationCurve = BaseWindow.hideCurve;
        uiTween.duration = 0.3F;
        uiTween.delay = 0;
        uiTween.PlayReverse();
    }
    
    public void Ok()
    {
        // With a GenWindow instance present, the scene is reloaded and this object goes with it.
        // Otherwise the win window is opened and this popup is destroyed.
        if (GenWindow.runtime != null)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            MenuController.runtime.OpenWindow(MenuController.Window.WinWindow, true);
            Destroy(gameObject);
            
        }
    }
}
