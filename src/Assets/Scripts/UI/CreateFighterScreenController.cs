/*
 * Drives fighter creation: reads name, avatar, body template and weight class from
 * CreateFighterScreenView and sends a CreateNewFighterRequest through ConnectionManager. On
 * success the returned fighter is added to the logged player and selected, and the scene moves on.
 * Init must run first, since it fetches the view, connection manager and Gina instance and casts
 * the application controller to MainScene. The top bar stays blocked from SetGameData until
 * creation succeeds or GoToFighterStatistics runs.
 */
using UnityEngine;
using System.Collections;
using GameAnalyticsSDK;
using com.gardedex.mma.shared.data;

public class CreateFighterScreenController : Controller 
{
	private CreateFighterScreenView _view;
	private GameData _gameData;
	private ConnectionManager _cm;
	private Gina _gina;
	private MainScene _ms;

	void Awake()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init(ApplicationController appController)
	{
		// base.Init runs before _view is fetched, so its SetActive(false) finds no view yet; with
		// a null argument _app keeps its earlier value.
		if (appController != null)
			base.Init(appController);


		_view = GetComponent<CreateFighterScreenView>();
		_cm = ConnectionManager.GetInstance ();
		_gina = Gina.Instance;
		_ms = (MainScene)_app;



	}
	
	public override View GetView ()
	{
		return _view;
	}

	public void SetGameData(GameData gd)
	{
		_gameData = gd;
		_ms.BlockTopBar(true);
	}

	public IEnumerator UpdateViewFinished()
	{
		// Coroutine: waits for the end of three frames before hiding the transition panel.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		_ms.HideTransitionPanel();
	}

	public GameData GetData()
	{
		return _gameData;
	}

	public void OnCreateFighterClick()
	{
		string fighterName = _view.GetFighterName();
		// Only an exactly empty name is replaced by the localized default.
		if(fighterName == string.Empty)
		{
			fighterName = Localization.Get("Met_Text_Unnamed");
		}
		int avatarId = _view.GetAvatarId();
		int fighterTemplateId = _view.GetFighterTemplateId();
		int weightClassId = _view.GetWeightClassId();
		
		_cm.RequestAction(new CreateNewFighterRequest(avatarId, fighterTemplateId, weightClassId, fighterName),
		                  OnCreateNewFighterHandler);

		// Input stays locked until OnCreateNewFighterHandler runs, which unlocks it whether or not
		// the request succeeded.
		_view.LockInput(true);
		
   	}

	public void GoToFighterStatistics()
	{
		_ms.BlockTopBar(false);
		_ms.SetTopBar(_gina.loggedPlayer, _gina.selectedFighter);
		_ms.GoToFighterInfo(_gina.selectedFighter);
	}

	private void OnCreateNewFighterHandler(ActionRequest ar, RequestResponse rr)
	{
		_view.LockInput(false);
		if (rr.IsOK)
		{
			// The analytics ids are read from the view again at response time, not taken from the
			// request.
			GameAnalytics.NewDesignEvent(string.Format("CreateFighters:Avatars:AvatarId_{0}", _view.GetAvatarId()));
			GameAnalytics.NewDesignEvent(string.Format("CreateFighters:BodyType:TemplateId_{0}", _view.GetFighterTemplateId()));
			GameAnalytics.NewDesignEvent(string.Format("CreateFighters:WeightClass:WeightClassId_{0}", _view.GetWeightClassId()));

			CreateNewFighterResponse response = rr as CreateNewFighterResponse; 
			
			FighterData fighter = response.FighterData;

			_gina.loggedPlayer.AddFighter(fighter);

			_gina.selectedFighter = fighter;

			_ms.BlockTopBar(false);

			//if it is first fighter we should load main data, because main data contains league info duh
			if(_gina.loggedPlayer.FightersCount == 1)
			{
				_ms.LoadMainData(_gina.GameData, _gina.loggedPlayer, fighter);
			}else
			{
				
				_ms.SetTopBar(_gina.loggedPlayer, _gina.selectedFighter);
				_ms.GoToHomeScreen(_gina.loggedPlayer);
			}
			
			
		}else
		{
			_ms.ShowErrorMessage(rr.Msg);
		}
		
	}

	private void GoBackToLoginScreen()
	{
		_app.GoToStartScreen();
	}

	public void GoToPage1()
	{
		// Each page method hands the matching view update method to ShowTransitionPanel.
		_ms.ShowTransitionPanel(_view.UpdatePage1);
	}

	public void GoToPage2()
	{
		_ms.ShowTransitionPanel(_view.UpdatePage2);
	}

	public void GoToPage3()
	{
		_ms.ShowTransitionPanel(_view.UpdatePage3);

	}

	public void GoToPage4()
	{
		_ms.ShowTransitionPanel(_view.UpdatePage4);

	}


}
