/*
 * Drives a test client. Awake builds the services, registers them by type in one ServiceProvider
 * and passes that provider to a Connector. Start connects, and Update pumps each IUpdateable
 * service every frame. Login events then cycle: a login is followed by a logout, and a logout
 * waits one second, rebuilds the login service for ServerConnector.MMAZone and reconnects. Every
 * login event also starts a coroutine that sends random requests while sendRequests stays true.
 */
using UnityEngine;
using System.Collections;
using Dravetro.Unity.Network;
using Dravetro.Unity.Network.Client.SmartFoxWrapper;
using Sfs2X.Util;
using System;
using com.gardedex.mma.shared.data;

public class ConnectorScript : MonoBehaviour 
{
	#region Privates
	private IConnectable connector;
	private IConnectionHandler connectionHandler;
	private Dravetro.Unity.Network.IServiceProvider serviceProvider;
	private IRequestHandler<RequestPair> requestHandler;
	private ILoginService loginService;
    #endregion
    
    
    /// <summary>
    /// Begins at the sign-up zone; ReLogin switches it to MMAZone before building the replacement
    /// login service.
    /// </summary>
    private string currentZone = ServerConnector.MMASignUpZone;

    #region Serialized 
    [SerializeField]
    public bool sendRequests = true;
    [SerializeField]
    private float minRequestInterval = 1f;
    [SerializeField]
    private float maxRequestInterval = 2f;
    #endregion



    private void Awake() 
	{
        connectionHandler = new ConnectionHandler();

        serviceProvider = new ServiceProvider();
        {
            serviceProvider.Add(typeof(Logger), gameObject.AddMissingComponent<Logger>());
            // The registration keys matter later: the Connector looks up the handler under
            // typeof(IConnectionHandler), and ReLogin removes the login service under
            // typeof(ILoginService).
            serviceProvider.Add(typeof(IConnectionHandler), connectionHandler);

            loginService = new AutoLoginService("z1", PasswordUtil.MD5Password("<password>"), currentZone);
            loginService.onLoginEvent += OnLoginEvent;
            serviceProvider.Add(typeof(ILoginService), loginService);

            serviceProvider.Add(typeof(LagMonitor), gameObject.AddMissingComponent<LagMonitor>());

            requestHandler = new RequestHandler(new TimeSpan(0, 0, 10));
            serviceProvider.Add(typeof(IRequestHandler<RequestPair>), requestHandler);
        }
        
        // This line must come after every registration, because the Connector constructor reads
        // the connection handler and assigns its new client to all services already in the
        // provider.
        connector = new Connector<RequestPair>("203.0.113.10", 9935, serviceProvider);
    }
	
	private void Start() 
	{
        connector.Connect();
	}

    private void Update() 
	{
        // ConnectionHandler is one of the IUpdateable services. Its Update makes the client
        // process queued events, which is how connection and login callbacks reach this object.
        foreach (var service in serviceProvider) // Updateables will receive this. 
        {
            var updateable = service as IUpdateable; 
            if (updateable != null)
                updateable.Update();
        }
	}

    #region Maintenance
    /// <summary>
    /// A plain method called from the quit and pause handlers, not a Unity message. It disposes the
    /// connector, which disconnects and disposes every registered service.
    /// </summary>
    private void Destroy() 
	{
        connector.Dispose();
    }

    private void OnApplicationQuit()
    {
        Destroy ();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Destroy ();
        }
        else
        {
            connector.Reconnect();
        }
    }
    #endregion


	#region Login
    void OnLoginEvent(object sender, LoginEventArgs args)
    {
        StartCoroutine(SendRequests());

        if (args.loginState == LoginState.LoggedIn)
            loginService.Logout();

        else if (args.loginState == LoginState.LogggedOut)
            StartCoroutine(ReLogin(delay: 1f));

        else if (args.loginState == LoginState.LoginError)
            Debug.LogError("LOGIN ERROR");
    }

    /// <summary>
    /// The old login service is removed before the replacement is added, because Dictionary.Add
    /// throws on a key already present. The new service must be registered before Reconnect, so
    /// that the rebuilt client is assigned to it.
    /// </summary>
    private IEnumerator ReLogin(float delay)
    {
        yield return new WaitForSeconds(delay);

        serviceProvider.Remove(typeof(ILoginService));
        loginService.Dispose();
        currentZone = ServerConnector.MMAZone;
        loginService = new AutoLoginService("z1", PasswordUtil.MD5Password("<password>"), currentZone);
        serviceProvider.Add(typeof(ILoginService), loginService);
        loginService.onLoginEvent += OnLoginEvent;
        connector.Reconnect(); 
    }

    private string GetNextZone(string currentZone)
    {
        return currentZone == ServerConnector.MMAZone ? ServerConnector.MMASignUpZone : ServerConnector.MMAZone;
    }
    #endregion

    #region Test
    IEnumerator SendRequests()
    {
        while (sendRequests)
        {
            // Unity's float Random.Range includes both ends, so the waits fall between 1 and 2
            // seconds by default.
            float interval = UnityEngine.Random.Range(minRequestInterval, maxRequestInterval);
            yield return new WaitForSeconds(interval);

            SendRequest();
        }
    }

    void SendRequest()
    {
        ActionRequest actionResquest = UnityEngine.Random.Range(0f, 1f) > 0.5f
        ? new AddCashRequest(1, 0)
        : new MatchOpponentsRequest(1, 1, 0);

        requestHandler.SendRequest(new RequestPair(actionResquest, OnActionCompleted));
    }

    void OnActionCompleted(ActionRequest action, RequestResponse response)
    {
        Debug.Log ("ActionCompleted: " + response.IsOK + ' ' + response.Msg); 
    }
    #endregion
}
