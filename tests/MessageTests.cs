/*
 * Drives the game client through a GameSession by typing commands such as tap, type and wait, then
 * reads its text dump of the screen: ShowUntil waits for a line and returns the screen, which the
 * asserts inspect. Each test owns its session in a using block, so it is disposed at the end. The
 * daily bonus tests share BreakTheStreak, the fight message test reuses FightTests helpers, and
 * the message tests refresh the center through the admin screen before reading the count.
 */
using Xunit;

public class MessageTests
{
	const string Daily = "Root/DailyBonusScreen/";
	const string Center = "Root/MessageCenterScreen/myGrid/";
	/// <summary>
	/// Prefix of the top bar's unread count label; tests append the expected number, and asserting
	/// the bare prefix absent means the counter is not shown at all.
	/// </summary>
	const string Count = "label Root/TopBar/_messageCountSprite/_messageCountLabel: ";

	[Fact]
	public void ClaimingTheFirstDailyBonusAddsItsCash()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Bonus");
			string screen = game.ShowUntil("button " + Daily + "_receiveSetButtons/ReceiveButton");
			Assert.Contains("label " + Daily + "Day1/_cashLabel: 100", screen);
			Assert.DoesNotContain(Daily + "_resetSetButtons", screen);
			game.Type("tap " + Daily + "_receiveSetButtons/ReceiveButton OnClick");
			// A new guest has 1000 cash, so claiming day 1 gives 1000 + 100 = 1100, and the popup
			// then leaves the screen.
			screen = game.ShowUntil("label Root/TopBar/_baseCashLabel: 1100");
			Assert.DoesNotContain(Daily, screen);
		}
	}

	[Fact]
	public void WaitingClosesTheDailyBonusUnclaimed()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Later");
			game.ShowUntil("button " + Daily + "_receiveSetButtons/_waitButton");
			game.Type("tap " + Daily + "_receiveSetButtons/_waitButton OnClick");
			// Show reads the screen once, so the popup must already be gone and the cash still the
			// starting 1000.
			string screen = game.Show();
			Assert.DoesNotContain(Daily, screen);
			Assert.Contains("label Root/TopBar/_baseCashLabel: 1000", screen);
		}
	}

	// A new player claims day 1, then two days pass on the server and the game starts again: the streak is broken.
	static void BreakTheStreak(GameSession game, string name)
	{
		game.CreateGuestWithFighter(name);
		game.ShowUntil("button " + Daily + "_receiveSetButtons/ReceiveButton");
		game.Type("tap " + Daily + "_receiveSetButtons/ReceiveButton OnClick");
		game.ShowUntil("label Root/TopBar/_baseCashLabel: 1100");
		game.ServerCommand("days 2");
		// The restart makes the client load the daily bonus again after the two-day gap, which is
		// what offers the reset and pay buttons.
		game.Restart();
	}

	[Fact]
	public void ABrokenStreakIsRestoredForItsPremiumCost()
	{
		using (var game = new GameSession())
		{
			BreakTheStreak(game, "Streak");
			string screen = game.ShowUntil("button " + Daily + "_resetSetButtons/PayButton");
			Assert.Contains("label " + Daily + "_costLabel: 4", screen);
			Assert.DoesNotContain(Daily + "_receiveSetButtons", screen);
			game.Type("tap " + Daily + "_resetSetButtons/PayButton OnClick");
			game.ShowUntil("button " + Daily + "_receiveSetButtons/ReceiveButton");
			game.Type("tap " + Daily + "_receiveSetButtons/ReceiveButton OnClick");
			// Paying keeps the streak, so this claim is day 2 at 200: 1100 + 200 = 1300, and
			// premium cash drops by the 4 from the 20 seen after a reset to 16.
			screen = game.ShowUntil("label Root/TopBar/_baseCashLabel: 1300");
			Assert.Contains("label Root/TopBar/_premiumCashLabel: 16", screen);
		}
	}

	[Fact]
	public void ResettingABrokenStreakClaimsDayOneAgain()
	{
		using (var game = new GameSession())
		{
			BreakTheStreak(game, "Restart");
			game.ShowUntil("button " + Daily + "_resetSetButtons/ResetButton");
			game.Type("tap " + Daily + "_resetSetButtons/ResetButton OnClick");
			string screen = game.ShowUntil("button " + Daily + "_receiveSetButtons/ReceiveButton");
			Assert.DoesNotContain(Daily + "_resetSetButtons", screen);
			game.Type("tap " + Daily + "_receiveSetButtons/ReceiveButton OnClick");
			// Resetting costs no premium cash and pays day 1 again: 1100 + 100 = 1200, premium
			// still 20.
			screen = game.ShowUntil("label Root/TopBar/_baseCashLabel: 1200");
			Assert.Contains("label Root/TopBar/_premiumCashLabel: 20", screen);
			Assert.DoesNotContain(Daily, screen);
		}
	}

	[Fact]
	public void AFightMessageReplaysTheFight()
	{
		using (var game = new GameSession())
		{
			FightTests.SignInAndFindOpponents(game, "Veteran", "veteran");
			FightTests.FightFirstOpponent(game);
			game.Type("tap Root/FightSummaryScreen/_okButton OnClick");
			game.ShowUntil("label Root/LeagueChangePopup/_popupTitleLabel: MET_TEXT_PROMOTION");
			game.Type("tap Root/LeagueChangePopup OnOKClick");
			game.Type("tap Root/AdminScreen RefreshMessagesCenter");
			game.ShowUntil(Count + "2");
			game.Type("tap Root/TopBar OnEnvelopeClick");
			game.ShowUntil("label " + Center + "Message0/_messageLabel: Veteran vs Rocky Bot");
			game.Type("tap " + Center + "Message0 OnClick");
			// Opening the message replays the fight: the message center closes, and while it plays
			// the summary button stays disabled and no win text shows.
			string screen = game.ShowUntil("button Root/FightScreen/_summaryButton: disabled");
			Assert.DoesNotContain("Root/MessageCenterScreen/", screen);
			Assert.DoesNotContain("FIGHT_TEXT_WIN", screen);
			// Waits up to 30 for the summary button line to end right after its path, that is
			// without the ": disabled" suffix, once the replay is over.
			game.ShowUntil("button Root/FightScreen/_summaryButton" + System.Environment.NewLine, 30);
			game.Type("tap Root/FightScreen/_summaryButton OnClick");
			screen = game.ShowUntil("[00FF00]Veteran FIGHT_TEXT_WIN FIGHT_TEXT_KO");
			Assert.Contains("FIGHT_TEXT_ROUND 3", screen);
			Assert.Contains("label Root/FightScreen/_preFightScreenFighterInfo/_opponentNameLabel: Rocky Bot", screen);
			// the replayed fight's summary follows: the server's FightData, winner exp 100
			game.ShowUntil("label Root/FightSummaryScreen/_xpGainedLabel: +100");
		}
	}

	[Fact]
	public void ALevelUpMessageOpensTheStatistics()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Riser");
			FightTests.FindOpponents(game);
			FightTests.StartFightWithFirstOpponent(game);
			// Waiting for the summary button lets the fight finish before the refresh; its exp
			// lifts the new fighter to level 2, so one level-up message arrives.
			game.ShowUntil("button Root/FightScreen/_summaryButton" + System.Environment.NewLine, 30);
			game.Type("tap Root/AdminScreen RefreshMessagesCenter");
			game.ShowUntil(Count + "1");
			game.Type("tap Root/TopBar OnEnvelopeClick");
			game.ShowUntil("label " + Center + "Message0/_titleLabel: MET_TEXT_LEVEL_UP");
			game.Type("tap " + Center + "Message0 OnClick");
			string screen = game.ShowUntil("label Root/FighterStatisticScreen/_fighterLevelLabel: MET_TEXT_LEVEL: 2 ");
			Assert.DoesNotContain("Root/MessageCenterScreen/", screen);
			Assert.Contains("label Root/FighterStatisticScreen/_fighterNameLabel: Riser", screen);
		}
	}

	[Fact]
	public void TrashingAndClearingMessagesLowersTheCount()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Reader");
			// The popup is first given the signed-in player's id, then each loop pass types a
			// title and a body and sends them, with a one-second wait between sends.
			game.Type("tap Root/MessagePopup OnGetLoggedPlayerIdClick");
			foreach (string title in new[] { "First", "Second" })
			{
				game.Type("type Root/MessagePopup/titleLabelInput " + title);
				game.Type("type Root/MessagePopup/messageLabelInput About " + title);
				game.Type("tap Root/MessagePopup OnOkButtonClick");
				game.Type("wait 1");
			}
			game.Type("tap Root/AdminScreen RefreshMessagesCenter");
			game.ShowUntil(Count + "2");
			game.Type("tap Root/TopBar OnEnvelopeClick");
			string screen = game.ShowUntil("label " + Center + "Message1/_messageLabel: About Second");
			Assert.Contains("label " + Center + "Message0/_titleLabel: First", screen);

			// Trashing Message0 removes that row and lowers the count to 1; the remaining message
			// keeps the name Message1.
			game.Type("tap " + Center + "Message0/TrashButton OnClick");
			screen = game.ShowUntil(Count + "1");
			Assert.DoesNotContain(Center + "Message0", screen);

			// Checking the last message and clearing all empties the list: the clear button turns
			// disabled and the count label goes away.
			game.Type("tap " + Center + "Message1/_checkbox OnClick");
			game.Type("tap Root/MessageCenterScreen/_clearAll OnClick");
			screen = game.ShowUntil("button Root/MessageCenterScreen/_clearAll: disabled");
			Assert.DoesNotContain(Count, screen);
			Assert.DoesNotContain(Center + "Message1", screen);
		}
	}

	[Fact]
	public void TrainerMetaScreenIsRefusedInTheFirstLeague()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Rookie");
			// A new guest is in the first league, so asking for the trainer meta screen shows a
			// refusal popup and that screen never opens.
			game.Type("tap Root GoToTrainerMetaScreen");
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: MET_TEXT_NO_TRAINER_TAB");
			Assert.DoesNotContain("Root/TrainerMetaScreen/", screen);
		}
	}
}
