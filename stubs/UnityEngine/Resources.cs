// Stand-in for UnityEngine.Resources and PlayerPrefs.
// Resources.Load finds, for a path: a prefab builder (a static method marked [StandIn.Prefab("path")], shipped with the
// game's code under src/Resources) whose result is an inactive template that Instantiate copies; else a file under
// src/Resources: text (.xml .txt .bytes .json) loads as TextAsset, images (.png .jpg) as blank Texture2D/Sprite
// placeholders, sounds (.wav .ogg .mp3) as AudioClip placeholders. PlayerPrefs live in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;

namespace StandIn
{
	/// <summary>Marks a static method that builds the prefab for a Resources path.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class Prefab : Attribute
	{
		public readonly string Path;
		public Prefab(string path) { Path = path; }
	}
}

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> builders;
		static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
		static readonly string[] textExt = { ".xml", ".txt", ".bytes", ".json" };
		static readonly string[] imageExt = { ".png", ".jpg" };
		static readonly string[] soundExt = { ".wav", ".ogg", ".mp3" };

		internal static string Root { get { return Path.Combine(Paths.Src, "Resources"); } }

		internal static void Reset() { cache.Clear(); }

		static void Scan()
		{
			if (builders == null) builders = new Dictionary<string, MethodInfo>();
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (scanned.Contains(asm) || asm.IsDynamic) continue;
				scanned.Add(asm);
				if (asm.GetReferencedAssemblies().All(r => r.Name != typeof(Resources).Assembly.GetName().Name)) continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						foreach (var a in m.GetCustomAttributes<Prefab>()) builders[a.Path] = m;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			o = Find(path, type);
			if (o != null) cache[key] = o;
			return o;
		}

		static Object Find(string path, Type type)
		{
			Scan();
			MethodInfo builder;
			if (builders.TryGetValue(path, out builder) && type.IsAssignableFrom(typeof(GameObject)))
			{
				GameObject template = null;
				Engine.BeginBuild();
				try { template = (GameObject)builder.Invoke(null, null); }
				catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
				finally { Engine.EndBuild(); }
				if (template != null) template.name = System.IO.Path.GetFileName(path);
				return template;
			}
			string basePath = System.IO.Path.Combine(Root, path);
			string dir = System.IO.Path.GetDirectoryName(basePath);
			if (!Directory.Exists(dir)) return null;
			foreach (var file in Directory.GetFiles(dir, System.IO.Path.GetFileName(basePath) + ".*"))
			{
				var asset = FromFile(file, type);
				if (asset != null) return asset;
			}
			return null;
		}

		static Object FromFile(string file, Type type)
		{
			string ext = System.IO.Path.GetExtension(file).ToLowerInvariant();
			string name = System.IO.Path.GetFileNameWithoutExtension(file);
			Object asset = null;
			if (textExt.Contains(ext)) asset = new TextAsset(File.ReadAllBytes(file));
			else if (imageExt.Contains(ext))
				asset = type == typeof(Sprite) ? (Object)Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100)
					: new Texture2D(1, 1);
			else if (soundExt.Contains(ext)) asset = new AudioClip();
			if (asset == null || !type.IsInstanceOfType(asset)) return null;
			asset.name = name;
			return asset;
		}

		public static Object[] LoadAll(string path)
		{
			Scan();
			var found = new List<Object>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (var p in builders.Keys.Where(k => k.StartsWith(prefix)).OrderBy(k => k)) found.Add(Load(p));
			string dir = System.IO.Path.Combine(Root, path);
			if (Directory.Exists(dir))
				foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (file.EndsWith(".cs")) continue;
					var asset = FromFile(file, typeof(Object));
					if (asset != null) found.Add(asset);
				}
			return found.ToArray();
		}

		/// <summary>
		/// This unloads nothing and returns an operation already marked done. Unity frees assets
		/// that are no longer referenced and finishes over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;
		static bool dirty;

		static Dictionary<string, string> Values
		{
			get
			{
				string f = System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (values == null || f != file)
				{
					file = f;
					values = new Dictionary<string, string>();
					if (File.Exists(f))
						foreach (var line in File.ReadAllLines(f))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		internal static void Reset() { values = null; file = null; dirty = false; }
		internal static void Flush()
		{
			if (!dirty || values == null) return;
			dirty = false;
			File.WriteAllLines(file, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
		static void Put(string key, string value) { Values[key] = value; dirty = true; }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
		public static void DeleteAll() { Values.Clear(); dirty = true; }
		public static void Save() { dirty = true; Flush(); }
		/// <summary>
		/// Values are untyped text here, so GetInt also reads a number saved with SetString. Unity
		/// keeps each key's type and gives the default when the stored type differs.
		/// </summary>
		public static int GetInt(string key, int def = 0) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def; }
		public static void SetInt(string key, int value) { Put(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float def = 0) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def; }
		public static void SetFloat(string key, float value) { Put(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string def = "") { return Get(key) ?? def; }
		public static void SetString(string key, string value) { Put(key, value ?? ""); }
		internal static IEnumerable<string> Keys { get { return Values.Keys; } }
	}
}
