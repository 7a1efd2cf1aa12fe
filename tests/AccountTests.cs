using System.IO;
using Xunit;

public class AccountTests
{
	[Fact]
	public void CreateGuestAccountLogsInAndOpensCreateFighter()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root/StartScreen CreateGuestAccount");
			string screen = game.ShowUntil("input Root/CreateFighterScreen/_fighterName");
			Assert.DoesNotContain("Root/StartScreen/", screen);
			Assert.Contains("\"GuestLogin\": \"NewGuest#", File.ReadAllText(game.PrefsFile));
		}
	}
}
