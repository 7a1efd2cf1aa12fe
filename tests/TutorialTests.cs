using Xunit;

public class TutorialTests
{
	// The home screen's first step (train) is finished with its OK button, the next one (fight) then plays and is skipped:
	// each gives its reward (base cash, then premium cash) and saves its flag, so neither plays after the next login.
	[Fact]
	public void HomeStepsGiveTheirRewardAndDoNotPlayAgainAfterTheNextLogin()
	{
		const string train = "Root/HomeScreen/_trainTutorialStep/Panel/", fight = "Root/HomeScreen/_fightTutorialStep/Panel/";
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Tutty");
			string screen = game.ShowUntil("label " + train + "tutorialLabel: MET_TEXT_TUT_TRAIN");
			// A new guest starts with 1000 base cash, and the fight step stays hidden until the
			// train step is done.
			Assert.Contains("label Root/TopBar/_baseCashLabel: 1000", screen);
			Assert.DoesNotContain(fight, screen);
			game.Type("tap " + train + "OkButton OnClick");
			screen = game.ShowUntil("label " + fight + "tutorialLabel: MET_TEXT_TUT_FIGHT");
			Assert.DoesNotContain(train, screen);
			game.Type("tap " + fight + "SkipButton OnClick");
			game.ShowUntil("label Root/TopBar/_premiumCashLabel: 25");

			// The restart reads back the saved tutorial flags and cash.
			game.Restart();
			screen = game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Tutty");
			// 1000 plus the train step's 50.
			Assert.Contains("label Root/TopBar/_baseCashLabel: 1050", screen);
			Assert.Contains("label Root/TopBar/_premiumCashLabel: 25", screen);
			Assert.DoesNotContain(train, screen);
			Assert.DoesNotContain(fight, screen);
		}
	}
}
