using System;

/// <summary>
/// The Unity player's part: registers the scenes, loads the first one, then takes the player's commands from standard
/// input, one a line, until `quit` (or the game quits, or the input ends). With `--server [folder]` it first starts the
/// stand-in game server and analytics collector (serving upload/ files from the folder), points GAME_SERVER_URL and
/// http_proxy at it, and prints each request the server records. With `--scene name` it loads that scene first instead
/// of the Preloader (as the Unity editor plays the open scene, e.g. the level editor's "generator"). The two go in
/// either order.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--server");
		if (at >= 0)
		{
			bool folder = at + 1 < args.Length && !args[at + 1].StartsWith("--");
			var server = new StandIn.GameServer(folder ? args[at + 1] : null);
			server.Recorded += record => Console.WriteLine("[server] " + record);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
			Environment.SetEnvironmentVariable("http_proxy", server.Url);
		}
		int scene = Array.IndexOf(args, "--scene");
		Player.Start(scene >= 0 ? args[scene + 1] : "Preloader");
		string line;
		while (!StandIn.Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Player.Execute(line)) Console.WriteLine("? " + line.Trim());
		}
		if (!StandIn.Engine.QuitRequested) UnityEngine.Application.Quit();
	}
}
