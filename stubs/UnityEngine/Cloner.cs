// Stand-in for Unity's Instantiate: copies the object tree and the serialized fields of its components (public or
// [SerializeField], arrays, lists and [Serializable] classes deep), so that references inside the copied tree point at
// the copies and references outside it stay as they are. Non-serialized fields keep their initial values, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	static class Cloner
	{
		static readonly Assembly stubs = typeof(Cloner).Assembly;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.destroyed)
			{
				// For a null or destroyed original, this stub only logs the message and returns
				// null. Unity throws an ArgumentException with the same message.
				Debug.LogError("The Object you want to instantiate is null.");
				return null;
			}
			var srcGo = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(), original.GetType(), typeof(Object));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			Engine.BeginBuild();
			GameObject root;
			try { root = CopyTree(srcGo, map); }
			finally { Engine.EndBuild(); }
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, pair.Key.GetType(), typeof(Component));
			root.name = srcGo.name + "(Clone)";
			root.tr.localPosition = position ?? srcGo.tr.position;
			root.tr.localRotation = rotation ?? srcGo.tr.rotation;
			Engine.Enter(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.activeSelf_ = src.activeSelf_;
			map[src] = go;
			map[src.tr] = go.tr;
			go.tr.localPosition = src.tr.localPosition;
			go.tr.localRotation = src.tr.localRotation;
			go.tr.localScale = src.tr.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				if (c is Behaviour) ((Behaviour)copy)._enabled = ((Behaviour)c)._enabled;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.tr.children)
			{
				var cc = CopyTree(child.go, map);
				cc.tr.parent_ = go.tr;
				go.tr.children.Add(cc.tr);
			}
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, Type from, Type stop)
		{
			for (var t = from; t != null && t != stop; t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if (Serialized(f)) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.DeclaringType.Assembly == stubs) return true;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == stubs) return t.IsValueType || t.IsSerializable;
			return t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			var o = v as Object;
			if ((object)o != null) { object m; return map.TryGetValue(o, out m) ? m : o; }
			var t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			if (depth > 7) return null;
			var a = v as Array;
			if (a != null)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			var list = v as IList;
			if (list != null && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in list) nl.Add(Copy(e, map, depth + 1));
				return nl;
			}
			var dict = v as IDictionary;
			if (dict != null && t.IsGenericType)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) nd[e.Key] = Copy(e.Value, map, depth + 1);
				return nd;
			}
			if (!t.IsSerializable) return v;
			var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (var k = t; k != null && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(Fields))
					if (!f.IsNotSerialized && !f.IsLiteral) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
