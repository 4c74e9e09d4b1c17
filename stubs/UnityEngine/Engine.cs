// Stand-in for the Unity player's runtime: the scene, the object lifecycle (Awake, OnEnable/OnDisable, Start, Update,
// FixedUpdate, LateUpdate, OnGUI, OnDestroy, OnApplicationPause), the mouse message OnMouseUp, coroutines, Destroy at
// the end of the frame, scene loading and quitting. The host (Host/, tests) registers the scene builders and runs
// frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Stack<List<GameObject>> building = new Stack<List<GameObject>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>Scene builders by scene name, in build order (Application.loadedLevel is the index).</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		/// <summary>Every exception a script threw (the player logs them and goes on).</summary>
		public static readonly List<string> Errors = new List<string>();
		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static float FrameTime = 1f / 60f;

		static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static float realTime;

		/// <summary>Runs an outside service's answer after the given seconds of real time, at the start of a frame.</summary>
		internal static void After(float seconds, Action answer) { timers.Add(new KeyValuePair<float, Action>(realTime + seconds, answer)); }

		internal static string pendingScene;
		internal static AsyncOperation pendingAsync;
		internal static bool inFixed;
		static float fixedAccumulator;

		/// <summary>Clears the scene and the clock, and points dataPath and persistentDataPath at the given folders.</summary>
		public static void Reset(string dataPath = null, string persistentDataPath = null)
		{
			DestroyAll();
			sceneObjects.Clear(); live.Clear(); coroutines.Clear(); destroyQueue.Clear(); building.Clear(); Errors.Clear();
			pendingScene = null; pendingAsync = null; QuitRequested = false; FrameCount = 0; fixedAccumulator = 0;
			timers.Clear(); realTime = 0;
			Time.Reset();
			Application.Reset(dataPath, persistentDataPath);
			Screen.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			InputState.Clear();
			GUI.Reset();
		}

		// ---- building scenes and prefabs ----

		internal static void BeginBuild() { building.Push(new List<GameObject>()); }
		internal static List<GameObject> EndBuild() { return building.Pop(); }
		internal static bool IsBuilding { get { return building.Count > 0; } }

		/// <summary>Runs a builder with lifecycle held back; returns the root objects it made (not yet in the scene).</summary>
		public static List<GameObject> Build(Action builder)
		{
			BeginBuild();
			try { builder(); }
			finally
			{
				var made = EndBuild();
				made.RemoveAll(g => g.tr.parent_ != null);
				building.Push(made);
			}
			return building.Pop();
		}

		internal static void Created(GameObject go)
		{
			if (building.Count > 0) building.Peek().Add(go);
			else { go.inScene = true; sceneObjects.Add(go); }
		}

		/// <summary>Puts built objects into the scene: Awake and OnEnable run for those that are active.</summary>
		public static void Enter(GameObject root)
		{
			if (building.Count > 0) { building.Peek().Add(root); return; }
			MarkInScene(root);
			RefreshTree(root);
		}
		static void MarkInScene(GameObject go)
		{
			if (!go.inScene) { go.inScene = true; sceneObjects.Add(go); }
			foreach (var c in go.tr.children) MarkInScene(c.go);
		}

		internal static void Reparented(GameObject go)
		{
			var p = go.tr.parent_;
			if (p != null && p.go.inScene && !go.inScene && building.Count == 0) MarkInScene(go);
			if (go.inScene) RefreshTree(go);
		}

		// ---- lifecycle ----

		internal static void RefreshTree(GameObject go)
		{
			if (go.destroyed || !go.inScene) return;
			bool active = go.activeInHierarchy;
			foreach (var c in go.components.ToArray())
			{
				var b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (active && !b.awakened) Awaken(b);
				RefreshEnabled(b);
				if (!go.activeInHierarchy && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
			}
			foreach (var child in go.tr.children.ToArray()) RefreshTree(child.go);
		}

		static void Awaken(Behaviour b)
		{
			b.awakened = true;
			var m = b as MonoBehaviour;
			if (m == null) return;
			live.Add(m);
			Call(m, "Awake", null);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.go.inScene) RefreshTree(c.go);
		}

		internal static void RefreshEnabled(Behaviour b)
		{
			bool on = !b.destroyed && b.go.inScene && b.awakened && b._enabled && b.go.activeInHierarchy;
			if (on == b.enableCalled) return;
			b.enableCalled = on;
			if (b is MonoBehaviour) Call(b, on ? "OnEnable" : "OnDisable", null);
			b.EnabledChanged(on);
		}

		internal static void KeepOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj is Component ? ((Component)obj).go : null);
			if (go == null) return;
			while (go.tr.parent_ != null) go = go.tr.parent_.go;
			go.keepOnLoad = true;
		}

		internal static void QueueDestroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed || destroyQueue.Contains(obj)) return;
			destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				var all = new List<GameObject>();
				Subtree(go, all);
				foreach (var g in all)
					foreach (var c in g.components)
						if (c is Behaviour && ((Behaviour)c).enableCalled) { ((Behaviour)c).enableCalled = false; if (c is MonoBehaviour) Call(c, "OnDisable", null); ((Behaviour)c).EnabledChanged(false); }
				foreach (var g in all)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awakened) Call(c, "OnDestroy", null);
				if (go.tr.parent_ != null) go.tr.parent_.children.Remove(go.tr);
				go.tr.parent_ = null;
				foreach (var g in all)
				{
					g.destroyed = true;
					sceneObjects.Remove(g);
					foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour) { live.Remove((MonoBehaviour)c); StopCoroutines((MonoBehaviour)c); } }
				}
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				var b = comp as Behaviour;
				if (b != null && b.enableCalled) { b.enableCalled = false; if (b is MonoBehaviour) Call(b, "OnDisable", null); b.EnabledChanged(false); }
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).awakened) Call(comp, "OnDestroy", null);
				comp.destroyed = true;
				comp.go.components.Remove(comp);
				if (comp is MonoBehaviour) { live.Remove((MonoBehaviour)comp); StopCoroutines((MonoBehaviour)comp); }
				return;
			}
			obj.destroyed = true;
		}

		/// <summary>Destroys every object of the scene, those kept on load too.</summary>
		internal static void DestroyAll()
		{
			foreach (var go in sceneObjects.ToArray()) if (go.tr.parent_ == null) DestroyNow(go);
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var c in go.tr.children) Subtree(c.go, into);
		}

		// ---- messages by name ----

		internal static MethodInfo Find(Type t, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(t, out byName)) methods[t] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (var k = t; k != null && m == null; k = k.BaseType)
				foreach (var cand in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (cand.Name == name && cand.GetParameters().Length <= 1 && !cand.IsGenericMethod)
					{
						if (m == null || cand.GetParameters().Length == 0) m = cand;
					}
			byName[name] = m;
			return m;
		}

		/// <summary>Calls a method by name (non-public too) with no argument or with one; false when there is none.</summary>
		internal static bool Call(object target, string name, object arg)
		{
			var m = Find(target.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return false;
			try
			{
				object r = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
				var e = r as IEnumerator;
				if (e != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			return true;
		}

		internal static void Report(Exception ex)
		{
			Errors.Add(ex.ToString());
			Console.WriteLine("[exception] " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			if (routine == null) { co.done = true; return co; }
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (true)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Report(ex); Finish(co); return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.waitingFor = y;
				co.yieldFrame = FrameCount;
				co.yieldFixed = fixedSteps;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			if (co.done) return;
			co.done = true;
			coroutines.Remove(co);
			foreach (var parent in coroutines.ToArray())
				if (parent.waitingFor == (object)co && !parent.done) Advance(parent);
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var co in coroutines.ToArray()) if (co.owner == (object)owner) { co.done = true; coroutines.Remove(co); }
		}

		enum Phase { Fixed, Update, EndOfFrame }
		static int fixedSteps;

		static void Resume(Phase phase)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				object w = co.waitingFor;
				bool go;
				if (w is WaitForFixedUpdate) go = phase == Phase.Fixed && fixedSteps > co.yieldFixed;
				else if (w is WaitForEndOfFrame) go = phase == Phase.EndOfFrame;
				else if (phase != Phase.Update) go = false;
				else if (w is Coroutine) go = ((Coroutine)w).done;
				else if (w is WaitForSeconds) go = FrameCount > co.yieldFrame && Time.time >= co.resumeAt;
				else if (w is AsyncOperation) go = ((AsyncOperation)w).isDone;
				else go = FrameCount > co.yieldFrame;
				if (go) Advance(co);
			}
		}

		// ---- frames ----

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enableCalled; }

		static void Broadcast(string message)
		{
			foreach (var b in live.ToArray())
				if (Runs(b) && b.started && Find(b.GetType(), message) != null) Call(b, message, null);
		}

		static void RunStarts()
		{
			foreach (var b in live.ToArray())
				if (Runs(b) && !b.started) { b.started = true; Call(b, "Start", null); }
		}

		/// <summary>Runs one frame of dt seconds (unscaled).</summary>
		public static void Step(float dt)
		{
			FrameCount++;
			realTime += dt;
			foreach (var t in timers.ToArray())
				if (t.Key <= realTime) { timers.Remove(t); t.Value(); }
			InputState.BeginFrame(dt);
			Time.Advance(dt);
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			// There is no cap here: a long frame runs as many FixedUpdate and physics steps as its
			// time covers. Unity limits a frame's time with Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				inFixed = true;
				Broadcast("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				fixedSteps++;
				Resume(Phase.Fixed);
				inFixed = false;
			}
			RunStarts();
			InputState.SendMouseEvents();
			Broadcast("Update");
			Resume(Phase.Update);
			foreach (var go in sceneObjects.ToArray())
				foreach (var c in go.components.ToArray())
				{
					var b = c as Behaviour;
					if (b != null && b.enableCalled && !b.destroyed) b.Tick();
				}
			Broadcast("LateUpdate");
			GUI.BeginPass();
			// OnGUI is called once per frame here. Unity calls it several times a frame, once per
			// GUI event, with at least a Layout and a Repaint event.
			foreach (var b in live.ToArray())
				if (Runs(b) && Find(b.GetType(), "OnGUI") != null) Call(b, "OnGUI", null);
			GUI.EndPass();
			Resume(Phase.EndOfFrame);
			EndOfFrame();
			InputState.EndFrame();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step(FrameTime);
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in batch) DestroyNow(o);
			}
			PlayerPrefs.Flush();
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; pendingAsync = null; Swap(s); }
			else if (pendingAsync != null && pendingAsync.allowSceneActivation)
			{
				var op = pendingAsync;
				pendingAsync = null;
				Swap(op.scene);
				op.isDone = true;
			}
		}

		/// <summary>Loads a scene now: everything not kept with DontDestroyOnLoad goes, the builder makes the new one.</summary>
		public static void LoadScene(string name)
		{
			int index = Scenes.FindIndex(p => p.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (var go in sceneObjects.ToArray())
				if (go.tr.parent_ == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel_ = index;
			Application.loadedLevelName_ = name;
			foreach (var root in Build(Scenes[index].Value)) Enter(root);
		}
		static void Swap(string name) { LoadScene(name); }

		/// <summary>Sends OnApplicationPause to every script, as the player does when the app goes to the background.</summary>
		public static void SendPause(bool paused)
		{
			foreach (var b in live.ToArray())
				if (!b.destroyed && b.go.activeInHierarchy) Call(b, "OnApplicationPause", paused);
		}

		/// <summary>The objects of the scene (roots and children) in creation order.</summary>
		public static IList<GameObject> Objects { get { return sceneObjects.AsReadOnly(); } }
	}
}
