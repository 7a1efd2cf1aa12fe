/*
 * Shared state and outcome enums of the network layer. ServerConnector reads ConnectionState for
 * isConnected, isBusy and the status text, and checks LoginState.LoggedIn when deciding where a
 * login event goes.
 */
namespace Dravetro.Unity.Network
{
    public enum ConnectionEvent
    {
        Success,
        Fail,
        Interrupted
    }

    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Reconnecting
    }

    public enum LoginState
    {
        NotLoggedIn,
        LoggedIn,
        LogggedOut,
        LoginError
    }

    public enum LoginError
    {
        NoError,
        NotConnected,
        NotLoggedIn,
        LoginInProgress,
        AlreadyLoggedIn,
        Unknown
    }

    public enum RequestEvent
    {
        Respone,
        TimedOutResponse,
        TimeOut
    }
}
