using System;
using System.IO;
using Xunit;

public class AccountTests
{
	const string Popup = "Root/AccountPopup";

	[Fact]
	public void CreateGuestAccountLogsInAndOpensCreateFighter()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root/StartScreen CreateGuestAccount");
			string screen = game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
			Assert.DoesNotContain("Root/StartScreen/", screen);
			// The guest login is written to the prefs file as an entry whose value starts with
			// NewGuest#.
			Assert.Contains("\"GuestLogin\": \"NewGuest#", File.ReadAllText(game.PrefsFile));
		}
	}

	[Fact]
	public void SavedAccountLogsInAgainAfterRestart()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Saved Sam");
			// Restart keeps both the prefs file and the running server, so the saved login is all
			// the new game process has to sign in with.
			game.Restart();
			string screen = game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Saved Sam");
			Assert.DoesNotContain("Root/StartScreen/", screen);
		}
	}

	[Fact]
	public void ServerOfAnotherGameVersionShowsVersionError()
	{
		// The server and game launched below inherit this variable from the test process, and with
		// it set a guest login must end on the version error.
		Environment.SetEnvironmentVariable("MMA_GAME_VERSION", "2.0");
		try
		{
			using (var game = new GameSession())
			{
				game.ShowUntil("button Root/StartScreen/_createUserButton");
				game.Type("tap Root/StartScreen CreateGuestAccount");
				string screen = game.ShowUntil("label Root/ErrorScreen/_errorMessage: Sorry, you can't log in because version");
				Assert.DoesNotContain("Root/CreateFighterScreen/", screen);
			}
		}
		finally
		{
			// Cleared in finally, so processes started by later tests do not inherit it even when
			// this test fails.
			Environment.SetEnvironmentVariable("MMA_GAME_VERSION", null);
		}
	}

	[Fact]
	public void SignInWithEmptyFieldOrWrongPasswordShowsError()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_loginButton");
			game.Type("tap Root/StartScreen OnLoginClick");
			game.ShowUntil("input " + Popup + "/_loginLoginInput");
			// Only the login is typed, to get the empty-password message first. After OkClick the
			// popup keeps the login, so only the password is added for the second try.
			game.Type("type " + Popup + "/_loginLoginInput nobody");
			game.Type("tap " + Popup + " OnSignInOkClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Met_Text_Password_Empty");
			game.Type("tap Root/ErrorScreen OkClick");
			game.Type("type " + Popup + "/_loginPasswordInput wrong");
			game.Type("tap " + Popup + " OnSignInOkClick");
			// The \\n is a literal backslash and n as the label prints it, not a line break.
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Something went wrong during login process: \\n Login and password don't match");
		}
	}

	[Fact]
	public void AssignedAccountSignsInWithItsNewLoginAndPassword()
	{
		using (var game = new GameSession())
		{
			// Six hex digits of a new GUID, as in Dave3f9a1c, make the login differ on each run.
			string login = "Dave" + Guid.NewGuid().ToString("N").Substring(0, 6);
			CreateGuestAndOpenAccountPopup(game);
			game.Type("tap " + Popup + " OnRegisterClick");
			game.Type("type " + Popup + "/_registerLoginInput " + login);
			game.Type("type " + Popup + "/_registerPasswordInput secret1");
			// The confirmation differs on purpose so the not-matching error comes first.
			// Afterwards only the confirmation is retyped, because the other fields keep their
			// text.
			game.Type("type " + Popup + "/_registerConfirmPasswordInput secret2");
			game.Type("tap " + Popup + " OnRegisterOkClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Met_Text_Confirm_Not_Matching");
			game.Type("tap Root/ErrorScreen OkClick");
			game.Type("type " + Popup + "/_registerConfirmPasswordInput secret1");
			game.Type("tap " + Popup + " OnRegisterOkClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Met_Text_Account_Assigned");
			game.Type("tap Root/ErrorScreen OkClick");
			SignOut(game);
			game.Type("tap Root/StartScreen OnLoginClick");
			game.ShowUntil("input " + Popup + "/_loginLoginInput");
			game.Type("type " + Popup + "/_loginLoginInput " + login);
			game.Type("type " + Popup + "/_loginPasswordInput secret1");
			game.Type("tap " + Popup + " OnSignInOkClick");
			// The guest never made a fighter, so signing in with the assigned login lands on the
			// create-fighter screen.
			string screen = game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
			Assert.DoesNotContain(Popup + "/", screen);
			Assert.Contains("\"GuestLogin\": \"" + login + "\"", File.ReadAllText(game.PrefsFile));
			// The prefs file holds the assigned login but never the plain password.
			Assert.DoesNotContain("secret1", File.ReadAllText(game.PrefsFile));
		}
	}

	[Fact]
	public void AssignedAccountSavesNoPlainPasswordAndLogsInAgainAfterRestart()
	{
		using (var game = new GameSession())
		{
			CreateGuestAndOpenAccountPopup(game);
			game.Type("tap " + Popup + " OnRegisterClick");
			game.Type("type " + Popup + "/_registerLoginInput Erin" + Guid.NewGuid().ToString("N").Substring(0, 6));
			game.Type("type " + Popup + "/_registerPasswordInput secret1");
			game.Type("type " + Popup + "/_registerConfirmPasswordInput secret1");
			game.Type("tap " + Popup + " OnRegisterOkClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Met_Text_Account_Assigned");
			// This is checked before the restart: the plain password must not be written even
			// right after the account is assigned.
			Assert.DoesNotContain("secret1", File.ReadAllText(game.PrefsFile));
			game.Restart();
			string screen = game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
			Assert.DoesNotContain("Root/StartScreen/", screen);
		}
	}

	[Fact]
	public void SignOutShowsStartScreenAndClearsSavedLogin()
	{
		using (var game = new GameSession())
		{
			CreateGuestAndOpenAccountPopup(game);
			string screen = SignOut(game);
			Assert.Contains("label Root/StartScreen/_infoLabel: Met_Text_Welcome_Screen_Msg2", screen);
			Assert.DoesNotContain("Root/StartScreen/_playButton", screen);
			// Signing out removes the GuestLogin key itself from the prefs file, not just its
			// value.
			Assert.DoesNotContain("GuestLogin", File.ReadAllText(game.PrefsFile));
		}
	}

	// A guest logged in (create-fighter screen), then Settings -> Account.
	static void CreateGuestAndOpenAccountPopup(GameSession game)
	{
		game.ShowUntil("button Root/StartScreen/_createUserButton");
		game.Type("tap Root/StartScreen CreateGuestAccount");
		game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
		// The settings screen is opened through Root's handler. The popup counts as ready once its
		// register-info label shows.
		game.Type("tap Root GoToSettingsScreen");
		game.Type("tap Root/SettingsScreen OnAccountClick");
		game.ShowUntil("label " + Popup + "/_accountInfoLabel: MET_TEXT_REGISTER_INFO");
	}

	static string SignOut(GameSession game)
	{
		// This starts at the settings screen's Account button, so the caller must have that screen
		// loaded. Signing out takes two taps: the sign-out and its confirmation.
		game.Type("tap Root/SettingsScreen OnAccountClick");
		game.Type("tap " + Popup + " OnSignOutClick");
		game.Type("tap " + Popup + " OnSignOutOkClick");
		return game.ShowUntil("button Root/StartScreen/_createUserButton");
	}
}
