// Stand-in for NGUI's widgets and controls (global namespace, as NGUI has them): UILabel, UISprite, UI2DSprite,
// UITexture, UIAtlas, UIButton, UIToggle, UIInput, UIPopupList, UIProgressBar/UISlider, UIGrid, UIScrollView,
// UICenterOnChild, UISpriteAnimation, UIForwardEvents, UIEventTrigger. Nothing is drawn; each keeps its state. A tap
// (StandIn.UI.Tap) sends OnHover, OnPress and OnClick to the object, which fire a UIEventTrigger's, UIButton's or
// UIToggle's delegates; a change of value fires onChange with `current` set, and typing into an input (StandIn.UI.Type)
// then submits it (onSubmit). The click and submit delegates a prefab or scene wires are the private `onClick` and
// `onSubmit` lists.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[SerializeField] internal float rectAlpha = 1;
	public float alpha { get { return rectAlpha; } set { rectAlpha = value; } }
	/// <summary>The nearest UIRect above this one.</summary>
	public UIRect parent
	{
		get
		{
			for (var t = transform.parent; t != null; t = t.parent)
			{
				var r = t.gameObject.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	[SerializeField] internal int mWidth = 100, mHeight = 100;
	[SerializeField] internal Color mColor = Color.white;
	public Color color { get { return mColor; } set { mColor = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] internal string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	[SerializeField] internal string mSpriteName = "";
	[SerializeField] internal UIAtlas mAtlas;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
}

public class UI2DSprite : UIWidget
{
	[SerializeField] internal Sprite mSprite;
	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public class UITexture : UIWidget
{
	[SerializeField] internal Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	[SerializeField] internal List<EventDelegate> onClick = new List<EventDelegate>();

	void Start() { }
	void OnClick()
	{
		if (!enabled) return;
		EventDelegate.Execute(onClick, ref current, this);
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	[SerializeField] internal bool mValue;
	[SerializeField] internal int group;
	[SerializeField] internal List<EventDelegate> onChange = new List<EventDelegate>();

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			// As in NGUI, a toggle reports changes only once it has started.
			if (!started) return;
			if (value && group != 0)
				foreach (var other in StandIn.Toggles.InGroup(group))
					if (other != this && other.mValue) { other.mValue = false; other.Changed(); }
			Changed();
		}
	}
	void Changed()
	{
		EventDelegate.Execute(onChange, ref current, this);
	}
	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && mValue) return;
		value = !value;
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	[SerializeField] internal string mValue = "";
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] internal List<EventDelegate> onSubmit = new List<EventDelegate>();
	public bool isSelected { get; set; }
	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == (value ?? "")) return;
			mValue = value ?? "";
			EventDelegate.Execute(onChange, ref current, this);
		}
	}
	internal void Submit()
	{
		EventDelegate.Execute(onSubmit, ref current, this);
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	[SerializeField] internal string mSelected = "";
	[SerializeField] internal List<EventDelegate> onChange = new List<EventDelegate>();
	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			EventDelegate.Execute(onChange, ref current, this);
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] internal float mValue = 1;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public float value
	{
		get { return mValue; }
		set
		{
			float v = value < 0 ? 0 : value > 1 ? 1 : value;
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }

public class UIGrid : MonoBehaviour
{
	[SerializeField] internal float cellWidth = 200, cellHeight = 200;
	[SerializeField] internal int maxPerLine;
	[SerializeField] internal bool vertical;
	[SerializeField] internal bool hideInactive = true;
	public bool repositionNow { get; set; }

	/// <summary>Lays the (active) children out in rows or columns, cellWidth by cellHeight apart.</summary>
	public void Reposition()
	{
		repositionNow = false;
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			var t = transform.GetChild(c);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			int along = maxPerLine > 0 ? i % maxPerLine : i, across = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = vertical ? new Vector3(across * cellWidth, -along * cellHeight, 0) : new Vector3(along * cellWidth, -across * cellHeight, 0);
			i++;
		}
	}
	void Start() { Reposition(); }
	void LateUpdate() { if (repositionNow) Reposition(); }
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragFinished;
	void OnDragEnd() { if (onDragFinished != null) onDragFinished(); }
}

public class UICenterOnChild : MonoBehaviour
{
	internal Transform centeredOn;
	/// <summary>Moves the panel above this object so that the target sits at the panel's origin.</summary>
	public void CenterOn(Transform target)
	{
		centeredOn = target;
		var panel = transform.parent;
		if (target == null || panel == null) return;
		Vector3 offset = panel.InverseTransformPoint(target.position);
		panel.localPosition = panel.localPosition - Vector3.Scale(offset, panel.localScale);
	}
}

public class UISpriteAnimation : MonoBehaviour { }

/// <summary>Passes the object's presses on to the target (a scene sets which events it forwards).</summary>
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onPress;
	void OnPress(bool pressed) { if (onPress && target != null) target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver); }
}

/// <summary>Runs its delegates when the pointer comes over the object (OnHover true) and when it leaves.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	void OnHover(bool isOver) { EventDelegate.Execute(isOver ? onHoverOver : onHoverOut, ref current, this); }
}

namespace StandIn
{
	static class Toggles
	{
		internal static IEnumerable<UIToggle> InGroup(int group)
		{
			foreach (var go in Engine.Objects)
				if (go.activeInHierarchy)
				{
					var t = go.GetComponent<UIToggle>();
					if (t != null && t.group == group) yield return t;
				}
		}
	}
}
