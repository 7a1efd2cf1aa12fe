/*
 * Makes a horizontal NGUI scroll view act as a two-position panel that springs fully to one end.
 * On release it uses the sign of the last drag delta, and a click toggles to the side opposite the
 * current position. Update eases the scroll bar value toward the target each frame, snaps when
 * close and stops. A new press cancels the spring.
 */
using UnityEngine;

public class ShowHidePanel : MonoBehaviour
{
	UIScrollView _scroll;
	bool _isVisible;
	Vector3 _startPosition;
	Vector3 _endPosition;
	bool _spring = false;
	public float _springStrength = 0.2f;
	float _destinationValue;
    Vector2 _lastDelta;
	public AudioClip _movePanelSound;
	
	void Awake()
	{
		// Expects a UIScrollView with a horizontal scroll bar among the parents.
		_scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		_scroll.onDragFinished += new UIScrollView.OnDragNotification(OnDragFinished);
	}
	
	void SetStartEndPositions()
	{
		_scroll.horizontalScrollBar.value = 0;
		_scroll.OnScrollBar();
		_startPosition = _scroll.transform.localPosition;
		
		_scroll.horizontalScrollBar.value = 1;
		_scroll.OnScrollBar();
		_endPosition = _scroll.transform.localPosition;
		
		_scroll.horizontalScrollBar.value = 0;
		_scroll.OnScrollBar();
	}
	
	void OnDragStart()
	{
	}
	
	void OnDrag()
	{
		// Keeps the latest touch delta so the release can tell which way the panel was moved.
		_lastDelta = UICamera.currentTouch.delta;
	}
	
	void OnPress(bool isPressed)
	{
		if(isPressed == true)
		{
			// Pressing again stops any spring still running, so the finger keeps control.
			_spring = false;
		}
	}
	
	void OnDragFinished()
	{
		_spring = true;
        // A leftward drag springs to 0 and a rightward drag to 1. With a zero delta, the spring
        // resumes toward the previous destination.
        if (_lastDelta.x < 0)
            SetSpringMovement(0);
        else if (_lastDelta.x > 0)
            SetSpringMovement(1);
        _lastDelta = Vector2.zero;
	}
	
	void Update()
	{
		if(_spring == true)
		{
			// Moves a fraction of the remaining distance each frame, depending on _springStrength.
			// Within 0.02 of the target it snaps there and stops.
			var spring = NGUIMath.Lerp(_scroll.horizontalScrollBar.value, _destinationValue, _springStrength);
			if(Mathf.Abs(spring - _destinationValue) < 0.02f)
			{
				spring = _destinationValue;
				_spring = false;
			}
			_scroll.horizontalScrollBar.value	= spring;
			_scroll.OnScrollBar();
		}
	}

   public void OnClick()
   {
        // Past the halfway point the panel springs back to 0, otherwise it springs to 1.
        if (_scroll.horizontalScrollBar.value > 0.5f)
            SetSpringMovement(0);
        else
            SetSpringMovement(1);
   }

   public void SetSpringMovement(float value)
   {
        _destinationValue = value;
        _spring = true;
        Gina.Instance.soundManager.Play(SoundsList.Sounds.OPEN_MAINSTAT_PANEL);
   }
}
