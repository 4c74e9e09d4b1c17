// Stand-in for the ad/branding SDK's manager (global class): nothing is shown; each call is recorded in Calls.
using System.Collections.Generic;

public class bfgManager
{
	public static readonly List<string> Calls = new List<string>();
	public static void startBranding() { Calls.Add("startBranding"); }
	public static void showMoreGames() { Calls.Add("showMoreGames"); }
	public static void showSupport() { Calls.Add("showSupport"); }
	public static void startAds() { Calls.Add("startAds"); }
}
