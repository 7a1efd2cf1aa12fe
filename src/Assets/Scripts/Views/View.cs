/*
 * Base for screen views: SetActive only stores a flag, and OnTutorial, UpdateView and LockInput
 * are empty hooks for subclasses to override.
 */
using UnityEngine;

public abstract class View : MonoBehaviour {
		
	protected bool  _active;
	
	
	public void SetActive(bool active) {
		this._active = active;
	}
	
	public virtual void OnTutorial(bool display, Tutorial.Tutorials tutorial) {
		
	}
	public virtual void UpdateView() {

		
	}

	public virtual void LockInput(bool lockInput) {

	}
}
