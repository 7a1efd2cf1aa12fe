/*
 * A UIGrid that keeps childList, a snapshot of all direct children including inactive ones,
 * refreshed on Awake and after Reposition. It can also chain the top anchors of the active
 * children's UIWidgets, so each hangs below the previous active child.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyGrid : UIGrid
{
	public List<Transform> childList = new List<Transform>();

	void Awake()
	{
		UpdateChildList();
	}

	/// <summary>
	/// Because this method hides Reposition with new rather than overriding it, a call through a
	/// UIGrid reference runs only the base version and leaves childList stale.
	/// </summary>
	public new void Reposition()
	{
		base.Reposition();
		UpdateChildList();
	}

	public void UpdateChildList()
	{
		childList.Clear();
		foreach (Transform child in transform)
		{
			childList.Add(child);
		}
	}

	public void AnchorVerticallyAllChildren()
	{
		UpdateChildList();
		AttachAnchors();
	}

	public void AttachAnchors()
	{
		Transform previous = null;
		for (int i = 0; i < childList.Count; i++)
		{
			if (!childList[i].gameObject.activeSelf)
				continue;
			UIWidget widget = childList[i].GetComponent<UIWidget>();
			if (widget != null)
			{
				// The first active child gets a null target. With children A active, B inactive
				// and C active, C anchors to A. A child without a widget still becomes the
				// previous one.
				widget.topAnchor.target = previous;
				widget.topAnchor.Set(0f, 0f);
				widget.ResetAnchors();
				widget.UpdateAnchors();
			}
			previous = childList[i];
		}
	}
}
