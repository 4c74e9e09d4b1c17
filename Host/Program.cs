using System;

/// <summary>
/// The Unity player's part: registers the scenes, loads the first one, then takes the player's commands from standard
/// input, one a line, until `quit` (or the game quits, or the input ends). With `--server [folder]` it first starts the
/// stand-in game server and analytics collector (serving upload/ files from the folder), points GAME_SERVER_URL and
/// http_proxy at it, and prints each request the server records. With `--scene name` it loads that scene first instead
/// of the Preloader (as the Unity editor plays the open scene, e.g. the level editor's "generator").
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "--server")
		{
			var server = new StandIn.GameServer(args.Length > 1 ? args[1] : null);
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
