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

        if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(login))
        {
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Password_Empty"), 1, null, null, null);
            return;
        }
        password = Sfs2X.Util.PasswordUtil.MD5Password(password);
        _view.LockInput(true);
        _gina.login = login;
        _gina.password = password;
        _cm.LoginUser(login, password, OnLoginHandler, null);
    }

    public void OnRegisterOkClick()
    {
        string login = _view.GetRegistrationLogin();
        string password = _view.GetRegistrationPassword();
        if (password == null)
        {
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Confirm_Not_Matching"), 1, null, null, null);
            return;
        }
        else if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(login))
        {
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Password_Empty"), 1, null, null, null);
            return;
        }
        _newLogin = login;
        _newPass = Sfs2X.Util.PasswordUtil.MD5Password(password);
        password = Sfs2X.Util.PasswordUtil.MD5Password(password);
        _view.LockInput(true);
        _cm.AssignAccount(login, password, OnAssignAccountHandler,_view);
    }

    public void OnSignOutOkClick()
    {
        _gina.login = string.Empty;
        _gina.password = string.Empty;

        PlayerPrefs.DeleteKey("GuestLogin");
        PlayerPrefs.DeleteKey("GuestPass");

        if (_ms._tutorialPlaying && _ms.ActualTutorial != null)
        {
            _ms.DisableActualTutorial();
        }
        _ms.CloseAllTopBarWindows();
        _ms.GoToStartScreen();
    }

    void OnRegisterNewUser(string login, string password, bool succeed, string message)
    {
        if (succeed)
        {
            PlayerPrefs.SetString("GuestLogin", login);
            PlayerPrefs.SetString("GuestPass", password);
            _cm.LoginUser(login, password, OnLoginHandler, _view);
        }
        else
        {
            Gina.Instance.showError(message, 1, UnlockView, null, null);
        }
    }

    void OnLoginHandler()
    {
        string login = _gina.login;
        string password = _gina.password;
        
        Gina.SetLogonPlayerPrefs(login,password);

        GetGameDataRequest();
    }

    void OnAssignAccountHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            PlayerPrefs.SetString("GuestLogin", _newLogin);
            PlayerPrefs.SetString("GuestPass", _newPass);
            _gina.login = _newLogin;
            _gina.password = _newPass;
            _ms.UpdateSettingsView();
            GameAnalytics.NewDesignEvent(string.Format("Registration"));
            _ms.ShowErrorMessage(Localization.Get("Met_Text_Account_Assigned"), 1, _view.OnCloseClick, null, null);
        }
        else
        {
            _gina.showError(Localization.Get("Met_Text_Cant_Assign_Acoount"), 1, null, null, null);
        }
        _view.UnlockView();
    }

    private void GetGameDataRequest()
    {
        GetGameDataRequest version = new GetGameDataRequest(_gina.language, _gina.gameVersion);
        _cm.RequestAction(version, GetGameDataHandler);
    }

    private void GetGameDataHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            GetGameDataResponse res = response as GetGameDataResponse;
            if (res.GameData.Global.GameVersion != _gina.gameVersion)
            {
                _ms.ShowErrorMessage(Localization.Get("Met_Text_Update_Needed"), 1, _view.UnlockView, null, null);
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
            _ms.ShowErrorMessage(response.Msg, 1, _view.UnlockView, null, null);
        }
        _view.UnlockView();
    }
}
