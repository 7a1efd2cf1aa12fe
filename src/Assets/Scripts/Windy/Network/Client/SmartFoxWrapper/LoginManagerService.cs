/*
 * Logs a SmartFox client into a zone with stored credentials and reports the outcome through three
 * events. A successful CONNECTION event triggers Login. LOGIN resets the retry count and raises
 * onLoggedIn. LOGIN_ERROR raises onLoginError and, with auto login on, tries again up to
 * MAX_LOGIN_RETRIES times. LOGOUT raises onLoggedOut and, with auto login on, logs straight back
 * in.
 */
using System;
using Sfs2X.Entities.Data;

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class LoginManagerService : SmartFoxService
    {
        /// <summary>
        /// Each event starts with an empty handler so it can be raised without a null check; the
        /// Reset methods restore that state, dropping every subscriber.
        /// </summary>
        public event Action onLoggedIn = () => { };
        public event Action onLoginError = () => { };
        public event Action onLoggedOut = () => { };

        protected string userName;
        protected string password;
        protected string zoneName;

        private bool useAutoLogin;
        private const int MAX_LOGIN_RETRIES = 3;
        private int loginRetries;

        public LoginManagerService (string userName, string password, string zoneName, bool useAutoLogin)
        {
            this.useAutoLogin = useAutoLogin;
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
        }

        /// <summary>
        /// The new values are used by the next Login call; a request already sent keeps the old
        /// ones.
        /// </summary>
        public void SetCredentials (string userName, string password, string zoneName, bool useAutoLogin)
        {
            this.useAutoLogin = useAutoLogin;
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

        protected void OnConnection(Sfs2X.Core.BaseEvent evt)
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

        public void LogOut()
        {
            SmartFox.Send(new Sfs2X.Requests.LogoutRequest());
        }

        public void ResetAllDelegates()
        {
            ResetOnLoggedInDelegate();
            ResetOnLoggedOutDelegate();
            ResetOnLoginErrorDelegate();
        }

        public void ResetOnLoggedInDelegate()
        {
            this.onLoggedIn = () => { };
        }

        public void ResetOnLoggedOutDelegate()
        {
            this.onLoggedOut = () => { };
        }

        public void ResetOnLoginErrorDelegate()
        {
            this.onLoginError = () => { };
        }

        protected void OnLogout(Sfs2X.Core.BaseEvent evt)
        {
            onLoggedOut();

            if (useAutoLogin)
            {
                Login();
            }
        }

        protected void OnLoginError(Sfs2X.Core.BaseEvent evt)
        {
            onLoginError();

            // The post-increment compares the old count: errors one to three see 0, 1 and 2 and
            // retry, while the fourth sees 3 and stops. With auto login off the count is not
            // touched, because && skips the increment.
            if (useAutoLogin && loginRetries++ < MAX_LOGIN_RETRIES)
            {
                Login();
            }
        }

        protected void OnLogin(Sfs2X.Core.BaseEvent evt)
        {
            loginRetries = 0;
            onLoggedIn();
        }
    }
}
