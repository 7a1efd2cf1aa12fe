using Xunit;

public class GroupTests
{
	const string Group = "Root/FighterStatisticScreen/_groupPanel/";
	/// <summary>
	/// It ends in a space so that a scroll method name can be appended.
	/// </summary>
	const string Scroll = "tap " + Group + "_scaleScroll ";

	// Captain (the server stand-in's level-14 account with 80 premium cash): the group tab opens on its one fighter.
	static void SignInAndOpenGroup(GameSession game)
	{
		game.SignIn("Captain", "captain");
		game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Captain");
		game.Type("tap Root/HomeScreen/StatisticButton OnClick");
		game.ShowUntil("label Root/FighterStatisticScreen/_fighterNameLabel: Captain");
		game.Type("tap Root/FighterStatisticScreen/GroupTab OnClick");
		game.ShowUntil("label " + Group + "_fighterInfo/_fighterNameLabel: Captain");
		game.Type("wait 1");
	}

	[Fact]
	public void BoughtSlotTakesASecondFighterAndTheCentredAvatarSelects()
	{
		using (var game = new GameSession())
		{
			SignInAndOpenGroup(game);
			// the locked slot after the fighter: slot 2 for 50 premium cash, bought with the player's 80
			game.Type(Scroll + "CenterOnNext");
			// Slot 2 costs 50 and is bought with Captain's 80, leaving 30.
			game.ShowUntil("label " + Group + "_cashReqLabel: 50");
			game.Type("tap " + Group + "_buyNewSlotObject/BuyButton OnClick");
			// the panel is rebuilt and centred on the selected fighter again; the bought slot follows it, free
			game.ShowUntil("label Root/TopBar/_premiumCashLabel: 30");
			game.Type("wait 1");
			game.Type(Scroll + "CenterOnNext");
			game.ShowUntil("button " + Group + "_createNewFighterButton");
			// The game's stderr carries any uncaught exception from rebuilding the panel.
			Assert.DoesNotContain("Exception", game.Errors);
			// the next locked slot costs 100: too little premium cash opens the bank hint instead of buying
			game.Type(Scroll + "CenterOnNext");
			// The next slot costs 100, more than the 30 left, so the buy is refused and the
			// balance stays at 30.
			game.ShowUntil("label " + Group + "_cashReqLabel: 100");
			game.Type("tap " + Group + "_buyNewSlotObject/BuyButton OnClick");
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: INF_Title_No_Currency");
			Assert.Contains("label Root/TopBar/_premiumCashLabel: 30", screen);
			game.Type("tap Root/InfoPopupScreen CloseClick");
			// This steps back one place, to the bought and still empty slot.
			game.Type(Scroll + "CenterOnBefore");
			game.ShowUntil("button " + Group + "_createNewFighterButton");

			game.Type("tap " + Group + "_createNewFighterButton OnClick");
			game.CreateFighter("Rookie Two");
			game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Rookie Two");

			// both fighters in the group: centred on the new one, the one before it is Captain, who becomes the selected fighter
			game.Type("tap Root/HomeScreen/StatisticButton OnClick");
			game.ShowUntil("label Root/FighterStatisticScreen/_fighterNameLabel: Rookie Two");
			game.Type("tap Root/FighterStatisticScreen/GroupTab OnClick");
			game.ShowUntil("label " + Group + "_fighterInfo/_fighterNameLabel: Rookie Two");
			game.Type(Scroll + "CenterOnBefore");
			screen = game.ShowUntil("label " + Group + "_fighterInfo/_fighterNameLabel: Captain");
			// Centring a fighter's avatar selects it, so the top bar switches to Captain.
			Assert.Contains("label Root/TopBar/_FighterNameLabel: Captain", screen);
			game.Type("tap Root/FighterStatisticScreen OnHomeClick");
			screen = game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Captain");
			Assert.Contains("label Root/HomeScreen/_fighterInfo/_fighterLevelInfoLabel: Lvl: 14", screen);
		}
	}
}
