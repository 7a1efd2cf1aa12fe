/*
 * Handles the account popup's sign-in, registration and sign-out buttons, sending requests through
 * the connection manager and reporting through the main scene. Sign-in MD5-hashes the password,
 * stores the credentials on Gina and logs in; on success it saves them as logon prefs and requests
 * game data, and a matching game version loads the main data and closes the popup. Registration
 * assigns the hashed credentials to the current account and, once the server accepts, stores them
 * as the guest prefs and refreshes settings. Init must run before any click handler, because it
 * sets the view, scene and connection fields they use.
 */
using UnityEngine;
using GameAnalyticsSDK;
public class AccountPopupController : Controller  {

    private Gina _gina;
    AccountPopupView _view;
    MainScene _ms;
    ConnectionManager _cm;

    string _newLogin;
    string _newPass;

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The cast fails with InvalidCastException unless the application controller is a MainScene.
    /// </summary>
    public void Init(ApplicationController appController)
    {
        base.Init(appController);
        _view = GetComponent<AccountPopupView>();
        _view.Init();
        _gina = Gina.Instance;
        _ms = (MainScene)appController;
        _cm = ConnectionManager.GetInstance();
    }

    public override View GetView()
    {
        return _view;
    }
    public void UnlockView()
    {
        _view.LockInput(false);
    }

    public void OnSignInOkClick()
    {
        string login = _view.GetLoginLogin();
        string password = _view.GetLoginPassword();

        // An empty login or password stops here, before input is locked or anything is stored.
        if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(login))
        {
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Password_Empty"), ErrorScreenController.BUTTON_OK, null, null, null);
            return;
        }
        password = Sfs2X.Util.PasswordUtil.MD5Password(password);
        // Input stays blocked until a response handler unlocks the view.
        _view.LockInput(true);
        _gina.login = login;
        _gina.password = password;
        _cm.LoginUser(login, password, OnLoginHandler, null);
    }

    public void OnRegisterOkClick()
    {
        string login = _view.GetRegistrationLogin();
        string password = _view.GetRegistrationPassword();
        // The view returns null when the password and its confirmation differ, so null is the
        // mismatch case and is checked before the empty case.
        if (password == null)
        {
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Confirm_Not_Matching"), ErrorScreenController.BUTTON_OK, null, null, null);
            return;
        }
        else if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(login))
        {
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Password_Empty"), ErrorScreenController.BUTTON_OK, null, null, null);
            return;
        }
        // The login and hash are kept so that OnAssignAccountHandler can save them once the server
        // accepts the assignment.
        _newLogin = login;
        _newPass = Sfs2X.Util.PasswordUtil.MD5Password(password);
        password = Sfs2X.Util.PasswordUtil.MD5Password(password);
        _view.LockInput(true);
        _cm.AssignAccount(login, password, OnAssignAccountHandler,_view);
    }

    public void OnSignOutOkClick()
    {
        // Signing out clears the in-memory credentials and the stored guest prefs, stops a running
        // tutorial, and then returns to the start screen.
        _gina.login = string.Empty;
        _gina.password = string.Empty;

        PlayerPrefs.DeleteKey(Gina.GuestLoginPrefsKey);
        PlayerPrefs.DeleteKey(Gina.GuestPassPrefsKey);

        if (_ms._tutorialPlaying && _ms.ActualTutorial != null)
        {
            _ms.DisableActualTutorial();
        }
        _ms.CloseAllTopBarWindows();
        _ms.GoToStartScreen();
    }

    /// <summary>
    /// On success this stores the login and password as guest prefs and logs in with them; on
    /// failure it shows the message and unlocks the view when it is dismissed.
    /// </summary>
    void OnRegisterNewUser(string login, string password, bool succeed, string message)
    {
        if (succeed)
        {
            PlayerPrefs.SetString(Gina.GuestLoginPrefsKey, login);
            PlayerPrefs.SetString(Gina.GuestPassPrefsKey, password);
            _cm.LoginUser(login, password, OnLoginHandler, _view);
        }
        else
        {
            Gina.Instance.showError(message, ErrorScreenController.BUTTON_OK, UnlockView, null, null);
        }
    }

    void OnLoginHandler()
    {
        // These are the credentials stored by OnSignInOkClick, so the password saved here is
        // already hashed.
        Gina.SetLogonPlayerPrefs(_gina.login,_gina.password);

        GetGameDataRequest();
    }

    void OnAssignAccountHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            PlayerPrefs.SetString(Gina.GuestLoginPrefsKey, _newLogin);
            PlayerPrefs.SetString(Gina.GuestPassPrefsKey, _newPass);
            _gina.login = _newLogin;
            _gina.password = _newPass;
            _ms.UpdateSettingsView();
            // Records a "Registration" design event with GameAnalytics.
            GameAnalytics.NewDesignEvent(string.Format("Registration"));
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Account_Assigned"), ErrorScreenController.BUTTON_OK, _view.OnCloseClick, null, null);
        }
        else
        {
            _gina.showError(Localization.Get("Met_Text_Cant_Assign_Acoount"), ErrorScreenController.BUTTON_OK, null, null, null);
        }
        // The view is unlocked whether or not the assignment succeeded.
        _view.UnlockView();
    }

    private void GetGameDataRequest()
    {
        GetGameDataRequest request = new GetGameDataRequest(_gina.language, _gina.gameVersion);
        _cm.RequestAction(request, GetGameDataHandler);
    }

    private void GetGameDataHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            GetGameDataResponse res = response as GetGameDataResponse;
            // A server game version that differs from the client's shows an update message and the
            // failure sound, and no data is loaded.
            if (res.GameData.Global.GameVersion != _gina.gameVersion)
            {
                _ms.ShowErrorMessage(Localization.Get("Met_Text_Update_Needed"), ErrorScreenController.BUTTON_OK, _view.UnlockView, null, null);
                _gina.soundManager.Play(SoundsList.Sounds.LOGIN_FAILED);
            }
            else
            {
                _ms.LoadMainData(res.GameData, res.PlayerData, null);
                _gina.soundManager.Play(SoundsList.Sounds.LOGIN_SUCCESS);
                _gina.soundManager.StartBackgroundMusic();
                _view.OnCloseClick();
            }
        }
        else
        {
            _ms.ShowErrorMessage(response.Msg, ErrorScreenController.BUTTON_OK, _view.UnlockView, null, null);
        }
        // This runs in every branch, so input is unlocked even after the popup has been closed.
        _view.UnlockView();
    }
}
