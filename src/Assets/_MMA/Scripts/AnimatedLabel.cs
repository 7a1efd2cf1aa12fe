/*
 * Animates a UILabel counting from one number to another, then pulses it. A TweenScale on the same
 * object plays forward and back while the label's effect distance grows by _fakeGlowStrength and
 * shrinks again, after which onFinish runs. When _localized is set, prefix and postfix are
 * localization keys, resolved once in Awake.
 */
using UnityEngine;
using System.Collections;

public class AnimatedLabel : MonoBehaviour {
	
	public float animationTime = 1f;
	[SerializeField] private bool _localized;
	[SerializeField] private string _prefix = string.Empty;
	[SerializeField] private string _postfix = string.Empty;
	[SerializeField] private float _fakeGlowStrength = 2f;
	public EventDelegate onFinish; 
	
	private EventDelegate ed;
	private TweenScale _tweenScale;
	private UILabel _label;
	private Vector2 _outlineStartValue;
	
	void Awake()
	{
		_label = GetComponent<UILabel>();
		_tweenScale = GetComponent<TweenScale>();
		if(_localized)
		{
			_postfix = Localization.Get(_postfix);
			_prefix = Localization.Get(_prefix);
		}
		// Outline distance to restore exactly when the glow ends.
		_outlineStartValue = _label.effectDistance;
	}
	
	void Update () 
	{
	
	}
	
	public void StartAnimation(float from, float to)
	{
		StartCoroutine(AnimateNumberLabel(from,to));
	}
	
	IEnumerator AnimateNumberLabel(float from,float to)
	{
		float multiplier = 1f/ animationTime;
		
		// Each frame adds the elapsed time, and Mathf.Lerp clamps at the target. An animationTime
		// of 0 skips the loop and shows only the final value.
		for(float i = 0f; i < animationTime;)
		{
			yield return new WaitForEndOfFrame();
			i+= Time.deltaTime;
			float currentValue = Mathf.Lerp(from,to,i*multiplier);
			// The format signs nonzero values and rounds to whole numbers: 12.6 shows +13, -4
			// shows -4, and 0 shows 0.
			_label.text = _prefix + currentValue.ToString("+#;-#;0") + " " + _postfix;
		}
		
		_label.text = _prefix + to.ToString("+#;-#;0") + " " + _postfix;
		ChangeLabelScale();
	}

	void ChangeLabelScale()
	{
		// The handler removes itself before reversing, so the reverse play does not fire it again.
		ed = new EventDelegate(ReturnToStartScale);
		_tweenScale.SetOnFinished(ed);
		_tweenScale.PlayForward();
		StartCoroutine(FakeGlowStart());
	}
	void ReturnToStartScale()
	{
		_tweenScale.RemoveOnFinished(ed);
		_tweenScale.PlayReverse();
	}
	
	IEnumerator FakeGlowStart()
	{
		float startValue = _label.effectDistance.x;
		float endValue = _label.effectDistance.x*_fakeGlowStrength;
		float multiplier = 1f/ _tweenScale.duration;
		
		for(float i = 0f; i < _tweenScale.duration;)
		{
			yield return new WaitForEndOfFrame();
			i+= Time.deltaTime;
			float currentValue = Mathf.Lerp(startValue,endValue,i*multiplier);
			_label.effectDistance = new Vector2(currentValue,currentValue);
		}
		StartCoroutine(FakeGlowStop());
	}
	
	IEnumerator FakeGlowStop()
	{
		float startValue = _label.effectDistance.x;
		// Dividing by the same strength shrinks the distance back, and then the exact start value
		// is restored.
		float endValue = _label.effectDistance.x/_fakeGlowStrength;
		float multiplier = 1f/ _tweenScale.duration;
		
		for(float i = 0f; i < _tweenScale.duration;)
		{
			yield return new WaitForEndOfFrame();
			i+= Time.deltaTime;
			float currentValue = Mathf.Lerp(startValue,endValue,i*multiplier);
			_label.effectDistance = new Vector2(currentValue,currentValue);
		}
		_label.effectDistance = _outlineStartValue;
		if(onFinish != null)
		{
			onFinish.Execute();
		}
	}

	

	
}
