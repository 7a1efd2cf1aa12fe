using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

public class AdminTests
{
	[Fact]
	public void MessageToAnUnknownPlayerIsNotSent()
	{
		using (var game = new GameSession())
		{
			game.ShowUntil("button Root/StartScreen/_createUserButton");
			game.Type("tap Root/StartScreen CreateGuestAccount");
			game.ShowUntil("input Root/CreateFighterScreen/_fighterName");
			game.Type("type Root/MessagePopup/playerIDLabelInput 999");
			game.Type("type Root/MessagePopup/titleLabelInput Hello");
			game.Type("tap Root/MessagePopup OnOkButtonClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Message NOT Send: No such player");
		}
	}

	[Fact]
	public void ConnectorScriptLogsInAndLogsEachResult()
	{
		using (var game = new GameSession())
		{
			var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MMA.dll") + " connector")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
				WorkingDirectory = AppContext.BaseDirectory,
			};
			psi.Environment["MMA_SFS_HOST"] = "127.0.0.1";
			psi.Environment["MMA_SFS_PORT"] = GameSession.Port.ToString();
			var output = new StringBuilder();
			using (var connector = Process.Start(psi))
			{
				connector.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
				connector.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
				connector.BeginOutputReadLine();
				connector.BeginErrorReadLine();
				System.Threading.Thread.Sleep(5000);
				connector.StandardInput.WriteLine("quit");
				connector.WaitForExit(5000);
				if (!connector.HasExited) connector.Kill(true);
			}
			string log = output.ToString();
			Assert.Contains("[SFS - INFO] Connected to 127.0.0.1:" + GameSession.Port, log);
			Assert.Contains("ActionCompleted: ", log);
			Assert.DoesNotContain("LOGIN ERROR", log);
		}
	}
}
