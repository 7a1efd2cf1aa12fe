using System.Text.RegularExpressions;
using Xunit;

public class FightTests
{
	const string Match = "Root/MatchOpponentScreen/";

	// Signs in with one of the server stand-in's seasoned accounts (gamedata.json bots with a password) and opens the
	// match opponent screen.
	internal static void SignInAndFindOpponents(GameSession game, string login, string password)
	{
		game.SignIn(login, password);
		game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: " + login);
		FindOpponents(game);
	}

	// From the home screen: the rank fight list, Rocky Bot first.
	internal static void FindOpponents(GameSession game)
	{
		game.Type("tap Root/HomeScreen OnRankFightButtonClick");
		// StartFightWithFirstOpponent taps bar 1 without checking it, so this wait makes sure bar
		// 1 already holds Rocky Bot.
		game.ShowUntil("label " + Match + "_rankFightTab/Panel/Grid/1/_opponentNameLabel: Rocky Bot");
	}

	internal static void StartFightWithFirstOpponent(GameSession game)
	{
		game.Type("tap " + Match + "_rankFightTab/Panel/Grid/1 OnClick");
		// There is no wait between the taps: the fight button acts on the bar selected by the tap
		// just before.
		game.Type("tap " + Match + "_fightButton OnClick");
	}

	internal static string FightFirstOpponent(GameSession game)
	{
		StartFightWithFirstOpponent(game);
		// The line end keeps this from matching the disabled button, which prints ": disabled"
		// after its name; the fight gets 30 s to play out.
		game.ShowUntil("button Root/FightScreen/_summaryButton\n".Replace("\n", System.Environment.NewLine), 30);
		game.Type("tap Root/FightScreen/_summaryButton OnClick");
		game.ShowUntil("button Root/FightSummaryScreen/_okButton");
		// The spaces around FIGHT_TEXT_WIN match either fighter's win line, so this also returns
		// after a loss.
		return game.ShowUntil(" FIGHT_TEXT_WIN ");
	}

	[Fact]
	public void RealFightShowsLogSummaryAndLeaguePromotion()
	{
		using (var game = new GameSession())
		{
			SignInAndFindOpponents(game, "Veteran", "veteran");
			string screen = FightFirstOpponent(game);
			Assert.Contains("label Root/FightScreen/_textList: [FF0000]MET_TEXT_FIGHT[FFFFFF]", screen);
			Assert.Contains("FIGHT_TEXT_YOU_RECEIVED", screen);
			Assert.Contains("[00FF00]Veteran FIGHT_TEXT_WIN FIGHT_TEXT_KO", screen);
			// the server's FightData: winner exp 100, rank points 30, cash prize 200
			Assert.Contains("label Root/FightSummaryScreen/_xpGainedLabel: +100", game.ShowUntil("_xpGainedLabel: +100"));
			screen = game.ShowUntil("_moneyGainedLabel: +200");
			Assert.Contains("label Root/FightSummaryScreen/_rankingPointsLabel: +30", screen);
			game.Type("tap Root/FightSummaryScreen/_okButton OnClick");
			screen = game.ShowUntil("label Root/LeagueChangePopup/_popupTitleLabel: MET_TEXT_PROMOTION");
			Assert.DoesNotContain("Root/LevelUpPopup/", screen);
			game.Type("tap Root/LeagueChangePopup OnOKClick");
			screen = game.ShowUntil("button " + Match + "_fightButton");
			Assert.DoesNotContain("Root/LeagueChangePopup/", screen);
			// the list is rebuilt on the scene's bars: league 2's opponents only
			screen = game.ShowUntil("label " + Match + "_rankFightTab/Panel/Grid/4/_opponentLvlLabel: MET_TEXT_LEVEL: 5 MET_TEXT_RANK: 150 ");
			Assert.DoesNotContain("Rocky Bot", screen);
		}
	}

	[Fact]
	public void FirstFightIsATutorialWinThatLevelsUp()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Rookie");
			FindOpponents(game);
			string screen = FightFirstOpponent(game);
			Assert.Contains("[00FF00]Rookie FIGHT_TEXT_WIN", screen);
			// FakeFightPreparationController: a win worth 101..119 exp, 30 rank points and 180..203 cash
			screen = game.ShowUntil("_rankingPointsLabel: +30");
			// Accepts +101 through +119; +100 and +120 fail, and the trailing space stops longer
			// numbers.
			Assert.Matches(new Regex(@"_xpGainedLabel: \+1(0[1-9]|1\d) "), screen);
			game.Type("tap Root/FightSummaryScreen/_okButton OnClick");
			screen = game.ShowUntil("label Root/LevelUpPopup/_levelLabel: Met_Text_Success MET_TEXT_ADVANCED_TO_LEVEL2");
			// Accepts 1180..1203, the 1000 start cash plus a 180..203 prize.
			Assert.Matches(new Regex(@"_baseCashLabel: 1(1[89]\d|20[0-3])\r?\n"), screen);
		}
	}

	// Novice (seeded: level 3 at 300 exp, one fighter, the fight tutorial not played): the tutorial's fourth fight, a loss
	// worth 60..79 exp and 105..118 cash. The server is sent the loser's prize the player was shown: after a new login the
	// cash is the same, and the level-3 bar counts from 300 exp over level 3's 300.
	[Fact]
	public void TutorialLossPaysTheLosersPrize()
	{
		using (var game = new GameSession())
		{
			SignInAndFindOpponents(game, "Novice", "novice");
			FightFirstOpponent(game);
			string screen = game.ShowUntil("label Root/FightSummaryScreen/_fightResultLabel: FIGHT_TEXT_LOSE");
			// Accepts 1105..1118; the group is empty when no balance in that range was shown,
			// which the next assert catches.
			string cash = Regex.Match(screen, @"_baseCashLabel: (1(10[5-9]|11[0-8]))\r?\n").Groups[1].Value;
			Assert.NotEqual("", cash);
			game.Restart();
			screen = game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Novice");
			Assert.Contains("label Root/TopBar/_baseCashLabel: " + cash + System.Environment.NewLine, screen);
			// The bar is the loss's exp over level 3's 300: 60/300 = 0.20 and 79/300 ≈ 0.263,
			// hence 0.20..0.26.
			Assert.Matches(new Regex(@"_expProgressBar/_progressBar: 0\.2[0-6]\r?\n"), screen);
		}
	}

	[Fact]
	public void TooLittleHealthLocksTheFightAndShowsItsMessage()
	{
		using (var game = new GameSession())
		{
			SignInAndFindOpponents(game, "Bruised", "bruised");
			game.Type("tap " + Match + "_rankFightTab/Panel/Grid/1 OnClick");
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoMessage");
			// Selecting the opponent alone raises the message, and the fight button stays disabled
			// at 30 HP.
			Assert.Contains("button " + Match + "_fightButton: disabled", screen);
			Assert.Contains("hpBar/_label: 30/", screen);
		}
	}

	[Fact]
	public void LockedTabsShowTheirMessage()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Rookie");
			FindOpponents(game);
			game.Type("tap " + Match + "_duelTab OnClick");
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoMessage: INF_Description_No_Duel");
			Assert.DoesNotContain(Match + "_duelTab/Panel/", screen);
			game.Type("tap " + Match + "_illegalRankTab OnClick");
			game.ShowUntil("label Root/InfoPopupScreen/_infoMessage: INF_Description_No_Illegal");
		}
	}

	[Fact]
	public void IllegalFightsAndDuelAdAreSetAndCancelled()
	{
		using (var game = new GameSession())
		{
			SignInAndFindOpponents(game, "Veteran", "veteran");
			game.Type("tap " + Match + "_illegalFightBar/_cancelChallengeButton OnClick");
			game.ShowUntil("label " + Match + "_illegalFightBar/_challengeLabel: Met_Text_Illegal_Fight_Set");
			game.Type("tap " + Match + "_illegalRankTab OnClick");
			game.ShowUntil("label " + Match + "_illegalRankTab/Panel/Grid/1/_opponentNameLabel: Rocky Bot");

			// level 12 with no ad: base cash price range 400..1190 (SetChallengeBar), set at its minimum
			const string bar = Match + "_setChallengeBar/";
			game.Type("tap " + bar + "_setChallengeButton OnClick");
			game.Type("tap " + bar + "_acceptChallengeButton OnClick");
			// Veteran's 1000 base cash less the 400 price leaves 600; cancelling refunds it back
			// to 1000.
			string screen = game.ShowUntil("label Root/TopBar/_baseCashLabel: 600");
			Assert.Contains("label " + bar + "_priceSetLabel: 400", screen);
			game.Type("tap " + bar + "_cancelChallengeButton OnClick");
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 1000");

			// in premium cash (6..12, step 1) an ad set and cancelled leaves the arrows moving the price by one
			game.Type("tap " + bar + "CashTypeButton OnClick");
			game.Type("tap " + bar + "_setChallengeButton OnClick");
			game.Type("tap " + bar + "_acceptChallengeButton OnClick");
			// 20 premium less the 6 minimum leaves 14; cancelling restores 20.
			game.ShowUntil("label Root/TopBar/_premiumCashLabel: 14");
			game.Type("tap " + bar + "_cancelChallengeButton OnClick");
			game.ShowUntil("label Root/TopBar/_premiumCashLabel: 20");
			game.Type("tap " + bar + "_setChallengeButton OnClick");
			game.Type("tap " + bar + "_rightArrowButton OnClick");
			// Set again after the cancel, the price starts at 6 and one right arrow makes it 7;
			// the line end rules out 70 and the like.
			Assert.Contains("label " + bar + "_priceSettingLabel: 7" + System.Environment.NewLine, game.Show());
		}
	}
}
