/*
 * A health-style bar whose front bar jumps on damage while a second damage bar catches up over
 * _timeToAnimateBar seconds. The empty Awake here replaces the base Awake, so _progressBar must
 * come from its serialized field. OnEnable resets the hide animation by disabling the Animator and
 * restoring scales, and AnimatedHide turns the Animator on.
 */
using System.Collections;
using UnityEngine;

public class InfoProgressBarAnimated : InfoProgressBar
{

    [SerializeField]
    private UIProgressBar _damageProgressBar;

    [SerializeField]
    private float _timeToAnimateBar;

	[SerializeField]
	private Animator _animator;

    [SerializeField]
    private GameObject[] _objectsToRescale;


    // Use this for initialization
    private void Awake()
    {

    }

    private void Update()
    {
    }
    /// <summary>
    /// Sets the shared value and only the damage bar, leaving the front bar and label unchanged.
    /// </summary>
    public void SetDamageValue(float value)
    {
        _value = value;

        if (_maxProgressBarValue != 0)
        {
            if (_value > _maxProgressBarValue)
            {
                _value = _maxProgressBarValue;
            }
            _damageProgressBar.value = _value / _maxProgressBarValue;
        }
    }

    public void SetAnimatedDamageValue(float value)
    {
        // With a maximum of 100, a value of 80 and a hit of 30, SetValue(50) moves the front bar
        // to 0.5 and the damage bar then slides to 0.5. StopAllCoroutines lets a new hit restart
        // the slide from the damage bar's current position.
        SetValue(_value - value);
        StopAllCoroutines();
        StartCoroutine(AnimatedDamageValue());
    }

    private IEnumerator AnimatedDamageValue(float value = 0f)
    {
        float startValue = _damageProgressBar.value;
        float endValue = _progressBar.value;

        float multiplier = 1f / _timeToAnimateBar;

        float i = 0f;
        while (i < _timeToAnimateBar)
        {
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime;
            // Lerp clamps t at 1, so an overshooting last step still lands exactly on endValue.
            _damageProgressBar.value = Mathf.Lerp(startValue, endValue, i * multiplier);
        }
    }

    private void OnEnable()
    {
        ResetToBeginning();
    }

    public void ResetToBeginning()
    {
        NGUITools.SetActive(this.gameObject, true);
		_animator.enabled = false;
		for(int i = 0; i < _objectsToRescale.Length; i ++){
			_objectsToRescale[i].transform.localScale = Vector3.one;
        }
    }

    public void AnimatedHide()
    {
        NGUITools.SetActive(this.gameObject, true);
		_animator.enabled = true;
    }

    private void DisableObject()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

}
