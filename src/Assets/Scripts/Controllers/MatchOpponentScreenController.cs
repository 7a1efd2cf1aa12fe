/*
 * Drives the opponent-matching screen for one fighter. Init caches the connection manager, the
 * Gina singleton and the MainScene cast of the app, and SetData must supply the fighter before any
 * request that reads its id. Each public action sends a request through
 * ConnectionManager.RequestAction, and a private handler applies the reply to Gina's selected
 * fighter and logged player or to the view, or shows an error. Opponent lists are refilled on each
 * successful match reply and read back by the view. Fight buttons lock input and show the
 * transition panel, and the fight handlers release MainScene input whatever the reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using com.gardedex.mma.shared;

using com.gardedex.mma.shared.data;

public class MatchOpponentScreenController : Controller {


	
	/// <summary>
	/// Found on the same GameObject in Start and used to build fight data that is sent as a
	/// FakeFightData request instead of a match against a chosen opponent.
	/// </summary>
	private FakeFightPreparationController _fakeFightController;
	/// <summary>
	/// Holds the fight built by OnFightButtonClick so OnFakeFightHandler can fill in FighterA and
	/// open it; stays null until one of those fake branches runs.
	/// </summary>
	private FightData _fakeFightData;
	
	private MatchOpponentScreenView _view;
	private ConnectionManager _cm;
	private Gina _gina;
	private MainScene _ms;
	
	private FighterData _fighter;
	/// <summary>
	/// Set from outside through the fightLeague property and passed with the real FightRequest.
	/// </summary>
	private FightData.FightLeague _fightLeague;
	[SerializeField]
	private SetUpIllegalFightBar _illegalFightBar;
	
	/// <summary>
	/// Filled by OnMatchOpponentsHandler and returned as the same list instances by the getters, so
	/// holders of a list see later refills without asking again.
	/// </summary>
	private List<OpponentFighterData> _enemyLegalFighters = new List<OpponentFighterData>();
	private List<OpponentFighterData> _enemyIllegalFighters = new List<OpponentFighterData>();
	private List<OpponentFighterData> _enemyDuelFighters = new List<OpponentFighterData>();

	void Start () 
	{
        _view = GetComponent<MatchOpponentScreenView>();
		_fakeFightController = gameObject.GetComponent<FakeFightPreparationController>();
	}
	
	#region Controller implementation 
	public override MatchOpponentScreenView GetView(){
		return _view;
	}
	#endregion
	
	#region Init methods
	public void Init(ApplicationController appController) 
	{
		base.Init(appController);
		// Init also assigns _view, so calls made after Init find the view even if Start has not
		// run yet.
		_view = GetComponent<MatchOpponentScreenView>();
		
		//cache some singletons
		_cm = ConnectionManager.GetInstance();
		_gina = Gina.Instance;
		// _app must be a MainScene, or this cast throws InvalidCastException.
		_ms = (MainScene)_app;
		
	}
	

	
	/// <summary>
	/// Must run before the request methods, since each reads _fighter.FighterId.
	/// </summary>
	public void SetData(FighterData fd)
	{
		_fighter = fd;
		
		_illegalFightBar.Init(fd);
		_view.GetSetChallengeBar().Init();
	}
	
	public FighterData GetData()
	{
		return _fighter;
	}
	
	#endregion
	
	
	#region Server Requests
	public void SetIllegalFight(bool allowIllegal)
	{	


		_cm.RequestAction(new SetAllowIllegalRequest(allowIllegal,_fighter.FighterId),OnSetIllegalFightHandler);
	}
	
	public void OnSetIllegalFightHandler(ActionRequest ar, RequestResponse rr)
	{

			if(rr.IsOK){
				
			    // On success the stored int flag is flipped between 1 and 0, not set from the
			    // request argument, and the bar state follows the flipped value: allowed gives
			    // NotSet, not allowed gives Set.
			    _gina.selectedFighter.AllowIllegal = _gina.selectedFighter.AllowIllegal == 1?0:1;
				_illegalFightBar.state = _gina.selectedFighter.GetAllowIllegal()?SetChallengeBar.State.NotSet:SetChallengeBar.State.Set;

			}else if(rr.IsError){
				// An error reply leaves the flag as it was and re-derives the bar state from it,
				// so the bar matches the stored value again.
				_illegalFightBar.state = _gina.selectedFighter.GetAllowIllegal()?SetChallengeBar.State.NotSet:SetChallengeBar.State.Set;
			}else{
			
				// Any reply that is neither OK nor error shows the message with an OK button that
				// unlocks the view, and goes home unless the connection was lost.
				_ms.ShowErrorMessage(rr.Msg,
				                     ErrorScreenController.BUTTON_OK,
				                     UnlockView,null,null);
				
				if(!_cm.connectionLost){					
					_app.GoToHomeScreen(_gina.loggedPlayer);
				}
				
			}
	}
	
	public void SetOpponents()
	{		
		_cm.RequestAction(new MatchOpponentsRequest(_fighter.FighterId,_fighter.LegalLeagueId,_fighter.IllegalLeagueId),OnMatchOpponentsHandler);
	}
	
	private void OnMatchOpponentsHandler(ActionRequest ar, RequestResponse rr)
	{

			if(rr.IsOK){
				
				// Lists are cleared only on success, so a failed request keeps the previous
				// opponents.
				_enemyIllegalFighters.Clear();
				_enemyLegalFighters.Clear();
				_enemyDuelFighters.Clear();
				
				
				MatchOpponentsResponse response = rr as MatchOpponentsResponse;
				MatchOpponentData mod = response.MatchOpponentData;

				// Opponents are copied by index in order, e.g. LegalFightersCount 3 adds indexes
				// 0, 1 and 2.
				for(int i = 0; i < mod.LegalFightersCount;i++){

					OpponentFighterData ofd = mod.GetLegalFighterByIdx(i);

					_enemyLegalFighters.Add(ofd);
				}		
				
				for(int i = 0; i <mod.IllegalFightersCount;i++){
					OpponentFighterData ofd = mod.GetIllegalFighterByIdx(i);

					_enemyIllegalFighters.Add(ofd);
				}
				
				
				for(int i = 0; i < mod.DuelFightersCount;i++){
					OpponentFighterData ofd = mod.GetDuelFighterByIdx(i);

					_enemyDuelFighters.Add(ofd);
				}
				
				_view.UpdateView();				
				
			}else{
				_ms.ShowErrorMessage(rr.Msg,
				                     ErrorScreenController.BUTTON_OK,
				                     UnlockView,null,null);
				
				if(!_cm.connectionLost){					
					_app.GoToHomeScreen(_gina.loggedPlayer);
				}
			}
	}
	
	public void OnCancelChallengeButtonClick()
	{
		CancelFightAdRequest req = new CancelFightAdRequest(_fighter.FighterId);
		_cm.RequestAction(req,OnCancelFighterAdHandler);
	}
	
	private void OnCancelFighterAdHandler(ActionRequest action, RequestResponse response)
	{
		CancelFightAdResponse cfar = (CancelFightAdResponse)response;
		if(response.IsOK){
			// Cancelling clears both ad prices and credits the player with the prices the server
			// returns, e.g. AdPrice 50 and PremiumAdPrice 0 add 50 base cash.
			_gina.selectedFighter.BaseAdPrice = 0;
			_gina.selectedFighter.PremiumAdPrice = 0;
			
			_gina.loggedPlayer.BaseCash += cfar.AdPrice;
			_gina.loggedPlayer.PremiumCash += cfar.PremiumAdPrice;
			
			_view.SetChallengeBarData(false);
		}
		else{
			_ms.ShowErrorMessage("Couldn't cancel fight offer\n" + response.Msg);
		}
	}
	
	public void OnConfirmClick()
	{
		// Only one currency carries the amount: IsPremiumCash decides whether GetMoney goes to
		// premiumMoney or baseMoney, and the other stays 0.
		int baseMoney = 0;
		int premiumMoney = 0;
		
		if(_view.GetSetChallengeBar().IsPremiumCash)
			premiumMoney = _view.GetMoney();
		else
			baseMoney = _view.GetMoney();
			
		// Only the chosen currency is checked, e.g. base cash 100 with an offer of 120 shows the
		// not-enough-money message and unlocks the challenge bar without sending a request.
		if ( ( ( !_view.GetSetChallengeBar().IsPremiumCash  && _gina.loggedPlayer.BaseCash>=baseMoney  ))
		 || ( ( _view.GetSetChallengeBar().IsPremiumCash && _gina.loggedPlayer.PremiumCash >= premiumMoney))
		)
		{
			AddFightAdRequest afar = new AddFightAdRequest(_fighter.FighterId,baseMoney,premiumMoney);
			_cm.RequestAction(afar,OnChallengeRequestHandler);
		}
		else{
			_ms.ShowErrorMessage(Localization.Get("MET_TEXT_DONT_HAVE_MONYE_FOR_CHALLANGE"),ErrorScreenController.BUTTON_OK,_view.UnlockChallengeBar,null,null);
		}
	}
	
	private void OnChallengeRequestHandler(ActionRequest action, RequestResponse response)
	{
		if(response.IsOK){
			
		
			int price;
			Gina gina = Gina.Instance;
			AddFightAdResponse afar = (AddFightAdResponse) response;
			// A nonzero BaseAdPrice marks a base-cash ad; otherwise the premium price is used,
			// e.g. base 0 and premium 5 takes 5 premium cash and stores 5 as the fighter's
			// PremiumAdPrice.
			price = afar.BaseAdPrice == 0?afar.PremiumAdPrice:afar.BaseAdPrice;
			
			if( afar.BaseAdPrice != 0)
			{
				gina.loggedPlayer.BaseCash -= price;
				gina.selectedFighter.BaseAdPrice = price;
				
			}
			else
			{
				gina.loggedPlayer.PremiumCash -= price;
				gina.selectedFighter.PremiumAdPrice = price;
			}
			
			_view.SetChallengeBarData(true);			
		}
		else{
			_ms.ShowErrorMessage("Couldn't set a challenge:\n" + response.Msg);
		}
	}
	
	/// <summary>
	/// Callback for error dialogs and empty fight replies: restores view input, hides the error and
	/// transition panels and shows the top bar again.
	/// </summary>
	private void UnlockView()
	{
		_view.LockInput(false);
		_gina.errorPanel.SetActive(false);
		_ms.HideTransitionPanel();
		_ms.ShowTopBar(true);
	}
	
	#endregion
	
	public List<OpponentFighterData> GetLegalOpponents()
	{
		return _enemyLegalFighters;
	}
	
	public List<OpponentFighterData> GetIllegalOpponents()
	{
		return _enemyIllegalFighters;
	}
	
	public List<OpponentFighterData> GetDuelOpponents()
	{
		return _enemyDuelFighters;
	}
	

	/// <summary>
	/// Builds a fake fight from the view's average opponent stats with zero experience gain, but
	/// routes the reply to OnFightHandler, which reads FightData from the response rather than
	/// _fakeFightData.
	/// </summary>
	public void OnFakeFightButtonClick(){
		
		int averageStand, averageGround;
		int expGain = 0;

		_view.GetAverageOpponentStats(out averageStand, out averageGround);
		FightData fd = _fakeFightController.CreateFakeFightData(averageStand, averageGround, expGain);
		FakeFightData ffd = new FakeFightData(fd);
		FightRequest req = new FightRequest(ffd);		
		_cm.RequestAction(req, OnFightHandler);
		_view.LockInput(true);		
		_ms.ShowTopBar(false);
		_ms.LockInput(true);
		
	}
	
	public void OnFightButtonClick()
	{		
		
		// Below level 3 with fewer than two fighters gives a fake fight from CreateFakeFightData;
		// level 3 or more with fewer than two fighters gives a fake lost fight until both the
		// Fight and Shop tutorial bits are set; any other case requests a real fight against the
		// selected opponent.
		if (_gina.selectedFighter.Level < 3  && _gina.loggedPlayer.FightersCount<2)
		{
			
			int averageStand, averageGround;
			int expGain = 0;
			
			_view.GetAverageOpponentStats(out averageStand, out averageGround);
			FightData fd = _fakeFightController.CreateFakeFightData(averageStand, averageGround, expGain);
			_fakeFightData = fd;
			FakeFightData ffd = new FakeFightData(fd);
			FightRequest req = new FightRequest(ffd);		
			_ms.ShowTransitionPanel();
			_ms.SetFighterDataBeforeFight(_fighter);
			_cm.RequestAction(req, OnFakeFightHandler);
			_view.LockInput(true);		
			_ms.ShowTopBar(false);
			_ms.LockInput(true);	
		}
		else if (_gina.selectedFighter.Level >=3 && _gina.loggedPlayer.FightersCount<2 && (_gina.loggedPlayer.Tutorial & (int)(Tutorial.Tutorials.Fight | Tutorial.Tutorials.Shop))!=(int)(Tutorial.Tutorials.Fight | Tutorial.Tutorials.Shop))
		{
			int averageStand, averageGround;
			
			_view.GetAverageOpponentStats(out averageStand, out averageGround);
			FightData fd = _fakeFightController.CreateFakeLostFightData(averageStand, averageGround);
			_fakeFightData = fd;
			FakeFightData ffd = new FakeFightData(fd);
			FightRequest req = new FightRequest(ffd);		
			_ms.ShowTransitionPanel();
			_ms.SetFighterDataBeforeFight(_fighter);
			_cm.RequestAction(req, OnFakeFightHandler);
			_view.LockInput(true);		
			_ms.ShowTopBar(false);
			_ms.LockInput(true);	
		}
		else
		{
			
		
			_ms.ShowTransitionPanel();
			_ms.SetFighterDataBeforeFight(_fighter);
			// The opponent's price is taken from base cash locally before the request is sent.
			_gina.loggedPlayer.BaseCash -= _view.selectedOpponent.price;
			int fighterBId = _view.GetOpponentFighterId();
			FightRequest req = new FightRequest(_fighter.FighterId,fighterBId,_fightLeague);		
			_cm.RequestAction(req, OnFightHandler);
			_view.LockInput(true);		
			_ms.ShowTopBar(false);
			_ms.LockInput(true);	
		}
	}
	
	private void OnFightHandler(ActionRequest ar, RequestResponse rr)
	{
		if(rr.IsOK)
		{	
			FightResponse fighterResponse = rr as FightResponse;
			
			// A successful reply without fight data only unlocks the view.
			if(fighterResponse.FightData == null)
			{
				UnlockView();
				return;
			}
			
			com.gardedex.mma.shared.data.FightData fightData =fighterResponse.FightData; 
			
			// Records as a CC source under Fights the prize for the side the selected fighter was
			// on: WinnerCashPrize when its id equals WinnerId, LoserCashPrize otherwise.
			GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "CC", (_gina.selectedFighter.FighterId ==fightData.WinnerId)?fightData.WinnerCashPrize:fightData.LoserCashPrize, "Fights", fightData.FightType.ToString());
			
			// Event id has the form Fights:<type>:Win_by_<result> or
			// Fights:<type>:Lose_by_<result>.
			string designValue = string.Format("Fights:{0}:{1}_by_{2}",fightData.FightType.ToString(),((_gina.selectedFighter.FighterId ==fightData.WinnerId)?"Win":"Lose"),((FightData.FightResult)fightData.Result).ToString());
			
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(designValue);

				_ms.GoToFightInfo(fightData,false);

			
		}
		else
		{
			_ms.ShowErrorMessage(rr.Msg,ErrorScreenController.BUTTON_OK,UnlockView,null,null);
		}
		
		// Runs after both outcomes, so MainScene input is released even when an error dialog is
		// shown.
		_ms.LockInput(false);
	}
	
	private void OnFakeFightHandler(ActionRequest ar, RequestResponse rr)
	{
		if(rr.IsOK)
		{	
			FightResponse fighterResponse = rr as FightResponse;
			
			
			
			// The reply supplies only the updated fighter, which replaces FighterA in the locally
			// built fight before it is shown.
			if(fighterResponse.FighterData != null && _fakeFightData != null)
			{
				_fakeFightData.FighterA = fighterResponse.FighterData;
				_ms.GoToFightInfo(_fakeFightData,false);
			}
			else
			{
				UnlockView();
			}
		}
		else
		{
			_ms.ShowErrorMessage(rr.Msg,ErrorScreenController.BUTTON_OK,UnlockView,null,null);
		}
		
		_ms.LockInput(false);
	}
	
	/// <summary>
	/// Waits until the end of the current frame so the updated view is drawn before the transition
	/// panel is hidden.
	/// </summary>
	public IEnumerator UpdateViewFinished()
	{
		yield return new WaitForEndOfFrame();
		_ms.HideTransitionPanel();		
	}
	
	public FightData.FightLeague fightLeague{
		get{ return _fightLeague;}
		set{ _fightLeague = value;}
	}
}
