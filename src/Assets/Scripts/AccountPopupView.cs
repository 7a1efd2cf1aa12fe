/*
 * Drives the account popup's panels: a main panel, a warning shown before sign-in, sign-in,
 * sign-out confirmation and registration panels, and a full-screen input blocker. Buttons toggle
 * these panels. Sign-in goes through the warning first, and _isSignIn records which panel the
 * warning's OK button opens. The controller on the same object reads the typed values through the
 * getters. Each time the popup is enabled, it resets the panels and inputs and rebuilds the
 * account label from stored prefs.
 */
using System;
using UnityEngine;


public class AccountPopupView : View {
    AccountPopupController _controller;
    Gina _gina;

    [SerializeField]
    UILabel _accountInfoLabel;

    [SerializeField]
    UIInput _registerLoginInput;
    [SerializeField]
    UIInput _registerPasswordInput;
    [SerializeField]
    UIInput _registerConfirmPasswordInput;
    [SerializeField]
    UIButton _registerOkButton;

    [SerializeField]
    UIInput _loginLoginInput;
    [SerializeField]
    UIInput _loginPasswordInput;

    [SerializeField]
    GameObject _mainSmallPopup;

    [SerializeField]
    GameObject _warningSmallPopup;

    [SerializeField]
    GameObject _signInSmallPopup;

    [SerializeField]
    GameObject _signOutSmallPopup;

    [SerializeField]
    GameObject _registrationSmallPopup;

    [SerializeField]
    GameObject _registerButtonObject;

    [SerializeField]
    GameObject _signOutButtonObject;

    [SerializeField]
    GameObject _inputBlocker;
    
    /// <summary>
    /// Set by OnSignInClick and OnRegisterClick, and read by OnWarningOkClick to pick the next
    /// panel.
    /// </summary>
    bool _isSignIn;

    /// <summary>
    /// Awake runs before OnEnable, so _gina is set before OnEnable reads it.
    /// </summary>
    void Awake()
    {
        Init();
    }

    void Start () {
	}

    public void Init()
    {
        _gina = Gina.Instance;
        _controller = GetComponent<AccountPopupController>();
    }

    public override void UpdateView()
    {
    }

    internal AccountPopupController GetController()
    {
        return _controller;
    }

    public void OnWarningCancelClick()
    {
        NGUITools.SetActive(_warningSmallPopup, false);

        // On the start screen, dismissing the warning closes the whole popup; elsewhere the main
        // panel stays open.
        if (_gina.mainScene.GetStartScreenController().gameObject.activeSelf)
        {
            OnCloseClick();
        }
    }
    public void OnSignOutWarningCancelClick()
    {
        NGUITools.SetActive(_signOutSmallPopup , false);
        if (_gina.mainScene.GetStartScreenController().gameObject.activeSelf)
        {
            OnCloseClick();
        }
    }

    /// <summary>
    /// Hides the sign-in panel and, on the start screen, deactivates the whole popup as well.
    /// </summary>
    public void OnSignUpCancelClick()
    {
        NGUITools.SetActive(_signInSmallPopup, false);
        if (_gina.mainScene.GetStartScreenController().gameObject.activeSelf)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }

    public void OnWarningOkClick()
    {
        NGUITools.SetActive(_warningSmallPopup, false);
        
        if (_isSignIn)
        {
            NGUITools.SetActive(_signInSmallPopup, true);
        }
        else
        {
            NGUITools.SetActive(_registrationSmallPopup, true);
        }

    }

    public void OnRegisterClick()
    {
        _isSignIn = false;
        NGUITools.SetActive(_registrationSmallPopup, true);
    }
    public void OnSignInClick()
    {
        _isSignIn = true;
        NGUITools.SetActive(_warningSmallPopup, true);
    }
    public void OnRegisterCancelClick()
    {
        NGUITools.SetActive(_registrationSmallPopup, false);
    }
    public string GetRegistrationLogin()
    {
        return _registerLoginInput.value;
    }
    /// <summary>
    /// Returns null when the two fields differ; two equal empty fields return an empty string,
    /// which the controller rejects separately.
    /// </summary>
    public string GetRegistrationPassword()
    {
        if (_registerPasswordInput.value == _registerConfirmPasswordInput.value)
        {
            return _registerPasswordInput.value;
        }
        return null;
    }

    public string GetLoginLogin()
    {
        return _loginLoginInput.value;
    }
    public string GetLoginPassword()
    {
        return _loginPasswordInput.value;
    }

    void OnEnable()
    {
        NGUITools.SetActive(_registrationSmallPopup, false);
        NGUITools.SetActive(_warningSmallPopup, false);
        NGUITools.SetActive(_signOutSmallPopup, false);
        // On the start screen the popup opens directly on the sign-in panel; elsewhere it opens on
        // the main panel.
        if (_gina.actualView is StartScreenView)
        {
            NGUITools.SetActive(_mainSmallPopup, false);
            NGUITools.SetActive(_signInSmallPopup, true);
        }
        else
        {
            NGUITools.SetActive(_mainSmallPopup, true);
            NGUITools.SetActive(_signInSmallPopup, false);
        }

        ClearAllInputValues();

        string guestLogin = PlayerPrefs.GetString(Gina.GuestLoginPrefsKey);
        string winLiveName = PlayerPrefs.GetString("LIVE_CONNECT_LOGIN_NAME");

        // The label and register button are updated only when a guest login pref exists; otherwise
        // they keep their previous state.
        if (!string.IsNullOrEmpty(guestLogin))
        {
            bool isGuestLogin = false;
            // A stored login containing "NewGuest#" counts as a guest account, which gets the
            // register prompt and the register button.
            if (guestLogin.Contains("NewGuest#"))
            {
                isGuestLogin = true;
                _accountInfoLabel.text = Localization.Get("MET_TEXT_REGISTER_INFO");
            }
            else
            {
                // Shows the Windows Live name when the start screen reports a Windows ID login and
                // that name is stored; otherwise it shows _gina.login.
                _accountInfoLabel.text = Localization.Get("Met_Text_Signed_In") + "\n" + (_gina.GetStartScreenController().IsLoginWithWindowsId() && !string.IsNullOrEmpty(winLiveName) ? winLiveName : _gina.login);
            }
            NGUITools.SetActive(_registerButtonObject, isGuestLogin);
        }

        // The sign-out button is shown on every enable, whatever the account type.
        NGUITools.SetActive(_signOutButtonObject, true);
    }

    void ClearAllInputValues()
    {
        _registerLoginInput.value = string.Empty;
        _registerPasswordInput.value = string.Empty;
        _registerConfirmPasswordInput.value = string.Empty;

        _loginLoginInput.value = string.Empty;
        _loginPasswordInput.value = string.Empty;
    }

    public void OnCloseClick()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void OnSignOutClick()
    {
        NGUITools.SetActive(_signOutSmallPopup, true);
    }

    public void UnlockView()
    {
        LockInput(false);
    }

    /// <summary>
    /// Locking works by activating the blocker object over the popup, not by disabling individual
    /// controls.
    /// </summary>
    public override void LockInput(bool lockInput)
    {
        NGUITools.SetActive(_inputBlocker, lockInput);
    }
}
