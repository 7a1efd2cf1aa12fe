/*
 * Drives a popup that sends a text message to a player ID through ConnectionManager and reports
 * the outcome in the error dialog. Showing the popup hides AdminTool, and hiding it shows
 * AdminTool again.
 */
using UnityEngine;

public class MessagePopupController : MonoBehaviour 
{
	private Gina _gina;
	private ConnectionManager _cm;

	public UIInput playerIDLabelInput;
	public UIInput titleLabelInput;
	public UIInput messageLabelInput;


	public UILabel playerIDLabel;
	public UILabel titleLabel;
	public UILabel messageLabel;

	public GameObject AdminTool;

	
	private int playerId = 0;
	private string title;
	private string message;

	public void Awake()
	{		
		_gina = Gina.GetInstance();
		_cm = ConnectionManager.GetInstance();
	}

	public void ShowMessagePopup()
	{
		NGUITools.SetActive(this.gameObject, true);
		NGUITools.SetActive(AdminTool, false);
	}

	public void HideMessagePopup()
	{
		NGUITools.SetActive(this.gameObject, false);
		NGUITools.SetActive(AdminTool, true);
	}

	/// <summary>
	/// Clears only the cached fields; the labels keep their text.
	/// </summary>
	public void ResetInput()
	{
		playerId = 0;
		title = string.Empty;
		message = string.Empty;
	}

	#region Input Handlers
	/// <summary>
	/// The ID, title and body are read from the labels, not the UIInput fields.
	/// </summary>
	public void OnOkButtonClick()
	{
		// Any non-numeric or empty ID stops here, with no request sent.
		if (!int.TryParse(playerIDLabel.text, out playerId))
		{
			_gina.showError("Message NOT Send: No such player", ErrorScreenController.BUTTON_OK, null, null, null);
			return;
		}
		title = titleLabel.text;
		message = messageLabel.text;

		AddTextMessageRequest request = new AddTextMessageRequest(playerId, message, title);
		_cm.RequestAction(request, OnAddTextMessageRequestHandler);
	}

	/// <summary>
	/// Success and failure both use the error dialog; on failure the server's Msg is appended.
	/// </summary>
	public void OnAddTextMessageRequestHandler(ActionRequest action, RequestResponse response)
	{
		if (response.IsOK)
		{
			_gina.showError("Message Send: ", ErrorScreenController.BUTTON_OK, null, null, null);
		}
		else
		{
			_gina.showError("Message NOT Send: " + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
		}
	}

	public void OnGetLoggedPlayerIdClick()
	{
		// Copies the logged-in player's ID into the label so the popup targets that player.
		playerIDLabel.text = _gina.loggedPlayer.PlayerId.ToString();
	}

	#endregion
}
