/*
 * Snaps a vertical NGUI scroll view to fully open or fully closed. A press claims control and
 * disables the listed sibling controllers. A drag records its last vertical direction, and
 * releasing after a drag or clicking picks a target of 0 or 1. SetSpringMovement stores the start
 * and target values, and Update then eases the scroll bar toward the target with SmoothStep while
 * both _spring and isEnabled hold. Update clears both flags on arrival.
 */
using UnityEngine;

public class ShowHideVertical : MonoBehaviour
{
    [SerializeField] private float _animationDuration = 0.5f;
    private UIScrollView _scroll;
    private bool _isVisible = false;
    private bool _spring = false;
    private float _destinationValue = 0.0f; 
    private float _startValue = 0.0f; 
    private Vector2 _lastDelta;
    private float _after = 0.0f;
    private bool _drag = false;
    private float _smoothStepTimer = 0.0f;

    public bool isEnabled = false;

    public AudioClip _movePanelSound;

    [SerializeField]
    private ShowHideVertical[] otherShowHideElements;

    private void Awake()
    {
        // The scroll view is searched from this object upward, so the component must sit on or
        // under a UIScrollView.
        _scroll = NGUITools.FindInParents<UIScrollView>(gameObject); 
    }

    private void OnDrag()
    {
        // Zero vertical deltas are ignored, so _lastDelta keeps the last real up or down
        // direction.
        if (UICamera.currentTouch.delta.y != 0.0f)
        {
            _lastDelta = UICamera.currentTouch.delta;
        }

        _drag = true;
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _spring = false;
            isEnabled = true;

            // Only this instance stays enabled, so a sibling whose spring is still running stops
            // at its next Update.
            if (otherShowHideElements.Length > 0)
            {
                foreach (ShowHideVertical element in otherShowHideElements)
                {
                    element.isEnabled = false;
                }
            }
        }
        else
        {
            if (_drag)
            {
                OnDragFinished();
            }

            _drag = false;
        }
    }

    public void OnDragFinished()
    {
        // A downward drag (negative y) targets 1 and an upward one targets 0; with no recorded
        // vertical movement nothing starts.
        if (_lastDelta.y < 0.0f)
        {
            SetSpringMovement(1.0f);
        }
        else if (_lastDelta.y > 0.0f)
        {
            SetSpringMovement(0.0f);
        }
    }

    private void Update() 
    {
        if (_spring && isEnabled)
        {
            // Example with the default 0.5 s: after 0.25 s m is 0.5, and SmoothStep from 0 to 1
            // gives 0.5; once m reaches 1 the result clamps to the target, which ends the
            // animation.
            _smoothStepTimer += Time.deltaTime;
            float m = _smoothStepTimer / _animationDuration;
            _after = Mathf.SmoothStep(_startValue, _destinationValue, m);

            float value = _after;

            // Within 0.01 of the target the value is snapped to it and both flags are cleared, so
            // the next move needs a new press.
            if (Mathf.Abs(value - _destinationValue) < 0.01f || value < 0.0f || value > 1.0f)
            {
                value = _destinationValue;

                _spring = false;
                isEnabled = false;
            }

            _scroll.verticalScrollBar.value = value;
            _scroll.OnScrollBar();
        }
        else
        {
            // A spring requested while isEnabled is false is cancelled here on the next frame.
            _spring = false;
        }
    }

    public void OnClick() 
    { 
        // Above the midpoint a click targets 0, otherwise 1, so clicks toggle between the two
        // ends.
        if(_scroll.verticalScrollBar.value>0.5f)
        {
            SetSpringMovement(0.0f);
        }else{
            SetSpringMovement(1.0f);
        }
    }

    public void SetSpringMovement(float value)
    {
        _destinationValue = value;
        // Starting from the current bar value and resetting the timer lets a new target take over
        // from a running animation.
        _startValue = _scroll.verticalScrollBar.value;
        _spring = true;
        _smoothStepTimer = 0;
        Gina.Instance.soundManager.Play(SoundsList.Sounds.OPEN_MAINSTAT_PANEL);
    }
}
