/*
 * Handles the daily-bonus popup's buttons and their server requests. Claim and Pay block the
 * view's buttons, send a request built from the view's DailyStatus, and unblock the buttons in the
 * response handler. A successful claim copies inventory and both cash values from the response
 * into the logged player and closes the popup. Wait stores the current status in PlayerPrefs and
 * on the player without contacting the server.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class DailyBonusScreenController : Controller {
    #region Members

    private DailyBonusScreenView _view;

    private Gina _gina;
    private ConnectionManager _cm;

    private MainScene _ms;

    #endregion
    #region Init

    /// <summary>
    /// Must run before any button handler; it casts app to MainScene, which throws
    /// InvalidCastException for any other ApplicationController.
    /// </summary>
    public void Init(ApplicationController app) {
        base.Init(app);
        _view = GetComponent<DailyBonusScreenView>();
        _view.Init();

        _gina = Gina.Instance;
        _cm = ConnectionManager.GetInstance();
        _ms = (MainScene)app;
    }

    public override View GetView() {
        return _view;
    }
    #endregion

    #region Functions
    public void OnReciveButtonClick() {
        ClaimDailyRewardRequest request = new ClaimDailyRewardRequest(_view.DailyStatus);
        _view.BlockButtons(true);
        _cm.RequestAction(request, OnClaimDailyHandler);
    }

    /// <summary>
    /// On success, the stored and in-memory status are reset to 0 and the top bar is refreshed. On
    /// failure an error is shown, and the popup closes only when the message contains
    /// Gina.TimeoutText.
    /// </summary>
    private void OnClaimDailyHandler(ActionRequest action, RequestResponse response) {
        _view.BlockButtons(false);
        if (response.IsOK) {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("DailyReward:Claim:Day_{0}", _view.DailyStatus));
            PlayerPrefs.SetInt("DailyStatus", 0);
            _gina.loggedPlayer.DailyRewardStatus = 0;
            _gina.loggedPlayer.Inventory = ((ClaimDailyRewardResponse)response).Inventory;
            // Called after the inventory is replaced, so the new inventory's dictionary is built
            // from the server data.
            _gina.loggedPlayer.Inventory.SetDictionary();
            _gina.loggedPlayer.BaseCash = ((ClaimDailyRewardResponse)response).PlayerData.BaseCash;
            _gina.loggedPlayer.PremiumCash = ((ClaimDailyRewardResponse)response).PlayerData.PremiumCash;
            _gina.mainScene.SetTopBarCash(_gina.loggedPlayer.BaseCash, _gina.loggedPlayer.PremiumCash);
            NGUITools.SetActive(gameObject, false);
        } else {
            _ms.ShowErrorMessage("Problem with server connection:\n" + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
            if (response.Msg.Contains(Gina.TimeoutText))
                NGUITools.SetActive(gameObject, false);
        }
    }

    public void OnWaitButtonClick() {
        PlayerPrefs.SetInt("DailyStatus", _view.DailyStatus);
        _gina.loggedPlayer.DailyRewardStatus = _view.DailyStatus;
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Redisplays the popup with status 1, which is day one in claim mode.
    /// </summary>
    public void OnResetButtonClick() {
        _view.ShowDailyBonusScreen(1);
    }

    public void OnPayButtonClick() {
        // A negative status marks a day to restore, and -status + 1 turns it positive: DailyStatus
        // −3 sends 4, and on success the view is shown with status 4 in claim mode.
        RefreshDailyRewardRequest request = new RefreshDailyRewardRequest(-_view.DailyStatus + 1);
        _view.BlockButtons(true);
        _cm.RequestAction(request, OnRefreshDailyHandler);
    }

    public void OnRefreshDailyHandler(ActionRequest action, RequestResponse response) {
        _view.BlockButtons(false);
        if (response.IsOK) {
            _gina.loggedPlayer.PremiumCash = ((RefreshDailyRewardResponse)response).PlayerData.PremiumCash;
            _gina.mainScene.SetTopBarCash(_gina.loggedPlayer.BaseCash, _gina.loggedPlayer.PremiumCash);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("DailyReward:Restore:Day_{0}", _view.DailyStatus));
            _view.ShowDailyBonusScreen(-_view.DailyStatus+1);
        } else {
            _ms.ShowErrorMessage("Problem with server connection:\n" + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
        }
    }
    #endregion
}
