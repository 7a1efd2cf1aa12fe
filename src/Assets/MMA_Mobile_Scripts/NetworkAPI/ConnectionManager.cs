/*
 * Connects the client to the game server and routes its requests. It picks the server host and
 * port from the chosen target, runs login and guest sign-up through the ServerConnector, and sends
 * action requests while the main scene's waiting indicator is shown. The connector reports back
 * through the public connection, login and sign-up handlers, which run one-shot delegates stored
 * here and then clear them. Gina holds the shared state: it keeps the login, password and email
 * between calls and supplies the main scene for popups and input locking. Awake must run before
 * any request, because it initialises the connector and fetches Gina.
 */
using UnityEngine;
using System.Collections.Generic;

using com.gardedex.mma.shared.network.handlers;
using Dravetro.Unity.Network;
using Dravetro.Unity.Network.Client.SmartFoxWrapper;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Dravetro.Unity.Utils;

public class ConnectionManager : MonoBehaviour
{
    /// <summary>
    /// GetServerAdress maps each value to a host and port. Any value cast from outside the enum
    /// gets port 0.
    /// </summary>
    public enum ConnectionTarget{Local, Inside_MMADebug, Outside_MMADebug, Release, LorsaRenTest, MMACert}

    /// <summary>
    /// A connection failure streak must be longer than this before the lost-connection popup
    /// appears.
    /// </summary>
    private const int MAX_LOST_CONNECTION = 4;

    /// <summary>
    /// Extension command name sent with the sign-up object built in SendSignUpExtenstionRequest.
    /// </summary>
    private const string CMD_SIGNUP = "$SignUp.Submit";
    private const string ERROR_MESSAGE_PARAM = "errorMessage";
    private const string PARAMS_PARAM = "params";
    private const string SUCCESS_PARAM = "success";


#region FIELDS

    private Gina _gina;

    [SerializeField]
    private ServerConnector _serverConnector;

    [Header("Connection Variables")]
    private static ConnectionManager _instance;

    public bool internetAccess;

    /// <summary>
    /// Set true by any failed connection event and false by any success. It can also be written
    /// through connectionLost.
    /// </summary>
    private bool _connectionLost;

    /// <summary>
    /// Holds the most recent non-idle request and its callback so that RetrySendingRequest can
    /// resend it. Idle requests never replace it.
    /// </summary>
    private RequestPair _lastRequestPair;

    public delegate void NoParametersDelegate();

    /// <summary>
    /// One-shot callback that runs on the first successful event in the Connected state and is then
    /// cleared.
    /// </summary>
    private NoParametersDelegate OnConnectionDelegate;

    public ConnectionTarget target;

    public delegate void OnLoginEvent(LoginEventArgs loginEventArgs);

    public NoParametersDelegate OnRequestReconnectDelegate;

    public NoParametersDelegate OnLoginDelegate;
    public NoParametersDelegate OnLogoutDelegate;

    private NoParametersDelegate _onConnectionSuccessDelegate;
    private NoParametersDelegate _onGuestAccountCreatedDelegate;

    [Header("Other Variables")]
    public LiveConnect _liveConnect;

    public int reconnectionTryouts = 5;
    /// <summary>
    /// Counts failed connection events in a row. Any Success event resets it to zero.
    /// </summary>
    private int lostCounter;

#endregion

    void Awake()
    {
        // When no connector is assigned in the inspector, the shared ServerConnector.Instance is
        // used. Init runs here before any other method touches the connector.
        if (_serverConnector == null)
        {
            _serverConnector = ServerConnector.Instance;
        }

        _serverConnector.Init();

        CheckGina();
    }
        
    private void CheckGina()
    {
        if (_gina == null)
        {
            this._gina = Gina.GetInstance();
        }
    }

    public void Logout()
    {
        _serverConnector.Logout();
    }

    /// <summary>
    /// Stores the credentials in Gina, replaces all earlier login handlers with onLoginHandler,
    /// then sets the main zone and connects. OnLoginEventHandler runs the handler once the state
    /// reaches LoggedIn. A view passed in becomes Gina's actual view and has its input locked.
    /// </summary>
    public void LoginUser(string login, string password, NoParametersDelegate onLoginHandler = null, View view = null)
    {
        if (view != null)
        {
            _gina.actualView = view;
            view.LockInput(true);
        }

        CheckGina();

        _gina.login = login;
        _gina.password = password;
        // Clearing first stops a handler left over from an earlier attempt from firing on this
        // login.
        ClearDelegate(ref OnLoginDelegate);
        OnLoginDelegate += onLoginHandler;

        _serverConnector.PrepareToLogin(login, password, ServerConnector.MMAZone);

        _serverConnector.Connect();
    }

    public void UnregisterOnLoginDelegate(NoParametersDelegate delegateContainter)
    {
        OnLoginDelegate -= delegateContainter;
    }

    /// <summary>
    /// Removes each entry of the invocation list in turn, so delg ends as null. Taking the delegate
    /// by ref clears the caller's own field. A null delegate is left as it is.
    /// </summary>
    public static void ClearDelegate(ref NoParametersDelegate delg)
    {
        if(delg != null)
        {
            System.Delegate[] delegatesToRemove = delg.GetInvocationList();

            foreach(System.Delegate delegateToRemove in delegatesToRemove)
            {
                delg = (NoParametersDelegate)System.Delegate.Remove(delg, delegateToRemove);
            }
        }
    }

    /// <summary>
    /// The Release, LorsaRenTest and MMACert targets share one host and differ only by port.
    /// </summary>
    public void GetServerAdress(out string serverAdress, out int port)
    {
        if (target == ConnectionTarget.Local)
        {
            serverAdress = "127.0.0.1";
            port = 9933;
        }
        else if (target == ConnectionTarget.Inside_MMADebug)
        {
            serverAdress = "10.9.0.50";
            port = 9933;
        }
        else if (target == ConnectionTarget.Outside_MMADebug)
        {
            serverAdress = "10.9.0.175";
            port = 9933;
        }
        else if (target == ConnectionTarget.Release)
        {
            serverAdress = "203.0.113.10";
            port = 9339;
        }
        else if (target == ConnectionTarget.LorsaRenTest)
        {
            serverAdress = "203.0.113.10";
            port = 9935;
        }
        else if (target == ConnectionTarget.MMACert)
        {
            serverAdress = "203.0.113.10";
            port = 9940;
        }
        else
        {
            serverAdress = "0.0.0.0";
            port = 0;
        }
    }

    private void GetPlayerIdHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
		}
    }

    /// <summary>
    /// When no connector exists, this does nothing and the callback is never called. Otherwise
    /// IndicatorStop is appended to the caller's callback, so the indicator started in the private
    /// overload stops once the response comes back.
    /// </summary>
    public void RequestAction(ActionRequest action, ActionRequest.OnFinish callback)
    {
        if (_serverConnector != null)
        {
            callback += IndicatorStop;
            RequestPair pair = new RequestPair(action, callback);

            if (!(action is IdleRequest))
            {
                _lastRequestPair = pair;
            }

            RequestAction(pair);
        }
    }

    /// <summary>
    /// Starts the waiting indicator before handing the pair to the connector. The IndicatorStop
    /// attached to the callback stops it again.
    /// </summary>
    private void RequestAction(RequestPair pair)
    {
        internetAccess = true;
    	_gina.mainScene.PlayWaitingIndicator();
        _serverConnector.RequestAction(pair);
    }

    private void IndicatorStop(ActionRequest ar, RequestResponse rr)
    {
        _gina.mainScene.StopWaitingIndicator();
    }

    #region CONNECTION

    /// <summary>
    /// Only a Success event in the Connected state runs the one-shot connection delegate and stops
    /// status checking. Any Success hides the popup, unlocks input, stops the indicator and resets
    /// the streak. Each other event adds to the streak and turns checking on.
    /// </summary>
    public void OnConnectionEventHandler(object sender, ConnectionEventArgs eventArguments)
    {
        if (eventArguments.connectionEvent == ConnectionEvent.Success && eventArguments.connectionState == ConnectionState.Connected)
        {
            UseOnConnectionDelegate();
            SetCheckingConnectionStatus(false);

            _connectionLost = false;
        }

        if (eventArguments.connectionEvent == ConnectionEvent.Success)
        {
            _gina.mainScene.ShowLostConnectionPopup(false);
        	_gina.mainScene.LockInput(false);
        	_gina.mainScene.StopWaitingIndicator();
            lostCounter = 0;

            _connectionLost = false;
        }
        else
        {
            lostCounter++;

            // With MAX_LOST_CONNECTION at 4, failures one to four only count. The fifth failure in
            // a row, and each one after it, shows the popup.
            if (lostCounter > MAX_LOST_CONNECTION)
            {
                _gina.mainScene.ShowLostConnectionPopup(true);
            }
            SetCheckingConnectionStatus(true);
            _connectionLost = true;
        }
    }

    public void SetCheckingConnectionStatus(bool checking)
    {
        serverConnector.checkingConnectionStatus = checking;
    }

    /// <summary>
    /// Treats a timeout as a failed disconnection event, so it counts toward the failure streak
    /// like any other failure.
    /// </summary>
    public void TimeOutRequest()
    {
        OnConnectionEventHandler(this, new ConnectionEventArgs(ConnectionEvent.Fail, ConnectionState.Disconnected));
    }

    /// <summary>
    /// Runs the delegate and then clears it, so it fires at most once for each
    /// SetOnConnectionDelegate call.
    /// </summary>
    public void UseOnConnectionDelegate()
    {
        if (OnConnectionDelegate != null)
        {
            OnConnectionDelegate();
            ClearDelegate(ref OnConnectionDelegate);
        }
    }

    public void OnRequestReconnect()
    {
        if (OnRequestReconnectDelegate != null)
        {
            OnRequestReconnectDelegate();
        }
    }

    #endregion    

    /// <summary>
    /// Uses the same run-then-clear pattern on a field passed by ref. The login and logout handlers
    /// therefore fire once and must be registered again for the next event.
    /// </summary>
    private void ExecuteDelegate(ref NoParametersDelegate delgate)
    {
        if (delgate != null)
        {
            delgate();
            ClearDelegate(ref delgate);
        }
    }

    /// <summary>
    /// Status checking stops for every login outcome. On LoginError the stored login is blanked
    /// after the message is shown. On NotLoggedIn the state's name itself is used as the message.
    /// </summary>
    public void OnLoginEventHandler(object sender, LoginEventArgs loginEventArgs)
    {
        SetCheckingConnectionStatus(false);

        if (loginEventArgs.loginState == LoginState.LoggedIn)
        {
            ExecuteDelegate(ref OnLoginDelegate);
        }
        else if (loginEventArgs.loginState == LoginState.LogggedOut)
        {
            ExecuteDelegate(ref OnLogoutDelegate);
        }
        else if (loginEventArgs.loginState == LoginState.LoginError)
        {
            OnLoginError("Login and password don't match");

            _gina.login = string.Empty;
        }
        else if(loginEventArgs.loginState == LoginState.NotLoggedIn)
        {
            OnLoginError(loginEventArgs.loginState.ToString());
        }
    }

    /// <summary>
    /// The OK button leads back to the start screen, and the start screen's input is unlocked so
    /// the player can try again.
    /// </summary>
    private void OnLoginError(string msg)
    {
        _gina.mainScene.ShowErrorMessage("Something went wrong during login process: \n "+ msg, ErrorScreenController.BUTTON_OK, _gina.mainScene.GoToStartScreen);
        _gina.GetStartScreenController().LockInput(false);
    }
    #region WORKING WITH GINA/CONNSETTING

    /// <summary>
    /// The component is looked up on Gina's game object on every call and added there if it is
    /// missing, so the returned instance always lives on that object.
    /// </summary>
    public static ConnectionManager GetInstance()
    {
        _instance = Gina.Instance.GetComponent<ConnectionManager>();
        
        if (_instance == null)
        {
            _instance = Gina.Instance.gameObject.AddComponent<ConnectionManager>();
        }

        return _instance;
    }

    /// <summary>
    /// Requires an earlier non-idle request; before one is sent, _lastRequestPair is null.
    /// </summary>
    public void RetrySendingRequest()
    {
        RequestAction(_lastRequestPair.Request, _lastRequestPair.Callback);
    }

    public ServerConnector serverConnector
    {
        get{ return _serverConnector; }
    }

    public bool connectionLost
    {
        get{ return _connectionLost; }
        set{ _connectionLost = value; }
    }
    #endregion

    void OnApplicationQuit()
    {
        _serverConnector.Dispose();
    }

    public static ConnectionManager Instance
    {
        get{ return GetInstance(); }
    }

    public bool IsSmartFoxBusy
    {
        get{ return _serverConnector.isBusy; }
    }

    public void SetOnConnectionDelegate(NoParametersDelegate onConnection)
    {
        OnConnectionDelegate = onConnection;
    }

    public void ResetOnConnectionDelegate()
    {
        OnConnectionDelegate = null;
    }
    public string GetActualConnectionStatus()
    {
        return _serverConnector.GetActualConnectionStatus();
    }

    /// <summary>
    /// Returns without ever calling handler when either new credential is empty. The request is
    /// built from the stored login, the new login, the stored password passed through
    /// PasswordUtil.MD5Password, and the new password as given.
    /// </summary>
    public void AssignAccount(string login, string password, ActionRequest.OnFinish handler, View view = null)
    {
        if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(login))
        {
            return;
        }

        string encoded_password = PasswordUtil.MD5Password(_gina.password);

        AssignAccountRequest assignAccountRequest = new AssignAccountRequest(_gina.login, login, encoded_password, password);

        RequestAction(assignAccountRequest, handler);
    }

    /// <summary>
    /// Makes a guest login with a random number suffix, uses the device identifier as the password,
    /// and stores both in Gina. It then connects to the sign-up zone, passing
    /// SendSignUpExtenstionRequest to PrepareToLogin as a callback. The outcome arrives at
    /// OnSignupEventHandler.
    /// </summary>
    public void CreateGuestAccount(NoParametersDelegate OnGuestAccountCreate)
    {
        string login = "NewGuest#" + Random.Range(int.MinValue, int.MaxValue);
        string password = SystemInfo.deviceUniqueIdentifier;
        // Setting the field to null first keeps only this call's handler.
        _onGuestAccountCreatedDelegate = null;
        _onGuestAccountCreatedDelegate += OnGuestAccountCreate;

        _gina.login = login;
        _gina.password = password;
        
        _serverConnector.PrepareToLogin(string.Empty, string.Empty, ServerConnector.MMASignUpZone, delegate { SendSignUpExtenstionRequest(); });

        _serverConnector.Connect();
    }

    private void SendSignUpExtenstionRequest()
    {
        // Before the sign-up data is sent, a sign-up request handler with a ten second timeout is
        // registered. An empty email is sent as a fixed default address.
        serverConnector.RegisterNewRequestHandler(new SignUpRequestHandler(new System.TimeSpan(0,0,10)), true);
        SFSObject sfsObj = new SFSObject();
        sfsObj.PutUtfString("login", _gina.login);
        sfsObj.PutUtfString("password", _gina.password);
        sfsObj.PutUtfString("email", _gina.email == string.Empty ? "default@mail.example" : _gina.email);

        SignUpRequestPair guestRequestAC = new SignUpRequestPair(CMD_SIGNUP, sfsObj, null);

        _serverConnector.RequestAction(guestRequestAC);
    }

    /// <summary>
    /// The connector is reset for either outcome. On success, a regular request handler with a ten
    /// second timeout is registered again before the guest-created delegate runs.
    /// </summary>
    public void OnSignupEventHandler(object sender, SignUpEventArgs eventArgs)
    {
        serverConnector.Reset();

        if (eventArgs.signUpEventState == SignUpEventState.Success)
        {
            serverConnector.RegisterNewRequestHandler(new RequestHandler(new System.TimeSpan(0,0,10)), true);

            _onGuestAccountCreatedDelegate();
        }
        else if (eventArgs.signUpEventState == SignUpEventState.Failed)
        {
            _gina.mainScene.ShowErrorMessage("Something went wrong during signing up process:"+eventArgs.signUpEventState.ToString(), ErrorScreenController.BUTTON_OK, _gina.mainScene.GoToStartScreen);
        }
    }
}
