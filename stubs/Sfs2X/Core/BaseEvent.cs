// Stand-in for the SmartFox 2X client API: events and listener delegate.
using System.Collections;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, IDictionary args = null)
		{
			Type = type;
			Params = args ?? new Hashtable();
		}

		public string Type { get; private set; }
		public IDictionary Params { get; private set; }
	}

	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string CONNECTION_RETRY = "connectionRetry";
		public const string CONNECTION_RESUME = "connectionResume";
		public const string CONNECTION_ATTEMPT_HTTP = "connectionAttemptHttp";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string LOGOUT = "logout";
		public const string EXTENSION_RESPONSE = "extensionResponse";
		public const string PING_PONG = "pingPong";
		public const string SOCKET_ERROR = "socketError";

		public SFSEvent(string type, IDictionary args = null) : base(type, args) { }
	}
}
