using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// The player's commands (the same calls serve the tests): wait, tap, touch, drag, mouse, key, type, gui, show,
/// pause, resume, quit. Every command but wait and show runs the frames its input takes.
/// </summary>
public static class Player
{
	static readonly KeyCode[] modifiers = { KeyCode.LeftShift, KeyCode.RightShift, KeyCode.LeftControl, KeyCode.RightControl };
	static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

	/// <summary>Registers the scenes in build order and loads the first (Preloader).</summary>
	public static void Start(string scene = "Preloader")
	{
		held.Clear();
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }

	public static bool Tap(string name)
	{
		bool found = UI.Tap(name);
		Engine.Step(Engine.FrameTime);
		return found;
	}

	/// <summary>A touch at screen pixels (x, y), held for the given seconds, moving by (dx, dy) meanwhile.</summary>
	public static void Touch(float x, float y, float seconds = 0.1f, float dx = 0, float dy = 0)
	{
		InputState.Touch(x, y, dx, dy, seconds);
		int guard = (int)(seconds / Engine.FrameTime) + 10;
		do Engine.Step(Engine.FrameTime); while (InputState.TouchActive && --guard > 0 && !Engine.QuitRequested);
	}

	public static void Mouse(float x, float y)
	{
		InputState.MoveMouse(x, y);
		Engine.Step(Engine.FrameTime);
	}

	/// <summary>Presses a key for a frame; a modifier (Shift, Control) is held down until pressed again.</summary>
	public static void Key(KeyCode key)
	{
		if (modifiers.Contains(key))
		{
			if (held.Remove(key)) InputState.Release(key);
			else { held.Add(key); InputState.Hold(key); }
		}
		else InputState.Press(key);
		Engine.Step(Engine.FrameTime);
	}

	public static bool Type(string name, string text)
	{
		bool found = UI.Type(name, text);
		Engine.Step(Engine.FrameTime);
		return found;
	}

	public static void Gui(string text, string value = null)
	{
		if (value == null) StandIn.Gui.Click(text); else StandIn.Gui.Type(text, value);
		Engine.Step(Engine.FrameTime);
	}

	public static void Pause(bool paused) { Engine.SendPause(paused); }

	/// <summary>The screen as text: the scene with the screen's size and mode, the open windows (the level editor's too), the
	/// chips on the field, the visible labels, the controls to tap or type into with their values, the pictures shown, the
	/// cannon's turn and aim dots, the sounds playing with their volumes and IMGUI.</summary>
	public static string Show()
	{
		var lines = new List<string>();
		lines.Add(string.Format(CultureInfo.InvariantCulture, "== {0}  (time {1:F1} s, timeScale {2}, screen {3}x{4} {5})",
			Application.loadedLevelName, Time.time, Time.timeScale, Screen.width, Screen.height, Screen.fullScreen ? "full" : "window"));
		if (MenuController.runtime != null)
		{
			var windows = new List<string>();
			foreach (Transform w in Children(MenuController.runtime.parent.transform)) windows.Add(w.name);
			lines.Add("windows: " + (windows.Count > 0 ? string.Join(", ", windows) : "none"));
		}
		if (GenWinController.runtime != null)
		{
			var open = Children(GenWinController.runtime.parent.transform).Where(w => Enum.IsDefined(typeof(GenWinController.Window), w.name));
			lines.Add("editor windows: " + (open.Any() ? string.Join(", ", open.Select(w => w.name)) : "none"));
		}
		var chips = Engine.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<BaseObstacles>() != null || o.GetComponent<Bosts>() != null || o.GetComponent<BaseAntiBosts>() != null));
		if (chips.Any()) lines.Add("field: " + string.Join(", ", chips.Select(Chip)));
		foreach (var go in Engine.Objects.ToArray())
			if (go.transform.parent == null && go.activeInHierarchy)
				foreach (var label in UI.Labels(go)) lines.Add("  " + go.name + "/" + label);
		var controls = Engine.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<UIButton>() != null || o.GetComponent<UIToggle>() != null
			|| o.GetComponent<UIInput>() != null || o.GetComponent<UIProgressBar>() != null || o.GetComponent<UIPopupList>() != null)).Select(Control).Distinct();
		lines.Add("controls: " + string.Join(", ", controls));
		var pictures = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => Picture(o.GetComponent<UIWidget>())).Where(p => p != null);
		if (pictures.Any()) lines.Add("pictures: " + string.Join(", ", pictures));
		if (Launcher.runtime != null)
		{
			float angle = Launcher.runtime.transform.rotation.eulerAngles.z;
			int dots = Engine.Objects.Select(o => o.GetComponent<AimPoint>()).Count(a => a != null && a.gameObject.activeInHierarchy && a.sprite.enabled);
			lines.Add(string.Format(CultureInfo.InvariantCulture, "cannon: {0:F0}°, {1} dots", angle > 180 ? angle - 360 : angle, dots));
		}
		var sounds = Engine.Objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying)
			.Select(a => string.Format(CultureInfo.InvariantCulture, "{0} {1:F2}", a.clip.name, a.volume)).Distinct();
		lines.Add("playing: " + string.Join(", ", sounds));
		if (StandIn.Gui.Screen.Count > 0) lines.Add("gui: " + string.Join(" | ", StandIn.Gui.Screen));
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>A control's name, with a slider's or progress bar's value, a toggle's state or an input's text.</summary>
	static string Control(GameObject go)
	{
		var toggle = go.GetComponent<UIToggle>();
		if (toggle != null) return go.name + "=" + (toggle.value ? "on" : "off");
		var bar = go.GetComponent<UIProgressBar>();
		if (bar != null) return string.Format(CultureInfo.InvariantCulture, "{0}={1:F2}", go.name, bar.value);
		var input = go.GetComponent<UIInput>();
		if (input != null) return go.name + "=\"" + input.value + "\"";
		return go.name;
	}

	/// <summary>A shown texture's or 2D sprite's object and picture name; null for other widgets and empty ones.</summary>
	static string Picture(UIWidget w)
	{
		var texture = w is UITexture ? ((UITexture)w).mainTexture : null;
		var sprite = w is UI2DSprite ? ((UI2DSprite)w).sprite2D : null;
		var picture = texture != null ? (UnityEngine.Object)texture : sprite;
		return picture != null && w.enabled && w.alpha > 0 ? w.name + "=" + picture.name : null;
	}

	/// <summary>A chip on the field: its group (if any), name, position and turn.</summary>
	static string Chip(GameObject go)
	{
		var t = go.transform;
		string group = t.parent != null && t.parent.GetComponent<GroupInspector>() != null ? t.parent.name + "/" : "";
		float turn = t.rotation.eulerAngles.z;
		return string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:F2}, {3:F2}){4}", group, go.name, t.position.x, t.position.y, Math.Abs(turn) > 0.01f ? string.Format(CultureInfo.InvariantCulture, " {0:F0}°", turn) : "");
	}

	static IEnumerable<Transform> Children(Transform t)
	{
		for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
	}

	/// <summary>The words of a command; "quoted words" stay one.</summary>
	static string[] Words(string line)
	{
		var words = new List<string>();
		var m = System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)");
		foreach (System.Text.RegularExpressions.Match x in m) words.Add(x.Groups[1].Success ? x.Groups[1].Value : x.Groups[2].Value);
		return words.ToArray();
	}

	/// <summary>Runs one command line; false when it is not understood or names nothing on screen.</summary>
	public static bool Execute(string line)
	{
		var w = Words(line);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "wait": Wait(f(1)); return true;
			case "tap": return w.Length == 2 && Tap(w[1]);
			case "touch": Touch(f(1), f(2), w.Length > 3 ? f(3) : 0.1f); return true;
			case "drag": Touch(f(1), f(2), f(5), f(3), f(4)); return true;
			case "mouse": Mouse(f(1), f(2)); return true;
			case "key":
				KeyCode k;
				if (w.Length < 2 || !Enum.TryParse(w[1], out k)) return false;
				Key(k);
				return true;
			case "type": return w.Length >= 3 && Type(w[1], string.Join(" ", w.Skip(2)));
			case "gui":
				if (w.Length < 2) return false;
				Gui(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
				return true;
			case "show": Console.WriteLine(Show()); return true;
			case "pause": Pause(true); return true;
			case "resume": Pause(false); return true;
			case "quit": Application.Quit(); return true;
		}
		return false;
	}
}
