// Stand-in for UnityEngine.Application, Time, Debug, Screen, QualitySettings and AsyncOperation.
// dataPath and persistentDataPath come from the settings UNITY_DATA_PATH and UNITY_PERSISTENT_DATA_PATH (or Engine.Reset);
// dataPath defaults to the project's src/ folder.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
	public static class Application
	{
		internal static int loadedLevel_ = -1;
		internal static string loadedLevelName_ = "";
		static string data, persistent;

		public static int loadedLevel { get { return loadedLevel_; } }
		public static string loadedLevelName { get { return loadedLevelName_; } }
		public static int targetFrameRate { get; set; }

		public static string dataPath
		{
			get { return data ?? (data = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Paths.Src); }
		}
		public static string persistentDataPath
		{
			get
			{
				if (persistent == null)
				{
					persistent = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
						?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
					Directory.CreateDirectory(persistent);
				}
				return persistent;
			}
		}

		internal static void Reset(string dataPath, string persistentDataPath)
		{
			data = dataPath;
			persistent = persistentDataPath;
			if (persistent != null) Directory.CreateDirectory(persistent);
			loadedLevel_ = -1;
			loadedLevelName_ = "";
		}

		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Engine.Scenes.Count) Engine.pendingScene = Engine.Scenes[index].Key;
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			Engine.pendingAsync = op;
			return op;
		}
		/// <summary>The player pauses the app (which the scripts save on), destroys the scene's objects (their OnDestroy
		/// runs), writes the prefs and ends.</summary>
		public static void Quit()
		{
			if (Engine.QuitRequested) return;
			// Quit sends OnApplicationPause(true) and then destroys the scene. It sends no
			// OnApplicationQuit here, although the Unity player sends that message to scripts
			// before it quits.
			Engine.SendPause(true);
			Engine.DestroyAll();
			PlayerPrefs.Flush();
			Engine.QuitRequested = true;
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal bool isDone;
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time
	{
		static float scale = 1, now, delta;
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : delta; } }
		/// <summary>
		/// The fixed step is always 0.02 seconds, and the setter ignores its value. In Unity,
		/// setting fixedDeltaTime changes how often FixedUpdate and physics run.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } set { } }
		public static float time { get { return now; } }
		internal static float unscaledDeltaTime;
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			delta = dt * scale;
			now += delta;
		}
		internal static void Reset() { scale = 1; now = 0; delta = 0; unscaledDeltaTime = 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		static int w = 1024, h = 768;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static Resolution currentResolution { get { return new Resolution { width = 1024, height = 768 }; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static void SetResolution(int width, int height, bool full) { w = width; h = height; fullScreen = full; }
		internal static void Reset() { w = 1024; h = 768; fullScreen = false; showCursor = true; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}
}

namespace StandIn
{
	static class Paths
	{
		/// <summary>The project's src/ folder, found upward from where the program runs.</summary>
		internal static string Src
		{
			get
			{
				for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src");
				return Path.Combine(AppContext.BaseDirectory, "src");
			}
		}
	}
}
