// Stand-in for the ad/branding SDK's manager (global class): nothing is shown; each call is recorded in Calls and
// written to the log ("[sdk] startBranding").
using System;
using System.Collections.Generic;

public class bfgManager
{
	public static readonly List<string> Calls = new List<string>();
	public static void startBranding() { Record("startBranding"); }
	public static void showMoreGames() { Record("showMoreGames"); }
	public static void showSupport() { Record("showSupport"); }
	public static void startAds() { Record("startAds"); }
	static void Record(string call) { Calls.Add(call); Console.WriteLine("[sdk] " + call); }
}
