/*
 * Drives the UITweener on its own GameObject: Awake rewinds it, and SetTweenWithoutAnimation picks
 * a play direction and then rewinds, so the tween jumps to the start of that direction without
 * animating.
 */
using UnityEngine;

public class CustomBar : MonoBehaviour {

	[SerializeField]
	protected UITweener _tween;

	protected void Awake() {
		_tween = this.gameObject.GetComponent<UITweener>();
		_tween.ResetToBeginning();
		if(_tween.gameObject.activeInHierarchy) 
			_tween.enabled = false;
	}

	public enum TweenState {
		BEGGINING,END
	}

	public void SetTweenWithoutAnimation(TweenState state) {
		if(state == TweenState.BEGGINING){
			_tween.PlayForward();
			_tween.ResetToBeginning();
		}
		else if(state == TweenState.END){
			_tween.PlayReverse();
			_tween.ResetToBeginning();
		}
		else{
			Gina.Instance.showError("Something went wrong with setting Tween State at object: "+ this.name);
		}
	}
}
