using Xunit;

public class SettingsTests
{
	[Fact]
	public void VolumesAreKeptAndReadBackAtTheNextStart()
	{
		using (var game = new GameSession(startServer: false))
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root GoToSettingsScreen");
			game.Type("type Root/SettingsScreen/_SfxVolume 0.3");
			game.Type("type Root/SettingsScreen/_MusicVolume 0.6");
			game.Type("tap Root/SettingsScreen NextLanguage");
			game.Type("tap Root/SettingsScreen CloseSettings");
			string screen = game.ShowUntil("label Root/ErrorScreen/_errorMessage: MET_TEXT_CHANGE_LANGUAGE_INFO");
			Assert.DoesNotContain("Root/SettingsScreen/", screen);

			game.Restart();
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root GoToSettingsScreen");
			screen = game.ShowUntil("bar Root/SettingsScreen/_SfxVolume");
			Assert.Contains("bar Root/SettingsScreen/_SfxVolume: 0.30", screen);
			Assert.Contains("bar Root/SettingsScreen/_MusicVolume: 0.60", screen);
		}
	}

	[Fact]
	public void BackKeyOnCreateFighterAsksBeforeQuitting()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root/StartScreen CreateGuestAccount");
			game.ShowUntil("input Root/CreateFighterScreen/_fighterName");
			game.Type("key Escape");
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoMessage: Met_text_tut_back_03");
			Assert.Contains("label Root/InfoPopupScreen/_buttonGoToLabel: Quit", screen);
		}
	}
}
