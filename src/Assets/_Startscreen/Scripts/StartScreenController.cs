/*
 * Drives login from the start screen. Each login goes through ConnectionManager.LoginUser with
 * OnLogin as callback. OnLogin saves credentials and requests game data, whose handler checks the
 * client version and either loads main data through MainScene or shows an error. A new guest is
 * created and then logged in, and OnCreateUserClick turns the stored guest into a named account.
 * The parameterless Init, run on Awake, sets the view, connection and Gina; the
 * ApplicationController overload also sets _ms and the language and must run before any call that
 * uses _ms.
 */
using System;
using UnityEngine;
using com.gardedex.mma.shared.data;
using com.gardedex.mma.shared;
using com.gardedex.mma.server.requests;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using com.gardedex.mma.server.responses;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;

public class StartScreenController : Controller {

	private MainScene				_ms;
	private StartScreenView			_view;
	private ConnectionManager		_cm;
	private Gina						_gina;

	private string					_newLogin;
	private string					_newPass;
		
	/// <summary>
	/// Set in the inspector and read through ReconnectTimerActive, which StartScreenView uses to
	/// decide what the welcome label shows.
	/// </summary>
	[SerializeField] private bool isReconnectTimerActive = false;

	[SerializeField] private float timerIntervalToTryToReconnect=5f;
	private float reconnectCheckTimer;

	/// <summary>
	/// Static, so it is shared across instances. Cleared here when the game-data request fails.
	/// </summary>
	public static bool	tryingToConnectWithSocialID=false;
	/// <summary>
	/// Records whether the last login used the stored social id. StartScreenView reads it through
	/// IsLoginWithWindowsId for its signed-in label.
	/// </summary>
	private bool _loginWithWindowsId=false;

	//sound variables to pass to playback controller
	public SoundsList.Sounds	_loginSuccessSound;
	public SoundsList.Sounds	_loginFailedSound;

	#region Unity
	private void Awake() {
		Init();	
	}
	#endregion



	public void TextMessageTempTest(){
		GetMessagesRequest gmr = new GetMessagesRequest();
		_cm.RequestAction (gmr, new ActionRequest.OnFinish (OnGmrAnswer));
	}

	void OnGmrAnswer(ActionRequest action, RequestResponse response){}

	
	public void Init(ApplicationController app) {
		base.Init(app);
		_cm = ConnectionManager.GetInstance();
		_gina = Gina.Instance;
		_ms = (MainScene)_app;		

		_ms.DownloadSoundSettings();

		string lang;

		// Any saved language choice is overwritten on each Init: Russian system language stores
		// "RUS", every other language stores the English key.
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			lang = "RUS";
			PlayerPrefs.SetString(LocalizationManager.playerPrefsLanguageKey, "RUS");
		}
		else
		{
			lang = LocalizationManager.playerPrefsEnglishLanguageKey;
			PlayerPrefs.SetString(LocalizationManager.playerPrefsLanguageKey, LocalizationManager.playerPrefsEnglishLanguageKey);
		}
		Localization.language = String.IsNullOrEmpty(lang) ? LocalizationManager.playerPrefsEnglishLanguageKey : lang;
		_view = GetComponent<StartScreenView>();
	}

	/// <summary>
	/// If neither a guest login nor a social id is stored, nothing happens. If only a social id is
	/// stored, LogOnWindows runs. If a guest login is stored, it is used even when a social id also
	/// exists.
	/// </summary>
	public void AutoLogin() {	
		//Take from PlayerPrefs info relate to logging
		string log = PlayerPrefs.GetString(Gina.GuestLoginPrefsKey);
		string pass = PlayerPrefs.GetString(Gina.GuestPassPrefsKey);
		string socialId = PlayerPrefs.GetString("LIVE_CONNECT_LOGIN_ID");
		if(String.IsNullOrEmpty(log) && String.IsNullOrEmpty(socialId)) {
		}else if(String.IsNullOrEmpty(log)) {
			LogOnWindows();
		}else {
			SetLogInWindowsID(false);
			OnLoginUserClick(log,pass);
		}
	}

	public void LockInput(bool lockInput) {
		_view.LockInput(lockInput);
	}

	public void CloseLoginScreen() {
		NGUITools.SetActive(gameObject, false);
	}

	public void CreateGuestAccount() {
		_view.LockInput(true);
		_cm.CreateGuestAccount(OnRegisterNewUser);
	}

	/// <summary>
	/// Runs after the guest account is created and logs in with the credentials Gina reports as
	/// usable.
	/// </summary>
	private void OnRegisterNewUser() {
		string name, password;
		_gina.GetUsableLoginData(out name, out password);
		_cm.LoginUser(name, password, OnLogin);
	}

	public void OnLoginClick() {
		_gina.actualView = GetView();
		_ms.ShowAccountPopup();
	}

	public void OnPlayClick() {
		_gina.actualView = GetView();
		_ms.ShowTransitionPanel();
		_view.LockInput(true);

		// Logins containing "NewGuest" reuse the credentials saved in PlayerPrefs; other logins
		// use Gina's usable data.
		if(_gina.login.Contains("NewGuest")) {
			_view.LockInput(true);
			string name= PlayerPrefs.GetString(Gina.GuestLoginPrefsKey);
			string pass = PlayerPrefs.GetString(Gina.GuestPassPrefsKey);
			_cm.LoginUser(name, pass, OnLogin);
		} else {
			string name, password;
			_gina.GetUsableLoginData(out name, out password);
			_cm.LoginUser (name, password, OnLogin);
		}
	}

	public void WelcomeGameCenterAuthentication() {

	}


	#region method returns
	
	public void Init() {
		_view = GetComponent<StartScreenView>();
		_cm = ConnectionManager.GetInstance();
		_gina = Gina.Instance;
	}

	void OnDisable() {
		_view.ActivateWindowsButtons(true);
	}

	public override View GetView() {
		return _view;
	}

	public override void SetActive(bool active) {
	}
	
	#endregion



	/// <summary>
	/// Clearing the stored guest credentials makes both AutoLogin and the view treat the next start
	/// as having no guest account.
	/// </summary>
	public void LogOutAndGoToLoginScreen() {	
		PlayerPrefs.DeleteKey(Gina.GuestLoginPrefsKey);
		PlayerPrefs.DeleteKey(Gina.GuestPassPrefsKey);
		_view.PrepareSignOrCreate();
		LogOutWindows();
		_ms.GoToStartScreen();
	}

	public void LogOutWindows() {
		if(_cm == null) {
			Init();
		}
	}
	

	/// <summary>
	/// The stored social id is sent as both login and password. The flag is set after
	/// OnLoginUserClick because that call resets it to false.
	/// </summary>
	public void LogOnWindows() {
		if(_cm == null) {
			Init();
		}
		string login = PlayerPrefs.GetString("LIVE_CONNECT_LOGIN_ID");
		if (login != null && login != string.Empty ) {
			OnLoginUserClick(login,login);
			SetLogInWindowsID(true);
		}
	}
	
	public void LogOnSocialPlatform() {
		_gina.loginTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Called when trying to login as different user.
	/// </summary>
	/// <param name="login">Login.</param>
	/// <param name="password">Password.</param>
	public void OnLoginUserClick(string login, string password) {
		_gina.actualView = GetView();
		_ms.ShowTransitionPanel();
		_view.LockInput(true);

		// An empty login or password keeps the value Gina already holds.
		if(!string.IsNullOrEmpty(login))
			_gina.login = login;
		if(!string.IsNullOrEmpty(password))
			_gina.password = password;
		_cm.LoginUser(_gina.login, _gina.password, OnLogin);
		SetLogInWindowsID(false);
	}

	public void MMADebugClean() {
		PlayerPrefs.DeleteKey(Gina.GuestLoginPrefsKey);
		PlayerPrefs.DeleteKey(Gina.GuestPassPrefsKey);
	}

	public ConnectionManager.NoParametersDelegate GetOnLoginDelegate() {
		return new ConnectionManager.NoParametersDelegate(OnLogin);
	}

	/// <summary>
	/// Stores the credentials, removes this method from the connection's login delegates, then asks
	/// for game data.
	/// </summary>
	private void OnLogin() {
		//changing PlayerPrefs
		Gina.SetLogonPlayerPrefs(_gina.login, _gina.password);
		_cm.UnregisterOnLoginDelegate(OnLogin);
				
		GetGameDataRequest();
	}

	internal void HideTransitionPanel() {
		_ms.HideTransitionPanel();
	}
		
	private void UnlockView() {
		_view.LockInput(false);
		_ms.HideTransitionPanel();
	}

	private void GetGameDataRequest() {
		GetGameDataRequest ggdr = new GetGameDataRequest(_gina.language,_gina.gameVersion);
		_cm.RequestAction(ggdr, GetGameDataHandler);
	}
	
	/// <summary>
	/// Input is unlocked before the result is inspected. A server game version that differs from
	/// _gina.gameVersion blocks entry with an error whose OK unlocks the view; a match loads game
	/// and player data and starts music.
	/// </summary>
	private void GetGameDataHandler(ActionRequest action, RequestResponse response) {
		_view.LockInput(false);
		_view.SetInputBlocker(false);
		if(response.IsOK) {
			GetGameDataResponse ggdr = (GetGameDataResponse)response;

			if(ggdr.GameData.Global.GameVersion != _gina.gameVersion) {
				_ms.ShowErrorMessage("Sorry, you can't log in because version of your client doesn't match server version. Probably you need to update your game.\nPlease contact GardeDex.", ErrorScreenController.BUTTON_OK, _view.UnlockView, null, null);
				
				//sounnd LoginFailed
				_gina.soundManager.Play(SoundsList.Sounds.LOGIN_FAILED);
				
			} else {
				_ms.LoadMainData(ggdr.GameData, ggdr.PlayerData);
				//sounn LoginSuccessfull
				_gina.soundManager.Play(SoundsList.Sounds.LOGIN_SUCCESS);
				_gina.soundManager.StartBackgroundMusic();
				
			}
		} else {
			_gina.soundManager.Play(_loginFailedSound);
			_ms.ShowErrorMessage(response.Msg, ErrorScreenController.BUTTON_OK, _view.UnlockView, null, null);
			// A failed request also ends any social-id connection attempt.
			tryingToConnectWithSocialID=false;
		}
		_view.SetInputBlocker(false);
	}
		
	/// <summary>
	/// With no stored guest login, the arguments are ignored and a guest account is created
	/// instead. Otherwise the new and current passwords are MD5-hashed and the guest is reassigned
	/// to the new login. The hashed new password is kept in _newPass until the reply arrives.
	/// </summary>
	public void OnCreateUserClick(string login, string password, string email) {
		string n = PlayerPrefs.GetString(Gina.GuestLoginPrefsKey);
		if(string.IsNullOrEmpty(n)) {
			CreateGuestAccount();
		} else {
			_view.SetInputBlocker(true);

			_newLogin = login;
			_newPass = Sfs2X.Util.PasswordUtil.MD5Password(password);

			password = Sfs2X.Util.PasswordUtil.MD5Password(password);
				
			string currentPass = Sfs2X.Util.PasswordUtil.MD5Password(_gina.password);

			AssignAccountRequest assignAccountRequest = new AssignAccountRequest(_gina.login, login, currentPass, password);
			
			_cm.RequestAction(assignAccountRequest, AssignAccountHandler);
			SetLogInWindowsID(false);
		}
	}
	
	/// <summary>
	/// On success, the new login and hashed password replace the guest entries in PlayerPrefs and
	/// in Gina before the screen closes. On failure, Gina shows the server message.
	/// </summary>
	private void AssignAccountHandler(ActionRequest action, RequestResponse response) {	
		_view.LockInput(false);
		
		if (response.IsOK) {
			PlayerPrefs.SetString(Gina.GuestLoginPrefsKey, _newLogin);
			PlayerPrefs.SetString(Gina.GuestPassPrefsKey, _newPass);
			_gina.login = _newLogin;
			_gina.password = _newPass;
			_ms.UpdateSettingsView();
			CloseLoginScreen();
		} else {
			_gina.showError("Can't assign account: " + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
		}
	}

	/// <summary>
	/// Continues to the game-data request on success. On failure, the error's OK unlocks the view.
	/// </summary>
	private void CreateUserHandler(ActionRequest ar, RequestResponse rr) {
		if (rr.IsOK) {
				GetGameDataRequest();
		} else {
			_ms.ShowErrorMessage(rr.Msg, ErrorScreenController.BUTTON_OK, _view.UnlockView, null, null);
		}
	}


	#region Autentications
	private void SocialAuthenticate(bool success) {
	}
	
	private void GameCenterAuthenticate(bool success) {
	}
	
	private void WelcomeAuthentication(bool success) {
	}
	#endregion

	#region properties
	/// <summary>
	/// Determine if login in performed from windows social aplication
	/// </summary>
	/// <returns><c>true</c>, if log in with windows social account, <c>false</c> otherwise.</returns>
	public bool IsLoginWithWindowsId ()
	{
		return _loginWithWindowsId;
	}

	private void SetLogInWindowsID( bool loginWithWindowsId)
	{
		_loginWithWindowsId = loginWithWindowsId;
	}
	public bool ReconnectTimerActive {
		get {
			return isReconnectTimerActive;
		}
	}
	#endregion
}
