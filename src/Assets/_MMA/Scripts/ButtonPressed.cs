/*
 * Gives a button a pressed look. With a label, pressing moves the label down by _moveDownPixels
 * and swaps its shadow to _pressedShadowColor, and returning to Normal restores both. Without a
 * label, the sprite is tinted instead. _myState keeps the previous state so those transitions can
 * be told apart.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ButtonPressed : MonoBehaviour {
	[HideInInspector] private UIButton _thisButton;
	[SerializeField] private UILabel _thisButtonLabel;
    [SerializeField] UIButtonColor.State _myState;
	[SerializeField] private UISprite _thisButtonSprite;

    [SerializeField] private Color _pressedShadowColor = new Color(0.298f, 0, 0);
    [SerializeField] private int _moveDownPixels = 2;

	
	[HideInInspector] private Color _previousShadowColor;
	private int topAnchor;
	private int bottomAnchor;
	
	void Awake () {
		Init();
	}

	void OnButtonPressed(UIButtonColor.State newState)
	{
		if(_thisButtonLabel!=null)
		{
			if(newState == UIButtonColor.State.Pressed)
			{
				// Offsets are taken from the values cached in Init, e.g. 10 and -10 become 8 and
				// -12 with the default 2 pixels.
				_thisButtonLabel.topAnchor.absolute = topAnchor - _moveDownPixels;
				_thisButtonLabel.bottomAnchor.absolute = bottomAnchor - _moveDownPixels;
				// Saving only a colour other than the pressed one keeps a second Pressed call from
				// overwriting the colour to restore.
				if(_thisButtonLabel.effectColor != _pressedShadowColor)
					_previousShadowColor = _thisButtonLabel.effectColor;
				_thisButtonLabel.effectStyle = UILabel.Effect.Shadow;
				_thisButtonLabel.effectColor = _pressedShadowColor;
			}
			else if (newState == UIButtonColor.State.Normal)
			{
				_thisButtonLabel.topAnchor.absolute = topAnchor;
				_thisButtonLabel.bottomAnchor.absolute = bottomAnchor;
				_thisButtonLabel.effectColor = _previousShadowColor;
			}
		}
		else
		{
			if(newState == UIButtonColor.State.Pressed 
				|| newState == UIButtonColor.State.Disabled)
			{
				// Tinting only when leaving Normal keeps a Pressed-to-Disabled change from saving
				// the pressed colour as the one to restore.
				if(_myState == UIButtonColor.State.Normal)
				{
					_previousShadowColor = _thisButtonSprite.color;
					_thisButtonSprite.color = _pressedShadowColor;
				}
			}
			else if (newState == UIButtonColor.State.Normal)
			{
				if(_myState == UIButtonColor.State.Pressed 
				|| _myState == UIButtonColor.State.Disabled)
				{
					_thisButtonSprite.color = _previousShadowColor;
				}
			}
		}
		_myState = newState;
				
	}

	
	private void Init()
	{
		_thisButton = this.gameObject.GetComponent<UIButton>();
		if(_thisButtonLabel!= null)
		{
			// Anchor offsets read once in Awake are the baseline for every press.
			topAnchor = _thisButtonLabel.topAnchor.absolute;
			bottomAnchor = _thisButtonLabel.bottomAnchor.absolute;
		}
	}
	
	
	
}
