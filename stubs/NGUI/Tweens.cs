// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha) and EventDelegate. A tween plays while
// enabled, over `delay` then `duration` seconds of real time (NGUI ignores timeScale), forward or in reverse, shaped by
// animationCurve; at its end it disables itself and calls its onFinished delegates. EventDelegate calls its target's
// method by name, non-public ones too, with the inspector's parameter object when it has one.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	[SerializeField] internal MonoBehaviour mTarget;
	[SerializeField] internal string mMethodName;
	/// <summary>The object handed to a method that takes one (NGUI's delegate parameter), set by the inspector.</summary>
	[SerializeField] internal UnityEngine.Object mParameter;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	internal bool Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (var t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			var args = mParameter == null ? Type.EmptyTypes : new[] { mParameter.GetType() };
			var m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
			if (m == null) continue;
			try { m.Invoke(mTarget, mParameter == null ? null : new object[] { mParameter }); }
			catch (TargetInvocationException e) { StandIn.Engine.Report(e.InnerException); }
			return true;
		}
		Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
		return false;
	}

	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) if (d != null) d.Execute();
	}
	/// <summary>Runs the delegates with the widget's static `current` set to the sender, as NGUI does while it notifies.</summary>
	internal static void Execute<T>(List<EventDelegate> list, ref T current, T sender) where T : class
	{
		var prev = current;
		current = sender;
		Execute(list);
		current = prev;
	}
	internal bool Same(EventDelegate other)
	{
		return other != null && (ReferenceEquals(this, other) || (mTarget == other.mTarget && mMethodName == other.mMethodName));
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public static UITweener current;

	[SerializeField] internal Style style = Style.Once;
	[SerializeField] internal bool ignoreTimeScale = true;
	public float duration = 1;
	public float delay;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	internal float factor;
	internal float direction = 1;
	float waited;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		waited = 0;
		enabled = true;
		Update();
	}
	public void ResetToBeginning()
	{
		factor = direction < 0 ? 1 : 0;
		waited = 0;
		Sample(factor);
	}
	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null) onFinished.RemoveAll(d => d != null && d.Same(del));
	}

	void Start() { Update(); }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (waited < delay) { waited += dt; return; }
		factor += direction * (duration > 0 ? dt / duration : 1);
		bool finished = false;
		if (style == Style.Loop) { if (factor > 1) factor -= (float)Math.Floor(factor); }
		else if (style == Style.PingPong)
		{
			if (factor > 1) { factor = 2 - factor; direction = -direction; }
			else if (factor < 0) { factor = -factor; direction = -direction; }
		}
		else if (factor >= 1 || factor <= 0) { factor = factor >= 1 ? 1 : 0; finished = true; }
		Sample(factor);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(onFinished, ref current, this);
	}

	void Sample(float f) { OnUpdate(animationCurve != null ? animationCurve.Evaluate(f) : f); }
	internal abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	internal override void OnUpdate(float v) { transform.localPosition = from + (to - from) * v; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	[SerializeField] internal Vector3 to = Vector3.one;
	internal override void OnUpdate(float v) { transform.localScale = from + (to - from) * v; }
}

public class TweenAlpha : UITweener
{
	[SerializeField] internal float from = 1, to = 1;
	internal override void OnUpdate(float v)
	{
		var r = GetComponent<UIRect>();
		if (r != null) r.alpha = from + (to - from) * v;
	}
}
