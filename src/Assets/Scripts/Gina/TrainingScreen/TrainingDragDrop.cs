/*
 * Drag-and-drop for training icons, built on NGUI's UIDragDropItem with its own drag, hit-testing
 * and release handling. An item either sits in an ActiveTrainingField, taking that field's icon
 * and slot, or is a source item that builds its own SlotData from the enclosing TrainingHex. When
 * a drag ends, a ray cast from the icon's screen position picks the deepest visible hit.
 * OnDragDropRelease then exchanges, sets or removes a training through TrainingScreenView or
 * TrainingSelectionPanel and plays the matching sound.
 */
using UnityEngine;
using System.Collections;
using com.gardedex.mma.shared.data;

// Complete edit of NGUI dragdrop item - added free movement
public class TrainingDragDrop : UIDragDropItem 
{
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private bool _activeTrainingField = false;

	private ActiveTrainingField _container;
	private TrainingScreenView _view;
	private TrainingSelectionPanel _panel;
	
	/// <summary>
	/// In an active field this instance is replaced in Start by the field's own slot object.
	/// </summary>
	private SlotData _slot = new SlotData();
	
	[SerializeField]
	private SoundsList.Sounds _trainingSetSound;
	[SerializeField]
	private SoundsList.Sounds _trainingRemoveSound;
	[SerializeField]
	private SoundsList.Sounds _trainingsExchangeSound;
	
	[SerializeField]
	private bool _removeEnabled = true;
	
	protected override void Start()
	{
		base.Start();

		// Release uses the view when one is found and otherwise falls back to the panel.
		_view = NGUITools.FindInParents<TrainingScreenView>(mTrans);
		_panel = NGUITools.FindInParents<TrainingSelectionPanel>(mTrans);
		
		if (_activeTrainingField)
		{
			_container = NGUITools.FindInParents<ActiveTrainingField>(mTrans);
			_icon = _container.GetIcon();
			_slot = _container.slot;
		}
		else
		{
			_slot.Intensification = 0;
			TrainingHex hex = NGUITools.FindInParents<TrainingHex>(mTrans);
			// Without a parent hex, the slot keeps Intensification 0 and its default ids.
			if (hex != null)
			{
				TrainingData td = hex.training;
				_slot.TrainingId = td.TrainingId;
				_slot.TrainingComboId = td.TrainingComboId;
			}
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		// The touch checks run only when both touches exist; a drag from another touch or key, or
		// while disabled, is then ignored.
		if (mTouch != null && UICamera.currentTouch != null)
		{
			if (!enabled || mTouch != UICamera.currentTouch || mTouch.key != UICamera.currentTouch.key) return;
		}
		
		// pixelSizeAdjustment turns the screen delta into UI units.
		if (mRoot != null) OnDragDropMove(delta * mRoot.pixelSizeAdjustment);
	}
	
	void OnDragEnd ()
	{
		if (!enabled || mTouch != UICamera.currentTouch) return;
		
		// The drop point is the icon's center rather than the pointer. It is projected to the
		// screen and cast as a ray up to 100 units against 3D colliders.
		Vector3 hexIconCenterPos = _icon.transform.position;
		Vector3 hexIconCenterScreen = Camera.main.WorldToScreenPoint(hexIconCenterPos);
		
		Ray ray = Camera.main.ScreenPointToRay(hexIconCenterScreen);
		RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
		
		GameObject hoveredItem = null;
		int hoveredItemDepth = -1;
		
		if (hits.Length > 0)
		{
			for (int i = 0; i < hits.Length; i++)
			{
				GameObject currentHit = hits[i].collider.gameObject;
				
				UIWidget currentHitWidget = currentHit.GetComponent<UIWidget>();
				// Check widgets visibility
				if (currentHitWidget != null)
				{
					// Hits on invisible widgets or outside a widget's hitCheck are skipped.
					// Non-widget hits are skipped when a parent rect has alpha below 0.001.
					if (!currentHitWidget.isVisible) continue;
					if (currentHitWidget.hitCheck != null && !currentHitWidget.hitCheck(hits[i].point)) continue;
				}
				
				// Check for panels that are hidden
				else
				{
					UIRect rect = NGUITools.FindInParents<UIRect>(currentHit);
					if (rect != null && rect.finalAlpha < 0.001f) continue;
				}

				int itemDepth = NGUITools.CalculateRaycastDepth(currentHit);
				
				// The remaining hit with the greatest raycast depth wins. With no hit, hoveredItem
				// stays null and the release counts as a drop on nothing.
				if (itemDepth > hoveredItemDepth)
				{
					hoveredItemDepth = itemDepth;
					hoveredItem = currentHit;
				}
			}
		}
				
		OnDragDropRelease(hoveredItem);
	}
	
	protected override void OnDragDropStart ()
	{
		if (mDragScrollView != null) mDragScrollView.enabled = false;
		
		// Disable the collider so that it doesn't intercept events
		if (mButton != null)
		{
			mButton.isEnabled = false;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = false;
		}
		else if (mCollider2D != null)
		{
			mCollider2D.enabled = false;
		}
		
		mTouch = UICamera.currentTouch;
		
		// Remember the parent and the root objects
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		
		// Re-parent the item
		if (UIDragDropRoot.root != null && !_activeTrainingField) mTrans.parent = UIDragDropRoot.root;
		
		// Calculate the offset of this object
		UIWidget w = GetComponent<UIWidget>();
		// The offset is the touch point relative to the widget's horizontal center and bottom
		// edge; for example, a click 0.2 right of center and 0.1 above the bottom gives (0.2,
		// 0.1).
		Vector3 clickPos = UICamera.current.GetComponent<Camera>().ScreenToWorldPoint(UICamera.currentTouch.pos);
		clickPos.x -= w.worldCenter.x;
		clickPos.y -= w.worldCorners[0].y;
		
		// The icon move waits until the end of the frame.
		StartCoroutine(LateChangePosition(clickPos));
		
		// Don't highlight this object as being interactable
		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null) tp.enabled = false;
		
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;

		NGUITools.MarkParentAsChanged(gameObject);
	}
	
	private IEnumerator LateChangePosition(Vector3 offsetPos)
	{
		yield return new WaitForEndOfFrame(); // to prevent two hexes from being placed
		
		Vector3 newPos = mTrans.position + offsetPos;
		// SpringPosition slides the icon toward the target converted into this object's local
		// space, with strength 10.
		SpringPosition.Begin(_icon.cachedGameObject, gameObject.transform.InverseTransformPoint(newPos), 10);
	}
	
	protected override void OnDragDropRelease (GameObject surface)
	{
		if (mButton != null)
		{
			mButton.isEnabled = true;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = true;
		}
		else if (mCollider2D != null)
		{
			mCollider2D.enabled = true;
		}
		
		ActiveTrainingField containerOfSurface = (surface) ? NGUITools.FindInParents<ActiveTrainingField>(surface) : null;
		
		if (_activeTrainingField)
		{
			// A field item always snaps its container back before the drop is handled.
			_container.ResetContainerPosition();
		}

		if (containerOfSurface != null && containerOfSurface.isEnabled)
		{
			// Dropping a field item on a different field exchanges the two trainings; dropping it
			// on its own field does nothing more. A source item sets its slot into the target
			// field.
			if (_container != null)
			{
				if (_container != containerOfSurface)
				{
					_view.ChangeTrainings(_container, containerOfSurface);
					Gina.Instance.soundManager.Play(_trainingsExchangeSound);
				}
			}
			else
			{
				if (_view != null)
					_view.SetActiveTraining(containerOfSurface, _slot, -1);
				else
					_panel.SetActiveTraining(containerOfSurface, _slot, -1);
				Gina.Instance.soundManager.Play(_trainingSetSound);
			}
		}
		else // dropped on nothing
		{
			// Dropping a field item on nothing removes its training unless RemoveEnabled(false)
			// was called.
			if (_activeTrainingField && _removeEnabled)
			{
				_view.RemoveTraining(_container);
				Gina.Instance.soundManager.Play(_trainingRemoveSound);
			}
		}
		
		// Source items whose name contains Clone are destroyed after the drop, since Unity names
		// instantiated copies with "(Clone)".
		if (!_activeTrainingField && gameObject.name.Contains("Clone"))
		{
			NGUITools.Destroy(gameObject);
		}
				
		// Parent, grid and table are looked up again because the item may have been re-parented
		// when the drag started.
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		
		NGUITools.MarkParentAsChanged(gameObject);
	}
	
	public void RemoveEnabled(bool enable)
	{
		_removeEnabled = enable;
	}
}
