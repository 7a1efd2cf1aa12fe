/*
 * Advances the fighter statistic screen tutorial on user actions. Step 0 waits for the second
 * change of the scroll view, step 1 for a click on any listed button, and step 2 for a click on
 * the final button. The handlers are registered before ScreenTutorial.PlayTutorial runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class FighterStatisticScreenTutorial : ScreenTutorial
{
	[SerializeField]
	private ScrollViewScaleCenteredChild _scaleCentered;

	[SerializeField]
	private UIButton[] _buttonsToFinish2ndStep;

	[SerializeField]
	private UIButton _buttonToFinish3rdStep;

	#region Mono Methods

	private void Start()
	{
	}

	private void Update()
	{
	}

	#endregion Mono Methods

	public override void PlayTutorial(bool display, Tutorial.Tutorials tutorial)
	{
		if (display)
		{
			
			if(_stepIndex==0)
			{
				_scaleCentered.onChange += FirstChange;
			}

			if (_stepIndex == 1)
			{
				foreach (UIButton button in _buttonsToFinish2ndStep)
					EventDelegate.Add(button.onClick, NextStep, true);
			}

			if (_stepIndex == 2)
			{
				// Step 1's one-shot handlers are removed here, so buttons that were not clicked
				// stop advancing the tutorial.
				foreach (UIButton button in _buttonsToFinish2ndStep)
					EventDelegate.Remove(button.onClick, NextStep);

				EventDelegate.Add(_buttonToFinish3rdStep.onClick, NextStep, true);
			}
		}
		base.PlayTutorial(display, tutorial);
	}

	/// <summary>
	/// The first change only swaps handlers, so NextStep fires on the second change, after which
	/// UnRegister removes both.
	/// </summary>
	void FirstChange()
	{
		_scaleCentered.onChange -= FirstChange;
		_scaleCentered.onChange += NextStep;
		_scaleCentered.onChange += UnRegister;
	}

	void UnRegister()
	{
		_scaleCentered.onChange -= NextStep;
		_scaleCentered.onChange -= UnRegister;
	}
}
