using StandIn;
using UnityEngine;

/// <summary>
/// Prefab view: the options window, sound and music sliders with their "off" sprites, the screen and cursor toggles,
/// the menu's and the game's buttons, the version and close.
/// </summary>
static class OptionsWindowPrefab
{
	[Prefab("Prefab/UI/OptionsWindow")]
	static GameObject Build()
	{
		var root = new GameObject("OptionsWindow");
		var win = root.AddComponent<OptionsWindow>();
		var sound = View.Slider<UISlider>(root.transform, "SoundSlider");
		var music = View.Slider<UISlider>(root.transform, "MusicSlider");
		var menuButtons = Inspector.Node("BtnsMainMenu", root.transform);
		View.Button(menuButtons.transform, "btnHelp", win, "HelpClick");
		var gameButtons = Inspector.Node("BtnsGame", root.transform);
		View.Button(gameButtons.transform, "btnHelp", win, "HelpClick");
		View.Button(gameButtons.transform, "btnBackToMap", win, "BtnBackToMapClick");
		win.Set("tweenPos", View.OpenTween(root))
			.Set("soundSlider", sound).Set("musicSlider", music)
			.Set("soundOfSprite", View.Sprite(sound.transform, "SoundOff", "sound_off"))
			.Set("musicOfSprite", View.Sprite(music.transform, "MusicOff", "music_off"))
			.Set("fullScreen", View.Toggle(root.transform, "FullScreen", false, win, "CheckScreenMode"))
			.Set("customCursor", View.Toggle(root.transform, "CustomCursor", false, win, "CheckCursorMode"))
			.Set("btnsMainMenu", menuButtons).Set("btnsGame", gameButtons)
			.Set("versionLable", View.Label(root.transform, "Version"));
		View.Button(root.transform, "btnClose", win, "CloseClick");
		return root;
	}
}
