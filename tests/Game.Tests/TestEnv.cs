using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One temporary dataPath for the whole run (SaveAndLoad reads it once) and a fresh
/// persistentDataPath and engine for each test.
/// </summary>
static class TestEnv
{
	public static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
	public static readonly string DataPath = Path.Combine(Root, "data");

	public static void Fresh()
	{
		string persistent = Path.Combine(Root, "persistent");
		if (Directory.Exists(persistent)) Directory.Delete(persistent, true);
		Directory.CreateDirectory(DataPath);
		Engine.Reset(DataPath, persistent);
	}
}
