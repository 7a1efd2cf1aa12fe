/*
 * Start-screen UI that decides which of the play, login and create buttons are shown, fills the
 * welcome and signed-in labels, and toggles a blocker object that stops input. It calls
 * StartScreenController on the same GameObject for auto-login and for hiding the transition panel.
 * Buttons follow whether a guest login is stored in PlayerPrefs: with one, Play is shown; without
 * one, Create is shown.
 */
using System;
using UnityEngine;
using com.gardedex.mma.shared;


public class StartScreenView : View {
	private StartScreenController _controller;
	[SerializeField] 
	private UIButton		_loginButton;
	[SerializeField]
	private UIButton		_createUserButton;
	[SerializeField]
	private UIButton		_playButton;	
	[SerializeField]
	private UIButton		_windowsLoginButton;	
	[SerializeField] 
	private UILabel			_welcomeLabel;
	private string			_lastString;
	[SerializeField] 
	private UILabel			_infoLabel;

	[SerializeField]
	private UISprite		_LorsaRenSprite;

	[SerializeField]
	private bool _autoLogin;

	private bool _loginWithWindowsId;
	private bool _isCreatingNewUser;

	[SerializeField]
	private GameObject		_lockInput;

	private void Awake() {
		_controller = GetComponent<StartScreenController>();

		ActivateLogonButtons(true);
	}
	
	/// <summary>
	/// The sprite's visibility is first set by the merchandise check and then replaced by the
	/// aspect test. For example, 4:3 (1.33) shows it and 16:9 (1.78) hides it. Auto-login runs only
	/// if enabled in the inspector.
	/// </summary>
	private void Start() {		
		if (Gina.GetInstance().OurMerchandise == Gina.Merchandise.LorsaRen) {
			NGUITools.SetActive(_LorsaRenSprite.gameObject, true);
		} else {
			NGUITools.SetActive(_LorsaRenSprite.gameObject, false);
		}

		if (_autoLogin) {
			_controller.AutoLogin();
		}

		if (Camera.main.aspect < 1.5f) {
			NGUITools.SetActive(_LorsaRenSprite.gameObject, true);
		} else {
			NGUITools.SetActive (_LorsaRenSprite.gameObject, false);
		}
	}
	
	/// <summary>
	/// On each enable, this registers as Gina's current view, unlocks input and rebuilds the labels
	/// from stored credentials.
	/// </summary>
	void OnEnable() {
		Gina gina = Gina.GetInstance();
		gina.actualView = this;
		UnlockView();
		
		//Managing label of wecome when not connected or when trying to reconnect

		string login =  PlayerPrefs.GetString (Gina.GuestLoginPrefsKey);
		string pass =  PlayerPrefs.GetString (Gina.GuestPassPrefsKey);
		string socialId = PlayerPrefs.GetString("LIVE_CONNECT_LOGIN_NAME");
		bool activatePlayButton = false;

		if (!String.IsNullOrEmpty(login)) {
			// Guest logins show as "Guest". Other logins show the stored social name when the
			// controller's flag is set and the name is non-empty, and otherwise Gina's login.
			if (login.Contains("NewGuest#")) {
				_infoLabel.text = Localization.Get("MET_TEXT_SIGNED_IN") +" Guest";
			} else {
				_infoLabel.text = Localization.Get("MET_TEXT_SIGNED_IN") + (gina.GetStartScreenController().IsLoginWithWindowsId() && socialId!=null && socialId!=String.Empty?" "+ socialId :
				                                                                                                                           " "+ gina.login);
				
			}
			activatePlayButton = true;
		} else {
			_infoLabel.text = Localization.Get("Met_Text_Welcome_Screen_Msg2");
		}


		// While reconnecting, only the welcome label changes and the buttons keep their current
		// state.
		if (_controller.ReconnectTimerActive) {
			_welcomeLabel.text = Localization.Get("MET_TEXT_RECONNECTING");
		} else {
			
			NGUITools.SetActive(_playButton.gameObject, activatePlayButton);
			NGUITools.SetActive(_loginButton.gameObject, true);
			NGUITools.SetActive(_createUserButton.gameObject, !activatePlayButton);

			if (Gina.GetInstance().OurMerchandise == Gina.Merchandise.LorsaRen) {
				_welcomeLabel.text = (Localization.Get("Met_Text_Welcome_Screen_M1_Msg"));
			} else {
				_welcomeLabel.text = (Localization.Get("Met_Text_Welcome_Screen_Msg"));
			}
		}
	} 

	/// <summary>
	/// False hides all three buttons. True shows login, plus Play when a guest login is stored or
	/// Create when it is not.
	/// </summary>
	public void ActivateLogonButtons(bool activate = true) {
		NGUITools.SetActive(_loginButton.gameObject, activate);
		if(!activate) {
			NGUITools.SetActive(_playButton.gameObject, false);
			NGUITools.SetActive(_createUserButton.gameObject, false);
		} else if( !string.IsNullOrEmpty(PlayerPrefs.GetString(Gina.GuestLoginPrefsKey)) && activate == true) {
				NGUITools.SetActive(_playButton.gameObject, true);
				NGUITools.SetActive(_createUserButton.gameObject, false);
		} else if( activate == true) {
				NGUITools.SetActive(_playButton.gameObject, false);
				NGUITools.SetActive(_createUserButton.gameObject, true);
		}
	}
	
	void HideKeyboard() {
	}

	public void ActivateWindowsButtons(bool activate) {
	}

	public void SetInputBlocker(bool block) {
		NGUITools.SetActive(_lockInput, block);
	}
	
	/// <summary>
	/// Locking shows the blocker and disables the create and login buttons; unlocking also hides
	/// the transition panel. The play button is left as it is.
	/// </summary>
	public override void LockInput(bool lockInput) {
		SetInputBlocker(lockInput);
		if (!lockInput) {
			_controller.HideTransitionPanel();
		}
		_createUserButton.isEnabled = !lockInput;
		_loginButton.isEnabled = !lockInput;
	}

	/// <summary>
	/// LockInput(false) already hides the transition panel, so the panel is hidden twice here.
	/// </summary>
	public void UnlockView() {
		LockInput(false);
		_controller.HideTransitionPanel();
	}
	
	public void SetLabel(string text) {
		_welcomeLabel.text = text;
	}
	
	#region machine
	/// <summary>
	/// Sign-in layout: login and Play shown, Create hidden.
	/// </summary>
	public void PrepareSignIn() {
		NGUITools.SetActive(_loginButton.gameObject,true);
		NGUITools.SetActive(_playButton.gameObject, true);
		NGUITools.SetActive(_createUserButton.gameObject, false);	
	}
	
	/// <summary>
	/// Layout for an account-less state: login and Create shown, Play hidden.
	/// </summary>
	public void PrepareSignOrCreate() {
		NGUITools.SetActive(_loginButton.gameObject,true);
		NGUITools.SetActive(_playButton.gameObject, false);
		NGUITools.SetActive(_createUserButton.gameObject, true);	
	}
	
	#endregion

}
