using System;

/// <summary>
/// The Unity player's part: registers the scenes, loads the first one, then takes the player's commands from standard
/// input, one a line, until `quit` (or the game quits, or the input ends).
/// </summary>
static class Program
{
	static void Main()
	{
		Player.Start();
		string line;
		while (!StandIn.Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Player.Execute(line)) Console.WriteLine("? " + line.Trim());
		}
		if (!StandIn.Engine.QuitRequested) UnityEngine.Application.Quit();
	}
}
