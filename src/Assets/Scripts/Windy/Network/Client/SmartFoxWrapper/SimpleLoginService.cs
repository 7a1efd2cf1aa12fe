/*
 * Logs a SmartFox client into a zone as soon as a connection succeeds, retries after each login
 * error up to MAX_LOGIN_RETRIES times, and raises onLoggedIn on success.
 */
using System;

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class SimpleLoginService : SmartFoxService
    {
        /// <summary>
        /// Starts with an empty handler so OnLogin can raise it with no subscribers.
        /// </summary>
        public event Action onLoggedIn = () => { };
        private string userName;
        private string password;
        private string zoneName;
        private LoginManagerService loginManager;
        private const int MAX_LOGIN_RETRIES = 3;
        private int loginRetries;

        public SimpleLoginService (string userName, string password, string zoneName, LoginManagerService sender)
        {
            this.loginManager = sender;
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
        }

        protected override void Init ()
        {
            RegisterEvent(Sfs2X.Core.SFSEvent.CONNECTION, OnConnection);
            RegisterEvent(Sfs2X.Core.SFSEvent.LOGIN, OnLogin);
            RegisterEvent(Sfs2X.Core.SFSEvent.LOGIN_ERROR, OnLoginError);
            RegisterEvent(Sfs2X.Core.SFSEvent.LOGOUT, OnLogout);
        }

        private void OnConnection(Sfs2X.Core.BaseEvent evt)
        {
            if (evt.Parameter<bool>("success"))
            {
                Login();
            }
        }

        public void Login()
        {
            SmartFox.Send(new Sfs2X.Requests.LoginRequest(userName, password, zoneName));
        }

        private void OnLogout(Sfs2X.Core.BaseEvent evt)
        {
        }

        private void OnLoginError(Sfs2X.Core.BaseEvent evt)
        {
            // The old count is compared before the increment: errors one to three retry and the
            // fourth does not. A successful login resets the count to zero, so later failures get
            // three retries again.
            if (loginRetries++ < MAX_LOGIN_RETRIES)
            {
                Login();
            }
        }

        private void OnLogin(Sfs2X.Core.BaseEvent evt)
        {
            loginRetries = 0;
            onLoggedIn();
        }
    }
}
