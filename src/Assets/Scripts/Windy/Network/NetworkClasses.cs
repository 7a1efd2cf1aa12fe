/*
 * A networking layer over the SmartFoxServer client. Services are stored by type in a
 * ServiceProvider, and a Connector creates the SmartFox client and assigns it to every service
 * through Client. SmartFoxService subclasses register SFS event callbacks in their Init overrides.
 * ConnectionHandler tracks connection state, asks the Connector to rebuild after failures and
 * pumps events on Update. AutoLoginService logs in once connected and swaps its Login and Logout
 * behaviour according to state. Results reach listeners as ConnectionEventArgs, LoginEventArgs and
 * RequestEventArgs.
 */
using Sfs2X;
using Sfs2X.Logging;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Exceptions;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;

using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using System.Timers;
using System.Diagnostics;

using Dravetro.Unity.Network.Client.SmartFoxWrapper;

using UnityEngine;

using ListSFSArray = Sfs2X.Entities.Data.SFSArray;
using UserList = System.Collections.Generic.List<Sfs2X.Entities.User>;


namespace Dravetro.Unity.Network
{
    /// <summary>
    /// Connection event
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEvent connectionEvent;
        public ConnectionState connectionState;

        public ConnectionEventArgs(ConnectionEvent connectionEvent, ConnectionState connectionState)
        {
            this.connectionEvent = connectionEvent;
            this.connectionState = connectionState;
        }
    }

    /// <summary>
    /// Login event
    /// </summary>
    public class LoginEventArgs : EventArgs
    {
        public LoginState loginState;
        public LoginError loginError;
        public object data;

        public LoginEventArgs(LoginState loginState, LoginError loginError = LoginError.NoError, object data = null)
        {
            this.loginState = loginState;
            this.loginError = loginError;
            this.data = data;
        }
    }

    /// <summary>
    /// Request event.
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
        public RequestEvent requestEvent;
        public object data;

        /// <summary>
        /// MinValue marks a time not yet known, so RequestDuration is meaningful only once both
        /// dates are set.
        /// </summary>
        public DateTime dispatchDate = DateTime.MinValue;
        public DateTime receiveDate = DateTime.MinValue;

        public RequestEventArgs(RequestEvent e)
        {
            requestEvent = e;
        }

        public RequestEventArgs(RequestEvent e, DateTime dispatchDate, DateTime receiveDate, object data = null)
        {
            this.requestEvent = e;

            this.dispatchDate = dispatchDate;
            this.receiveDate = receiveDate;

            this.data = data;
        }

        /// <summary>
        /// For example, a receive 200 ms after dispatch gives a span of 00:00:00.2.
        /// </summary>
        public TimeSpan RequestDuration
        {
            get {return receiveDate - dispatchDate;}
        }
    }
}

namespace Unity.Dravetro.Network.Client.NullObjects
{
    using global::Dravetro.Unity.Network;

    /// <summary>
    /// A null-object logger: an IService whose Client just holds what it is given and whose Dispose
    /// does nothing.
    /// </summary>
    public class Logger : IService
    {
        public object Client 
        {
            get; 
            set; 
        }

        public void Dispose() {}
    }
}

namespace Dravetro.Unity.Network
{
    /// <summary>
    /// Service provider that stores a some kind of services and allow to get any of them.
    /// </summary>
    public class ServiceProvider : IServiceProvider, IEnumerable<IService>
    {
        /// <summary>
        /// Holds one service per Type key. Add throws ArgumentException on a key already present,
        /// so replacing a service needs Remove first.
        /// </summary>
        private Dictionary<Type, IService> services = new Dictionary<Type, IService>();

        /// <summary>
        /// Both enumerators yield the stored services, not their type keys.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() 
        {
            return services.Values.GetEnumerator();
        }

        #region IServiceProvider implementation
        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <returns>The service.</returns>
        /// <param name="serviceType">Service type.</param>
        public object GetService(Type serviceType)
        {
            IService service = null;

            // Returns null instead of throwing for a type never added, so callers must check the
            // result of their cast.
            if (services.TryGetValue(serviceType, out service))
            {
                return service; 
            }

            return null;
        }
        #endregion

        #region IEnumerable implementation
        public IEnumerator<IService> GetEnumerator()
        {
            return services.Values.GetEnumerator();
        }
        #endregion


        public void Add(Type type, IService service)
        {
            services.Add(type, service);
        }

        /// <summary>
        /// Removing a type that was never added does nothing.
        /// </summary>
        public void Remove(Type type)
        {
            services.Remove(type);
        }
    }
}

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class AutoLoginService : SmartFoxService, ILoginService
    {
        private string userName;
        private string password;
        private string zoneName;

        /// <summary>
        /// onLogin and onLogout hold the behaviour for the current state. Every callback replaces
        /// them, so ILoginService.Login and Logout either act or report a LoginError that explains
        /// why they cannot.
        /// </summary>
        private Action onLogin = () => {};
        private Action onLogout = () => {};
        #region Events
        public event EventHandler<LoginEventArgs> onLoginEvent;
        #endregion
        #region Ctor
        public AutoLoginService(string userName, string password, string zoneName)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
        }
        #endregion

        #region ILoginService implementation
        /// <summary>
        /// An explicit implementation: callers must go through ILoginService, and it is a different
        /// member from the private Login and Logout below.
        /// </summary>
        void ILoginService.Login()
        {
            onLogin();
        }

        void ILoginService.Logout()
        {
            onLogout();
        }
        #endregion


        //- SmartFox Wrapper
        #region SmartFox Wrapper
        #region Service
        protected override void Init()
        {
            // The state before any connection: login reports NotConnected and logout reports
            // NotLoggedIn.
            onLogin = () => 
            {
                OnLoginEvent(new LoginEventArgs(LoginState.LoginError, LoginError.NotConnected));
            };

            onLogout = () => 
            {
                OnLoginEvent(new LoginEventArgs(LoginState.LoginError, LoginError.NotLoggedIn));
            };

            RegisterEvent(SFSEvent.CONNECTION, OnConnection);
            RegisterEvent(SFSEvent.LOGIN, OnLogin);
            RegisterEvent(SFSEvent.LOGIN_ERROR, OnLoginError);
            RegisterEvent(SFSEvent.LOGOUT, OnLogout);
        }
        #endregion


        #region Callbacks
        /// <summary>
        /// Sfs event connection.
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void OnConnection(BaseEvent evt)
        {
            // A missing "success" parameter reads as false, so only a successful connection starts
            // the automatic login.
            var success = evt.Parameter<bool>("success");
       
            if (success)
            {
                Login();
            }
        }

        /// <summary>
        /// Login SFS and Server.
        /// </summary>
        private void Login()
        {
            // While the request is pending, further Login or Logout calls report LoginInProgress;
            // the real outcome arrives through OnLogin or OnLoginError.
            onLogin = () => 
            {
                // The only reason for calling OnLoginEvent, is because the event will be generated by OnLogin (sfs) callback.
                OnLoginEvent(new LoginEventArgs(LoginState.LoginError, LoginError.LoginInProgress));
            };

            onLogout = onLogin; // Even we are trying to login, we don't want to logout without actually login first.
            
            SmartFox.Send(new LoginRequest(userName, password, zoneName));
        }

        /// <summary>
        /// Logout SFS and Server.
        /// </summary>
        private void Logout()
        {
            SmartFox.Send(new LogoutRequest());
        }

        /// <summary>
        /// Once logged in, a second Login reports AlreadyLoggedIn, and Logout now sends a
        /// LogoutRequest.
        /// </summary>
        private void OnLogin(BaseEvent evt)
        {
            onLogin = () => 
            {
                OnLoginEvent(new LoginEventArgs(LoginState.LoginError, LoginError.AlreadyLoggedIn));
            };

            onLogout = Logout;

            OnLoginEvent(new LoginEventArgs(LoginState.LoggedIn));
        }

        /// <summary>
        /// Once logged out, Login sends a fresh LoginRequest and Logout reports NotLoggedIn.
        /// </summary>
        private void OnLogout(BaseEvent evt)
        {
            onLogin = Login;

            onLogout = () => 
            {
                OnLoginEvent(new LoginEventArgs(LoginState.LoginError, LoginError.NotLoggedIn));
            };

            OnLoginEvent(new LoginEventArgs(LoginState.LogggedOut));
        }

        private void OnLoginError(BaseEvent evt)
        {
            onLogin = Login;

            onLogout = () => 
            {
                OnLoginEvent(new LoginEventArgs(LoginState.LoginError, LoginError.NotLoggedIn));
            };

            // Passes the raw SFS event parameters as data, so listeners can inspect the server's
            // error.
            OnLoginEvent(new LoginEventArgs(LoginState.LoginError, LoginError.Unknown, evt.Params));
        }
        #endregion


        /// <remarks>
        /// Private because the only one who uses it is AutoLoginService. 
        /// </remarks>
        private void OnLoginEvent(LoginEventArgs loginEventArgs)
        {
            if (onLoginEvent != null)
                onLoginEvent(this, loginEventArgs);
        }
        #endregion
    }
}

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class ConnectionHandler : SmartFoxService, IConnectionHandler, IUpdateable
    {
        /// <summary>
        /// The latest state derived from SFS connection events; it changes only inside the
        /// callbacks below.
        /// </summary>
        public ConnectionState actualConnectionState;

        #region Events
        public event EventHandler<ConnectionEventArgs> onConnectionEvent;
        #endregion

        #region IConnectionHandler implementation
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check. The Connector
        /// subscribes to it in order to rebuild and reconnect.
        /// </summary>
        public event Action requestReconnect = () => { };
        #endregion


        //- SmartFox Wrapper
        #region SmartFox Wrapper
        #region Service
        protected override void Init()
        {
            RegisterEvent(SFSEvent.CONNECTION, OnConnection);
            
            RegisterEvent(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            RegisterEvent(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
            RegisterEvent(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
        }
        #endregion

        #region Callbacks
        private void OnConnection(BaseEvent e)
        {
            bool connectionError = !e.Parameter<bool>("success");

            // requestReconnect runs first. Through the Connector it disposes the services, builds
            // a new client and calls Connect, and only after that is the state set to Connecting
            // and Fail reported.
            if (connectionError)
            {
                requestReconnect();
                actualConnectionState = ConnectionState.Connecting;
                OnConnectionEvent(new ConnectionEventArgs(ConnectionEvent.Fail, ConnectionState.Connecting));
            }                
            else
            {
                actualConnectionState = ConnectionState.Connected;
                OnConnectionEvent(new ConnectionEventArgs(ConnectionEvent.Success, ConnectionState.Connected));
            }
        }

        /// <summary>
        /// No reconnect is requested here; the state stays Reconnecting until a resume or a lost
        /// event arrives.
        /// </summary>
        private void OnConnectionRetry(BaseEvent evt)
        {
            actualConnectionState = ConnectionState.Reconnecting;
            OnConnectionEvent(new ConnectionEventArgs(ConnectionEvent.Interrupted, ConnectionState.Reconnecting));
        }

        private void OnConnectionResume(BaseEvent evt)
        {
            actualConnectionState = ConnectionState.Connected;
            OnConnectionEvent(new ConnectionEventArgs(ConnectionEvent.Success, ConnectionState.Connected));
        }

        private void OnConnectionLost(BaseEvent e)
        {
            var reason = e.Parameter<string>("reason");

            // A disconnect with reason MANUAL is left alone. Any other reason, including a missing
            // one that reads as null, triggers the same rebuild as a failed connection.
            if (reason != ClientDisconnectionReason.MANUAL)
            {
                requestReconnect();
                actualConnectionState = ConnectionState.Connecting;
                OnConnectionEvent(new ConnectionEventArgs(ConnectionEvent.Fail, ConnectionState.Connecting));
            }
        }
        #endregion

        #region IUpdateable
        /// <summary>
        /// With ThreadSafeMode on, the client queues its events, and this call dispatches them to
        /// the registered callbacks on the calling thread. It therefore has to be called every
        /// frame.
        /// </summary>
        public void Update()
        {
            SmartFox.ProcessEvents();
        }
        #endregion
        #endregion


        private void OnConnectionEvent(ConnectionEventArgs args)
        {
            if (onConnectionEvent != null)
                onConnectionEvent(this, args);
        }
    }
}

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    /// <summary>
    /// Owns the SmartFox client and recreates it on every reset, handing each new instance to all
    /// registered services. The provider must already hold an IConnectionHandler when this is
    /// constructed.
    /// </summary>
    public class Connector<RequestData> : IConnectable 
    {
        #region Consts
        /// <summary>
        /// Defaults used by the host-and-port constructor. This zone only goes into the connection
        /// config; the login zone comes from the login service's LoginRequest.
        /// </summary>
        private const string defaultZone = "Default";
        private const int defaultHttpPort = 80;
        private const bool defaultUseBlueBox = true;
        #endregion
        #region Privates
        private string host;
        private int port;
        private IServiceProvider serviceProvider;
        private IConnectionHandler connectionHandler;
        private SmartFox smartFox;
        private ConfigData config;
        #endregion
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartFoxWrapper.Connector"/> class.
        /// </summary>
        /// <param name="host">Host.</param>
        /// <param name="port">Port.</param>
        /// <param name="serviceProvider">Service provider.</param>
        public Connector(string host, int port, IServiceProvider serviceProvider)
            : this(new ConfigData(){Host = host, Port = port, HttpPort = defaultHttpPort, Zone = defaultZone, UseBlueBox = defaultUseBlueBox}, serviceProvider)
        {
        }

        public Connector(ConfigData connectionConfig, IServiceProvider serviceProvider)
        {
            // Tells the SFS serializer which assembly to search for the classes it deserializes
            // into.
            DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();

            config = connectionConfig;
            this.serviceProvider = serviceProvider;

            // Cast with as: if the provider has no IConnectionHandler, this is null and the
            // subscription on the next line throws.
            connectionHandler = serviceProvider.GetService(typeof(IConnectionHandler)) as IConnectionHandler;
            connectionHandler.requestReconnect += OnReconnectionRequest;

            smartFox = CreateSmartFox();
            // Every registered service, the connection handler included, receives the new client
            // before any Connect call.
            InitServices(serviceProvider, smartFox);
        }        
        #endregion


        #region Connection API
        private void OnReconnectionRequest()
        {
            // Reset disposes the old client and services before Connect uses the fresh client. In
            // the other order, the connection would be made on the instance about to be discarded.
            Reset();
            Connect();
        }

        private SmartFox CreateSmartFox()
        {
            // ThreadSafeMode holds events until ProcessEvents is called, which is why
            // ConnectionHandler.Update must run each frame.
            return new SmartFox(true) 
            {
                ThreadSafeMode = true
            };
        }

        public void Reset()
        {
            Dispose();
            smartFox = CreateSmartFox();
            InitServices(serviceProvider, smartFox);
        }

        private void InitServices(IEnumerable<IService> services, SmartFox smartFox)
        {
            foreach (var service in services)
                service.Client = smartFox;
        }

        /// <summary>
        /// Disposes one service and gives it the current client again, leaving the others
        /// untouched; an unknown type only logs a warning.
        /// </summary>
        public void ReinitService(Type serviceType)
        {
            var service = serviceProvider.GetService(serviceType) as IService;
            if (service != null)
            {
                service.Dispose();
                service.Client = smartFox;
            }
            else 
                UnityEngine.Debug.LogWarning("Unable to locate service: " + serviceType.Name);
        }


        public void Connect()
        {
            smartFox.Connect(config);
        }

        public void Disconnect()
        {
            // Guards against the null that Dispose leaves behind.
            if (smartFox != null)
                smartFox.Disconnect();
        }

        public void Reconnect()
        {
            OnReconnectionRequest();
        }
        #endregion

        #region IDisposable implementation
        /**
         * Disconnects the socket and removes all the listeners from SmartFoxServer instance.<br>
         */
        public void Dispose()
        {
            // Disconnects first, then disposes every service and drops all listeners, leaving
            // smartFox null. Connecting after this needs Reset, which Reconnect performs.
            Disconnect();

            foreach (var service in serviceProvider) 
            {
                service.Dispose();
            }

            smartFox.RemoveAllEventListeners();
            
            smartFox = null;
        }
        #endregion
    }

    public static class ExtensionMethods
    { 
        /// <summary>
        /// Returns default(T) for a missing parameter, so a missing bool reads false and a missing
        /// string reads null; a present value of another type throws InvalidCastException.
        /// </summary>
        public static T Parameter<T>(this BaseEvent e, string parameterName)
        {
            if (e.Params.Contains(parameterName))
                return (T)e.Params[parameterName];

            return default(T);
        }
    }
}
