/*
 * Keeps the up and down arrow hints matched to a scroll bar's value, and lets the arrow buttons
 * move this object by one item height with a SpringPanel. Arrow visibility is checked at the end
 * of the frame on start and on enable, and every frame while the view is dragged or spring-moving.
 */
using System.Collections;
using UnityEngine;

public class VerticalScrollView : MonoBehaviour
{
    [SerializeField]
    private TweenAlpha _upArrowTween;
    [SerializeField]
    private TweenAlpha _downArrowTween;
    [SerializeField]
    private UIProgressBar _bar;
    [SerializeField]
    private UIScrollView _scrollView;
    [SerializeField]
    private SpringPanel _springPanel;

    private bool _isMoving;
    [Header("Spring Panel")]
    private bool _useSpringPanel = true;

    /// <summary>
    /// Step size for arrow clicks; OnEnable replaces it with the first child widget's height, for
    /// example 120 for a 120-pixel item.
    /// </summary>
    private float _scrollValueClick = 183;

    private void Start()
    {
        StartCoroutine(CheckIfNavigationArrowVisible());
    }

    private void Update()
    {
        // _isMoving is set by an arrow click and cleared by the spring's onFinished callback.
        if ((_scrollView != null && _scrollView.isDragging) || _isMoving)
        {
            StartCoroutine(CheckIfNavigationArrowVisible());

            // When the content had to be pulled back within bounds, the scroll view's spring is
            // disabled.
            if (_scrollView.RestrictWithinBounds(true))
                _scrollView.DisableSpring();
        }
    }

    private void OnEnable()
    {
        _bar.value = 0;
        _scrollView.UpdatePosition();
        // The reset is done now and again after the end of the frame, so it also holds once the
        // frame's layout has run.
        StartCoroutine(LateUpdatePosition());
        _scrollView.ResetPosition();
        if(transform.childCount > 0)
        {
            UIWidget widget = transform.GetChild(0).GetComponent<UIWidget>();
            if (widget != null)
            {
                _scrollValueClick = widget.height;
            }
        }
    }

    private IEnumerator LateUpdatePosition()
    {
        yield return new WaitForEndOfFrame();
        _bar.value = 0;
        _scrollView.UpdatePosition();
        StartCoroutine(CheckIfNavigationArrowVisible());
        _scrollView.ResetPosition();
    }

    private IEnumerator CheckIfNavigationArrowVisible()
    {
        yield return new WaitForEndOfFrame();

        // The up arrow fades in once the bar passes 0.05 and the down arrow stays while it is
        // below 0.95; at 0.5 both are shown.
        if (_bar.value > 0.05f)
            _upArrowTween.PlayForward();
        else
            _upArrowTween.PlayReverse();

        if (_bar.value < 0.95f)
            _downArrowTween.PlayForward();
        else
            _downArrowTween.PlayReverse();
    }

    public void OnUpArrowButtonClick()
    {
        Vector3 moveTo = transform.localPosition;
        // Moves the local y by one step; SpringPanel.Begin animates this object there with
        // strength 5.
        moveTo.y -= _scrollValueClick;
        if (_useSpringPanel)
        {
            _springPanel = SpringPanel.Begin(gameObject, moveTo, 5f);
            _isMoving = true;
            _springPanel.onFinished = StopMoving;
        }
    }

    public void OnDownArrowButtonClick()
    {
        Vector3 moveTo = transform.localPosition;
        moveTo.y += _scrollValueClick;
        if (_useSpringPanel)
        {
            _springPanel = SpringPanel.Begin(gameObject, moveTo, 5f);
            _isMoving = true;
            _springPanel.onFinished = StopMoving; 
        }
    }

    private void StopMoving()
    {
        _isMoving = false;
    }

    public void ResetBarValue()
    {
        _bar.value = 0;
    }

    public void UseSpringPanel(bool useSpringPanel)
    {
        _useSpringPanel = useSpringPanel;
    }
    
    /// <summary>
    /// Counts the bar as visible only when it is active and its alpha is above 0.9.
    /// </summary>
    private bool CheckIfScrollBarIsVisible()
    {
        return NGUITools.GetActive(_bar) && _bar.alpha > 0.9f;
    }
}
