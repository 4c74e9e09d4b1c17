// Stand-in for Unity's Animator and legacy Animation. Nothing is animated; each keeps its state and parameters, and its
// animation events are data the prefab or scene gives it (StandIn.AnimationEvents.Add): "when trigger/state/clip X is
// reached, after n seconds call method M", sent by name to the object's scripts while the component is enabled.
using System;
using System.Collections.Generic;
using StandIn;

namespace StandIn
{
	[Serializable]
	public class AnimEvent
	{
		public string when, method;
		public float after;
	}

	public static class AnimationEvents
	{
		/// <summary>After trigger, state, clip or "parameter=value" <paramref name="when"/> ("" = on enable), call method.</summary>
		public static void Add(UnityEngine.Component animatorOrAnimation, string when, string method, float after)
		{
			var list = animatorOrAnimation is UnityEngine.Animator ? ((UnityEngine.Animator)animatorOrAnimation).events : ((UnityEngine.Animation)animatorOrAnimation).events;
			list.Add(new AnimEvent { when = when, method = method, after = after });
		}
	}

	/// <summary>Timed animation events of one component.</summary>
	class EventClock
	{
		struct Pending { public float at; public string method; }
		readonly List<Pending> pending = new List<Pending>();
		float clock;
		internal void Fire(List<AnimEvent> events, string when)
		{
			foreach (var e in events) if (e.when == when) pending.Add(new Pending { at = clock + e.after, method = e.method });
		}
		internal void Clear() { pending.Clear(); }
		internal void Tick(UnityEngine.Behaviour owner, float dt)
		{
			clock += dt;
			for (int i = 0; i < pending.Count; i++)
			{
				if (pending[i].at > clock) continue;
				string m = pending[i].method;
				pending.RemoveAt(i--);
				owner.gameObject.SendMessage(m, UnityEngine.SendMessageOptions.DontRequireReceiver);
				if (owner.destroyed || !owner.enableCalled) return;
			}
		}
	}
}

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		[SerializeField] internal List<AnimEvent> events = new List<AnimEvent>();
		[SerializeField] internal string state = "";
		internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		internal readonly List<string> triggers = new List<string>();
		[NonSerialized] EventClock clock = new EventClock();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void SetTrigger(string name) { triggers.Add(name); clock.Fire(events, name); }
		public void SetBool(string name, bool value) { parameters[name] = value; clock.Fire(events, name + "=" + value.ToString().ToLowerInvariant()); }
		public void SetInteger(string name, int value) { parameters[name] = value; clock.Fire(events, name + "=" + value); }
		public void Play(string stateName) { state = stateName; clock.Fire(events, stateName); }
		internal override void EnabledChanged(bool on)
		{
			if (on) clock.Fire(events, "");
			else clock.Clear();
		}
		internal override void Tick() { clock.Tick(this, Time.deltaTime); }
	}

	public class AnimationState
	{
		public float time { get; set; }
	}

	public class Animation : Behaviour
	{
		[SerializeField] internal List<AnimEvent> events = new List<AnimEvent>();
		[SerializeField] internal AnimationClip defaultClip;
		[SerializeField] internal bool playAutomatically = true;
		internal string playing;
		[NonSerialized] EventClock clock = new EventClock();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; } }
		public AnimationState this[string name]
		{
			// Any name gives a state here: a name with no state gets a new AnimationState, which
			// is kept. In Unity, the indexer gives null for such a name.
			get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(); return s; }
		}
		public bool Play() { return defaultClip != null && Play(defaultClip.name); }
		public bool Play(string name)
		{
			playing = name;
			clock.Clear();
			clock.Fire(events, name);
			// Play returns true for any name, even one that has no clip. Unity's Animation.Play
			// returns false when there is nothing to play.
			return true;
		}
		internal override void EnabledChanged(bool on)
		{
			if (on && playAutomatically && defaultClip != null) Play();
			else if (!on) clock.Clear();
		}
		internal override void Tick() { clock.Tick(this, Time.deltaTime); }
	}
}
