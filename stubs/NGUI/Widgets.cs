// Stand-in for NGUI: rects, widgets (label, sprite, texture), panels, atlases and the UI root.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
		public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	protected float mAlpha = 1f;

	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	public float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return alpha * (p != null ? p.finalAlpha : 1f);
		}
	}

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
				t = t.parent;
			}
			return null;
		}
	}

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t; rightAnchor.target = t; bottomAnchor.target = t; topAnchor.target = t;
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left); bottomAnchor.Set(t, 0f, bottom); rightAnchor.Set(t, 1f, right); topAnchor.Set(t, 1f, top);
	}

	/// <summary>
	/// The four anchor methods below do nothing in this stub, so anchors set above never move the
	/// rect; in NGUI they recompute the rect from its anchor targets.
	/// </summary>
	public void ResetAnchors() { }
	public void ResetAndUpdateAnchors() { }
	public void UpdateAnchors() { }
	public void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
	public delegate bool HitCheck(Vector3 worldPos);
	public enum AspectRatioSource { Free, BasedOnHeight }
	public enum Pivot { Center }

	public HitCheck hitCheck;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	protected Color mColor = Color.white;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return Pivot.Center; } }
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public Vector3 worldCenter { get { return transform.position; } }

	/// <summary>
	/// The corners here ignore the transform's rotation and scale and use the size in pixels as
	/// world units; NGUI maps the local corners through the transform.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector3 c = transform.position;
			float w = mWidth * 0.5f, h = mHeight * 0.5f;
			return new Vector3[] {
				new Vector3(c.x - w, c.y - h, c.z), new Vector3(c.x - w, c.y + h, c.z),
				new Vector3(c.x + w, c.y + h, c.z), new Vector3(c.x + w, c.y - h, c.z) };
		}
	}

	/// <summary>
	/// Empty in this stub; NGUI's MakePixelPerfect snaps the widget's position and size to whole
	/// pixels, and its MarkAsChanged flags the widget so its panel rebuilds the geometry.
	/// </summary>
	public void MakePixelPerfect() { }
	public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow }
	public enum Overflow { ShrinkContent }

	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get; set; } = 16;
	public Overflow overflowMethod { get; set; }
	public int maxLineCount { get; set; }
	public Effect effectStyle { get; set; }
	public Color effectColor { get; set; } = Color.black;
	public Vector2 effectDistance { get; set; } = new Vector2(1f, 1f);

	protected internal override string Describe(out string text) { text = mText; return "label"; }
}

public class UISprite : UIWidget
{
	static UIAtlas blankAtlas;

	UIAtlas mAtlas;
	string mSpriteName = "";

	public float fillAmount { get; set; } = 1f;

	// A sprite always draws from an atlas; the art is not in the repo, so an unset one is a blank atlas.
	public UIAtlas atlas
	{
		get
		{
			if (mAtlas != null) return mAtlas;
			if (blankAtlas == null) blankAtlas = new GameObject("BlankAtlas").AddComponent<UIAtlas>();
			return blankAtlas;
		}
		set { mAtlas = value; }
	}

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	public UISpriteData GetAtlasSprite() { return atlas.GetSprite(mSpriteName); }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIPanel : UIRect
{
	public int depth { get; set; }
	/// <summary>
	/// The width and view size are fixed numbers here; NGUI's UIPanel takes them from its clip
	/// region or from the screen.
	/// </summary>
	public float width { get { return 1280f; } }
	public Vector2 GetViewSize() { return new Vector2(1280f, 720f); }
}

public class UISpriteData
{
	public string name = "";
	public int width;
	public int height;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;

	public void SetPadding(int left, int bottom, int right, int top)
	{
		paddingLeft = left; paddingBottom = bottom; paddingRight = right; paddingTop = top;
	}
}

public class UIAtlas : MonoBehaviour
{
	List<UISpriteData> mSprites = new List<UISpriteData>();
	UIAtlas mReplacement;

	public List<UISpriteData> spriteList { get { return mReplacement != null ? mReplacement.spriteList : mSprites; } }
	public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList)
			if (sd.name == name) return sd;
		return null;
	}

	public BetterList<string> GetListOfSprites(string match)
	{
		BetterList<string> list = new BetterList<string>();
		foreach (UISpriteData sd in spriteList)
			if (string.IsNullOrEmpty(match) || sd.name.ToLower().Contains(match.ToLower())) list.Add(sd.name);
		return list;
	}
}

public class UIRoot : MonoBehaviour
{
	/// <summary>
	/// Always 1 in this stub; NGUI's UIRoot computes it from the screen height and the root's
	/// scaling settings.
	/// </summary>
	public float pixelSizeAdjustment { get { return 1f; } }
}
