// Stand-in for UnityEngine.Object, Component, Behaviour, MonoBehaviour and GameObject: the object model the scripts
// use (names, ids, components, tags, layers, active state, messages by name, Instantiate as a deep copy, Destroy at
// the end of the frame). The frame loop that calls the scripts' messages is StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		static int nextId = 1;
		internal int id = nextId++;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return id; }

		internal static int NewId() { return nextId++; }
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// This gives the bare type name, as in "Player (GameObject)". Unity gives the namespaced
		/// name, as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.KeepOnLoad(obj); }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Rigidbody2D rigidbody2D { get { return go.GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return go.GetComponent<Collider2D>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		public bool CompareTag(string t) { return go.CompareTag(t); }
		public void SendMessage(string method) { go.SendMessage(method); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { go.SendMessage(method, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		[NonSerialized] internal bool awakened, enableCalled;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; Engine.RefreshEnabled(this); }
		}
		/// <summary>Engine hook: called once a frame (after the scripts' Update) while the component is enabled and active.</summary>
		internal virtual void Tick() { }
		/// <summary>Engine hook: called when the component starts or stops taking part (enabled and active in the scene).</summary>
		internal virtual void EnabledChanged(bool on) { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeSelf_ = true;
		internal bool inScene, keepOnLoad;
		string _tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.Created(this);
		}
		public GameObject() : this("New Game Object") { }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is accepted as a layer here. Unity rejects values outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && (tr.parent_ == null || tr.parent_.go.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			Engine.RefreshTree(this);
		}
		/// <summary>
		/// This is a plain string compare, so an undefined tag just gives false. Unity also logs an
		/// error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string t) { return _tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			c.name = name;
			if (c is BoxCollider2D) ((BoxCollider2D)c).FitSprite();
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var c in components) if (!c.destroyed && c is T) return c as T;
			return null;
		}
		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy) return null;
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			foreach (var child in tr.children)
			{
				T found = child.go.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			var list = new List<T>();
			Collect(list);
			return list.ToArray();
		}
		void Collect<T>(List<T> list) where T : class
		{
			if (!activeInHierarchy) return;
			foreach (var c in components) if (!c.destroyed && c is T) list.Add(c as T);
			foreach (var child in tr.children) child.go.Collect(list);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Engine.Call(c, method, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal int yieldFrame, yieldFixed;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
