/*
 * Animates a two-sided transition panel: left and right position tweens plus a shadow fade slide
 * in and back out. _start records whether the last call opened or closed the panel. OnFinished is
 * registered on the left tween and uses _start either to mark the opening done and later run
 * methodToCall, or to deactivate the panel after it closes. SwitchMerchandise chooses which pair
 * of tweens acts as left and right.
 */
using UnityEngine;
using System.Collections;

public class TransitionPanelScreenView : View {
	public delegate void CloseFinish();
	[Header("LorsaRen MErchandise")]
	public TweenPosition _M1tweenLeft;
	public TweenPosition _M1tweenRight;
	[Header("MelreTix MErchandise")]
	public TweenPosition _BSAtweenLeft;
	public TweenPosition _BSAtweenRight;
	[Header("Variables")]
	public TweenPosition _tweenLeft;
	public TweenPosition _tweenRight;
	public TweenAlpha _tweenShadow;
	public TweenRotation _loadingIndicator;
	public CloseFinish methodToCall;
	bool _isFinished = false;
	bool _start = false;
	public bool isAnimationFinished{
		get{
			return this._isFinished;
		}
		set{
			this._isFinished = value;
		}
	}
	
	void Awake () {
		// The handler is registered by method name, so renaming OnFinished breaks it. A tween that
		// SwitchMerchandise swaps in later gets no registration from here.
		EventDelegate.Add(_tweenLeft.onFinished, new EventDelegate(this, "OnFinished"));
	}
	
	void Update () {
		
	}
	
	public void OnFinished(){
		if(_start){
			isAnimationFinished = true;
			if(methodToCall != null)
				StartCoroutine(LateMethodToCall());
		}else{
			isAnimationFinished = false;
			NGUITools.SetActive(this.gameObject, false);
		}

	}
	
	/// <summary>
	/// Waits three ends of frame before calling methodToCall.
	/// </summary>
	public IEnumerator LateMethodToCall(){
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		methodToCall();
	}
	
	private IEnumerator ShowIndicator(){
		yield return new WaitForSeconds(1.0f);
		NGUITools.SetActive(_loadingIndicator.gameObject, true);
	}
	
	public override void UpdateView(){
		NGUITools.SetActive(_loadingIndicator.gameObject, false);
	}

	[ContextMenu("PlayForwardAndAutomaticClose")]
	public void PlayForwardAndAutomaticClose(){
		_start = true;
		_tweenRight.PlayForward();
		_tweenLeft.PlayForward();
		// The true flag makes this a one-shot handler, so each open schedules a single close half
		// a second after the left tween finishes, provided the panel is still active.
		EventDelegate.Add(_tweenLeft.onFinished, WaitAndPlayBackwards, true);
		Gina.Instance.soundManager.Play(SoundsList.Sounds.OPEN_MAINSTAT_PANEL);
	}

	private void WaitAndPlayBackwards() {
		try {
			if (this.gameObject.activeSelf) {
				StartCoroutine(LatePlayBackwards());
			}
		} catch {
		}
	}

	private IEnumerator LatePlayBackwards() {
		yield return new WaitForSeconds(0.5f);
		PlayBackwards();
	}

	private void ClearOnFinish() {
		_tweenLeft.onFinished.Clear();
	}

	[ContextMenu("PlayForward")]
	public void PlayForward(){
		_start = true;
		
		_tweenRight.PlayForward();
		_tweenLeft.PlayForward();
		_tweenShadow.PlayForward();
		Gina.Instance.soundManager.Play(SoundsList.Sounds.OPEN_MAINSTAT_PANEL);
	}
	
	[ContextMenu("PlayBackward")]
	public void PlayBackwards(){
		_start = false;
		// Stopping by name affects only a ShowIndicator coroutine that was started with that same
		// string.
		StopCoroutine("ShowIndicator");
		NGUITools.SetActive(_loadingIndicator.gameObject, false);
		
		_tweenRight.PlayReverse();
		_tweenLeft.PlayReverse();
		_tweenShadow.PlayReverse();
		Gina.Instance.soundManager.Play(SoundsList.Sounds.OPEN_MAINSTAT_PANEL);
	}
	
	public void SetInitialTweenPosition(){
	}

	/// <summary>
	/// Exactly one pair of tween objects stays active; any value other than LorsaRen selects the
	/// other pair.
	/// </summary>
	public void SwitchMerchandise(Gina.Merchandise merchandise) {
		if(merchandise == Gina.Merchandise.LorsaRen) {
			_tweenLeft = _M1tweenLeft;
			_tweenRight = _M1tweenRight;
			NGUITools.SetActive(_BSAtweenLeft.gameObject, false);
			NGUITools.SetActive(_BSAtweenRight.gameObject, false);
			NGUITools.SetActive(_M1tweenRight.gameObject, true);
			NGUITools.SetActive(_M1tweenLeft.gameObject, true);
		} else {
			_tweenLeft = _BSAtweenLeft;
			_tweenRight = _BSAtweenRight;
			NGUITools.SetActive(_M1tweenRight.gameObject, false);
			NGUITools.SetActive(_M1tweenLeft.gameObject, false);
			NGUITools.SetActive(_BSAtweenLeft.gameObject, true);
			NGUITools.SetActive(_BSAtweenRight.gameObject, true);
		}
	}
}
