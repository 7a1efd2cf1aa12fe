// Stand-in for the Google Play Games plugin: sign-in never succeeds; the local user is not authenticated and has no id.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public string id { get { return ""; } }
		}

		static PlayGamesPlatform instance;

		readonly LocalUser mLocalUser = new LocalUser();

		public static PlayGamesPlatform Activate()
		{
			if (instance == null) instance = new PlayGamesPlatform();
			return instance;
		}

		public ILocalUser localUser { get { return mLocalUser; } }
	}
}
