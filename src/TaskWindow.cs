/*
 * Shows a task message and pauses the game until OK is pressed. After the hide tween,
 * DestroyWindow in the Game scene looks under Resources for a tutorial prefab named after the
 * current level. If one exists, it is placed under the same parent at the origin, keeping its z.
 * Time then resumes and the window is destroyed.
 */
using UnityEngine;

public class TaskWindow : MonoBehaviour {
    [SerializeField]
    private UITweener uiTween;
    private float x;
	void Start () {
        Time.timeScale = 0;
	}
    public void BtnOkClick()
    {
        uiTween.onFinished = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "DestroyWindow") };
        uiTween.animationCurve = BaseWindow.hideCurve;
        uiTween.duration = 0.3f;
        uiTween.delay = 0;
        uiTween.PlayReverse();
    }

    public void DestroyWindow()
    {
        if (Application.loadedLevelName == "Game")
        {
            Object tut = Resources.Load("Prefab/Tutorial/tutorial_" + GlobalDataKeeper.curLevel.ToString());
            Transform child = null;
            // Levels without a tutorial prefab load null and skip this step.
            if (tut != null)
            {
                child = (Instantiate(tut) as GameObject).transform;
                float z = child.transform.localPosition.z;
                child.parent = transform.parent;
                child.transform.localPosition = new Vector3(0, 0, z);
                child.localScale = Vector3.one;
            }
        }
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
