/*
 * Turns a button into an on/off switch. Update detects the start of a press, toggles IsEnabled and
 * tells the settings controller. The IsEnabled setter plays the position and alpha tweens forward
 * for on and in reverse for off.
 */
using UnityEngine;

public class SwitchButtonScript : MonoBehaviour
{
	public UIButton button; 
	public TweenPosition tween;
	public UISprite SwitchSprite;
	public GameObject OnSprite,OffSprite;
	public TweenAlpha tweenA;

	private bool _isEnabled;
	
	public bool UserIsInPress;
	
	/// <summary>
	/// Latches after a press so that holding the button toggles only once; it resets when the
	/// button state returns to Normal.
	/// </summary>
	private bool wasPress=false;

    public SettingsScreenController controller;

    // Update is called once per frame
	void Update()
	{
		if( button.state == UIButtonColor.State.Pressed && !wasPress)
		{
			TurnOnShortLogClick();

            controller.SetShortLog();

			wasPress=true;
		}
		if( button.state == UIButtonColor.State.Normal && wasPress)
		{
			wasPress=false;
		}
	}
	
	public bool IsEnabled
	{
		get { return _isEnabled; }
		set
		{
			if(value)
			{
				tween.PlayForward();
				tweenA.PlayForward();
			}
			else
			{
				tween.PlayReverse();
				tweenA.PlayReverse();
			}
			
			_isEnabled = value;
		}
	}
	
	public void TurnOnShortLogClick()
	{
		IsEnabled = !IsEnabled;
	}
}
