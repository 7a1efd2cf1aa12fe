/*
 * Checks the training screen: dragging trainings into slots previews their energy and time cost,
 * training opens a summary, and a level-up brings points to spend. Train fills the slots in order
 * and taps train; StartTraining makes a guest, opens the screen and hands the session to the
 * caller's using block. The other tests cover intensification in one slot, moving and removing,
 * the combo book and trainings offered by both fighter and gym.
 */
using Xunit;

public class TrainingTests
{
	const string T = "Root/TrainingScreen/";
	const string Running = T + "Tabs/SpeedTab/Trainings/Running", BagWork = T + "Tabs/SkillsTab/Trainings/Bag work";

	/// <summary>
	/// Training i goes to slot i; the short wait lets the drops settle before train is tapped.
	/// </summary>
	static void Train(GameSession game, params string[] hexes)
	{
		for (int i = 0; i < hexes.Length; i++)
			game.Type("drag " + hexes[i] + " " + T + "Slots/Slot" + i);
		game.Type("wait 0.3");
		game.Type("tap " + T + "_trainButton OnClick");
	}

	/// <summary>
	/// The session is not disposed here; the caller owns it.
	/// </summary>
	static GameSession StartTraining()
	{
		var game = new GameSession();
		game.CreateGuestWithFighter("Rocky");
		game.Type("tap Root/TopBar OnTrainButtonClick");
		game.ShowUntil("button " + BagWork);
		return game;
	}

	[Fact]
	public void TrainingShowsCostPreviewThenTheSummaryWithTheFoundCombo()
	{
		using (var game = StartTraining())
		{
			game.Type("drag " + Running + " " + T + "Slots/Slot0");
			game.Type("drag " + BagWork + " " + T + "Slots/Slot1");
			// The two trainings cost 25 energy and 40 time together: 100 - 25 = 75 and 120 - 40 =
			// 80.
			string screen = game.ShowUntil("energyBar/_label: 75/100");
			Assert.Contains("label " + T + "_mainStatPanel/timeBar/_label: 80/120", screen);
			game.Type("tap " + T + "_trainButton OnClick");
			screen = game.ShowUntil("label Root/TrainingSummaryScreen/_xpGainedLabel: 40 MET_TEXT_XP");
			Assert.Contains("label Root/TrainingSummaryScreen/_timeSpentLabel: 40", screen);
			Assert.Contains("label Root/TrainingSummaryScreen/_energySpentPointsLabel: 25", screen);
			// speed and stand-up attack +50 each, the combo adds 30 to both
			Assert.Contains("label Root/TrainingSummaryScreen/Stats/Stat0/Value: +80", screen);
			Assert.Contains("label Root/TrainingSummaryScreen/_comboLabel: You found new combo:\\nBoxer's combo !!!", screen);
			// The combo list stays closed until its button is tapped.
			Assert.DoesNotContain(T + "_comboList/", screen);
			game.Type("tap " + T + "_comboListButton OnClick");
			game.ShowUntil("label " + T + "_comboList/Combo0/_nameLabel: Boxer's combo");
			// 40 of level 1's 100 exp
			game.ShowUntil("bar Root/TopBar/_expProgressBar/_progressBar: 0.40");
		}
	}

	[Fact]
	public void DropsIntensifyUpToTheGymMaximumMoveAndRemove()
	{
		using (var game = StartTraining())
		{
			string lifting = T + "Tabs/StrengthTab/Trainings/Weight lifting";
			// the garage gym allows intensification 0 and 1: time 25*0.8, energy 15*1.2; a third drop changes nothing
			for (int i = 0; i < 3; i++)
				game.Type("drag " + lifting + " " + T + "Slots/Slot0");
			// One intensified weight lifting: 100 - 15*1.2 = 100 - 18 = 82 energy and 120 - 25*0.8
			// = 120 - 20 = 100 time.
			string screen = game.ShowUntil("energyBar/_label: 82/100");
			Assert.Contains("timeBar/_label: 100/120", screen);
			game.Type("drag " + Running + " " + T + "Slots/Slot1");
			// Dragging slot 0 onto slot 1 swaps their trainings; dragging a slot onto the screen
			// itself empties it.
			game.Type("drag " + T + "Slots/Slot0 " + T + "Slots/Slot1");
			game.Type("drag " + T + "Slots/Slot0 " + T);
			// running (moved to slot 0) is removed, weight lifting moves up with its intensification
			screen = game.ShowUntil("energyBar/_label: 82/100");
			Assert.Contains("timeBar/_label: 100/120", screen);
			game.Type("drag " + T + "Slots/Slot0 " + T);
			// With every slot empty the energy is back at its full 100.
			game.ShowUntil("energyBar/_label: 100/100");
			// no training in any slot: nothing is sent
			game.Type("tap " + T + "_trainButton OnClick");
			// The wait and Show confirm that no summary opens.
			game.Type("wait 1");
			Assert.DoesNotContain("Root/TrainingSummaryScreen/_xpGainedLabel", game.Show());
		}
	}

	[Fact]
	public void TrainingInfoPopupOpensAndClosesAndTheComboBookPages()
	{
		using (var game = new GameSession())
		{
			// Coached (seeded) knows five combos; its fighter has no coach chosen yet
			game.SignIn("Coached", "coached");
			game.Type("tap Root/TopBar OnTrainButtonClick");
			Assert.DoesNotContain(T + "_comboList/", game.ShowUntil("button " + BagWork));
			game.Type("tap " + T + "_comboListButton OnClick");
			game.Type("tap " + BagWork + " OnClick");
			// Tapping a training while the combo list is open shows its info popup; bag work gives
			// + 50 to its first stat.
			string screen = game.ShowUntil("label Root/TrainingInfoPopup/_trainingNameLabel: TRA_NAME_3");
			Assert.Contains("label Root/TrainingInfoPopup/Stats/Stat0/Value: + 50", screen);
			Assert.Contains("label " + T + "_comboList/Combo3/_nameLabel: Clinch combo", screen);
			game.Type("tap Root/TrainingInfoPopup/CloseButton OnClick");
			game.Type("tap " + T + "_comboList/_rightArrow OnClick");
			// The first page reaches Combo3, so the second page holds only the fifth combo and,
			// being the last, no right arrow.
			screen = game.ShowUntil("label " + T + "_comboList/Combo0/_nameLabel: Pro combo");
			Assert.DoesNotContain("Root/TrainingInfoPopup/", screen);
			Assert.DoesNotContain(T + "_comboList/Combo1/", screen);
			Assert.DoesNotContain(T + "_comboList/_rightArrow", screen);
			game.Type("tap " + T + "_comboList/_leftArrow OnClick");
			screen = game.ShowUntil("label " + T + "_comboList/Combo0/_nameLabel: Boxer's combo");
			// Back on the first page the left arrow is gone.
			Assert.DoesNotContain(T + "_comboList/_leftArrow", screen);
		}
	}

	[Fact]
	public void LevelUpThenSpendLevelPoints()
	{
		using (var game = StartTraining())
		{
			// three trainings of 40 time give 120 exp: level 2 (100), 5 level points; no time is left
			for (int i = 0; i < 3; i++)
			{
				// Each pass spends 40 of the 120 time, so three passes use it all.
				Train(game, Running, BagWork);
				game.ShowUntil("button Root/TrainingSummaryScreen/OKButton");
				game.Type("tap Root/TrainingSummaryScreen/OKButton OnClick");
				game.Type("wait 0.5");
			}
			game.Type("drag " + Running + " " + T + "Slots/Slot0");
			// The next drag is refused for lack of time while the level-up popup is still open.
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoMessage: INF_Description_No_Time_To_Train");
			Assert.Contains("label Root/LevelUpPopup/_levelLabel: Met_Text_Success MET_TEXT_ADVANCED_TO_LEVEL2", screen);
			const string F = "Root/FighterStatisticScreen/";
			game.Type("tap Root/LevelUpPopup/OKButton OnClick");
			game.ShowUntil("label " + F + "_pointsLeftLabel: 5");
			game.Type("tap " + F + "_hpChange/_increaseButton OnClick");
			game.Type("tap " + F + "_hpChange/_increaseButton OnClick");
			game.Type("tap " + F + "_timeChange/_increaseButton OnClick");
			// Two points to health and one to time leave 5 - 3 = 2.
			game.ShowUntil("label " + F + "_pointsLeftLabel: 2");
			game.Type("tap " + F + "_okButton OnClick");
			screen = game.ShowUntil("label " + F + "_hpBar/_label: 92/92");
			// The time maximum rises by 1 to 121, and the used-up time bar gains that 1 too.
			Assert.Contains("label " + F + "_timeBar/_label: 1/121", screen);
			// Saving the points clears the pending count.
			Assert.Contains("label " + F + "_hpChange/_pointsLabel: 0", screen);
		}
	}

	[Fact]
	public void TrainingsOfBothTheFighterAndTheGymAreOfferedOnce()
	{
		using (var game = new GameSession())
		{
			// the admin screen gives the fighter every training, the garage gym's four among them
			game.CreateGuestWithFighter("Rocky");
			game.Type("tap Root/AdminScreen AddTrainersAndTrainings");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Bots Generated");
			// The restart makes the client load the added trainings.
			game.Restart();
			game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Rocky");
			// Closes the info popup shown after sign-in.
			game.Type("tap Root/InfoPopupScreen CloseClick");
			game.Type("tap Root/TopBar OnTrainButtonClick");
			string screen = game.ShowUntil("button " + T + "Tabs/AgilityTab/Trainings/Agility ladder");
			// Assert.Single needs exactly one line equal to each button, so a training held by
			// both the fighter and the gym is listed once.
			Assert.Single(screen.Split('\n'), line => line.Trim() == "button " + BagWork);
			Assert.Single(screen.Split('\n'), line => line.Trim() == "button " + Running);
		}
	}
}
