using UnityEngine;

public class CreateFighterScreenTutorial : ScreenTutorial {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Whatever the value of display, playback is always handed to the base implementation.
	/// </summary>
	public override void PlayTutorial (bool display, Tutorial.Tutorials tutorial)
	{
		if(display)
		{
		}
		
		base.PlayTutorial(display, tutorial);
	}
}
