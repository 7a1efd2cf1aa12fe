using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

// Starts the server stand-in and the game as the README does, types console commands and reads what `show` prints.
public sealed class GameSession : IDisposable
{
	// The client's Local target (9933); MMA_SFS_PORT moves the server and the game's connection elsewhere.
	public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("MMA_SFS_PORT") ?? "9933");
	static readonly string Dir = AppContext.BaseDirectory;

	Process _server;
	Process _game;
	/// <summary>
	/// This holds the game's stdout line by line, and Show consumes it up to each `--`; stderr goes
	/// to _errors instead.
	/// </summary>
	readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
	readonly ConcurrentQueue<string> _errors = new ConcurrentQueue<string>();
	public readonly string PrefsFile;

	public GameSession(string prefsFile = null, bool startServer = true)
	{
		// A fresh prefs file per session keeps saved logins from leaking between tests; Dispose
		// deletes it.
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "mma-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		if (startServer)
			StartServer();
		StartGame();
	}

	public void StartServer()
	{
		_server = Launch("GameServer.dll", Port.ToString(), null);
		var ready = new ManualResetEventSlim();
		// Startup counts as done only once the server prints a line starting with "listening on",
		// so the game is started only after that.
		_server.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("listening on")) ready.Set(); };
		_server.BeginOutputReadLine();
		// Both redirected streams are read, so a full pipe cannot stall the server; Launch's empty
		// handler drops its stderr lines.
		_server.BeginErrorReadLine();
		if (!ready.Wait(TimeSpan.FromSeconds(30)))
			throw new Exception("server stand-in did not start");
	}

	/// <summary>Types a line into the server stand-in's console (e.g. `days 2`).</summary>
	public void ServerCommand(string line)
	{
		_server.StandardInput.WriteLine(line);
		_server.StandardInput.Flush();
	}

	public void StopServer()
	{
		Kill(_server);
		// Kill ignores null, so StopServer does nothing for a session built with startServer:
		// false, and a repeat call is harmless.
		_server = null;
	}

	void StartGame()
	{
		// The game reads its PlayerPrefs path from MMA_PLAYERPREFS, while the server gets none.
		_game = Launch("MMA.dll", "", PrefsFile);
		_game.OutputDataReceived += (s, e) => { if (e.Data != null) _lines.Add(e.Data); };
		_game.ErrorDataReceived += (s, e) => { if (e.Data != null) _errors.Enqueue(e.Data); };
		_game.BeginOutputReadLine();
		_game.BeginErrorReadLine();
	}

	static Process Launch(string dll, string args, string prefs)
	{
		var psi = new ProcessStartInfo("dotnet", Path.Combine(Dir, dll) + " " + args)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = Dir,
		};
		if (prefs != null)
			psi.Environment["MMA_PLAYERPREFS"] = prefs;
		var p = Process.Start(psi);
		p.ErrorDataReceived += (s, e) => { };
		return p;
	}

	/// <summary>What the game printed on stderr (the engine stand-in reports an uncaught exception there).</summary>
	public string Errors { get { return string.Join(Environment.NewLine, _errors); } }

	public void Type(string command)
	{
		_game.StandardInput.WriteLine(command);
		_game.StandardInput.Flush();
	}

	/// <summary>Types `show` and returns what it printed, up to the closing `--`.</summary>
	public string Show()
	{
		Type("show");
		var sb = new StringBuilder();
		string line;
		// Every line the game printed since the last dump is included, not only this dump; each
		// wait for a line gives up after 30 s.
		while (_lines.TryTake(out line, TimeSpan.FromSeconds(30)))
		{
			if (line == "--")
				return sb.ToString();
			sb.AppendLine(line);
		}
		throw new Exception("no answer to show; got:\n" + sb);
	}

	/// <summary>Shows until the screen holds <paramref name="text"/>, or fails after the timeout.</summary>
	public string ShowUntil(string text, double seconds = 20)
	{
		return ShowUntil(text, true, seconds);
	}

	/// <summary>Shows until the screen no longer holds <paramref name="text"/> (e.g. a screen that a transition closes).</summary>
	public string ShowUntilGone(string text, double seconds = 20)
	{
		return ShowUntil(text, false, seconds);
	}

	string ShowUntil(string text, bool shown, double seconds)
	{
		var until = DateTime.UtcNow.AddSeconds(seconds);
		// One `show` always runs, even with a zero timeout, and the result is checked once more
		// after the deadline.
		string screen = Show();
		while (screen.Contains(text) != shown && DateTime.UtcNow < until)
		{
			// This polls four times a second, and each poll is a full `show` round trip.
			Thread.Sleep(250);
			screen = Show();
		}
		if (screen.Contains(text) != shown)
			throw new Exception("screen " + (shown ? "never showed" : "still shows") + " \"" + text + "\":\n" + screen);
		return screen;
	}

	/// <summary>Creates a guest account and walks the create-fighter wizard (male, first template and avatar, second
	/// weight class, <paramref name="name"/>) until the home screen shows the fighter.</summary>
	public void CreateGuestWithFighter(string name)
	{
		ShowUntil("button Root/StartScreen/_createUserButton");
		Type("tap Root/StartScreen CreateGuestAccount");
		CreateFighter(name);
	}

	/// <summary>Walks the open create-fighter wizard as <see cref="CreateGuestWithFighter"/> does.</summary>
	public void CreateFighter(string name)
	{
		const string screen = "Root/CreateFighterScreen/";
		ShowUntil("button " + screen + "Page1/MaleButton");
		Type("tap " + screen + "Page1/MaleButton OnClick");
		Type("tap " + screen + "Page1/_page1NextButton OnClick");
		ShowUntil("button " + screen + "Page2/NextButton");
		Type("wait 1");
		Type("tap " + screen + "Page2/NextButton OnClick");
		ShowUntil("button " + screen + "Page3/NextButton");
		Type("wait 1");
		// This moves the carousel one step, to the second weight class (MET_TEXT_WEIGHT_NAME_02 on
		// the home screen).
		Type("tap " + screen + "Page3/WeightClasses CenterOnNext");
		Type("tap " + screen + "Page3/NextButton OnClick");
		ShowUntil("input " + screen + "Page4/_fighterName: TEMP_name_01");
		Type("wait 1");
		Type("type " + screen + "Page4/_fighterName " + name);
		Type("tap " + screen + "Page4/_createFighterButton OnClick");
		// Only the label's prefix is awaited, so an empty name, shown as Met_Text_Unnamed, also
		// passes.
		ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: ");
	}

	/// <summary>Signs in through the account popup with one of the server stand-in's seeded accounts (gamedata.json bots
	/// with a password) until the top bar names its fighter.</summary>
	public void SignIn(string login, string password)
	{
		ShowUntil("button Root/StartScreen/_loginButton");
		Type("tap Root/StartScreen OnLoginClick");
		ShowUntil("input Root/AccountPopup/_loginLoginInput");
		Type("type Root/AccountPopup/_loginLoginInput " + login);
		Type("type Root/AccountPopup/_loginPasswordInput " + password);
		Type("tap Root/AccountPopup OnSignInOkClick");
		ShowUntil("label Root/TopBar/_FighterNameLabel: " + login);
	}

	public void Quit()
	{
		if (_game == null) return;
		// Errors from a closed stdin or a slow exit are ignored, and Kill below ends the process
		// anyway.
		try { Type("quit"); _game.WaitForExit(10000); } catch (Exception) { }
		Kill(_game);
		_game = null;
	}

	/// <summary>Quits the game and starts it again with the same PlayerPrefs file.</summary>
	public void Restart()
	{
		Quit();
		// This drops lines left over from the old process, so the first `show` after the restart
		// does not read its output.
		while (_lines.TryTake(out _)) { }
		StartGame();
	}

	static void Kill(Process p)
	{
		if (p == null) return;
		try { if (!p.HasExited) p.Kill(true); p.WaitForExit(5000); } catch (Exception) { }
		p.Dispose();
	}

	public void Dispose()
	{
		// The game is quit before the server is stopped.
		Quit();
		StopServer();
		try { File.Delete(PrefsFile); } catch (Exception) { }
	}
}
