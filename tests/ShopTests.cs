/*
 * Drives purchases through the shop, the inventory, the money shop and the gym panel, checking the
 * top bar cash after each. OpenPurchase opens the shop and stops at the confirmation popup, and
 * Buy adds the confirming tap, so one test can hold a purchase open while a second session on the
 * same account spends the cash. Item 101 costs 100 and item 301 costs 500, as the cash steps below
 * show.
 */
using Xunit;

public class ShopTests
{
	const string Shop = "Root/ShopScreen/";
	const string Inventory = "Root/InventoryScreen/";

	// Opens the purchase and confirms it in the popup.
	static void Buy(GameSession game, string tab, int itemId)
	{
		OpenPurchase(game, tab, itemId);
		game.Type("tap " + Shop + "_confirmationPopup/Popup/okButton OnClick");
	}

	// Opens the shop, chooses the item on its tab and taps Buy, up to the confirmation popup.
	static void OpenPurchase(GameSession game, string tab, int itemId)
	{
		game.Type("tap Root/TopBar OnShopButtonClick");
		// Waiting for the item's button makes sure the shop has loaded before the tab and item are
		// tapped.
		game.ShowUntil("button " + Shop + tab + "/Items/" + itemId);
		game.Type("tap " + Shop + tab + " OnClick");
		game.Type("tap " + Shop + tab + "/Items/" + itemId + " OnClick");
		game.Type("tap " + Shop + "_buyButton OnClick");
		// Returns only once the confirmation message shows, so the caller's next tap reaches the
		// popup.
		game.ShowUntil("label " + Shop + "_confirmationPopup/Popup/messageLabel: MET_TEXT_CONFIRMED_PURCHASE");
	}

	[Fact]
	public void BuyingAnItemTakesItsPriceOnceFromTheTopBarCash()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Buyer");
			Buy(game, "SupplementsTab", 101);
			// Item 101 costs 100: 1000 becomes 900, then 800 after the second purchase.
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 900");
			Buy(game, "SupplementsTab", 101);
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 800");
			// The wait and recheck show the price was taken once per purchase and not again later.
			game.Type("wait 1");
			Assert.Contains("label Root/TopBar/_baseCashLabel: 800", game.Show());
			game.Type("tap Root/TopBar OnInventoryButtonClick");
			// Count 4 is the two bought plus the two a new guest already holds, as the full-stat
			// test shows.
			game.ShowUntil("label " + Inventory + "SupplementsTab/Items/101/_itemPriceLabel: Met_text_count: 4");
		}
	}

	[Fact]
	public void TooLittleCashOpensTheNeedMoneyPopupInsteadOfBuying()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Poor");
			Buy(game, "LeagueItemsTab", 301);
			Buy(game, "LeagueItemsTab", 301);
			// Two purchases of item 301 at 500 take the 1000 down to 0.
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 0");
			// The shop is still open, so the item and Buy are tapped directly.
			game.Type("tap " + Shop + "LeagueItemsTab/Items/301 OnClick");
			game.Type("tap " + Shop + "_buyButton OnClick");
			string screen = game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: INF_Title_No_Currency_In_Shop");
			// Without enough cash no confirmation opens and no server error appears.
			Assert.DoesNotContain("Popup/messageLabel: MET_TEXT_CONFIRMED_PURCHASE", screen);
			Assert.DoesNotContain("Root/ErrorScreen/_errorMessage", screen);
		}
	}

	// The same account on a second device spends the cash while the first one confirms a purchase: the server refuses it
	// and the shop's buy button works again once the error is closed.
	[Fact]
	public void ARefusedPurchaseLeavesTheBuyButtonUsable()
	{
		using (var game = new GameSession())
		using (var other = new GameSession(startServer: false))
		{
			game.SignIn("Veteran", "veteran");
			game.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Veteran");
			// This session is held at the confirmation popup while the other spends all the cash.
			OpenPurchase(game, "LeagueItemsTab", 301);
			other.SignIn("Veteran", "veteran");
			other.ShowUntil("label Root/HomeScreen/_fighterInfo/_fighterNameLabel: Veteran");
			Buy(other, "LeagueItemsTab", 301);
			Buy(other, "LeagueItemsTab", 301);
			other.ShowUntil("label Root/TopBar/_baseCashLabel: 0");
			// Confirming now fails because the cash is already gone.
			game.Type("tap " + Shop + "_confirmationPopup/Popup/okButton OnClick");
			game.ShowUntil("label Root/ErrorScreen/_errorMessage: Cannot buy item:");
			game.Type("tap Root/ErrorScreen OkClick");
			string screen = game.ShowUntilGone("Root/ErrorScreen/_errorMessage");
			// The button line ends right after its path, without ": disabled", so it can be tapped
			// again.
			Assert.Contains("button " + Shop + "_buyButton" + System.Environment.NewLine, screen);
		}
	}

	[Fact]
	public void UsingALeagueItemRaisesEnergyAndListsItAmongTheActiveBoosters()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("User");
			Buy(game, "LeagueItemsTab", 301);
			// 1000 - 500 = 500 after one league item.
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 500");
			game.Type("tap Root/TopBar OnInventoryButtonClick");
			game.ShowUntil("label " + Inventory + "LeagueItemsTab/Items/301/_itemPriceLabel: Met_text_count: 1");
			game.Type("tap " + Inventory + "LeagueItemsTab OnClick");
			game.Type("tap " + Inventory + "LeagueItemsTab/Items/301 OnClick");
			game.Type("tap " + Inventory + "_useButton OnClick");
			// Using the league item raises the energy maximum from 100 to 110 and shows it full.
			string screen = game.ShowUntil("label Root/HomeScreen/_energyBarProgress/_label: 110/110");
			// The only copy was used, so its row leaves the inventory.
			Assert.DoesNotContain(Inventory + "LeagueItemsTab/Items/301", screen);
			game.Type("tap Root/TopBar OnBoosterActiveClick");
			screen = game.ShowUntil("label Root/BoostersScreen/_myGrid/Booster0/_itemNameLabel: Met_Text_Temp_Energy_Increase");
			// The energy booster lasts 1 hour; a time booster is listed after it.
			Assert.Contains("label Root/BoostersScreen/_myGrid/Booster0/_itemPriceLabel: 1 MET_TEXT_HOURS_LEFT", screen);
			Assert.Contains("label Root/BoostersScreen/_myGrid/Booster1/_itemNameLabel: Met_Text_Temp_Time_Increase", screen);
		}
	}

	[Fact]
	public void ASupplementForAFullStatOnlyWarnsAndIsKept()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Full");
			game.Type("tap Root/TopBar OnInventoryButtonClick");
			game.ShowUntil("button " + Inventory + "SupplementsTab/Items/101");
			game.Type("tap " + Inventory + "SupplementsTab/Items/101 OnClick");
			game.Type("tap " + Inventory + "_useButton OnClick");
			// A new guest's health is full, so using the supplement only warns; confirming closes
			// the popup and both items stay.
			game.ShowUntil("label " + Inventory + "_confirmationPopup/Popup/messageLabel: WARNING_INV_MAX_HEALTH");
			game.Type("tap " + Inventory + "_confirmationPopup/Popup/okButton OnClick");
			game.Type("wait 1");
			string screen = game.Show();
			Assert.DoesNotContain(Inventory + "_confirmationPopup/Popup/messageLabel", screen);
			Assert.Contains("label " + Inventory + "SupplementsTab/Items/101/_itemPriceLabel: Met_text_count: 2", screen);
		}
	}

	[Fact]
	public void BuyingACreditPackInTheBankRaisesTheCash()
	{
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Rich");
			game.Type("tap Root/TopBar OpenMoneyPackShopBase");
			game.ShowUntil("label Root/MoneyShopScreen/_creditsItemsObject/Pack1/_countLabel: 5000");
			game.Type("tap Root/MoneyShopScreen/_creditsItemsObject/Pack1/_buyButton OnClick");
			// Pack1 gives 5000: 1000 + 5000 = 6000.
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 6000");
		}
	}

	[Fact]
	public void UnlockingTheNextGymPaysItAndOffersTheOneAfterUnlessCashOrLevelIsTooLow()
	{
		const string gym = "Root/FighterStatisticScreen/_gymPanel/";
		using (var game = new GameSession())
		{
			game.CreateGuestWithFighter("Gymrat");
			game.Type("tap Root/TopBar OnManageButtonClick");
			game.ShowUntil("button Root/FighterStatisticScreen/GymTab");
			game.Type("tap Root/FighterStatisticScreen/GymTab OnClick");
			game.ShowUntil("label " + gym + "_gymNameLabel: Gyms_ID_02");
			game.Type("tap " + gym + "_unlockGymButton OnClick");
			// The starting 1000 is too little for the next gym, so the no-currency popup opens
			// instead.
			game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: INF_Title_No_Currency");
			game.Type("tap Root/InfoPopupScreen CloseClick");
			game.Type("tap Root/TopBar OpenMoneyPackShopBase");
			game.Type("tap Root/MoneyShopScreen/_creditsItemsObject/Pack1/_buyButton OnClick");
			game.ShowUntil("label Root/TopBar/_baseCashLabel: 6000");
			game.Type("tap Root/MoneyShopScreen OnBackClick");
			game.Type("tap " + gym + "_unlockGymButton OnClick");
			string screen = game.ShowUntil("label " + gym + "_gymNameLabel: Gyms_ID_03");
			// The unlock costs 2000: 6000 - 2000 = 4000, and the new gym's trainings appear.
			Assert.Contains("label Root/TopBar/_baseCashLabel: 4000", screen);
			Assert.Contains("button " + gym + "_trainingsParent/Training_8", screen);
			game.Type("tap " + gym + "_unlockGymButton OnClick");
			// The gym after that needs a higher level; the refusal leaves the cash at 4000.
			screen = game.ShowUntil("label Root/InfoPopupScreen/_infoTitle: Met_Text_Level");
			Assert.Contains("label Root/TopBar/_baseCashLabel: 4000", screen);
		}
	}
}
