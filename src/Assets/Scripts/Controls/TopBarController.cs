/*
 * Drives the top and bottom navigation bars. It holds the player's cash, premium cash, experience,
 * level, message count and booster flag, and pushes them into the TopBarView on the same
 * GameObject. MainScene calls Init first, then SetData or SetEmptyData to fill the bar. Each
 * navigation handler first checks whether the trainer meta screen is open with an unconfirmed
 * style or pending paid changes. If so, it goes through that screen's warning popup instead of
 * navigating, and a matching Confirmed method hides the popup and then navigates.
 */
using UnityEngine;

using com.gardedex.mma.shared.data;

public class TopBarController : Controller {
	private TopBarView _view;
	private MainScene _ms;

	/// <summary>
	/// Unread message count shown in the envelope badge. Only SetMessagesCount changes it, so the
	/// badge is redrawn on every change.
	/// </summary>
	private int _messagesCount;

	//currencies
	private int _baseCash;
	private int _premiumCash;
	//experience and level
	private int _exp;
	private int _level;

	private Gina _gina;
	/// <summary>
	/// True while any booster or temporary timer on the fighter is running. SetData sets it, and
	/// TopBarView.UpdateBoosters reads it to show or hide the active boosters button.
	/// </summary>
	public bool boosterActive = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// This must run before any other member, since the setters and handlers use _view, _ms or
	/// _gina. The cast throws if app is not a MainScene. _view.Init looks this controller up in
	/// turn, and TopBarView.Start then skips its own Init.
	/// </summary>
	public void Init(ApplicationController app)
	{
		base.Init (app);

		_ms = (MainScene)app;
		_view = this.GetComponent<TopBarView>();
		_view.Init();
		_gina = Gina.Instance;
	}

	/// <summary>
	/// Setting baseCash and premiumCash already redraws their labels. exp and level only store
	/// values, so the final UpdateView is what redraws the experience bar, booster button, name,
	/// portrait and LCD text.
	/// </summary>
	public void SetData(PlayerData player, FighterData fighter)
	{
		//set messages from player
		this.SetMessagesCount (player.MessagesCollection.MessagesCount);
		//update fighter currency objects
		this.baseCash = player.BaseCash;
		this.premiumCash = player.PremiumCash;
		this.exp = fighter.Exp;
		this.level = fighter.Level;
		// Example: TempEnergyTimeLeft = 30 with the other four at 0 still sets boosterActive to
		// true. All five at 0 or below clear it.
		if(fighter.HealthBoosterTimeLeft > 0 || fighter.EnergyBoosterTimeLeft > 0 || fighter.TimeBoosterTimeLeft > 0 || fighter.TempEnergyTimeLeft > 0 || fighter.TempTimeTimeLeft > 0)
			boosterActive = true;
		else
			boosterActive = false;
		//synch view
		_view.UpdateView ();
	}

	/// <summary>
	/// Resets the bar to zero values at level 1. Unlike SetData, it redraws the parts one by one
	/// and skips UpdateBoosters and UpdateLCD, so the booster button and LCD text keep their
	/// previous state. Level 1 is the index UpdateExpProgressBar then reads from the level tables.
	/// </summary>
	public void SetEmptyData()
	{
		baseCash = 0;
		premiumCash = 0;
		exp = 0;
		level = 1;
		SetMessagesCount (0);

		_view.UpdateBaseCash ();
		_view.UpdatePremiumCash ();
		_view.UpdateNameAndPortrait ();
		_view.UpdateMessages ();
		_view.UpdatePlayerLevel ();
	}

	public override TopBarView GetView ()
	{
		return _view;
	}

	/// <summary>
	/// Both guards apply only while the trainer meta screen is the current view. A fighter with
	/// StyleId below 1 and LegalLeagueId above 1 gets a popup whose only action hides it, so the
	/// shop does not open. Failing that, a positive totalCost shows a popup offering
	/// OnShopButtonClickConfirmed or hiding it. In every other case the shop opens at once with
	/// argument 0. The navigation handlers below repeat these checks in the same order.
	/// </summary>
	public void OnShopButtonClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnShopButtonClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			_ms.OpenShop(0);
		}
	}

	/// <summary>
	/// Confirm callback of the pending changes popup. It hides the shared warning popup first, then
	/// opens the shop with the same argument as the direct path.
	/// </summary>
	private void OnShopButtonClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.OpenShop(0);
	}

	/// <summary>
	/// Same guard sequence as OnShopButtonClick. When neither guard applies, the inventory opens
	/// directly.
	/// </summary>
	public void OnInventoryButtonClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnInventoryButtonClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			_ms.OpenInventory();
		}
	}

	private void OnInventoryButtonClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.OpenInventory();
	}

	/// <summary>
	/// Same guards. The message center opens directly when the trainer meta screen is not blocking.
	/// </summary>
	public void OnEnvelopeClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnEnvelopeClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			_ms.GoToMessageCenter();
		}
	}

	private void OnEnvelopeClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.GoToMessageCenter();
	}

	/// <summary>
	/// Same guards in front of the active boosters screen.
	/// </summary>
	public void OnBoosterActiveClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnBoosterActiveClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			_ms.OpenActiveBoostersScreen();
		}
	}

	private void OnBoosterActiveClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.OpenActiveBoostersScreen();
	}

	/// <summary>
	/// The direct path calls OnHomeScreenButtonClickConfirmed, so HidePopup runs even when no popup
	/// is shown. The home screen opens for the logged player.
	/// </summary>
	public void OnHomeScreenButtonClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnHomeScreenButtonClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			OnHomeScreenButtonClickConfirmed();
		}
	}

	private void OnHomeScreenButtonClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.GoToHomeScreen(_gina.loggedPlayer);
	}

	/// <summary>
	/// Only the direct path sets the statistic screen tab to 0 before opening fighter info.
	/// OnManageButtonClickConfirmed opens fighter info without setting the tab.
	/// </summary>
	public void OnManageButtonClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnManageButtonClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			_gina.mainScene.SetStatisticScreenTab(0);
			_ms.GoToFighterInfo(_gina.selectedFighter);
		}
	}

	private void OnManageButtonClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.GoToFighterInfo(_gina.selectedFighter);
	}

	/// <summary>
	/// Same guards before opening opponent matching for the selected fighter.
	/// </summary>
	public void OnFightButtonClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnFightButtonClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			_ms.GoToMatchOpponent(_gina.selectedFighter);
		}
	}

	private void OnFightButtonClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.GoToMatchOpponent(_gina.selectedFighter);
	}

	/// <summary>
	/// Same guards before going to training.
	/// </summary>
	public void OnTrainButtonClick()
	{
		if(_gina.actualView is TrainerMetaScreenView && _gina.selectedFighter.StyleId < 1 && _gina.selectedFighter.LegalLeagueId > 1)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(tMSC.HidePopup), null, Localization.Get("MET_TEXT_UNCONFIRMED_STYLE"), false, true);
		}
		else if(_gina.actualView is TrainerMetaScreenView && (_gina.actualView as TrainerMetaScreenView).totalCost > 0)
		{
			TrainerMetaScreenController tMSC = _gina.mainScene.GetTrainerMetaScreenController();
			tMSC.warningPopup.ShowConfirmationPopup(true, OnTrainButtonClickConfirmed, new EventDelegate.Callback(tMSC.HidePopup), Localization.Get("MET_TEXT_UNCONFIRMED_CHANGES"), false, true);
		}
		else
		{
			_ms.GoToTraining();
		}
	}

	private void OnTrainButtonClickConfirmed()
	{
		_gina.mainScene.GetTrainerMetaScreenController().HidePopup();
		_ms.GoToTraining();
	}

	private void BackToTrainerMetaScreen()
	{
		_ms.PushInBottomIcon(TopBarView.ScreenIcon.TrainerMetaIcon);
	}

	/// <summary>
	/// Stores the count and redraws the badge at once. UpdateMessages hides the badge for 0 and
	/// shows the number otherwise.
	/// </summary>
	public void SetMessagesCount(int count)
	{
		_messagesCount = count;
		_view.UpdateMessages ();
	}

	public int GetMessagesCount()
	{
		return _messagesCount;
	}

	/// <summary>
	/// Forwards to the view, which switches the top and bottom blocker objects on or off together.
	/// </summary>
	public void LockInput(bool lockInput)
	{
		_view.LockInput (lockInput);
	}

	public void ShowTopBar(bool show)
	{
		_view.ShowTopBar (show);
	}

	/// <summary>
	/// The cash setters redraw their labels immediately, so assigning them before Init would hit a
	/// null _view.
	/// </summary>
	public int baseCash 
	{
		get { return _baseCash; }
		set { 
			_baseCash = value;
			_view.UpdateBaseCash();
		}
	}

	public int premiumCash
	{
		get { return _premiumCash; }
		set {
			_premiumCash = value;
			_view.UpdatePremiumCash();
		}
	}

	/// <summary>
	/// The exp and level setters only store the value. The progress bar changes only after a later
	/// UpdatePlayerLevel or UpdateView call.
	/// </summary>
	public int exp 
	{
		get { return _exp; }
		set {
			_exp = value;
		}
	}

	public int level 
	{
		get { return _level; }
		set {
			_level = value;
		}
	}

	/// <summary>
	/// The two methods differ only in the OpenMoneyPackShop argument: 0 in the base method and 1 in
	/// the premium one.
	/// </summary>
	public void OpenMoneyPackShopBase()
	{
		_ms.OpenMoneyPackShop(0);
	}
	public void OpenMoneyPackShopPremium()
	{
		_ms.OpenMoneyPackShop(1);
	}
}
