using Xunit;

public class FighterTests
{
	[Fact]
	public void CreatedFighterIsShownOnTheHomeScreen()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Iron Mike");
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
			game.CreateGuestWithFighter("");
			Assert.Contains("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Met_Text_Unnamed", game.Show());
		}
	}
}
