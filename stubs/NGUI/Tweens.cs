// Stand-in for NGUI: tweens (position, alpha, scale, rotation, width, height) that run on the frame loop and then call onFinished.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public static UITweener current;

	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mAmountPerDelta = 1000f;
	float mDuration;
	float mFactor;

	public float tweenFactor { get { return mFactor; } }

	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	protected void Start() { Update(); }

	// Advances by the frame's time; at the end applies the last value, disables itself and runs onFinished.
	protected void Update()
	{
		float delta = mStarted ? Time.deltaTime : 0f;
		mStarted = true;
		mFactor += amountPerDelta * delta;
		// A run always stops here after one pass, because this stub has no tween style; NGUI's
		// UITweener restarts the tween for its Loop style and turns it back for PingPong.
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp(mFactor, 0f, 1f);
			Sample(mFactor);
			enabled = false;
			if (current != this)
			{
				UITweener before = current;
				current = this;
				List<EventDelegate> list = onFinished;
				onFinished = new List<EventDelegate>();
				try { EventDelegate.Execute(list); }
				finally
				{
					foreach (EventDelegate ed in list)
						if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed);
					current = before;
				}
			}
		}
		else Sample(mFactor);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public void SetOnFinished(EventDelegate del) { onFinished.Clear(); EventDelegate.Add(onFinished, del); }
	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

	protected virtual void OnUpdate(float factor) { }

	/// <summary>
	/// The factor goes straight to OnUpdate, so motion is linear here; NGUI's UITweener first
	/// reshapes it with the tween's method and its animation curve.
	/// </summary>
	void Sample(float factor) { OnUpdate(factor); }

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = NGUITools.AddMissingComponent<T>(go);
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.enabled = true;
		return comp;
	}

	protected static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
	protected static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		Vector3 e = Lerp(from, to, factor);
		transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect target
	{
		get
		{
			UIRect r = GetComponent<UIRect>();
			return r != null ? r : GetComponentInChildren<UIRect>();
		}
	}

	public float value
	{
		get { UIRect r = target; return r != null ? r.alpha : 1f; }
		set { UIRect r = target; if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor) { value = Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.OnUpdate(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.width = Mathf.RoundToInt(Lerp(from, to, factor));
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.RoundToInt(Lerp(from, to, factor));
	}
}
