// Stand-in for NGUI: buttons, toggles, inputs, bars, scroll views, grids, drag and drop, springs, camera, text list, sound and localize components.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Pressed, Disabled }

	public Color disabledColor = Color.grey;

	protected State mState = State.Normal;
	protected Color mDefaultColor = Color.white;

	public State state { get { return mState; } }
	public Color defaultColor { get { return mDefaultColor; } set { mDefaultColor = value; } }

	public virtual void SetState(State state, bool instant) { mState = state; UpdateColor(instant); }

	/// <summary>
	/// The instant argument is ignored and the colour is set at once on this object's widget;
	/// NGUI's UIButtonColor tweens the colour of its tween target unless instant is true.
	/// </summary>
	public void UpdateColor(bool instant)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null && !(w is UILabel)) w.color = mState == State.Disabled ? disabledColor : mDefaultColor;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (mState != State.Disabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string pressedSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;
	bool mIsEnabled = true;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null && mState == State.Normal) sprite.spriteName = value;
		}
	}

	/// <summary>
	/// This stub keeps a private flag, whereas NGUI's UIButton derives isEnabled from the button's
	/// collider and enables or disables that collider in the setter.
	/// </summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value) return;
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}

	protected internal override string Describe(out string text) { text = isEnabled ? null : "disabled"; return "button"; }
}

public class UIToggle : MonoBehaviour
{
	/// <summary>
	/// A plain property here: setting value runs no onChange and shows no checkmark, unlike NGUI's
	/// UIToggle, whose setter does both.
	/// </summary>
	public bool value { get; set; }

	void OnClick() { value = !value; }

	protected internal override string Describe(out string text) { text = value ? "on" : "off"; return "toggle"; }
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	// The label showing the value (left unfilled by the scene fill: only the start sets it, where the code reads the label).
	[System.NonSerialized] public UILabel label;

	public string value { get { return mValue; } set { mValue = value ?? ""; if (label != null) label.text = mValue; } }

	protected internal override string Describe(out string text) { text = mValue; return "input"; }
	protected internal override bool ConsoleType(string text) { value = text; return true; }
}

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp(value, 0f, 1f);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	public float alpha
	{
		get
		{
			if (foregroundWidget != null) return foregroundWidget.alpha;
			if (backgroundWidget != null) return backgroundWidget.alpha;
			return 1f;
		}
	}

	protected internal override string Describe(out string text)
	{
		text = mValue.ToString("0.00", CultureInfo.InvariantCulture);
		return "bar";
	}
}

public class UISlider : UIProgressBar
{
	// The console's `type` on a slider: the thumb dragged to that value.
	protected internal override bool ConsoleType(string text) { value = float.Parse(text, CultureInfo.InvariantCulture); return true; }
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	/// <summary>
	/// Fixed values and empty bodies: NGUI's UIScrollView works these out from the panel and
	/// content bounds and moves the content, and RestrictWithinBounds returns true when it had to
	/// move it.
	/// </summary>
	public bool isDragging { get { return false; } }
	public bool shouldMoveVertically { get { return true; } }

	public void ResetPosition() { }
	public bool RestrictWithinBounds(bool instant) { return false; }
	public void DisableSpring() { SpringPanel sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }
	public void UpdatePosition() { }
	public void OnScrollBar() { }
}

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic }

	public Sorting sorting = Sorting.None;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public bool repositionNow { set { if (value) Reposition(); } }

	// Active children, in hierarchy order or sorted by name.
	public virtual List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.gameObject.activeSelf) list.Add(c);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	/// <summary>
	/// Empty in this stub, so no child is moved; NGUI's UIGrid lays the children out in cells of
	/// cellWidth by cellHeight.
	/// </summary>
	public virtual void Reposition() { }
}

public class UITable : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>
	/// Only records the target; NGUI's UICenterOnChild also springs the panel so the target ends up
	/// centred.
	/// </summary>
	public void CenterOn(Transform target) { mCenteredObject = target != null ? target.gameObject : null; }

	// Enabled with nothing centred, it centres the child nearest the panel's centre: at the start position, the first active one.
	void OnEnable()
	{
		if (mCenteredObject != null) return;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) { CenterOn(child); return; }
	}
	public void InstantCenterOn(Transform target) { CenterOn(target); }
}

public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 100;

	List<string> mLines = new List<string>();

	public float scrollValue { get; set; }

	public void Add(string text)
	{
		mLines.Add(text);
		while (paragraphHistory > 0 && mLines.Count > paragraphHistory) mLines.RemoveAt(0);
		Rebuild();
	}

	public void Clear() { mLines.Clear(); Rebuild(); }

	// NGUI's text list writes its paragraphs into its label (textLabel, the label on the same object).
	void Rebuild()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = string.Join("\n", mLines);
	}
}

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public Trigger trigger = Trigger.OnClick;
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start() { OnLocalize(); }
	void OnEnable() { OnLocalize(); }

	internal void OnLocalize()
	{
		if (string.IsNullOrEmpty(key)) return;
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null) lbl.text = Localization.Get(key);
	}
}

public class UICamera : MonoBehaviour
{
	public delegate void OnScreenResize();

	public class MouseOrTouch
	{
		public KeyCode key;
		public Vector2 pos;
		public Vector2 delta;
	}

	public static OnScreenResize onScreenResize;
	public static UICamera current;
	public static MouseOrTouch currentTouch;
}

public class UIDragScrollView : MonoBehaviour { }

public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	void OnEnable() { root = transform; }
	void OnDisable() { if (root == transform) root = null; }
}

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None, Horizontal }

	public Restriction restriction = Restriction.None;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected Collider2D mCollider2D;
	protected UIButton mButton;
	protected UIRoot mRoot;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected UICamera.MouseOrTouch mTouch;
	protected UIDragScrollView mDragScrollView;

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mCollider2D = GetComponent<Collider2D>();
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected virtual void OnDragDropStart()
	{
		if (mButton != null) mButton.isEnabled = false;
		mTouch = UICamera.currentTouch;
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		if (restriction == Restriction.Horizontal) delta = new Vector2(delta.x, 0f);
		mTrans.localPosition = mTrans.localPosition + (Vector3)delta;
	}

	/// <summary>
	/// The surface is ignored and the item always returns to its old parent; NGUI reparents the
	/// item under a UIDragDropContainer found on the surface.
	/// </summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mButton != null) mButton.isEnabled = true;
		mTouch = null;
		if (mParent != null) mTrans.parent = mParent;
	}

	// Console `drag PATH TARGET`: a press on this item, a drag, and a release over `target`.
	protected internal override bool ConsoleDrag(GameObject target)
	{
		if (mTrans == null) mTrans = transform;
		if (UICamera.current == null)
		{
			UICamera[] cams = FindObjectsOfType<UICamera>();
			if (cams.Length > 0) UICamera.current = cams[0];
			else
			{
				Transform top = transform;
				while (top.parent != null) top = top.parent;
				UICamera.current = top.gameObject.AddComponent<UICamera>();
			}
		}
		NGUITools.AddMissingComponent<Camera>(UICamera.current.gameObject);
		NGUITools.AddMissingComponent<UIWidget>(gameObject);
		Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
		UICamera.MouseOrTouch touch = new UICamera.MouseOrTouch();
		touch.pos = new Vector2(p.x, p.y);
		touch.delta = Vector2.zero;
		UICamera.currentTouch = touch;
		OnDragDropStart();
		OnDragDropMove(Vector2.zero);
		OnDragDropRelease(target);
		UICamera.currentTouch = null;
		return true;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;
	public Vector3 target;
	public float strength = 10f;

	// Moves the panel at once; onFinished (set by the caller after Begin) runs on the next Update.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(go);
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		go.transform.localPosition = pos;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		enabled = false;
		OnFinished f = onFinished;
		if (f != null) f();
	}
}

public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	/// <summary>
	/// Places the object at the target at once, then turns itself off on its first Update; NGUI's
	/// SpringPosition moves it there over several frames.
	/// </summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = NGUITools.AddMissingComponent<SpringPosition>(go);
		sp.target = pos;
		sp.strength = strength;
		go.transform.localPosition = pos;
		sp.enabled = true;
		return sp;
	}

	void Update() { enabled = false; }
}
