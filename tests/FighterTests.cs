using Xunit;

public class FighterTests
{
	[Fact]
	public void CreatedFighterIsShownOnTheHomeScreen()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Iron Mike");
			// 1000 is the start base cash, and the screen is read once it shows.
			string screen = game.ShowUntil("label Root/TopBar/_baseCashLabel: 1000");
			Assert.Contains("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Iron Mike", screen);
			Assert.Contains("label Root/HomeScreen/_fighterInfo/_fighterLevelInfoLabel: Lvl: 1", screen);
			// the server's start cash (gamedata.json start) and the weight class picked on page 3
			Assert.Contains("label Root/TopBar/_premiumCashLabel: 20", screen);
			Assert.Contains("label Root/HomeScreen/_fighterInfo/_weightClassLabel: MET_TEXT_WEIGHT_NAME_02", screen);
			Assert.DoesNotContain("Root/CreateFighterScreen/", screen);
		}
	}

	[Fact]
	public void EmptyNameCreatesAnUnnamedFighter()
	{
		using (var game = new GameSession())
		{
			// An empty name still creates the fighter, and the home screen shows the unnamed text
			// in its place.
			game.CreateGuestWithFighter("");
			Assert.Contains("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Met_Text_Unnamed", game.Show());
		}
	}

	const string Ranked = "label Root/HomeScreen/_rankedList/";

	[Fact]
	public void HomeScreenShowsRankingsLcdAndTheDailyMessageOnce()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Iron Mike");
			string screen = game.ShowUntil(Ranked + "_topRankList/RankBar1/_nameLabel: Goliath Bot");
			// the server's ranking by rank points: the top list starts at rank 1, the list below goes on from rank 2
			Assert.Contains(Ranked + "_topRankList/RankBar1/_pointsLabel: 350", screen);
			// The number label carries its own full stop: "2.".
			Assert.Contains(Ranked + "_rankList/RankBar1/_numberLabel: 2.", screen);
			Assert.Contains(Ranked + "_rankList/RankBar1/_nameLabel: Mia Bot", screen);
			Assert.Contains("label Root/TopBar/_LCDMonitor: Weekend tournament: double rank points!", screen);
			Assert.Contains("label Root/InfoPopupScreen/_infoTitle: Daily news", screen);
			// the same daily text is not shown again on the next visit to the home screen
			game.Type("tap Root/InfoPopupScreen CloseClick");
			game.Type("tap Root/HomeScreen/StatisticButton OnClick");
			game.ShowUntil("label Root/FighterStatisticScreen/_fighterNameLabel: Iron Mike");
			game.Type("tap Root/FighterStatisticScreen OnHomeClick");
			screen = game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Iron Mike");
			// Only the first home-screen visit opens the daily popup; the visit after the
			// statistics screen must not.
			Assert.DoesNotContain("Root/InfoPopupScreen/_infoTitle", screen);
		}
	}

	[Fact]
	public void StatisticsShowTheAttributeBarsAndLockTheGroupTab()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Iron Mike");
			game.Type("tap Root/HomeScreen/StatisticButton OnClick");
			string screen = game.ShowUntil("label Root/FighterStatisticScreen/_fighterLevelLabel: MET_TEXT_LEVEL: 1 MET_TEXT_RANK: 0");
			// strength 450 = whole part 4 and 50%; grappling 400 = 4 with an empty remainder shown as 1%
			Assert.Contains("label Root/FighterStatisticScreen/Stats/Strength/statBarValue_left: 4", screen);
			Assert.Contains("label Root/FighterStatisticScreen/Stats/Strength/statBarValue_right: 50%", screen);
			Assert.Contains("label Root/FighterStatisticScreen/Stats/Grappling/statBarValue_right:    1%", screen);
			// A new fighter's time bar starts full at 120 of 120.
			Assert.Contains("label Root/FighterStatisticScreen/_timeBar/_label: 120/120", screen);
			// no fighter has reached level 14: the group tab explains instead of opening
			game.Type("tap Root/FighterStatisticScreen/GroupTab OnClick");
			screen = game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: MET_TEXT_NO_GROUP");
			// The locked tab opens a popup and leaves the group panel unbuilt.
			Assert.DoesNotContain("Root/FighterStatisticScreen/_groupPanel/", screen);
		}
	}

	[Fact]
	public void BackgroundRefreshBringsNewMessagesToTheTopBar()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Iron Mike");
			// This is checked first so that the count below can only come from the message sent in
			// this test.
			Assert.DoesNotContain("label Root/TopBar/_messageCountSprite/_messageCountLabel: 1", game.Show());
			// the admin popup sends a text message to the logged player; only the next Idle brings it to the client
			game.Type("tap Root/MessagePopup OnGetLoggedPlayerIdClick");
			game.Type("type Root/MessagePopup/titleLabelInput Hello");
			game.Type("type Root/MessagePopup/messageLabelInput Welcome");
			game.Type("tap Root/MessagePopup OnOkButtonClick");
			// The timeout is 25 s instead of the default 20, which leaves room for the next Idle
			// to come round.
			game.ShowUntil("label Root/TopBar/_messageCountSprite/_messageCountLabel: 1", 25);
		}
	}
}
