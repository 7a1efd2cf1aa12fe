/*
 * Runs an admin popup that sends the text of three labels as a ChangeDailyMessageRequest and
 * reports the outcome through Gina's error screen. FillWinLostRatio sends a separate request that
 * uses the same handler. Showing the popup hides adminPanel, and hiding it shows adminPanel again.
 */
using UnityEngine;

public class DailyMessagePopupController : MonoBehaviour {
    #region Memebers

    private Gina _gina;
    private ConnectionManager _cm;

    public GameObject adminPanel;
    public UILabel lcdLabel;
    public UILabel titleLabel;
    public UILabel messageLabel;

    private string lcd;
    private string title;
    private string message;

    #endregion

    #region Events

    public void Awake() {
        _gina = Gina.GetInstance();
        _cm = ConnectionManager.GetInstance();        
    }

    #endregion

    #region Functions

    public void ShowMessagePopup() {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(adminPanel, false);
    }
    public void HideMessagePopup() {
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(adminPanel, true);
    }

    public void ResetInput() {
        lcd = string.Empty;
        title = string.Empty;
        message = string.Empty;
    }

    public void OnOkButtonClick() {

        lcd = lcdLabel.text;
        title = titleLabel.text;
        message = messageLabel.text;

        // The constructor takes lcd, message, title in that order.
        ChangeDailyMessageRequest request =
            new ChangeDailyMessageRequest(lcd, message, title);

        _cm.RequestAction(request, OnAddTextMessageRequestHandler);
    }

    /// <summary>
    /// Fetches both instances again because this can be called before Awake has run, which Unity
    /// does not run on an object that has never been active.
    /// </summary>
    public void FillWinLostRatio() {
        _cm = ConnectionManager.GetInstance();
        _gina = Gina.GetInstance();
        FillWinLostRatioRequest request = new FillWinLostRatioRequest();
        _cm.RequestAction(request, OnAddTextMessageRequestHandler);
    }

    /// <summary>
    /// Success shows a fixed text, and failure appends the server message.
    /// </summary>
    public void OnAddTextMessageRequestHandler(ActionRequest action, RequestResponse response) {
        if (response.IsOK) {
            _gina.showError("Message Send: ", ErrorScreenController.BUTTON_OK, null,null,null);
        } else {
            _gina.showError("Message NOT Send: "+response.Msg, ErrorScreenController.BUTTON_OK, null,null,null);
        }
    }

    #endregion
}
