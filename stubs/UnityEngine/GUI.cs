// Stand-in for Unity's IMGUI (GUI, GUILayout, GUIContent, GUIStyle). Nothing is drawn: each OnGUI pass records the
// labels, buttons, toggles and fields the scripts make (StandIn.Gui.Screen keeps the last pass's list), a button or
// toggle returns true when the player has clicked that text (StandIn.Gui.Click; a text that changes, such as
// "FPS:59.87", is named by what comes before its colon; a missing text is clicked as ""), and a field returns the text
// the player typed into it (a field is named by the text it showed). A click or typing lasts one OnGUI pass.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public class GUIContent
	{
		internal string text = "";
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUIStyle
	{
		internal string name;
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public static class GUI
	{
		static readonly List<string> drawn = new List<string>();
		internal static List<string> last = new List<string>();
		static string click, typedFor, typed;

		public static Color contentColor { get; set; } = Color.white;

		internal static void Reset() { drawn.Clear(); last = new List<string>(); click = typedFor = typed = null; }
		internal static void BeginPass() { drawn.Clear(); }
		internal static void EndPass()
		{
			last = new List<string>(drawn);
			click = typedFor = typed = null;
		}
		internal static void Queue(string text, string value)
		{
			if (value == null) click = text;
			else { typedFor = text; typed = value; }
		}

		internal static bool Clicked(string kind, string text)
		{
			text = text ?? "";
			drawn.Add(kind + " " + text);
			return click != null && (click == text || text.StartsWith(click + ":"));
		}
		internal static string Field(string text)
		{
			drawn.Add("field " + text);
			if (typedFor != null && typedFor == (text ?? "")) return typed;
			return text;
		}
		internal static void Label(string text) { drawn.Add("label " + text); }

		public static bool Button(Rect position, string text) { return Clicked("button", text); }
		public static string TextField(Rect position, string text, int maxLength) { return Limit(Field(text), maxLength); }
		public static string TextArea(Rect position, string text, int maxLength) { return Limit(Field(text), maxLength); }
		public static bool Toggle(Rect position, bool value, string text) { return Clicked("toggle " + (value ? "[x]" : "[ ]"), text) ? !value : value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content.text); }
		static string Limit(string s, int max) { return s != null && s.Length > max ? s.Substring(0, max) : s; }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { if (!string.IsNullOrEmpty(text)) GUI.Label(text); }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Label(string text) { GUI.Label(text); }
		public static bool Button(string text) { return GUI.Clicked("button", text); }
		public static string TextArea(string text) { return GUI.Field(text); }
		public static bool Toggle(bool value, string text) { return GUI.Clicked("toggle " + (value ? "[x]" : "[ ]"), text) ? !value : value; }
		public static void Space(float pixels) { }
	}
}

namespace StandIn
{
	/// <summary>The player's side of IMGUI: click a button or toggle by its text, type into a field named by its text.</summary>
	public static class Gui
	{
		public static void Click(string text) { UnityEngine.GUI.Queue(text, null); }
		public static void Type(string fieldText, string value) { UnityEngine.GUI.Queue(fieldText, value); }
		/// <summary>What the last OnGUI pass drew ("button X", "label X", "field X", "toggle [x] X").</summary>
		public static IList<string> Screen { get { return UnityEngine.GUI.last.AsReadOnly(); } }
	}
}
