/*
 * Scales up whichever child a UICenterOnChild has centred and tweens the other children back down,
 * then raises onChange and optionally lights the matching indicator ball. Update polls
 * centeredObject every frame and compares it with the cached _selected, so any centring that does
 * not also update _selected is picked up there a frame later. UpdateChildList must run before
 * rescaling, because the _childs and _childsTweenScale lists must hold the current children in
 * matching order. Navigation methods work on sibling indices and on how many children are active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScrollViewScaleCenteredChild : MonoBehaviour {

	private UIScrollView _scrollView;
	/// <summary>
	/// Last centred object seen. Setting it straight after a centring call stops Update from
	/// rescaling and raising onChange a second time.
	/// </summary>
	private GameObject _selected;
	/// <summary>
	/// Child that most recently received the scale-up tween.
	/// </summary>
	private GameObject _rescaled;
	private UICenterOnChild _centerOnChild;
	/// <summary>
	/// Kept index-aligned with _childsTweenScale, and every child is expected to carry a
	/// TweenScale.
	/// </summary>
	private List<GameObject> _childs = new List<GameObject>();
	private List<TweenScale> _childsTweenScale = new List<TweenScale>();
	private SoundsList.Sounds _centerOnChildSound = SoundsList.Sounds.CENTER_ON_CHILD;
	public bool IsActiveBallLabel = false;
	[SerializeField]
	private BallLabelController _ballController;

	/// <summary>
	/// Starts with an empty delegate so it can be invoked without a null check.
	/// </summary>
	public event Action onChange = delegate { };

	// Use this for initialization
	void Awake () {
		Init();
	}

	public void Init()
	{
		_scrollView = GetComponent<UIScrollView>();
		_centerOnChild = GetComponent<UICenterOnChild>();
	}

	// Update is called once per frame
	void Update () {
		// A new centred object, which may be null, triggers the scale tweens, the change event and
		// the ball indicator update once.
		if(_selected != _centerOnChild.centeredObject)
		{
			RescaleObjects();
			onChange();
			_selected = _centerOnChild.centeredObject;

			if(IsActiveBallLabel)
			{
				int selectedIndex = 0;
				// When _selected is not among the children, the index stays 0 and the first ball
				// is lit.
				for (int i = 0; i < gameObject.transform.childCount; i++)
				{
					GameObject child = gameObject.transform.GetChild(i).gameObject;
					if(child == _selected)
					{
						selectedIndex = i;
					}
				}
				_ballController.ActiveBall(selectedIndex);
			}
		}
		_selected = _centerOnChild.centeredObject;
	}

	void RescaleObjects()
	{
		// Plays the tween forward on the centred child and in reverse on the rest. The centring
		// sound therefore plays only when a listed child is centred.
		for (int i = 0; i < _childs.Count; i++) 
		{
			if(_childs[i] == _centerOnChild.centeredObject)
			{
				_childsTweenScale[i].PlayForward();
				_rescaled = _childs[i].gameObject;
				Gina.Instance.soundManager.Play(_centerOnChildSound);
			}
			else
			{
				_childsTweenScale[i].PlayReverse();
			}
		}
	}

	/// <summary>
	/// Same selection as RescaleObjects, but it jumps straight to the tween end values instead of
	/// animating.
	/// </summary>
	void InstantRescaleObjects()
	{
		for (int i = 0; i < _childs.Count; i++) 
		{
			if(_childs[i] == _centerOnChild.centeredObject)
			{
				_childs[i].transform.localScale = _childsTweenScale[i].to;
				_rescaled = _childs[i].gameObject;
			}
			else
			{
				// A tween last played forward is reset to its start. One played in reverse has a
				// negative amountPerDelta, so its start scale is copied in directly.
				if(_childsTweenScale[i].amountPerDelta >= 0)
				{
					_childsTweenScale[i].ResetToBeginning();
				} else {
					_childs[i].transform.localScale = _childsTweenScale[i].from;
				}
			}
		}
	}

	/// <summary>
	/// Only the cached selection is returned to scale 1. The other children keep their current
	/// scale.
	/// </summary>
	public void Reset()
	{
		if(_selected != null)
		{
			_selected.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Rebuilds both lists from the current hierarchy. Call it after adding, removing or reordering
	/// children.
	/// </summary>
	public void UpdateChildList()
	{
		_childs.Clear();
		_childsTweenScale.Clear();
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			_childs.Add(child);
			_childsTweenScale.Add(child.GetComponent<TweenScale>());
		}
	}

	public void CenterOnMostLeftChild()
	{
		Transform mostLeft = null;
		// Picks the child with the smallest local x. On equal x values the earlier sibling wins.
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			if(mostLeft == null)
			{
				mostLeft = child.transform;
			}
			if(child.transform.localPosition.x < mostLeft.localPosition.x)
			{
				mostLeft = child.transform;
			}
		}
		// Does nothing when the cached child list is empty, even if the transform has children.
		if(_childs.Count > 0)
		{
			_centerOnChild.CenterOn(mostLeft);
			_selected = _centerOnChild.centeredObject;
			RescaleObjects();
			onChange();
		}
	}

	/// <summary>
	/// With no target it falls back to the leftmost child, as CenterOnMostLeftChild does, but it
	/// snaps without animation.
	/// </summary>
	public void InstantCenterOn(Transform target = null)
	{
		if(target == null)
		{
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				if(target == null)
				{
					target = child.transform;
				}
				if(child.transform.localPosition.x < target.localPosition.x)
				{
					target = child.transform;
				}
			}
		}

		_centerOnChild.InstantCenterOn(target);
		_selected = target.gameObject;
		InstantRescaleObjects();
		onChange();
	}

	public void CenterOnRescaledChild()
	{
		_centerOnChild.CenterOn(_rescaled.transform);
	}

	/// <summary>
	/// Matches by exact name. If several children share the name, the last one wins. Unlike the
	/// Transform overload, this one does not raise onChange.
	/// </summary>
	public void CenterOnChild(string childName)
	{
		Transform child = null;
		for (int i = 0; i < base.transform.childCount; i++)
		{
			Transform o = base.transform.GetChild(i);
			if(o.name == childName)
			{
				child = o;
			}

		}
		_centerOnChild.CenterOn(child);
		_selected = _centerOnChild.centeredObject;
		RescaleObjects();
	}

	internal void CenterOnChild(Transform child)
	{
		_centerOnChild.CenterOn(child);
		_selected = _centerOnChild.centeredObject;
		RescaleObjects();
		onChange();
	}

	public void ResetScrollView()
	{
		_selected = null;
		UpdateChildList();
	}

	/// <summary>
	/// Returns the literal text "null" when nothing is centred, so callers always get a string.
	/// </summary>
	public string GetCenteredObjectName()
	{
		if(_centerOnChild.centeredObject != null)
		{
			return _centerOnChild.centeredObject.name;
		}
		return "null";
	}

	public GameObject GetCenteredObject()
	{
		if(_centerOnChild.centeredObject != null)
		{
			return _centerOnChild.centeredObject;
		}
		return null;
	}

	public string GetRescaledObjectName()
	{
		if(_rescaled != null)
		{
			return _rescaled.name;
		}
		return "null";
	}

	/// <summary>
	/// Indicator balls are counted only from active children, and the selected ball is lit only if
	/// its sibling index falls within that count.
	/// </summary>
	public void CreateBalls()
	{
		int activeCount = 0;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			if(gameObject.transform.GetChild(i).gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		_ballController.CreateBalls(activeCount);
		if(_selected != null)
		{
			int selectedIndex = 0;
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				if(child == _selected)
				{
					selectedIndex = i;
				}
			}
			if(selectedIndex < activeCount)
			{
				_ballController.ActiveBall(selectedIndex);
			}
		}
	}

	/// <summary>
	/// Same as CreateBalls without recreating the balls, for refreshing the highlight alone.
	/// </summary>
	public void UpdateBalls()
	{
		int activeCount = 0;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			if(gameObject.transform.GetChild(i).gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		if(_selected != null)
		{
			int selectedIndex = 0;
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameObject child = gameObject.transform.GetChild(i).gameObject;
				if(child == _selected)
				{
					selectedIndex = i;
				}
			}
			if(selectedIndex < activeCount)
			{
				_ballController.ActiveBall(selectedIndex);
			}
		}
	}

	/// <summary>
	/// Only requests the move. Update then notices the new centred object and updates _selected,
	/// the scales and onChange.
	/// </summary>
	public void CenterOnNext()
	{
		int selectedIndex = 0;
		int activeCount = 0;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			if(child == _selected)
			{
				selectedIndex = i;
			}
			if(gameObject.transform.GetChild(i).gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		// Treats the first activeCount siblings as the active ones. Example: 4 children all
		// active, with selection at index 2, gives 2 < 3, so index 3 is centred. At index 3
		// nothing happens.
		if(selectedIndex < activeCount - 1)
		{
			GameObject next = gameObject.transform.GetChild(selectedIndex + 1).gameObject;
			_centerOnChild.CenterOn(next.transform);
		}
	}

	public void CenterOnBefore()
	{
		int selectedIndex = 0;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			if(child == _selected)
			{
				selectedIndex = i;
			}
		}
		// An unknown selection counts as index 0, so nothing moves.
		if(selectedIndex > 0)
		{
			GameObject before = gameObject.transform.GetChild(selectedIndex - 1).gameObject;
			_centerOnChild.CenterOn(before.transform);
		}
	}

	public void CenterOnFirst()
	{
		// Throws if there are no children.
		GameObject first = gameObject.transform.GetChild(0).gameObject;
		_centerOnChild.CenterOn(first.transform);
	}

	public bool CheckNext()
	{
		int selectedIndex = 0;
		int activeCount = 0;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			if(child == _selected)
			{
				selectedIndex = i;
			}
			if(gameObject.transform.GetChild(i).gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		// Uses the same bound as CenterOnNext, so a true result means CenterOnNext will move.
		return selectedIndex < activeCount - 1;
	}

	public bool CheckBefore()
	{
		int selectedIndex = 0;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			if(child == _selected)
			{
				selectedIndex = i;
			}
		}
		return selectedIndex > 0;
	}
}
