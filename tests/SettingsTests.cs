/*
 * Checks that settings come back after a restart, how the back key acts on the tutorial, popups,
 * shop and fight, and how the client reacts when the server goes away or stops answering.
 * SignalServer freezes and thaws the server process with signals sent to the ids pgrep finds,
 * while StopServer and StartServer take it away and bring it back.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void VolumesAndShortLogAreKeptAndReadBackAtTheNextStart()
	{
		// No server is started; the start screen and the settings are reached without one.
		using (var game = new GameSession(startServer: false))
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root GoToSettingsScreen");
			game.Type("type Root/SettingsScreen/_SfxVolume 0.3");
			game.Type("type Root/SettingsScreen/_MusicVolume 0.6");
			// Changing the language is what makes closing the settings show the change-language
			// notice.
			game.Type("tap Root/SettingsScreen NextLanguage");
			game.Type("tap Root/SettingsScreen/switchScript/button OnPress");
			game.Type("tap Root/SettingsScreen CloseSettings");
			string screen = game.ShowUntil("label Root/ErrorScreen/_errorMessage: MET_TEXT_CHANGE_LANGUAGE_INFO");
			Assert.DoesNotContain("Root/SettingsScreen/", screen);

			// Restarting shows the values come back from the saved prefs rather than from the
			// running client.
			game.Restart();
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root GoToSettingsScreen");
			screen = game.ShowUntil("bar Root/SettingsScreen/_SfxVolume");
			Assert.Contains("bar Root/SettingsScreen/_SfxVolume: 0.30", screen);
			Assert.Contains("bar Root/SettingsScreen/_MusicVolume: 0.60", screen);
			// the short fight log switch was read back on: one more press turns it off
			Assert.Contains("\"IS_SHORT_LOG\": 1", File.ReadAllText(game.PrefsFile));
			game.Type("tap Root/SettingsScreen/switchScript/button OnPress");
			// The wait and Show give the client time to write the prefs file before it is read
			// again.
			game.Type("wait 0.5");
			game.Show();
			Assert.Contains("\"IS_SHORT_LOG\": 0", File.ReadAllText(game.PrefsFile));
		}
	}

	[Fact]
	public void BackKeyWhileTheCreateFighterTutorialPlaysAsksBeforeQuitting()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root/StartScreen CreateGuestAccount");
			game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
			game.Type("key Escape");
			// During the create fighter tutorial the back key asks first, offering Quit, instead
			// of leaving.
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoMessage: MET_TEXT_TUT_BACK_02");
			Assert.Contains("label Root/InfoPopupScreen/_buttonGoToLabel: Quit", screen);
		}
	}

	[Fact]
	public void BackKeyClosesThePopupLeavesShopAndFightForHome()
	{
		using (var game = new GameSession())
		{
			const string Home = "label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Veteran";
			game.SignIn("Veteran", "veteran");
			game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: Daily news");
			// Escape closes the news popup shown at sign-in and leaves the home screen in place.
			game.Type("key Escape");
			game.Type("wait 0.5");
			string screen = game.Show();
			Assert.DoesNotContain("Root/InfoPopupScreen/", screen);
			Assert.Contains(Home, screen);

			game.Type("tap Root/TopBar OnShopButtonClick");
			game.ShowUntil("button Root/ShopScreen/SupplementsTab");
			game.Type("key Escape");
			// the shop is the actual view, so home comes back through the transition, which closes the shop
			Assert.Contains(Home, game.ShowUntilGone("Root/ShopScreen/"));

			FightTests.FindOpponents(game);
			FightTests.StartFightWithFirstOpponent(game);
			game.ShowUntil("label Root/FightScreen/_attackedName: Rocky Bot");
			game.Type("key Escape");
			Assert.DoesNotContain("Root/FightScreen/", game.ShowUntil(Home));
		}
	}

	[Fact]
	public void LostConnectionPopupShowsWhileTheServerIsDown()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root/StartScreen CreateGuestAccount");
			string screen = game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
			Assert.DoesNotContain("Met_Text_Connection_Lost", screen);
			game.StopServer();
			game.ShowUntil("label Root/TopBar/_lostConnectionPopup/Label: Met_Text_Connection_Lost");
			game.StartServer();
			// Once replies arrive again the lost connection popup is gone.
			Assert.DoesNotContain("_lostConnectionPopup", game.ShowUntil("Login and password don't match"));
		}
	}

	[Fact]
	public void UnansweredRequestShowsServerErrorAndRetryResendsIt()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root/StartScreen CreateGuestAccount");
			game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
			game.Type("type Root/AdminScreen/lvlLabelInput 5");
			// STOP freezes the server process, so the generate-bots request gets no answer and,
			// within 30, the client shows the server error with a retry button.
			SignalServer("STOP");
			try
			{
				game.Type("tap Root/AdminScreen GenerateBots");
				string screen = game.ShowUntil("label Root/ErrorScreen/_errorMessage: Met_Text_Server_Error", 30);
				Assert.Contains("button Root/ErrorScreen/_buttonRetry", screen);
			}
			finally { SignalServer("CONT"); }
			// A short pause lets the thawed server run before the retry is tapped.
			Thread.Sleep(500);
			game.Type("tap Root/ErrorScreen RetryClick");
			// Retry resends the same request, whose reply is the Bots Generated notice.
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Bots Generated");
		}
	}

	// Freezes or thaws the server stand-in of this port: it keeps the connection but answers nothing.
	static void SignalServer(string signal)
	{
		// pgrep -f matches whole command lines; the $ pins the port to the end, so a server on a
		// port that merely starts with this one is not matched.
		var ps = Process.Start(new ProcessStartInfo("pgrep", "-f \"GameServer.dll " + GameSession.Port + "$\"") { RedirectStandardOutput = true });
		foreach (string pid in ps.StandardOutput.ReadToEnd().Split('\n', System.StringSplitOptions.RemoveEmptyEntries))
			Process.Start("kill", "-" + signal + " " + pid).WaitForExit();
		ps.WaitForExit();
	}
}
