// Stand-in for the SmartFox 2X client API: the logged-in user entity.
namespace Sfs2X.Entities
{
	public interface User
	{
		string Name { get; }
	}

	public class SFSUser : User
	{
		public SFSUser(string name) { Name = name; }
		public string Name { get; private set; }
	}
}

namespace Sfs2X.Entities.Variables { internal static class Namespace { } }
namespace Sfs2X.Exceptions { internal static class Namespace { } }
