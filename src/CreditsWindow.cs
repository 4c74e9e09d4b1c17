/*
 * A credits popup. It pauses time in the Game scene and stops its position tween once a drag ends.
 * On close it plays its scale tween backwards, then restores time and destroys itself.
 */
using UnityEngine;

public class CreditsWindow : MonoBehaviour {
	[SerializeField]
	UIScrollView scrollView;
	[SerializeField]
	TweenPosition anim;
	[SerializeField]
	TweenScale uiTween;

	void Start () {
		scrollView.onDragFinished += DragFinished;
		if (Application.loadedLevelName == "Game")
			Time.timeScale = 0f;
	}

	void DragFinished () {
		if (anim.enabled)
			anim.enabled = false;
	}

	public void CloseClick () {
		// Replacing the list makes Close, which is looked up by name, the only finish callback.
		uiTween.onFinished = new System.Collections.Generic.List<EventDelegate> ();
		uiTween.onFinished.Add (new EventDelegate (this, "Close"));
		uiTween.animationCurve = BaseWindow.hideCurve;
		uiTween.duration = 0.3f;
		uiTween.delay = 0f;
		uiTween.PlayReverse ();
	}

	void Close () {
		scrollView.onDragFinished -= DragFinished;
		if (Application.loadedLevelName == "Game")
			Time.timeScale = 1f;
		GameObject.Destroy (gameObject);
	}
}
