/*
 * Fills a fixed pool of grid rows from the controller's message collection: the first rows get one
 * message each and are shown, and the remaining rows are hidden. The rows are stacked by anchoring
 * each row's top to a sprite at the bottom of the row before it. A trash button takes its row out
 * of that chain, hides it, drops it from the grid's child list and marks its message read through
 * the controller. Init must run before UpdateView, because the controller is only cached there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;


public class MessageCenterScreenView : View
{
	/// <summary>
	/// Assigned only by Init; UpdateView, CheckIfClearAllEnabled and OnTrashButtonClick all
	/// dereference it.
	/// </summary>
	private MessageCenterScreenController _controller;	

	[SerializeField]
	private UIButton _clearAll;

	[SerializeField]
	private Tab _messageCenterTab;

	[SerializeField]
	private UIScrollView _scrollView;
	public MyGrid myGrid;

	[SerializeField]
	private UILabel _noMessageInfoLabel;

	/// <summary>
	/// Rebuilt on each UpdateView from the grid's children, so index i matches myGrid.childList[i]
	/// at that moment; trashing a row later removes it from childList but not from this list.
	/// </summary>
	public List<MessageBar> messageBars = new List<MessageBar>();
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

    public override void UpdateView()
	{
		Gina.GetInstance().actualView = this;

		// The collection is read once here and used for both the empty label and the row fill
		// below.
		MessagesCollection messagesCollection = _controller.GetData();
		CheckIfClearAllEnabled();

		// Cleared and refilled below so the two lists stay index-aligned.
		messageBars.Clear();
		myGrid.Reposition();
		AttachAnchors();

		NGUITools.SetActive(_noMessageInfoLabel.gameObject, (messagesCollection.MessagesCount == 0));

		for (int i = 0; i < myGrid.childList.Count; i++)
			messageBars.Add(myGrid.childList[i].GetComponent<MessageBar>());

		// The number of rows is fixed by the grid. For example, with 5 rows and 3 messages, rows
		// 0–2 get messages 0–2 and are shown, and rows 3–4 are hidden. Messages beyond the row
		// count are not displayed.
		for (int i = 0; i < myGrid.childList.Count; i++)
		{
			if(i < messagesCollection.MessagesCount)
			{
				messageBars[i].Init(messagesCollection.GetMessageByIdx(i), _controller);
				NGUITools.SetActive(myGrid.childList[i].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(myGrid.childList[i].gameObject, false);
			}
		}

		// Scrolls back to the start after the content has changed.
		myGrid.gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	private void AttachAnchorsAfterReposition()
	{
		StartCoroutine(LateAttachAnchors());
	}

	/// <summary>
	/// Waits for three end-of-frame points before re-anchoring the grid.
	/// </summary>
	IEnumerator LateAttachAnchors()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		myGrid.AttachAnchors();
	}

    /// <summary>
    /// Queries the controller again, so the button reflects the current count even when called
    /// outside UpdateView.
    /// </summary>
    public void CheckIfClearAllEnabled()
    {
		if (_controller.GetData().MessagesCount == 0)
		{
			_clearAll.isEnabled = false;
		}
		else
		{
			_clearAll.isEnabled = true;
		}
    }

	/// <summary>
	/// Caches the controller from the same GameObject on the first call only.
	/// </summary>
	public void Init()
	{
		if (_controller == null)
		{
			_controller = GetComponent<MessageCenterScreenController>();
		}
	}

	/// <summary>
	/// Must be raised by a button whose parent is a grid row, since it reads UIButton.current. If
	/// another row follows, that row's top anchor moves to the previous row's objectToAnchor (or is
	/// cleared when the trashed row was first), and the trashed row is anchored under the last row.
	/// For example, with rows A,B,C and B trashed, C anchors to A, B anchors to C, then B is hidden
	/// and removed, leaving A,C. Trashing the last row only hides and removes it.
	/// </summary>
	public void OnTrashButtonClick()
	{
		// Get parent of current Button
		GameObject parentCell = UIButton.current.transform.parent.gameObject;

		// Get MessageBar from prefab
		MessageBar messageBar = parentCell.GetComponent<MessageBar>();

		// Get MessageBar from last cell
		MessageBar lastMessageBar = myGrid.childList[myGrid.childList.Count - 1].GetComponent<MessageBar>();

		// Find index of parent cell
		for (int i = 0; i < myGrid.childList.Count; i++)
		{
			if (myGrid.childList[i] == parentCell.transform)
			{
				// Check if in the list is next element
				if (i + 1 < myGrid.childList.Count)
				{
					UIWidget currentEntry = myGrid.childList[i].GetComponent<UIWidget>();
					UIWidget nextEntry = myGrid.childList[i + 1].GetComponent<UIWidget>();

					Transform target;

					// With a previous row, the following row closes the gap by anchoring directly
					// to it with zero offset.
					if (i > 0)
					{
						// Parent cell is not first one
						// Set new topAnchor to next entry
						target = myGrid.childList[i - 1].GetComponent<MessageBar>().objectToAnchor;
						nextEntry.topAnchor.target = target;
						nextEntry.topAnchor.Set(0f, 0f);
                        nextEntry.ResetAnchors();
                        nextEntry.UpdateAnchors();
					}
					else
					{
						// Parent cell is first one
						// Set new topAnchor to next entry
						nextEntry.topAnchor.target = null;
					}

					// Move Current entry to the bottom
					target = lastMessageBar.objectToAnchor;
					currentEntry.topAnchor.target = target;
					currentEntry.topAnchor.Set(0f, 0f);
					currentEntry.ResetAnchors();
					currentEntry.UpdateAnchors();

					// Only removing the first row resets the scroll view.
					if (i == 0)
					{
						// Current cell is first one, need to coorect sratanchor position of ScrollBar
						_scrollView.ResetPosition();
					}
				}
				// Hide parent cell
				NGUITools.SetActive(parentCell, false);
				// Removing the row from childList keeps later AttachAnchors passes and index
				// lookups from reaching the hidden row.
				myGrid.childList.Remove(parentCell.transform);

				// Mark as read
				_controller.ReadMessage(messageBar.GetMessage());
			}
		}
	}  

	/// <summary>
	/// Anchors every row after the first to the "SteelBarBottom_Sprite" under its predecessor's
	/// "MessageExtend_Sprite", with zero offset. The first row keeps its current anchor target and
	/// is only reset and updated. Both sprite names must exist on each row, or the chained
	/// FindChild call fails.
	/// </summary>
	public void AttachAnchors()
	{
		for (int i = 0; i < myGrid.childList.Count; i++)
		{
			if (i > 0)
			{
				UIWidget childWidget = myGrid.childList[i].GetComponent<UIWidget>();
				Transform myTarget = myGrid.childList[i - 1].FindChild("MessageExtend_Sprite").FindChild("SteelBarBottom_Sprite");
				childWidget.topAnchor.target = myTarget;
				childWidget.topAnchor.Set(0f, 0f);
				childWidget.ResetAnchors();
				childWidget.UpdateAnchors();
			}
			else
			{
				UIWidget firstChildWidget = myGrid.childList[i].GetComponent<UIWidget>();
				firstChildWidget.ResetAnchors();
				firstChildWidget.UpdateAnchors();
			}
		}
	}

	/// <summary>
	/// Resets each bar's tween and then refreshes the grid's child list.
	/// </summary>
	internal void RepositionGrid()
	{
		for (int i = 0; i < messageBars.Count; i++)
		{
			messageBars[i].ResetTween();
		}
		myGrid.UpdateChildList();
	}


	/// <summary>
	/// Only deactivates the bars' GameObjects; childList and messageBars keep their entries.
	/// </summary>
	internal void HideAllMessageBars()
	{
		for (int i = 0; i < messageBars.Count; i++)
		{
			NGUITools.SetActive(messageBars[i].gameObject, false);
		}
	}
}
