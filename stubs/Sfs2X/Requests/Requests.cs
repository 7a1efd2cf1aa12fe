// Stand-in for the SmartFox 2X client API: login, logout and extension requests.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	/// <summary>
	/// The interface declares no members here, unlike the SmartFox 2X client's IRequest.
	/// </summary>
	public interface IRequest { }

	public class LoginRequest : IRequest
	{
		public LoginRequest(string userName, string password, string zoneName)
		{
			UserName = userName; Password = password; ZoneName = zoneName;
		}
		public string UserName { get; private set; }
		public string Password { get; private set; }
		public string ZoneName { get; private set; }
	}

	public class LogoutRequest : IRequest { }

	public class ExtensionRequest : IRequest
	{
		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			Command = extCmd; Parameters = parameters ?? new SFSObject();
		}
		public string Command { get; private set; }
		public ISFSObject Parameters { get; private set; }
	}
}
