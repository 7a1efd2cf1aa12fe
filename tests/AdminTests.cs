using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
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
			game.ShowUntil("button Root/CreateFighterScreen/Page1/MaleButton");
			// Id 999 is expected to match no player on this server, so the send is refused.
			game.Type("type Root/MessagePopup/playerIDLabelInput 999");
			game.Type("type Root/MessagePopup/titleLabelInput Hello");
			game.Type("tap Root/MessagePopup OnOkButtonClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Message NOT Send: No such player");
		}
	}

	[Fact]
	public void MessageFromTheAdminPopupReachesThatPlayersMessageCentre()
	{
		// The admin session starts no server and connects to the receiver's. The inner using
		// disposes the admin first, and only then does the receiver's Dispose stop the server.
		using (var receiver = new GameSession())
		using (var admin = new GameSession(startServer: false))
		{
			receiver.CreateGuestWithFighter("Receiver");
			receiver.Type("tap Root/MessagePopup OnGetLoggedPlayerIdClick");
			// OnGetLoggedPlayerIdClick puts the receiver's own id on the playerIDLabel line.
			// Groups[1] holds its digits, or an empty string if that line is missing.
			string id = Regex.Match(receiver.Show(), @"playerIDLabel: (\d+)").Groups[1].Value;

			admin.CreateGuestWithFighter("Admin");
			admin.Type("type Root/MessagePopup/playerIDLabelInput " + id);
			admin.Type("type Root/MessagePopup/titleLabelInput Rematch");
			admin.Type("type Root/MessagePopup/messageLabelInput See you in the cage");
			admin.Type("tap Root/MessagePopup OnOkButtonClick");
			admin.ShowUntil("label Root/ErrorScreen/_errorMessage: Message Send: ");
			// The sender's own top bar gets no message count.
			Assert.DoesNotContain("_messageCountLabel", admin.Show());

			// This fetches the messages at once instead of waiting for a background refresh.
			receiver.Type("tap Root/AdminScreen RefreshMessagesCenter");
			receiver.ShowUntil("label Root/TopBar/_messageCountSprite/_messageCountLabel: 1");
			receiver.Type("tap Root/TopBar OnEnvelopeClick");
			string screen = receiver.ShowUntil("label Root/MessageCenterScreen/myGrid/Message0/_titleLabel: Rematch");
			Assert.Contains("label Root/MessageCenterScreen/myGrid/Message0/_messageLabel: See you in the cage", screen);
		}
	}

	[Fact]
	public void DailyMessageAndAddedTrainingsShowAtTheNextLogin()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Admin");
			game.Type("tap Root/AdminScreen AddTrainersAndTrainings");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Bots Generated");
			game.Type("tap Root/ErrorScreen OkClick");
			game.Type("type Root/DailyMessagePopup/lcdLabelInput Cage night on Friday");
			game.Type("type Root/DailyMessagePopup/titleLabelInput Big news");
			game.Type("type Root/DailyMessagePopup/messageLabelInput New gloves in the shop");
			game.Type("tap Root/DailyMessagePopup OnOkButtonClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Message Send: ");
			game.Type("tap Root/ErrorScreen OkClick");
			// The error screen must be closed before the next send, or the later wait could match
			// the old text.
			Assert.DoesNotContain("Root/ErrorScreen/_errorMessage", game.Show());
			// the server re-ranks every fighter (as each Idle does too) and answers OK
			game.Type("tap Root/DailyMessagePopup FillWinLostRatio");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Message Send: ");
			// the texts already loaded stay until the next login brings the new game data
			Assert.Contains("label Root/TopBar/_LCDMonitor: Weekend tournament: double rank points!", game.Show());

			// A new login loads the daily message, the LCD text and the ranking that the admin
			// actions changed.
			game.Restart();
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: Big news");
			Assert.Contains("label Root/TopBar/_LCDMonitor: Cage night on Friday", screen);
			Assert.Contains("label Root/InfoPopupScreen/_infoMessage: New gloves in the shop", screen);
			Assert.Contains("label Root/HomeScreen/_rankedList/_topRankList/RankBar1/_nameLabel: Goliath Bot", screen);
			// every training, not only the first gym's, is the fighter's now
			game.Type("tap Root/InfoPopupScreen CloseClick");
			game.Type("tap Root/TopBar OnTrainButtonClick");
			screen = game.ShowUntil("button Root/TrainingScreen/Tabs/SkillsTab/Trainings/Bag work");
			Assert.Contains("button Root/TrainingScreen/Tabs/AgilityTab/Trainings/Agility ladder", screen);
			Assert.Contains("button Root/TrainingScreen/Tabs/SkillsTab/Trainings/Ground and pound", screen);
		}
	}

	[Fact]
	public void ConnectorScriptLogsInAndLogsEachResult()
	{
		using (var game = new GameSession())
		{
			// The game runs in connector mode as its own process. Environment variables point it
			// at this session's server, not at GameSession.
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
				// Both streams append to one builder from event threads, hence the lock. A null
				// Data at the end of a stream adds an empty line.
				connector.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
				connector.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
				connector.BeginOutputReadLine();
				connector.BeginErrorReadLine();
				// A fixed five seconds lets the connector connect and act before quit is typed. If
				// it has not exited five seconds later, its whole process tree is killed.
				System.Threading.Thread.Sleep(5000);
				connector.StandardInput.WriteLine("quit");
				connector.WaitForExit(5000);
				if (!connector.HasExited) connector.Kill(true);
			}
			string log = output.ToString();
			// The log must show the connection on this port and at least one completed action,
			// with no login error.
			Assert.Contains("[SFS - INFO] Connected to 127.0.0.1:" + GameSession.Port, log);
			Assert.Contains("ActionCompleted: ", log);
			Assert.DoesNotContain("LOGIN ERROR", log);
		}
	}
}
