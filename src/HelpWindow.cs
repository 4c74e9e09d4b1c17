/*
 * A paged help popup that pauses time in the Game scene. It shows one page at a time, with
 * wrapping next and previous buttons and a position counter, and on close it plays its tween
 * backwards before restoring time and destroying itself.
 */
using UnityEngine;

public class HelpWindow : MonoBehaviour {
	[SerializeField]
	UITweener		uiTween;
	[SerializeField]
	UILabel			numPageText;
	[SerializeField]
	GameObject[]	pages;

	int curPage = 0;

	void Start () {
		if (Application.loadedLevelName == "Game")
			Time.timeScale = 0f;
		for (int i = 0; i < pages.Length; i++)
			pages [i].SetActive (false);
		// Needs at least one page; with five pages the counter starts at "1/5".
		pages[curPage].SetActive(true);
		numPageText.text = string.Format("{0}/{1}", curPage + 1, pages.Length);
	}

	public void BtnNextClick () {
		pages[curPage].SetActive(false);
		curPage++;
		// Moving past the last page wraps to the first: with 5 pages, index 4 becomes 0 and shows
		// "1/5".
		if (curPage >= pages.Length)
			curPage = 0;
		pages[curPage].SetActive(true);
		numPageText.text = string.Format("{0}/{1}", curPage + 1, pages.Length);
	}

	public void BtnPrewClick () {
		pages[curPage].SetActive(false);
		curPage--;
		if (curPage < 0)
			curPage = pages.Length - 1;
		pages[curPage].SetActive(true);
		numPageText.text = string.Format("{0}/{1}", curPage + 1, pages.Length);
	}

	public void CloseClick () {
		uiTween.onFinished = new System.Collections.Generic.List<EventDelegate> ();
		uiTween.onFinished.Add (new EventDelegate (this, "Close"));
		uiTween.animationCurve = BaseWindow.hideCurve;
		uiTween.duration = 0.3f;
		uiTween.delay = 0f;
		uiTween.PlayReverse ();
	}

	void Close () {
		if (Application.loadedLevelName == "Game")
			Time.timeScale = 1f;
		GameObject.Destroy (gameObject);
	}
}
