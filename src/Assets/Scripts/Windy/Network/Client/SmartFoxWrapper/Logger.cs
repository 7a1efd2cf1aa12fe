/*
 * Routes SmartFox client log output and connection events to the Unity console, under control of
 * inspector settings. Init runs when a client is assigned and attaches one listener per library
 * log level and one per connection or login event. The level listeners print only when their
 * matching bool is set, and the event listeners print only when the matching bit is set in
 * eventsToLog. Update copies loggingLevel to the library logger every frame, so an inspector
 * change applies on the next frame.
 */
using UnityEngine;
using System;
using Sfs2X.Core;
using Sfs2X.Logging;

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class Logger : SmartFoxServiceMono
    {
        /// <summary>
        /// Bit flags, one per handled event, so any mix can be chosen in the inspector; each value
        /// is a distinct power of two, which IsSet relies on.
        /// </summary>
        [Flags]
        private enum LogEvent
        {
            None = 0x0,
            Connection = 0x1,
            ConnectionLost = 0x2,
            ConnectionAttemptHttp = 0x4,
            ConnectionRetry = 0x8,
            ConnectionResume = 0x10,
            Login = 0x20,
            LoginError = 0x40,
            Logout = 0x80,
            SocketError = 0x100
        }

		[SerializeField]
		private LogLevel loggingLevel = LogLevel.ERROR;

        /// <summary>
        /// Per-level switches checked inside each level listener; the listeners stay attached
        /// either way, so toggling one needs no re-registration.
        /// </summary>
        [SerializeField]
        private bool logDebug;

        [SerializeField]
        private bool logError;

        [SerializeField]
        private bool logWarning;

        [SerializeField]
        private bool logInfo;

        /// <summary>
        /// Starts at None, so no connection event is printed until bits are set.
        /// </summary>
        [SerializeField, EnumFlag]
        private LogEvent eventsToLog;

        protected override void Init ()
        {
            SmartFox.Logger.AddEventListener(LogLevel.INFO, OnInfoEvent);
            SmartFox.Logger.AddEventListener(LogLevel.WARN, OnWarningEvent);
            SmartFox.Logger.AddEventListener(LogLevel.ERROR, OnErrorEvent);
            SmartFox.Logger.AddEventListener(LogLevel.DEBUG, OnDebugEvent);
            SmartFox.Logger.EnableConsoleTrace = true;
            SmartFox.Logger.EnableEventDispatching = true;
            // RegisterEvent keeps one listener per event id, so each SFS event here reaches
            // exactly one handler of this component.
            RegisterEvent(SFSEvent.CONNECTION, OnConnection);
            RegisterEvent(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            RegisterEvent(SFSEvent.CONNECTION_ATTEMPT_HTTP, OnConnectionAtttemptHttp);
            RegisterEvent(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
            RegisterEvent(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
            RegisterEvent(SFSEvent.LOGIN, OnLogin);
            RegisterEvent(SFSEvent.LOGIN_ERROR, OnLoginError);
            RegisterEvent(SFSEvent.LOGOUT, OnLogout);
            RegisterEvent(SFSEvent.SOCKET_ERROR, OnSocketError);
        }

		private void Update()
		{
			SmartFox.Logger.LoggingLevel = loggingLevel;
		}

        /// <summary>
        /// Each level listener reads the text from the event's "message" parameter and prefixes it
        /// with the level name.
        /// </summary>
        private void OnDebugEvent(BaseEvent evt) {
            if (logDebug) {
                Debug.LogWarning<Logger>("Debug: " + evt.Parameter<string>("message"), this);
            }
        }

        private void OnErrorEvent(BaseEvent evt) {
            if (logError) {
                Debug.LogError<Logger>("Error: " + evt.Parameter<string>("message"), this);
            }
        }

        private void OnWarningEvent(BaseEvent evt) {
            if (logWarning) {
                Debug.LogWarning<Logger>("Warning: " + evt.Parameter<string>("message"), this);
            }
        }

        private void OnInfoEvent(BaseEvent evt) {
            if (logInfo) {
                Debug.Log<Logger>("Info: " + evt.Parameter<string>("message"), this);
            }
        }

        private void OnConnection(BaseEvent e) {
            if (IsSet(eventsToLog, LogEvent.Connection)) {
                Debug.Log<Logger>("SFS event: external connection", this);
            }
        }

        private void OnConnectionLost(BaseEvent e) {
            if (IsSet(eventsToLog, LogEvent.ConnectionLost)) {
                Debug.Log<Logger>("SFS event: connection lost", this);
            }
        }

        private void OnConnectionAtttemptHttp(BaseEvent evt) {
            if (IsSet(eventsToLog, LogEvent.ConnectionAttemptHttp)) {
                Debug.Log<Logger>("SFS event: connection attempt http", this);
            }
        }

        private void OnConnectionRetry(BaseEvent evt) {
            if (IsSet(eventsToLog, LogEvent.ConnectionRetry)) {
                Debug.Log<Logger>("SFS event: connection retried", this);
            }
        }

        private void OnConnectionResume(BaseEvent evt) {
            if (IsSet(eventsToLog, LogEvent.ConnectionResume)) {
                Debug.Log<Logger>("SFS event: connection resumed", this);
            }
        }

        private void OnLogin(BaseEvent evt) {
            if (IsSet(eventsToLog, LogEvent.Login)) {
                Debug.Log<Logger>("SFS event: login success", this);
            }
        }

        private void OnLoginError(BaseEvent evt) {
            if (IsSet(eventsToLog, LogEvent.LoginError)) {
                Debug.Log<Logger>("SFS event: login error", this);
            }
        }

        private void OnLogout(BaseEvent evt) {
            if (IsSet(eventsToLog, LogEvent.Logout)) {
                Debug.Log<Logger>("SFS event: logout", this);
            }
        }

        private void OnSocketError(BaseEvent evt) {
            if (IsSet(eventsToLog, LogEvent.SocketError)) {
                Debug.Log<Logger>("SFS event: socket error", this);
            }
        }

        /// <summary>
        /// True only when every bit of value is present in logEvent. Example: eventsToLog = Login |
        /// Logout = 0x20 | 0x80 = 0xA0; IsSet(0xA0, Login) gives 0xA0 &amp; 0x20 = 0x20, true,
        /// while IsSet(0xA0, LoginError) gives 0xA0 &amp; 0x40 = 0, false.
        /// </summary>
        private static bool IsSet(LogEvent logEvent, LogEvent value) {
            return ((logEvent & value) == value);
        }
    }
}
