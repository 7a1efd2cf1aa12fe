using Xunit;

public class TrainerTests
{
	const string M = "Root/TrainerMetaScreen/", Summary = M + "_summaryPanel/";

	static void ChooseNextStyle(GameSession game)
	{
		game.Type("tap " + Summary + "StyleButton OnClick");
		// The short waits let the style panel open and center on the next style before the next
		// tap.
		game.Type("wait 0.3");
		game.Type("tap " + M + "StylePanel/Styles CenterOnNext");
		game.Type("wait 0.3");
		game.Type("tap " + M + "StylePanel/_acceptButton OnClick");
	}

	static void Confirm(GameSession game)
	{
		game.Type("tap " + Summary + "AcceptButton OnClick");
		// Waits for the warning popup, since its OK button is what saves the changes.
		game.ShowUntil("button " + M + "warningPopup/Popup/okButton");
		game.Type("tap " + M + "warningPopup/Popup/okButton OnClick");
	}

	[Fact]
	public void StyleCoachAndTrainingsCostTheirChangeAndTooLittleCashOffersTheBank()
	{
		using (var game = new GameSession())
		{
			// Coached (seeded): league 2, no style yet, 1500 cash; the login opens the trainer meta screen
			game.SignIn("Coached", "coached");
			game.ShowUntil("button " + Summary + "TraingsButton: disabled");
			// the style panel opens on the first style, which the accept button selects
			game.Type("tap " + Summary + "StyleButton OnClick");
			game.ShowUntil("label " + M + "StylePanel/_styleDescriptionLabel: MET_TEXT_STYLE_DESCRIPTION_1");
			game.Type("tap " + M + "StylePanel/_acceptButton OnClick");
			game.ShowUntil("label " + Summary + "selectedSlotNameLabel: MET_TEXT_STYLE_1");
			ChooseNextStyle(game);
			game.ShowUntil("label " + Summary + "totalCostToHide/TotalCost: 500");
			game.Type("tap " + Summary + "CoachSlot0 OnClick");
			game.ShowUntil("label " + M + "CoachPanel/_coachName: MET_TEXT_COACH_NAME_02");
			game.Type("wait 0.3");
			game.Type("tap " + M + "CoachPanel/_acceptButton OnClick");
			// The first style is free, a different style costs 500 and the coach costs 300, giving
			// 800. 1500 minus 800 leaves 700.
			game.ShowUntil("label " + Summary + "totalCostToHide/TotalCost: 800");
			Confirm(game);
			string screen = game.ShowUntil("label Root/TopBar/_baseCashLabel: 700");
			Assert.Contains("label " + Summary + "selectedSlotNameLabel: MET_TEXT_STYLE_2", screen);
			// After saving, nothing is pending, so the total cost is hidden.
			Assert.DoesNotContain("TotalCost", screen);
			// the saved style opens the trainings, those of the saved coach (Muay Thai's: bag work, agility ladder)
			game.Type("tap " + Summary + "TraingsButton OnClick");
			game.ShowUntil("button " + M + "TraningPanel/Trainings/Agility ladder");
			game.Type("drag " + M + "TraningPanel/Trainings/Bag work " + M + "TraningPanel/Slots/Slot0");
			game.Type("tap " + M + "TraningPanel/DoneButton OnClick");
			game.ShowUntil("label " + Summary + "totalCostToHide/TotalCost: 200");
			Confirm(game);
			// The training costs 200: 700 minus 200.
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 500");
			// another style costs 500, all that is left: refused, the bank is offered
			ChooseNextStyle(game);
			game.ShowUntil("label " + Summary + "totalCostToHide/TotalCost: 500");
			Confirm(game);
			game.ShowUntil("label " + M + "warningPopup/Popup/messageLabel: MET_TEXT_DONT_HAVE_MONEY");
			game.Type("tap " + M + "warningPopup/Popup/bankButton OnClick");
			screen = game.ShowUntil("label Root/MoneyShopScreen/_creditsItemsObject/Pack0/_countLabel: 1000");
			Assert.Contains("label Root/TopBar/_baseCashLabel: 500", screen);
		}
	}

	[Fact]
	public void ACoachChosenForTheThirdSlotIsThatSlotsToReplace()
	{
		using (var game = new GameSession())
		{
			// Promoted (seeded): league 3, three coach slots, one empty coach stored; the login opens the trainer meta screen
			game.SignIn("Promoted", "promoted");
			game.ShowUntil("button " + Summary + "CoachSlot2");
			ChooseNextStyle(game);
			game.Type("tap " + Summary + "CoachSlot2 OnClick");
			game.ShowUntil("label " + M + "CoachPanel/_coachName: MET_TEXT_COACH_NAME_02");
			game.Type("wait 0.3");
			game.Type("tap " + M + "CoachPanel/_acceptButton OnClick");
			// 500 for the style plus 300 for the coach.
			game.ShowUntil("label " + Summary + "totalCostToHide/TotalCost: 800");
			// the third slot again: its coach is taken out to be replaced, so the style's coach is offered again
			game.Type("tap " + Summary + "CoachSlot2 OnClick");
			game.ShowUntil("label " + M + "CoachPanel/_coachName: MET_TEXT_COACH_NAME_02");
			// Reopening a slot whose coach is pending must not throw.
			Assert.DoesNotContain("Exception", game.Errors);
		}
	}
}
