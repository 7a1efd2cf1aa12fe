/*
 * Home screen tutorial that adds only a private step index to ScreenTutorial.
 */
using UnityEngine;

public class HomeScreenTutorial : ScreenTutorial
{
	private int _currentStepIndex;

	#region Mono Methods

	private void Start()
	{
	}

	private void Update()
	{
	}

	#endregion Mono Methods
}
