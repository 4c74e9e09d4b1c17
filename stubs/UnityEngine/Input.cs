// Stand-in for UnityEngine.Input, Touch and Camera. The host sets the player's input (InputState) and the frame loop
// reports it to the scripts: one touch with its phase and movement (the mouse follows it, as Unity's
// simulateMouseWithTouches does), the mouse pointer and buttons, keys held and pressed this frame, and the mouse
// message OnMouseUp to the collider the button went down on.
// Camera maps screen pixels to the world orthographically (Screen 1024x768, 100 pixels to a unit by default).
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324
	}

	public struct Touch
	{
		internal Vector2 pos, delta;
		internal TouchPhase ph;
		public Vector2 deltaPosition { get { return delta; } }
		public TouchPhase phase { get { return ph; } }
		internal Vector2 position { get { return pos; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return InputState.mouse; } }
		public static int touchCount { get { return InputState.touching ? 1 : 0; } }
		public static Touch GetTouch(int index) { return InputState.touch; }
		public static float GetAxis(string axis)
		{
			if (axis == "Mouse X") return InputState.mouseDelta.x / 10f;
			if (axis == "Mouse Y") return InputState.mouseDelta.y / 10f;
			return 0;
		}
		public static bool GetKey(KeyCode key) { return InputState.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return InputState.down.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && InputState.mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && InputState.mouseDown; }
	}

	public class Camera : Behaviour
	{
		[SerializeField] internal float orthographicSize = 3.84f;

		public static Camera main
		{
			get
			{
				foreach (var go in Engine.sceneObjects)
					if (go.CompareTag("MainCamera") && go.activeInHierarchy)
					{
						var c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}
}

namespace StandIn
{
	using UnityEngine;

	/// <summary>The player's input as the host gives it, frame by frame.</summary>
	public static class InputState
	{
		internal static Vector3 mouse, mouseDelta;
		internal static bool touching, mouseHeld, mouseDown, mouseUp;
		static GameObject pressedOn;
		internal static Touch touch;
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> latched = new HashSet<KeyCode>();
		static readonly Queue<KeyCode> presses = new Queue<KeyCode>();
		static float touchLeft, touchTime;
		static Vector2 touchMove, touchStart;
		static bool touchPending;
		static Vector3 lastMouse;

		internal static void Clear()
		{
			mouse = mouseDelta = lastMouse = Vector3.zero;
			touching = mouseHeld = mouseDown = mouseUp = touchPending = false;
			pressedOn = null;
			held.Clear(); down.Clear(); latched.Clear(); presses.Clear();
		}

		/// <summary>A touch (and mouse press) at screen (x, y) that moves by (dx, dy) over the given seconds, then lifts.</summary>
		public static void Touch(float x, float y, float dx, float dy, float seconds)
		{
			touchStart = new Vector2(x, y);
			touchMove = new Vector2(dx, dy);
			touchTime = touchLeft = seconds;
			touchPending = true;
		}
		public static bool TouchActive { get { return touchPending || touching; } }
		public static void MoveMouse(float x, float y) { mouse = new Vector3(x, y, 0); }
		/// <summary>Presses a key for one frame.</summary>
		public static void Press(KeyCode key) { presses.Enqueue(key); }
		/// <summary>Holds a key (a modifier such as Shift) until Release.</summary>
		public static void Hold(KeyCode key) { latched.Add(key); }
		public static void Release(KeyCode key) { latched.Remove(key); }

		internal static void BeginFrame(float dt)
		{
			bool wasHeld = mouseHeld;
			down.Clear(); held.Clear();
			held.UnionWith(latched);
			if (presses.Count > 0) { var k = presses.Dequeue(); down.Add(k); held.Add(k); }
			mouseDown = false;
			if (touchPending)
			{
				touchPending = false;
				touching = true;
				touch = new Touch { pos = touchStart, ph = TouchPhase.Began };
				mouse = touchStart;
				mouseHeld = mouseDown = true;
			}
			else if (touching)
			{
				if (touch.ph == TouchPhase.Ended) touching = false;
				else
				{
					touchLeft -= dt;
					Vector2 step = touchTime > 0 ? touchMove * (System.Math.Min(dt, touchLeft + dt) / touchTime) : Vector2.zero;
					if (touchLeft <= 0) { touch = new Touch { pos = (Vector3)touch.pos + step, delta = step, ph = TouchPhase.Ended }; mouseHeld = false; }
					else touch = new Touch { pos = (Vector3)touch.pos + step, delta = step, ph = step.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary };
					mouse = touch.pos;
				}
			}
			mouseUp = wasHeld && !mouseHeld;
			mouseDelta = mouse - lastMouse;
			lastMouse = mouse;
		}

		/// <summary>As Unity does before Update: the topmost collider under the pointer when button 0 goes down gets
		/// OnMouseUp on the frame the button comes up, wherever the pointer is then.</summary>
		internal static void SendMouseEvents()
		{
			if (mouseDown)
			{
				var camera = Camera.main;
				var hit = camera != null ? Physics2D.Topmost(camera.ScreenToWorldPoint(mouse)) : null;
				pressedOn = hit != null ? hit.gameObject : null;
			}
			if (mouseUp && pressedOn != null)
			{
				var go = pressedOn;
				pressedOn = null;
				go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
		}
		internal static void EndFrame() { }
	}
}
