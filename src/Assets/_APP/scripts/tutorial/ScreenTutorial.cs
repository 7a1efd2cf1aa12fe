/*
 * Holds an ordered list of tutorial steps. PlayTutorial plays the current step unless it is marked
 * skipped and records whether the tutorial is active. NextStep advances the index one frame later,
 * and after the last step it marks the tutorial through Gina.tutorial.Set. Advancing does not
 * itself play the new step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenTutorial : MonoBehaviour
{
	[SerializeField]
	protected List<TutorialStep> _steps;
	protected bool _isActive = false;
    protected int _stepIndex = 0;

	public Tutorial.Tutorials tutorial;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	#region Tutorial handling

	public virtual void PlayTutorial(bool display, Tutorial.Tutorials _tutorial)
	{
		tutorial = _tutorial;
		// _steps must be non-empty, since the current index is read before anything else. A hidden
		// tutorial still records the tutorial id.
		if (display && !_steps[_stepIndex]._skiped)
		{
			_steps[_stepIndex].PlayTutorial();
		}
		
		_isActive = display;
	}

	public virtual void NextStep()
	{
		StartCoroutine(DelayedNextStep());
	}

	public IEnumerator DelayedNextStep()
	{
		if (_isActive)
		{
			yield return new WaitForEndOfFrame();
			// With 3 steps, the index goes 0→1→2; the call made at index 2 leaves it there and
			// marks the tutorial. Nothing happens while inactive.
			if (_stepIndex < (_steps.Count - 1))
			{
				_stepIndex++;
			}
			else
			{
				yield return new WaitForEndOfFrame();
				Gina.Instance.tutorial.Set(tutorial);
			}
		}
	}
	#endregion
}
