/*
 * Base for popup windows that hide by playing their tweens backwards and then destroy themselves.
 * When a second tween is assigned, Awake makes it play forward once the main tween finishes.
 * CloseClick reverses that order: the second tween reverses first and then triggers the main
 * tween's reverse, and the main tween's finish calls Close.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour {

	[SerializeField]
	protected UITweener uiTween;
	[SerializeField]
	protected UITweener friendTween;

	/// <summary>
	/// Rises from 0 to an overshoot of 1.2 at time 0.8, then settles at 1. Windows assign it just
	/// before PlayReverse when they close.
	/// </summary>
	public static readonly AnimationCurve hideCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(0.8F, 1.2F, 1, 1), new Keyframe(1, 1, 1, 0));

    protected virtual void Awake()
    {
        if (friendTween != null)
        {
			uiTween.onFinished = new System.Collections.Generic.List<EventDelegate> { new EventDelegate(friendTween, "PlayForward")};
        }
    }
	public void CloseClick()
	{
		uiTween.onFinished = new System.Collections.Generic.List<EventDelegate> { new EventDelegate(this, "Close")};
		uiTween.animationCurve = hideCurve;
		uiTween.duration = 0.3F;

		if (friendTween != null)
		{
			// The main tween's reverse is started from here rather than directly, so the two hide
			// animations run one after the other.
			friendTween.onFinished = new System.Collections.Generic.List<EventDelegate> { new EventDelegate(uiTween, "PlayReverse") };
			friendTween.animationCurve = hideCurve;
			friendTween.duration = 0.3F;
			friendTween.PlayReverse();
		}
		else
        {
            uiTween.PlayReverse();
        }
	}

	protected virtual void Close()
	{
		Destroy(gameObject);
	}
}
