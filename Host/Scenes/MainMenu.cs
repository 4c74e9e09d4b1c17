/*
 * Builds the main menu scene: a camera, the interface root and a scaled map whose centring
 * component MainMenu receives. It then adds the four main buttons and the slide-out options strip.
 * Each button is bound by method name to the component that handles it.
 */
using StandIn;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The main menu over the map: Play, Help, Credits and Exit, the slide-out options strip, and the windows they
	/// open (through MenuController).
	/// </summary>
	static void MainMenu()
	{
		MainCamera();
		Transform root;
		UIRoot(out root);
		var map = Inspector.Node("Map", root);
		// The map scales between a bottom of 0 and MapTop.
		map.AddComponent<MapScale>().Set("mapBottom", 0f).Set("mapTop", MapTop);
		var center = Inspector.Node("MapCenter", map.transform).AddComponent<UICenterOnChild>();
		var menu = Inspector.Node("MainMenu", root).AddComponent<MainMenu>();
		menu.Set("centerChild", center);
		View.Button(menu.transform, "btnPlay", menu, "StarGame");
		View.Button(menu.transform, "btnHelp", menu, "HelpClick");
		View.Button(menu.transform, "btnCredits", menu, "CreditsClick");
		View.Button(menu.transform, "btnExit", menu, "ExitClick");

		var strip = Inspector.Node("OptionsMenu", root).AddComponent<OptionsMenu>();
		// speed is the strip's slide speed; the background is sized 50 × 80.
		strip.speed = 25;
		var bg = View.Sprite(strip.transform, "OptionsBg", "options_bg");
		bg.SetDimensions(50, 80);
		View.Button(strip.transform, "btnOptions", strip, "BtnOptionsClick");
		var btns = new[]
		{
			View.Button(strip.transform, "btnMenuCredits", strip, "BtnCreditsClick").transform,
			View.Button(strip.transform, "btnHowToPlay", strip, "BtnHawToPlayClick").transform,
			View.Button(strip.transform, "btnSound", strip, "BtnSoundClick").transform,
			View.Button(strip.transform, "btnBack", strip, "BtnBackClick").transform,
		};
		// btn_pos has one value for each entry of btns, in the same order: credits 100, how to
		// play 200, sound 300, back 400.
		strip.Set("btns", btns).Set("bg", bg).Set("btn_pos", new[] { 100f, 200f, 300f, 400f });
	}
}
