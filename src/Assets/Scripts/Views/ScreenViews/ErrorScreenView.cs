/*
 * Shows an error message with any combination of OK, Retry and Cancel buttons, chosen by bit flags
 * defined on ErrorScreenController.
 */
using UnityEngine;

public class ErrorScreenView : View
{
	private ErrorScreenController _controller;

	private int _buttonsCount;

	private string _message = "error";

	[SerializeField]
	private UIButton _buttonOK;

	[SerializeField]
	private UIButton _buttonRetry;

	[SerializeField]
	private UIButton _buttonCancel;

	[SerializeField]
	private UILabel _errorMessage;

	#region "Unity Event Handling"
	private void Awake()
	{
		_controller = gameObject.GetComponent<ErrorScreenController>();
	}
	#endregion

	/// <summary>
	/// First disables all three buttons through LockInput and hides them, then shows and re-enables
	/// only those whose bit is set in buttonMask; the rest stay hidden and disabled. A null message
	/// is shown as empty text. A mask holding only the OK and Cancel bits gives _buttonsCount 2.
	/// </summary>
	public void SetMessage(string msg, int buttonMask)
	{
		LockInput(true);
		_message = (msg != null) ? msg : string.Empty;
		_errorMessage.text = _message;

		NGUITools.SetActive(_buttonOK.gameObject, false);
		NGUITools.SetActive(_buttonRetry.gameObject, false);
		NGUITools.SetActive(_buttonCancel.gameObject, false);
		_buttonsCount = 0;
		if ((buttonMask & ErrorScreenController.BUTTON_OK) != 0)
		{
			NGUITools.SetActive(_buttonOK.gameObject, true);
			_buttonOK.isEnabled = true;
			_buttonsCount++;
		}
		if ((buttonMask & ErrorScreenController.BUTTON_RETRY) != 0)
		{
			NGUITools.SetActive(_buttonRetry.gameObject, true);
			_buttonRetry.isEnabled = true;
			_buttonsCount++;
		}
		if ((buttonMask & ErrorScreenController.BUTTON_CANCEL) != 0)
		{
			NGUITools.SetActive(_buttonCancel.gameObject, true);
			_buttonCancel.isEnabled = true;
			_buttonsCount++;
		}
	}

	#region "View Overrides"
	public override void UpdateView()
	{

	}

	/// <summary>
	/// Acts on all three buttons, whether or not they are currently shown.
	/// </summary>
	public override void LockInput(bool lockInput)
	{
		_buttonCancel.isEnabled = !lockInput;
		_buttonOK.isEnabled = !lockInput;
		_buttonRetry.isEnabled = !lockInput;
	}
	#endregion

	#region "Private Methods"
	private void OnEnable()
	{

	}

	private void OnDisable()
	{

	}
	#endregion
}
