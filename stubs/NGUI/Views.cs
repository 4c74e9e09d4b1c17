// Stand-in for the NGUI editor's widget wizards: scene and prefab builders make labels, sprites, buttons, toggles,
// inputs, sliders and tweens with these, wiring click and change delegates as the inspector does.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
	public static class View
	{
		public static UILabel Label(Transform parent, string name, string text = "", float x = 0, float y = 0)
		{
			var l = Inspector.Node(name, parent, x, y).AddComponent<UILabel>();
			l.text = text;
			return l;
		}

		public static UISprite Sprite(Transform parent, string name, string spriteName = "", float x = 0, float y = 0)
		{
			var s = Inspector.Node(name, parent, x, y).AddComponent<UISprite>();
			s.spriteName = spriteName;
			return s;
		}

		/// <summary>A button whose click calls target.method (and whose OnClick reaches the object's own scripts).</summary>
		public static GameObject Button(Transform parent, string name, MonoBehaviour target = null, string method = null, float x = 0, float y = 0)
		{
			var go = Sprite(parent, name, name, x, y).gameObject;
			var b = go.AddComponent<UIButton>();
			if (target != null) b.onClick.Add(new EventDelegate(target, method));
			return go;
		}

		/// <summary>Adds to a button a click delegate that hands the method an object (NGUI's delegate parameter).</summary>
		public static void OnClick(GameObject button, MonoBehaviour target, string method, Object argument)
		{
			var b = button.GetComponent<UIButton>() ?? button.AddComponent<UIButton>();
			b.onClick.Add(new EventDelegate(target, method) { mParameter = argument });
		}

		/// <summary>Adds to an object a UIEventTrigger's hover delegates that hand the methods an object, as OnClick does.</summary>
		public static void OnHover(GameObject go, MonoBehaviour target, string over, string leave, Object argument)
		{
			var t = go.GetComponent<UIEventTrigger>() ?? go.AddComponent<UIEventTrigger>();
			t.onHoverOver.Add(new EventDelegate(target, over) { mParameter = argument });
			t.onHoverOut.Add(new EventDelegate(target, leave) { mParameter = argument });
		}

		public static UIToggle Toggle(Transform parent, string name, bool value = false, MonoBehaviour target = null, string method = null)
		{
			var t = Sprite(parent, name, name).gameObject.AddComponent<UIToggle>();
			t.mValue = value;
			if (target != null) t.onChange.Add(new EventDelegate(target, method));
			return t;
		}

		public static UIInput Input(Transform parent, string name, string value = "")
		{
			var i = Sprite(parent, name, name).gameObject.AddComponent<UIInput>();
			i.mValue = value;
			return i;
		}

		public static T Slider<T>(Transform parent, string name, float value = 1) where T : UIProgressBar
		{
			var s = Sprite(parent, name, name).gameObject.AddComponent<T>();
			s.mValue = value;
			return s;
		}

		public static UIPopupList Popup(Transform parent, string name, params string[] items)
		{
			var p = Sprite(parent, name, name).gameObject.AddComponent<UIPopupList>();
			p.items = new List<string>(items);
			if (items.Length > 0) p.mSelected = items[0];
			return p;
		}

		/// <summary>The open animation of a window: it scales the object up from 0 when it appears.</summary>
		public static TweenScale OpenTween(GameObject go, float duration = 0.3f)
		{
			var t = go.AddComponent<TweenScale>();
			t.from = Vector3.zero;
			t.to = Vector3.one;
			t.duration = duration;
			return t;
		}

		public static TweenPosition Move(GameObject go, Vector3 from, Vector3 to, float duration, bool enabled = true)
		{
			var t = go.AddComponent<TweenPosition>();
			t.from = from; t.to = to; t.duration = duration; t.enabled = enabled;
			return t;
		}

		public static TweenAlpha Fade(GameObject go, float from, float to, float duration, bool enabled = true, UITweener.Style style = UITweener.Style.Once)
		{
			var t = go.AddComponent<TweenAlpha>();
			t.from = from; t.to = to; t.duration = duration; t.enabled = enabled; t.style = style;
			return t;
		}

		public static UIGrid Grid(Transform parent, string name, float cellWidth, float cellHeight, int maxPerLine = 0)
		{
			var g = Inspector.Node(name, parent).AddComponent<UIGrid>();
			g.cellWidth = cellWidth; g.cellHeight = cellHeight; g.maxPerLine = maxPerLine;
			return g;
		}
	}
}
