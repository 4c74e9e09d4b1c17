using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One temporary dataPath for the whole run (SaveAndLoad reads it once), and for each test a fresh
/// persistentDataPath, engine and game statics (as a new start of the player would have them). The game's server
/// setting and the analytics proxy point at closed ports of this machine unless a test starts the stand-in server.
/// </summary>
static class TestEnv
{
	public static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	public static readonly string DataPath = Path.Combine(Root, "data");
	public static string PersistentPath { get { return Path.Combine(Root, "persistent"); } }

	/// <summary>
	/// The analytics requests' proxy (http_proxy is read once a process, so it is set before any request): a free
	/// port of this machine where ServerTests start the stand-in server; closed otherwise, as with no network.
	/// </summary>
	public static readonly int ProxyPort = SetProxy();

	static int SetProxy()
	{
		var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		return port;
	}

	public static void Fresh()
	{
		if (Directory.Exists(PersistentPath)) Directory.Delete(PersistentPath, true);
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://localhost:1");
		Engine.Reset(DataPath, PersistentPath);
		ResetStatics();
		Store.AnswerForTest(false);
		Store.Requests.Clear();
	}

	/// <summary>The windows open under MenuController, bottom to top.</summary>
	public static string[] Windows()
	{
		var parent = MenuController.runtime.parent.transform;
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, parent.childCount), i => parent.GetChild(i).name));
	}

	/// <summary>Whether an analytics request holding all these parts came, waited for (they are sent on threads of their own).</summary>
	public static bool Logged(StandIn.GameServer server, params string[] parts)
	{
		for (int i = 0; i < 100; i++, System.Threading.Thread.Sleep(50))
			if (server.Records.Any(r => parts.All(r.Contains))) return true;
		return false;
	}

	/// <summary>A fresh start of the game, run until the main menu is up.</summary>
	public static void Boot()
	{
		Fresh();
		Player.Start();
		Player.Wait(9);
		Assert.Equal("MainMenu", UnityEngine.Application.loadedLevelName);
	}

	static readonly List<KeyValuePair<FieldInfo, object>> initial = Snapshot(typeof(GameController).Assembly);

	/// <summary>The game's static fields as its types first set them (run once, before any test touches them).</summary>
	static List<KeyValuePair<FieldInfo, object>> Snapshot(Assembly asm)
	{
		Engine.Reset(DataPath, PersistentPath);
		var list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (var t in asm.GetTypes())
		{
			if (t.ContainsGenericParameters) continue;
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) list.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
		}
		return list;
	}

	/// <summary>Every static field of the game back to its initial value.</summary>
	static void ResetStatics()
	{
		foreach (var p in initial) p.Key.SetValue(null, Copy(p.Value));
	}

	static object Copy(object v)
	{
		if (v is Array) return ((Array)v).Clone();
		if (v != null && v.GetType().IsGenericType && v is System.Collections.IEnumerable && !(v is string))
			return Activator.CreateInstance(v.GetType(), v);
		return v;
	}
}
