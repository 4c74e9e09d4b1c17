/*
 * Chapter-complete popup. Closing resumes time at once and reverses the slide tween, and when the
 * tween finishes Close opens the next queued menu window before destroying this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterPassWin : MonoBehaviour
{
	[SerializeField]
	private UITweener tweenPos;

	public void CloseWin()
	{
		Time.timeScale = 1;
		
		tweenPos.onFinished = new List<EventDelegate> { new EventDelegate(this, "Close") };
		tweenPos.animationCurve = BaseWindow.hideCurve;
		tweenPos.duration = 0.3F;
		tweenPos.PlayReverse();
	}

	protected virtual void Close()
	{
		MenuController.runtime.OpenNextWindowQueue();
		Destroy(gameObject);
	}
}
