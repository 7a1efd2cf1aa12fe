/*
 * Keeps one shared connection set-up for the game: it builds a SmartFox wrapper Connector around a
 * service provider holding a logger, the connection handler, a lag monitor, a login service and a
 * request handler, and sends their events to the scene's ConnectionManager. Init has to run before
 * the other calls, since they use the connector, handler and provider it creates. PrepareToLogin
 * and RegisterNewRequestHandler swap a service in the provider and then ask the connector to
 * reinitialise that service type. Services that implement IUpdateable advance only when Update is
 * called. Login events go either to a one-shot callback or to the manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dravetro.Unity.Network;
using Dravetro.Unity.Network.Client.SmartFoxWrapper;

public class ServerConnector
{
    public const string MMAZone = "MMA";
    public const string MMASignUpZone = "MMA_Signup";

    /// <summary>
    /// new TimeSpan(0, 0, 10) is ten seconds; Init gives it to the default RequestHandler.
    /// </summary>
    private static readonly TimeSpan REQUEST_EXPIRATION_TIME = new TimeSpan(0, 0, 10);

    private static ServerConnector _instance;

    private ConnectionManager _connectionManager;
    private Dravetro.Unity.Network.IServiceProvider _serviceProvider;
    private Connector<RequestPair> _connector;
    private ConnectionHandler _connectionHandler;
    private ILoginService _loginService;
    private IRequestHandler<RequestPair> _requestHandler;
    private Action _onLoggedIn;
    /// <summary>
    /// Set by Connect and cleared by Reset, so that a second Connect resets the connector before
    /// connecting again.
    /// </summary>
    private bool _connectStarted;
    private bool _checkingConnectionStatus;

    /// <summary>
    /// Created on first access without running Init, so the members that use the connector still
    /// need Init first.
    /// </summary>
    public static ServerConnector Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerConnector();
            }

            return _instance;
        }
    }

    /// <summary>
    /// False before Init, because the handler is still null.
    /// </summary>
    public bool isConnected
    {
        get { return _connectionHandler != null && _connectionHandler.actualConnectionState == ConnectionState.Connected; }
    }

    /// <summary>
    /// True only while the handler's state is Connecting or Reconnecting; false before Init.
    /// </summary>
    public bool isBusy
    {
        get
        {
            return _connectionHandler != null
                && (_connectionHandler.actualConnectionState == ConnectionState.Connecting
                    || _connectionHandler.actualConnectionState == ConnectionState.Reconnecting);
        }
    }

    public bool checkingConnectionStatus
    {
        get { return _checkingConnectionStatus; }
        set { _checkingConnectionStatus = value; }
    }

    /// <summary>
    /// Builds the services and the connector to the address of the ConnectionManager's target.
    /// </summary>
    public void Init()
    {
        // A second Init returns here; Dispose sets _connector to null, and that lets Init build
        // everything again.
        if (_connector != null)
        {
            return;
        }

        ConnectionManager[] managers = UnityEngine.Object.FindObjectsOfType<ConnectionManager>();
        // A ConnectionManager already in the scene is preferred; GetInstance is used only when
        // none is found.
        _connectionManager = managers.Length > 0 ? managers[0] : ConnectionManager.GetInstance();

        string host;
        int port;
        _connectionManager.GetServerAdress(out host, out port);

        _connectionHandler = new ConnectionHandler();
        // The handler's events go straight to the manager; this class does not handle them itself.
        _connectionHandler.onConnectionEvent += _connectionManager.OnConnectionEventHandler;
        _connectionHandler.requestReconnect += _connectionManager.OnRequestReconnect;

        _serviceProvider = new ServiceProvider();
        // The Logger and LagMonitor are added as components to the manager's GameObject, and each
        // full Init run adds another pair.
        _serviceProvider.Add(typeof(Logger), _connectionManager.gameObject.AddComponent<Logger>());
        _serviceProvider.Add(typeof(IConnectionHandler), _connectionHandler);
        _serviceProvider.Add(typeof(LagMonitor), _connectionManager.gameObject.AddComponent<LagMonitor>());
        // The default login uses empty credentials in the main zone until PrepareToLogin replaces
        // it. This must come after the provider exists, because both setters add to it.
        SetLoginService(string.Empty, string.Empty, MMAZone);
        SetRequestHandler(new RequestHandler(REQUEST_EXPIRATION_TIME));

        // The connector is created last, after every service is already in the provider.
        _connector = new Connector<RequestPair>(host, port, _serviceProvider);
    }

    public void Update()
    {
        // Returns before Init and after Dispose, since both leave the provider null.
        if (_serviceProvider == null)
        {
            return;
        }

        // A copy: handlers may be swapped while the events are processed.
        foreach (var service in new List<IService>(_serviceProvider))
        {
            var updateable = service as IUpdateable;
            if (updateable != null)
            {
                updateable.Update();
            }
        }
    }

    /// <summary>
    /// Sets the account and zone of the next login; onLoggedIn, when given, replaces the usual login handling once.
    /// </summary>
    public void PrepareToLogin(string login, string password, string zone, Action onLoggedIn = null)
    {
        // The callback is stored before the swap; OnLoginEvent consumes it on the first LoggedIn
        // event.
        _onLoggedIn = onLoggedIn;
        SetLoginService(login, password, zone);
        // Makes the connector pick up the new login service from the provider; this needs Init to
        // have run.
        _connector.ReinitService(typeof(ILoginService));
    }

    public void Connect()
    {
        if (_connectStarted)
        {
            _connector.Reset();
        }

        _connectStarted = true;
        // The state is set before the connect call, so isBusy already reports true while the
        // attempt runs.
        _connectionHandler.actualConnectionState = ConnectionState.Connecting;
        _connector.Connect();
    }

    public void Logout()
    {
        _loginService.Logout();
    }

    public void Reset()
    {
        // Clearing _connectStarted means the next Connect does not reset the connector a second
        // time.
        _connector.Reset();
        _connectStarted = false;
        _connectionHandler.actualConnectionState = ConnectionState.Disconnected;
    }

    public void Dispose()
    {
        // Does nothing once disposed. The login service, request handler and connection handler
        // fields stay set.
        if (_connector != null)
        {
            _connector.Dispose();
            _connector = null;
            _serviceProvider = null;
            _connectionHandler.actualConnectionState = ConnectionState.Disconnected;
        }
    }

    public string GetActualConnectionStatus()
    {
        // Gives "Disconnected" before Init.
        return _connectionHandler != null ? _connectionHandler.actualConnectionState.ToString() : ConnectionState.Disconnected.ToString();
    }

    public void RequestAction(RequestPair pair)
    {
        // Goes to whichever handler was set last, whether the default from Init or a replacement.
        _requestHandler.SendRequest(pair);
    }

    public void RegisterNewRequestHandler(IRequestHandler<RequestPair> handler, bool replace)
    {
        // Init always installs a default handler, so after Init a call with replace false changes
        // nothing. With replace true, the old handler is taken out of the provider and disposed
        // before the new one is added.
        if (_requestHandler != null)
        {
            if (!replace)
            {
                return;
            }

            _serviceProvider.Remove(typeof(IRequestHandler<RequestPair>));
            _requestHandler.Dispose();
        }

        SetRequestHandler(handler);
        _connector.ReinitService(typeof(IRequestHandler<RequestPair>));
    }

    private void SetRequestHandler(IRequestHandler<RequestPair> handler)
    {
        // Only a SignUpRequestHandler has an event wired to the manager; other handler types are
        // stored as they are.
        var signUpHandler = handler as SignUpRequestHandler;
        if (signUpHandler != null)
        {
            signUpHandler.onSignUpEvent += _connectionManager.OnSignupEventHandler;
        }

        _requestHandler = handler;
        _serviceProvider.Add(typeof(IRequestHandler<RequestPair>), handler);
    }

    private void SetLoginService(string login, string password, string zone)
    {
        // The old service is removed, unsubscribed and disposed first, so it no longer raises
        // login events here. The first call, from Init, skips this.
        if (_loginService != null)
        {
            _serviceProvider.Remove(typeof(ILoginService));
            _loginService.onLoginEvent -= OnLoginEvent;
            _loginService.Dispose();
        }

        _loginService = new AutoLoginService(login, password, zone);
        _loginService.onLoginEvent += OnLoginEvent;
        _serviceProvider.Add(typeof(ILoginService), _loginService);
    }

    private void OnLoginEvent(object sender, LoginEventArgs args)
    {
        // A LoggedIn event with a pending callback runs only that callback and does not reach the
        // manager. The field is cleared before the call, so a callback that calls PrepareToLogin
        // can set a new one. Every other event goes to the manager, including LoggedIn when no
        // callback is pending.
        if (args.loginState == LoginState.LoggedIn && _onLoggedIn != null)
        {
            Action onLoggedIn = _onLoggedIn;
            _onLoggedIn = null;
            onLoggedIn();
        }
        else
        {
            _connectionManager.OnLoginEventHandler(sender, args);
        }
    }
}
