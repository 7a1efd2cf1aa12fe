/*
 * Drives every screen and popup of the game scene from one component. Awake finds each screen's
 * controller on its GameObject, calls Init(this) on it and hides it, leaving the start screen
 * shown; the controllers then call back into the public GoTo, Open and Show methods here. Full
 * screens are listed in _screens and switched one at a time by ActivateScreen, while overlays such
 * as the shop or info popup are toggled directly and hidden together by CloseAllTopBarWindows.
 * Most screen changes first feed data to the target controller, then hand an Activate or Open
 * callback to the transition panel, which runs it later. The Gina singleton carries the shared
 * state, chiefly actualView, which ActivateScreen sets and which the GoTo methods and back
 * handling compare against.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using com.gardedex.mma.shared.data;

public class MainScene : ApplicationController
{
	/// <summary>
	/// Cached Gina singleton; its actualView, loggedPlayer, selectedFighter and GameData fields are
	/// read and written throughout this class, so they must be set before navigation methods that
	/// dereference them run.
	/// </summary>
	private Gina _gina;

	/// <summary>
	/// Full screens that ActivateScreen treats as mutually exclusive: the one passed is turned on
	/// and the rest off. Overlays, popups, the top bar, the transition panel and the error screen
	/// are not in it, so ActivateScreen leaves their active state alone and CloseAllTopBarWindows
	/// hides the overlays instead.
	/// </summary>
	private List<GameObject> _screens = new List<GameObject>();
	/// <summary>
	/// History read by OnBackClick and BackClickTransitionPanelFinish, which treat the last entry
	/// as the current screen and the one before it as the back target; RemoveLastScreenFromQueue
	/// pops from the end.
	/// </summary>
	private List<GameObject> _backScreensQueue = new List<GameObject>();

	//Controllers
	private ErrorScreenController _errorScreenController;
	private MatchOpponentScreenController _matchOpponentController;
	private FightScreenController _fightController;
	private FightSummaryScreenController _fightSummaryController;
	private HomeScreenController _homeScreenController;
	private TrainingScreenController _trainingScreenController;
	private TrainingSummaryScreenController _trainingSummaryScreenController;
	private StartScreenController _startScreenController;
	private StartScreenView _startScreenView;
	private CreateFighterScreenController _createFighterScreenController;
	private TransitionPanelScreenController _transitionPanelScreenController;
	private TransitionPanelScreenView _transitionPanelScreenView;
	private LeagueChangePopupController _leagueChangePopupController;
	private FighterStatisticScreenController _fighterStatisticScreenController;
	private LevelUpPopupController _levelUpPopupController;
	private MessageCenterScreenController _messageCenterPopupController;
	private TopBarController _topBarController;
	private TopBarView _topBarView;
	private ShopScreenController _shopScreenController;
	private InventoryScreenController _inventoryScreenController;
	private TrainingInfoPopupController _trainingInfoPopupController;
	private MoneyShopScreenController _moneyShopScreenController;
	private DailyBonusScreenController _dailyBonusScreenController;
	private TrainerMetaScreenController _trainerMetaScreenController;
	private BoostersScreenController _boostersScreenController;
	private InfoPopupController _infoPopupController;
	private SettingsScreenController _settingsScreenController;
	private AccountPopupController _accountPopupController;
	
	#region Screens
	[SerializeField] private GameObject _homeScreenObject;
	[SerializeField] private GameObject _trainingScreenObject;
	[SerializeField] private GameObject _trainingSummaryScreenObject;
	[SerializeField] private GameObject _matchOpponentScreenObject;
	[SerializeField] private GameObject _fightScreenObject;
	[SerializeField] private GameObject _fightSummaryScreenObject;
	[SerializeField] private GameObject _startScreenObject;
	[SerializeField] private GameObject _createFighterScreenObject;
	[SerializeField] private GameObject _errorScreenObject;
	[SerializeField] private GameObject _transitionPanelScreenObject;
	[SerializeField] private GameObject _leagueChangePopupObject;
	[SerializeField] private GameObject _fighterStatisticScreenObject;
	[SerializeField] private GameObject _levelUpPopupObject;
	[SerializeField] private GameObject _messageCenterPopupObject;
	[SerializeField] private GameObject _topBarObject;
	[SerializeField] private GameObject _gymLevelUpPopupObject;
	[SerializeField] private GameObject _illegalFightSliderScreenObject;
	[SerializeField] private GameObject _shopScreenObject;
	[SerializeField] private GameObject _inventoryScreenObject;
	[SerializeField] private GameObject _trainingInfoPopupObject;
	[SerializeField] private GameObject _moneyShopScreenObject;
	[SerializeField] private GameObject _dailyBonusScreenObject;
	[SerializeField] private GameObject _trainerMetaScreenObject;
	[SerializeField] private GameObject _boostersScreenObject;
	[SerializeField] private GameObject _infoPopupScreenObject;
	[SerializeField] private GameObject _settingsScreenObject;
	[SerializeField] private GameObject _accountPopupObject;
	[SerializeField] private GameObject _invisibleInputBlocker;
	[SerializeField] private WaitingIndicatorController _waitingIndicatorController;
	[SerializeField] private GameObject _waitingIndicator;
	#endregion
	
	public UITexture _gymBackground;
	[SerializeField]private UISprite _gymBackgroundShadow;

	private bool _pause;
	private float _pauseTimer;
	private bool _connectionLost;
	public bool _LockitFromServer=true;

	void Awake ()
	{
		//Starts the game
		_gina = Gina.Instance;
		
		// When testNewScreen is set none of this runs and every controller field stays null;
		// members that use those fields throw until then, apart from those with their own null
		// checks such as DownloadSoundSettings, CheckLoginScreen and HideTransitionPanel.
		if(!_gina.testNewScreen)
		{
			//Init the error message screen controller
			_errorScreenController = _errorScreenObject.GetComponent<ErrorScreenController>();
			// The error screen is set up first and published to Gina as errorPanel, so error
			// reporting exists before any other controller's Init runs.
			_errorScreenController.Init(this);
			_errorScreenObject.SetActive(false);
			_gina.errorPanel = _errorScreenObject;
						
			// Falls back to a scene search by object name when the serialized reference is empty;
			// GameObject.Find only returns active objects, so the popup must be active at load for
			// this to find it.
			if(_infoPopupScreenObject==null)
			{
				_infoPopupScreenObject=GameObject.Find("InfoPopupScreen&Controller"); //PC error, cant find it on assigning context ?!
			}
			_infoPopupController = _infoPopupScreenObject.GetComponent<InfoPopupController>();
			_infoPopupController.Init(this);
			_infoPopupScreenObject.SetActive(false);
			
			_startScreenController=_startScreenObject.GetComponent<StartScreenController>();
			_startScreenController.Init(this);
			// The generic view is cast to StartScreenView because view-specific calls such as
			// PrepareSignIn, PrepareSignOrCreate and ActivateWindowsButtons are made on it later.
			_startScreenView = (StartScreenView) _startScreenController.GetView();
			if(!_gina.testNewScreen)
			{
				_startScreenObject.SetActive(true);
			}
			else
			{
				_startScreenObject.SetActive(false);
			}
			
			//initialize the match opponent screen controller
			_matchOpponentController = _matchOpponentScreenObject.GetComponent<MatchOpponentScreenController>();
			_matchOpponentController.Init(this);
			_matchOpponentScreenObject.SetActive(false);
			
			//iniitalize the transiton panel screen
			_transitionPanelScreenController=_transitionPanelScreenObject.GetComponent<TransitionPanelScreenController>();
			_transitionPanelScreenController.Init(this);
			// Controller and view of the transition panel share one GameObject; the view is kept
			// to play the panel animation and to set methodToCall directly in OnBackClick and
			// UpdateMatchOpponentScreen.
			_transitionPanelScreenView=_transitionPanelScreenObject.GetComponent<TransitionPanelScreenView>();
			
			//initialize the home screen
			_homeScreenObject.SetActive (false);
			_homeScreenController = _homeScreenObject.GetComponent<HomeScreenController>();
			_homeScreenController.Init(this);
			
			//initialize the training screen
			_trainingScreenController = _trainingScreenObject.GetComponent<TrainingScreenController>();
			_trainingScreenController.Init(this);
			_trainingScreenObject.SetActive(false);
			
			//initialize the training summary screen
			_trainingSummaryScreenController = _trainingSummaryScreenObject.GetComponent<TrainingSummaryScreenController>();
			_trainingSummaryScreenController.Init(this);
			_trainingSummaryScreenObject.SetActive(false);
			
			//initialize the training info popup
			_trainingInfoPopupController = _trainingInfoPopupObject.GetComponent<TrainingInfoPopupController>();
			_trainingInfoPopupController.Init(this);
			_trainingInfoPopupObject.SetActive(false);
			
			//initialize the fight screen controller
			_fightController = _fightScreenObject.GetComponent<FightScreenController>();
			_fightController.Init(this);
			_fightScreenObject.SetActive(false);
			
			//initalize the fight summary screen controller
			_fightSummaryController = _fightSummaryScreenObject.GetComponent<FightSummaryScreenController>();
			_fightSummaryController.Init(this);
			_fightSummaryScreenObject.SetActive(false);
			
			//initalize the create fighter screen controller
			_createFighterScreenController = _createFighterScreenObject.GetComponent<CreateFighterScreenController>(); 
			_createFighterScreenController.Init(this);
			_createFighterScreenObject.SetActive(false);
			
			//initialize the league change screen controller
			_leagueChangePopupController = _leagueChangePopupObject.GetComponent<LeagueChangePopupController>();
			_leagueChangePopupController.Init(this);
			NGUITools.SetActive(_leagueChangePopupObject,false);
			
			//initialize fighter statistics screen controller
			_fighterStatisticScreenController = _fighterStatisticScreenObject.GetComponent<FighterStatisticScreenController>();
			_fighterStatisticScreenController.Init(this);
			NGUITools.SetActive(_fighterStatisticScreenObject,false);
			
			//initialize level up popup controller
			_levelUpPopupController = _levelUpPopupObject.GetComponent<LevelUpPopupController>();
			_levelUpPopupController.Init(this);
			NGUITools.SetActive(_levelUpPopupObject,false);
			
			_messageCenterPopupController = _messageCenterPopupObject.GetComponent<MessageCenterScreenController>();
			_messageCenterPopupController.Init(this);
			NGUITools.SetActive(_messageCenterPopupObject,false);
			
			//initialize shop screen
			_shopScreenController = _shopScreenObject.GetComponent<ShopScreenController>();
			_shopScreenController.Init(this);
			NGUITools.SetActive(_shopScreenObject,false);	
			
			//initialize inventory screen
			_inventoryScreenController = _inventoryScreenObject.GetComponent<InventoryScreenController>(); 
			_inventoryScreenController.Init(this);
			NGUITools.SetActive(_inventoryScreenObject,false);
			
			_moneyShopScreenController = _moneyShopScreenObject.GetComponent<MoneyShopScreenController>();
			_moneyShopScreenController.Init(this);
			NGUITools.SetActive(_moneyShopScreenObject,false);
			
			//initialize daily bonus screen
			_dailyBonusScreenController = _dailyBonusScreenObject.GetComponent<DailyBonusScreenController>();
			_dailyBonusScreenController.Init(this);
			NGUITools.SetActive(_dailyBonusScreenObject,false);
			
			_trainerMetaScreenController = _trainerMetaScreenObject.GetComponent<TrainerMetaScreenController>();
			_trainerMetaScreenController.Init(this);
			NGUITools.SetActive(_trainerMetaScreenObject,false);
			
			_boostersScreenController = _boostersScreenObject.GetComponent<BoostersScreenController>();
			_boostersScreenController.Init(this);
			NGUITools.SetActive(_boostersScreenObject,false);
			
			//initialize top bar
			_topBarController=_topBarObject.GetComponent<TopBarController>();
			// The top bar starts shown but locked, with a zero message count; GoToHomeScreen and
			// GoToStartScreen unlock it later.
			_topBarController.Init(this);
			
			_topBarController.SetMessagesCount(0);
			_topBarController.LockInput(true);
			_topBarView = _topBarObject.GetComponent<TopBarView>();
			NGUITools.SetActive(_topBarObject,true);
			
			_settingsScreenController = _settingsScreenObject.GetComponent<SettingsScreenController>();
			_settingsScreenController.Init(this);
			NGUITools.SetActive(_settingsScreenObject,false);
			
			_accountPopupController = _accountPopupObject.GetComponent<AccountPopupController>();
			_accountPopupController.Init(this);
			NGUITools.SetActive(_accountPopupObject, false);
			
			//popups screens (not entre screens)
			NGUITools.SetActive(_gymLevelUpPopupObject,false);
			
			// Only these ten objects are switched by ActivateScreen; an object missing from this
			// list cannot become actualView through it.
			_screens.Add(_startScreenObject);
			_screens.Add(_homeScreenObject);
			_screens.Add(_trainingScreenObject);
			_screens.Add(_matchOpponentScreenObject);
			_screens.Add(_fightScreenObject);
			_screens.Add(_createFighterScreenObject);
			_screens.Add(_fighterStatisticScreenObject);
			_screens.Add(_settingsScreenObject);
			_screens.Add(_accountPopupObject);
			_screens.Add(_trainerMetaScreenObject);
			
			//login screen initialization
			_gina.actualView = _startScreenView;
		}
	}
	

	public override void Update()
	{
		base.Update();
		
		// Unity reports the Android back button as KeyCode.Escape, so this covers both the
		// hardware back button and the desktop Escape key.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackButtonPressed();
		}
		
	}

	/// <summary>
	/// Transition callback from GoToStartScreen: shows the login screen, closes the panel, then
	/// clears the player, fighter and game data on Gina and stops its update timer;
	/// ActivateHomeScreen turns the timer back on.
	/// </summary>
	void ActivateStartScreen() //if this got called some screen was closed with transition panel
	{
		ActivateScreen(_startScreenObject);
		HideTransitionPanel();
		_gina.loggedPlayer = null;
		_gina.selectedFighter = null;
		_gina.GameData = null;
		_gina.isUpdateTimerActive=false;
		_gina.actualView = _startScreenController.GetView();
	}

	/// <summary>
	/// Volumes come from PlayerPrefs with 1 as the default for a missing key, so a fresh install
	/// plays at full volume. The controller is fetched lazily because Awake leaves the field null
	/// when testNewScreen is set.
	/// </summary>
	public void DownloadSoundSettings()
	{
		if(_settingsScreenController==null)
		{
			_settingsScreenController = _settingsScreenObject.GetComponent<SettingsScreenController>();
		}
		
		float SFXVolume = PlayerPrefs.GetFloat("SFXVOLUME",1);		
		_settingsScreenController.SetSFXVolume(SFXVolume);
		
		float musicVolume = PlayerPrefs.GetFloat("MUSICVOLUME",1);		
		_settingsScreenController.SetMusicVolume(musicVolume);
	}

	public void GoToGameCenter()
	{
	}

	/// <summary>
	/// Only the first matching branch runs, so the order sets the priority: tutorial and fighter
	/// creation ask to quit, open overlays send the player home, single popups close through their
	/// own handlers, and only then does the current full screen decide. For example, with the shop
	/// open over home, back calls GoToHomeScreen, which just pushes the home icon and so closes the
	/// shop, instead of quitting.
	/// </summary>
	public void OnBackButtonPressed()
	{
		if(_tutorialPlaying)
		{
			GetInfoPopUpController().SetQuitMessage("MET_TEXT_TUT_BACK_01","MET_TEXT_TUT_BACK_02", true);
		}
		else if(_gina.actualView is CreateFighterScreenView)
		{
			GetInfoPopUpController().SetQuitMessage("Met_text_tut_back_01","Met_text_tut_back_03", true);
		}
		else if(_shopScreenObject.activeSelf || _inventoryScreenObject.activeSelf || _moneyShopScreenObject.activeSelf || _messageCenterPopupObject.activeSelf)
		{
			GoToHomeScreen(_gina.loggedPlayer);
		}
		else if(_infoPopupScreenObject.activeSelf)
		{
			_infoPopupController.CloseClick();
		}
		else if(_levelUpPopupObject.activeSelf)
		{
			_levelUpPopupController.OnAbortClick();
		}
		else if(_fightSummaryScreenObject.activeSelf)
		{
			_fightSummaryController.OnCloseButtonClick();
		}
		else if(_leagueChangePopupObject.activeSelf)
		{
			_leagueChangePopupController.OnOKClick();
		}
		else if(_trainerMetaScreenObject.activeSelf)
		{
		}
		else if(_trainingInfoPopupObject.activeSelf)
		{
			_trainingInfoPopupController.OnClosePopupButtonClick();
		}
		else if(_gina.actualView is HomeScreenView)
		{
			QuitApplication();
		}
		else if(_gina.actualView is FightScreenView)
		{
			var fightView = _fightController.GetView() as FightScreenView;
			fightView.StopFightSound();
			GoToHomeScreen(_gina.loggedPlayer);			
			ShowTopBar(true);
		}
		else if(_startScreenObject.activeSelf)
		{
			// On the login screen the start references are restored if missing and the window
			// buttons re-enabled before quitting.
			CheckLoginScreen();
			_startScreenView.ActivateWindowsButtons(true);;
			QuitApplication();	
		}
		else //default function to handle back button very smart :D
		{
			GoToHomeScreen(_gina.loggedPlayer);
			ShowTopBar(true);
		}
	}

	/// <summary>
	/// Hides the panel of every TutorialStep found plus every child of each object tagged
	/// MainTutorialPanels; the tagged parents stay active. FindObjectsOfType and
	/// FindGameObjectsWithTag only see active objects, so tutorials already hidden are skipped.
	/// </summary>
	void DeactivateTutorials()
	{
		GameObject[] TutorialPanels = GameObject.FindGameObjectsWithTag("MainTutorialPanels");
		
		var step = FindObjectsOfType(typeof(TutorialStep));
		
		foreach (TutorialStep tutorial in step)
		{
			tutorial.GetTutorialPanel().gameObject.SetActive(false);
		}
		
		foreach (GameObject TutorialPanel in TutorialPanels)
		{
			foreach (Transform child in TutorialPanel.transform)
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the start controller and view references when null, for example after Awake skipped
	/// setup, so the login branch of OnBackButtonPressed can use the view.
	/// </summary>
	void CheckLoginScreen()
	{
		if(_startScreenController==null)
		{
			_startScreenController=_startScreenObject.GetComponent<StartScreenController>();
		}
		if(_startScreenView==null)
		{
			_startScreenView=_startScreenController.GetView() as StartScreenView;
		}
	}

	/// <summary>
	/// Transition callback for GoToTraining. It does not call HideTransitionPanel itself;
	/// GoToTraining passes the training screen object to the transition controller's SetData
	/// instead.
	/// </summary>
	private void UpdateTrainingView() //if this got called, some screen was closed with using tranison panel
	{
		PushInBottomIcon(TopBarView.ScreenIcon.TrainIcon);
		ActivateScreen(_trainingScreenObject);
		_trainingScreenController.SetData();
	}

	public void QuitApplication()
	{		
		Application.Quit();
	}

	/// <summary>
	/// Transition callback for GoToHomeScreen: marks the home icon, re-enables Gina's update timer
	/// that ActivateStartScreen turned off, switches screens, then defers the home view refresh.
	/// </summary>
	private void ActivateHomeScreen()
	{
		_topBarController.GetView().PushInIcon(TopBarView.ScreenIcon.HomeIcon);
		Gina.Instance.isUpdateTimerActive=true;
		ActivateScreen(_homeScreenObject);
		StartCoroutine(LateActivateHomeScreen());
	}

	private void ActivateStatisticScreen()
	{
		_topBarController.GetView().PushInIcon(TopBarView.ScreenIcon.ManageIcon);
		ActivateScreen(_fighterStatisticScreenObject);
		_fighterStatisticScreenController.GetView().UpdateView();
	}

	/// <summary>
	/// WaitForEndOfFrame resumes after the current frame finishes, so UpdateView runs once the home
	/// screen activated by ActivateScreen is live.
	/// </summary>
	private IEnumerator LateActivateHomeScreen()
	{
		yield return new WaitForEndOfFrame();
		_homeScreenController.GetView().UpdateView();
	}

	/// <summary>
	/// Stores the server data on Gina and builds both lookup dictionaries before anything reads
	/// them; player must be non-null since its dictionaries are built unconditionally. It then
	/// picks the fighter (the one passed, else index 0) and routes: no fighters go to fighter
	/// creation, StyleId -1 with LegalLeagueId above 1 goes to the trainer screen, anything else
	/// goes home. For example StyleId -1 with LegalLeagueId 2 opens the trainer screen, while
	/// LegalLeagueId 1 goes home.
	/// </summary>
	internal void LoadMainData(GameData gameData, PlayerData player, FighterData fighter = null)
	{
		NGUITools.SetActive(_topBarObject,true);
		
		_gina.GameData = gameData;
		_gina.loggedPlayer = player;
		_gina.GameData.SetAllDictionaries();
		_gina.loggedPlayer.SetAllDictionaries();
		
		_gina.PrepareShopItemsList();
		
		_gina.TestStoreManagerInit();
		
		if(_gina.loggedPlayer.FightersCount > 0)
		{
			if(fighter==null)
			{
				_gina.selectedFighter = player.GetFighterByIdx(0);
			}
			else
			{
				_gina.selectedFighter = fighter;
			}
			
			SetTopBar(_gina.loggedPlayer, _gina.selectedFighter);
			
			_gina.SetHighestLvlGym(null);
			//legal but has no style, allow style selection
			if(_gina.selectedFighter.StyleId == -1 && _gina.selectedFighter.LegalLeagueId > 1)
			{	
				_gina.UpdateTrainingCollection(false);
				GoToTrainerMetaScreen();
			}
			else
			{
				_gina.UpdateTrainingCollection(false);
				GoToHomeScreen(_gina.loggedPlayer);
			}
		}
		else
		{
			// The top bar gets empty data because there is no selected fighter to show.
			_topBarController.SetEmptyData();
			GoToCreateFighter(_gina.GameData);
		}
	}

	/// <summary>
	/// -1 means leave unchanged, so either value can be updated alone: SetTopBarCash(500) changes
	/// only base cash. A real value of -1 cannot be set through this method.
	/// </summary>
	public void SetTopBarCash(int baseCash=-1, int premiumCash=-1)
	{
		if(baseCash!=-1)
		{
			_topBarController.baseCash = baseCash; 
		}
		if(premiumCash!=-1)
		{
			_topBarController.premiumCash = premiumCash; 
		}
	}

	public void BlockTopBar(bool block)
	{
		_topBarController.LockInput(block);
	}

	public void ShowTopBar(bool show)
	{
		_topBarController.ShowTopBar(show);
	}

	// if the top bar is not active, doesn't update
	internal void SetTopBarMessages()
	{
		_topBarController.SetMessagesCount(_gina.loggedPlayer.MessagesCollection.MessagesCount);
	}

	/// <summary>
	/// Fills the bar with player and fighter data, then refreshes the booster display on the view;
	/// UpdateFighterInfo goes through here on each fighter change.
	/// </summary>
	public void SetTopBar(PlayerData player, FighterData fighter)
	{
		_topBarController.SetData(player, fighter);
		_topBarView.UpdateBoosters();
	}

	/// <summary>
	/// Recomputes the highest gym and, when one exists, loads the texture at gymResourcesPath +
	/// gymNamePrefix + GymId; with no gym the current background stays.
	/// </summary>
	public void SetGymBackground()
	{
		_gina.SetHighestLvlGym(null);
		if(_gina.highestLvlGym!=null)
		{
			string gymName = LocalizationManager.gymNamePrefix+_gina.highestLvlGym.GymId;
			string StringPath = LocalizationManager.gymResourcesPath+gymName;
			_gina.SetTexture(_gymBackground, StringPath);
		}
	}

	/// <summary>
	/// Unblocks and shows the top bar before the transition; the session is cleared only when the
	/// panel calls ActivateStartScreen.
	/// </summary>
	public override void GoToStartScreen()
	{
		BlockTopBar(false);
		ShowTopBar(true);
		ShowTransitionPanel(ActivateStartScreen);
	}

	/// <summary>
	/// Transitions only when the statistics screen is not current; otherwise it just pushes the
	/// manage icon, which also closes overlays. Callers wanting a specific tab set tabToActivateIdx
	/// first, as GoToCoachSelectionPanel does.
	/// </summary>
	public override void GoToFighterInfo (FighterData fd)
	{
		if(_gina.actualView != _fighterStatisticScreenController.GetView())
		{
			ShowTransitionPanel(ActivateStatisticScreen);
		}
		else
		{
			PushInBottomIcon(TopBarView.ScreenIcon.ManageIcon);
		}
	}

	/// <summary>
	/// Opponent data is handed over before the transition so UpdateMatchOpponentScreen can call
	/// SetOpponents on it; the fight icon is pushed now and again in the callback.
	/// </summary>
	public override void GoToMatchOpponent (FighterData data)
	{
		_matchOpponentController.SetData (data);
		ShowTransitionPanel(UpdateMatchOpponentScreen);
		_transitionPanelScreenController.SetData(_matchOpponentScreenObject);
		PushInBottomIcon(TopBarView.ScreenIcon.FightIcon);
	}

	public override void GoToTraining()
	{
		if(_gina.actualView != _trainingScreenController.GetView())
		{
			ShowTransitionPanel(UpdateTrainingView);
			_transitionPanelScreenController.SetData(_trainingScreenObject);
		}
		else
		{
			PushInBottomIcon(TopBarView.ScreenIcon.TrainIcon);
		}
	}

	/// <summary>
	/// Transitions only when home is not already current. With null data the gym background and
	/// home data are left as they were, but the top bar is still unlocked and shown. When home is
	/// current only the icon is pushed, which closes any overlay.
	/// </summary>
	public override void GoToHomeScreen (PlayerData data)
	{
		if(_gina.actualView != _homeScreenController.GetView())
		{
			if(data!=null)
			{
				SetGymBackground();
				
				_homeScreenController.SetData(data);
			}
			_topBarController.LockInput(false);
			NGUITools.SetActive(_topBarObject,true);
			
			ShowTransitionPanel(ActivateHomeScreen);
		}
		else
		{
			PushInBottomIcon(TopBarView.ScreenIcon.HomeIcon);
		}
	}

	/// <summary>
	/// Refreshes the training view first, then hands the before and after fighter data and spent
	/// values to the summary controller; the summary object is not activated here.
	/// </summary>
	public void GoToTrainingSummary(FighterData beforeData, FighterData afterData, string timeSpent, string EnergySpent,SlotData[] slots, ComboData combo)
	{		
		_trainingScreenController.GetView().UpdateView();
		_trainingSummaryScreenController.SetData(beforeData, afterData, timeSpent, EnergySpent,slots,combo);
	}

	public void GoToMessageCenter()
	{
		PushInBottomIcon(TopBarView.ScreenIcon.MessageIcon);
		NGUITools.SetActive(_messageCenterPopupObject,true);
		_messageCenterPopupController.SetData(_gina.loggedPlayer.MessagesCollection);
	}

	public void GoToFighterInfoCallback()
	{
		GoToFighterInfo(_gina.selectedFighter);
	}

	public void SetStatisticScreenTab(int tabNumber)
	{
		_fighterStatisticScreenController.tabToActivateIdx = tabNumber;
	}

	/// <summary>
	/// Presets tab 2 on the statistics controller, then follows the same path as GoToFighterInfo.
	/// </summary>
	public void GoToCoachSelectionPanel(FighterData fd)
	{
		_fighterStatisticScreenController.tabToActivateIdx = 2;
		GoToFighterInfo(fd);
	}

	/// <summary>
	/// The level is written onto the selected fighter before the popup is filled and redrawn, so
	/// views reading that fighter see the new level.
	/// </summary>
	public void GoToLevelUp(int level)
	{
		Gina.Instance.selectedFighter.Level = level;
		_levelUpPopupController.SetData(level);
		NGUITools.SetActive(_levelUpPopupObject,true);
		_levelUpPopupController.GetView().UpdateView();
		Gina.Instance.soundManager.Play(SoundsList.Sounds.LEVEL_UP);
	}

	/// <summary>
	/// Reuses whatever opponent data the match controller already holds; unlike the other overload
	/// it does not push the fight icon before the transition.
	/// </summary>
	public void GoToMatchOpponent()
	{
		ShowTransitionPanel(UpdateMatchOpponentScreen);
		_transitionPanelScreenController.SetData(_matchOpponentScreenObject);
	}

	public void ShowAccountPopup() 
	{
		NGUITools.SetActive(_accountPopupObject, true);
	}

	/// <summary>
	/// Activates the start screen, then prepares its sign-or-create state; GoToSignIn does the same
	/// two steps in the opposite order.
	/// </summary>
	public void GoToCreateAccount()
	{
		NGUITools.SetActive(_startScreenObject, true);
		_startScreenView.PrepareSignOrCreate();
	}

	public void GoToSignIn()
	{
		_startScreenView.PrepareSignIn();
		NGUITools.SetActive(_startScreenObject, true);
	}

	/// <summary>
	/// Transition callback; after filling the opponents it clears the panel view's methodToCall.
	/// </summary>
	public void UpdateMatchOpponentScreen()
	{
		_topBarController.GetView().PushInIcon(TopBarView.ScreenIcon.FightIcon);
		ActivateScreen(_matchOpponentScreenObject);
		_matchOpponentController.SetOpponents();
		
		_transitionPanelScreenView.methodToCall = null;
	}

	/// <summary>
	/// Unlocks the start view, gives the game data to the creation controller, then transitions to
	/// ActivateCreateFighterScreen.
	/// </summary>
	public override void GoToCreateFighter(GameData gd)
	{
		_startScreenView.UnlockView();
		_createFighterScreenController.SetGameData(gd);
		ShowTransitionPanel(ActivateCreateFighterScreen);
		_transitionPanelScreenController.SetData(_createFighterScreenObject);
	}

	private void ActivateCreateFighterScreen()
	{
		ActivateScreen(_createFighterScreenObject);
		_createFighterScreenController.GetView().UpdateView();
	}

	/// <summary>
	/// The replay flag passes straight to the fight controller before the transition starts.
	/// </summary>
	public override void GoToFightInfo (FightData data, bool replay=false)
	{
		_fightController.SetData(data, replay);		
		ShowTransitionPanel(ActivateFightScreen);
	}

	private void ActivateFightScreen()
	{
		ActivateScreen(_fightScreenObject);
		_fightController.GetView().UpdateView();
	}

	/// <summary>
	/// Hands the summary controller the fighter state from before the fight; GoToFightSummary
	/// passes only the fight data.
	/// </summary>
	public void SetFighterDataBeforeFight(FighterData fighterData)
	{
		_fightSummaryController.SetFighterDataBeforeFight(fighterData);
	}

	public void GoToFightSummary(FighterData data, FightData fightData, bool animated=false)
	{
		_fightSummaryController.SetFightData(fightData, animated);
	}

	public void GoToLeagueChange(int newLeagueId, bool advancment, FightData.FightLeague leagueType)
	{
		_leagueChangePopupController.SetData(newLeagueId, advancment, leagueType);
		NGUITools.SetActive(_leagueChangePopupObject,true);
	}

	internal void GoToSetChallenge(FighterData fighter)
	{
		NGUITools.SetActive(_illegalFightSliderScreenObject,true);
	}

	internal void ShowTrainingInfoPanel(TrainingData training)
	{
		_trainingInfoPopupController.SetData(training);
		NGUITools.SetActive(_trainingInfoPopupObject,true);
	}

	#region temporary added for proper back button, translation transition panel

	/// <summary>
	/// Needs at least two entries: the second-to-last is the target, so with [home, training,
	/// stats] it goes to training. The panel is shown through the plain overload, so the info popup
	/// is not closed, and the finish callback is set on the view directly. The top bar is shown
	/// whenever it is inactive, even when the queue is too short to go back.
	/// </summary>
	public void OnBackClick()
	{
		if(_backScreensQueue.Count > 1)
		{
			GameObject tmpScreen = _backScreensQueue[_backScreensQueue.Count-2];
			ShowTransitionPanel();
			_transitionPanelScreenController.SetData(tmpScreen);
			
			_transitionPanelScreenView.methodToCall = BackClickTransitionPanelFinish;
		}
		
		if(!_topBarView.isActiveAndEnabled)
		{
			ShowTopBar(true);
		}
	}

	/// <summary>
	/// Throws ArgumentOutOfRangeException when the queue is empty.
	/// </summary>
	public void RemoveLastScreenFromQueue()
	{
		_backScreensQueue.RemoveAt(_backScreensQueue.Count-1);
	}

	/// <summary>
	/// Reads index Count-2 again at finish time, so the entry must still exist when the panel calls
	/// back; if the last entry was removed meanwhile, the screen activated is one further back.
	/// </summary>
	void BackClickTransitionPanelFinish()
	{
		ActivateScreen(_backScreensQueue[_backScreensQueue.Count-2]);
		HideTransitionPanel();
	}
	#endregion

	public void LoginLockInput(bool lockView)
	{
		_startScreenController.GetView().LockInput(lockView);
	}

	/// <summary>
	/// A message containing Gina.TimeoutText overrides everything the caller passed: overlays
	/// close, the connection manager is told of the timeout, and a fixed server-error text appears
	/// with only a retry button wired to RetrySendingRequest. Otherwise all three callbacks are
	/// assigned as given, so nulls clear handlers left from an earlier message. A null message
	/// throws on Contains.
	/// </summary>
	public override void ShowErrorMessage(string message, int buttonMask = ErrorScreenController.BUTTON_OK, 
	                             ErrorScreenController.OnButtonClick onOk = null, 
	                             ErrorScreenController.OnButtonClick onCancel = null,
	                             ErrorScreenController.OnButtonClick onRetry = null)
	{
		if(message.Contains(Gina.TimeoutText))//timeout
		{
			CloseAllTopBarWindows();
			ConnectionManager.GetInstance().TimeOutRequest();
			_errorScreenController.SetMessage("Met_Text_Server_Error", ErrorScreenController.BUTTON_RETRY);
			_errorScreenController.onOK = null;
			_errorScreenController.onCancel = null;
			_errorScreenController.onRetry = ConnectionManager.Instance.RetrySendingRequest;
			_errorScreenObject.SetActive(true);
		}
		else
		{
			_errorScreenController.SetMessage(message,buttonMask);
			_errorScreenController.onOK = onOk;
			_errorScreenController.onCancel = onCancel;
			_errorScreenController.onRetry = onRetry;
			_errorScreenObject.SetActive(true);
		}
	}

	/// <summary>
	/// Pushes the fighter's stats into every view that shows them, active or not. The match
	/// opponent view gets an idle update when current and only its main values otherwise; the check
	/// compares exact types, so unlike the is tests elsewhere a subclass view would not match.
	/// actualView must be non-null here.
	/// </summary>
	public void UpdateFighterInfo(FighterData fighter)
	{
		_homeScreenController.GetView().UpdateFighterStats(fighter);
		_trainingScreenController.GetView().UpdateFighterStats(fighter);
		_inventoryScreenController.GetView().UpdateFighterStats(fighter);
		_boostersScreenController.GetView().IdleUpdate(fighter);
		if(_gina.actualView.GetType() == typeof(MatchOpponentScreenView))
		{
			_matchOpponentController.GetView().UpdateIdle(fighter);
		}
		else
		{
			_matchOpponentController.GetView().UpdateMainStatValues(fighter);
		}
		
		SetTopBar(_gina.loggedPlayer, fighter);
	}

	public void GoToGymAdvancment(GymData newGym)
	{
		NGUITools.SetActive(_gymLevelUpPopupObject,true);
	}

	/// <summary>
	/// Scans the whole list: the matching screen is activated, becomes actualView and closes
	/// overlays, and every other listed screen is deactivated. Passing a screen not in _screens
	/// hides all listed screens and leaves actualView unchanged.
	/// </summary>
	public void ActivateScreen(GameObject screenToActivate)
	{
		foreach(GameObject screen in _screens)
		{
			if(screen == screenToActivate)
			{
				NGUITools.SetActive(screen, true);
				_gina.actualView = screenToActivate.GetComponent<View> ();	
				CloseAllTopBarWindows();			
			}
			else
			{
				NGUITools.SetActive(screen, false);
			}
		}
	}

	//closes transition panel from screen which asked it to be closed (because it added a delegate which will close it);
	public void HideTransitionPanel()
	{
		// The null check lets this run before Awake has set up the controller.
		if(_transitionPanelScreenController!=null)
		{
			_transitionPanelScreenController.Close();
		}
	}

	/// <summary>
	/// Variant for use after a popup: it does not close the info popup and plays the panel with
	/// automatic close instead of PlayForward.
	/// </summary>
	public void ShowTransitionPanelAfterPopup(TransitionPanelScreenView.CloseFinish method)
	{
		TutorialNotPlaying();
		_transitionPanelScreenController.SetMethodToCall(method);
		NGUITools.SetActive(_transitionPanelScreenObject, true);
		_transitionPanelScreenView.PlayForwardAndAutomaticClose();
	}

	/// <summary>
	/// Every transition clears _tutorialPlaying, so afterwards the back key no longer shows the
	/// tutorial quit prompt.
	/// </summary>
	public void ShowTransitionPanel()
	{
		TutorialNotPlaying();
		NGUITools.SetActive(_transitionPanelScreenObject, true);
		_transitionPanelScreenView.PlayForward();
	}

	/// <summary>
	/// Closes the info popup first so it is not left over the new screen, then stores the callback
	/// the panel runs.
	/// </summary>
	public void ShowTransitionPanel(TransitionPanelScreenView.CloseFinish method)
	{
		_infoPopupController.CloseClick();
		_transitionPanelScreenController.SetMethodToCall(method);
		ShowTransitionPanel();
	}

	/// <summary>
	/// Only activates the settings object; unlike OpenSettingsScreen it skips ActivateScreen, so
	/// actualView and the other screens stay as they were.
	/// </summary>
	public void GoToSettingsScreen()
	{
		NGUITools.SetActive(_settingsScreenObject,true);
	}
	private void GoToSettingsScreenDelegate()
	{
		ShowTransitionPanel(OpenSettingsScreen);		
	}

	public void UpdateSettingsView()
	{
		_settingsScreenController.GetView().UpdateView();
	}

	/// <summary>
	/// Transition callback: switches to settings through ActivateScreen, pushes its icon and closes
	/// the panel itself.
	/// </summary>
	public void OpenSettingsScreen()
	{
		ActivateScreen(_settingsScreenObject);
		_topBarController.GetView().PushInIcon(TopBarView.ScreenIcon.SettingsIcon);
		HideTransitionPanel();
	}

	/// <summary>
	/// A fighter with LegalLeagueId of 1 or less gets an explanatory popup instead of the screen,
	/// so LegalLeagueId 1 never reaches OpenTrainerMetaScreen; LoadMainData uses the same
	/// threshold.
	/// </summary>
	public void GoToTrainerMetaScreen()
	{
		if(_gina.actualView != _trainerMetaScreenController.GetView())
		{
			if(_gina.selectedFighter.LegalLeagueId <= 1)
			{
				GetInfoPopUpController().SetMessage(Localization.Get("MET_TEXT_NO_TRAINER_TAB"), 
				                                    Localization.Get("INF_DESCRIPTION_NO_TRAINER_TAB"), 
				                                    false);
			}
			else
			{
				ShowTransitionPanel(OpenTrainerMetaScreen);
			}
		}
		else
		{
			PushInBottomIcon(TopBarView.ScreenIcon.TrainerMetaIcon);
		}
	}
	public void OpenTrainerMetaScreen()
	{
		ActivateScreen(_trainerMetaScreenObject);
		_trainerMetaScreenController.GetView().UpdateView();
		_topBarController.GetView().PushInIcon(TopBarView.ScreenIcon.TrainerMetaIcon);
		HideTransitionPanel();
	}

	/// <summary>
	/// Same as OpenShop with no tab: data is set only when the shop was hidden.
	/// </summary>
	public void OpenShopDefault()
	{
		if(!_shopScreenObject.activeInHierarchy)
		{
			PushInBottomIcon(TopBarView.ScreenIcon.ShopIcon);
			NGUITools.SetActive(_shopScreenObject,true);
			_shopScreenController.SetData();
		}
	}

	/// <summary>
	/// Opening an already shown shop does not reset its data. A tab above 0 is looked up in the
	/// view's _tabsByCategoryId and activated by a coroutine, even when the shop was already open;
	/// 0 keeps the default tab.
	/// </summary>
	public void OpenShop(int tabToActive=0)
	{
		if(!_shopScreenObject.activeInHierarchy)
		{
			PushInBottomIcon(TopBarView.ScreenIcon.ShopIcon);
			NGUITools.SetActive(_shopScreenObject,true);
			_shopScreenController.SetData();
		}
		if(tabToActive>0)
		{
			ShopScreenView tempView = _shopScreenController.GetView() as ShopScreenView;
			StartCoroutine(tempView.LateTabActivation(tempView._tabsByCategoryId[tabToActive],1)); //tab activation is delayed for some time because all data need to be intialized now (end of the frame).
		}
	}

	public void OpenInventory()
	{
		if(!_inventoryScreenObject.activeInHierarchy)
		{
			PushInBottomIcon(TopBarView.ScreenIcon.InventoryIcon);
			NGUITools.SetActive(_inventoryScreenObject,true);
			_inventoryScreenController.SetData();
		}
	}

	public void SetMoneyPackShopTab(int tab)
	{
		_moneyShopScreenController.SetData(tab);
	}
	
	/// <summary>
	/// Only shows the object; pairs with SetMoneyPackShopTab, which sets the tab data without
	/// showing it.
	/// </summary>
	public void OpenMoneyPackShopPresetData()
	{
		if(!_moneyShopScreenObject.activeInHierarchy)
		{
			NGUITools.SetActive(_moneyShopScreenObject,true);
		}
	}
	
	/// <summary>
	/// Sets data again when the shop is hidden or a different tab is asked for: open on tab 2,
	/// asking for 2 does nothing, asking for 3 calls SetData(3).
	/// </summary>
	public void OpenMoneyPackShop(int tabToActivate)
	{
		if(!_moneyShopScreenObject.activeInHierarchy || tabToActivate != _moneyShopScreenController.tabToActivate)
		{
			NGUITools.SetActive(_moneyShopScreenObject,true);
			_moneyShopScreenController.SetData(tabToActivate);
		}
	}

	public void CreateGuestAccount()
	{
		_startScreenController.CreateGuestAccount();
	}

	public void OpenActiveBoostersScreen()
	{
		if(!_boostersScreenObject.activeInHierarchy)
		{
			NGUITools.SetActive(_boostersScreenObject,true);
			_boostersScreenController.SetData();
		}
	}

	/// <summary>
	/// Hides every overlay that sits over a full screen, including the info popup and daily bonus;
	/// level-up, league change, error and settings are not touched. ActivateScreen,
	/// PushInBottomIcon and the timeout path call it.
	/// </summary>
	public void CloseAllTopBarWindows()
	{
		NGUITools.SetActive(_trainingSummaryScreenObject,false);
		NGUITools.SetActive(_trainingInfoPopupObject,false);
		NGUITools.SetActive(_shopScreenObject,false);
		NGUITools.SetActive(_messageCenterPopupObject,false);
		NGUITools.SetActive(_inventoryScreenObject,false);
		NGUITools.SetActive(_moneyShopScreenObject,false);
		NGUITools.SetActive(_boostersScreenObject,false);
		NGUITools.SetActive(_infoPopupScreenObject,false);
		NGUITools.SetActive(_dailyBonusScreenObject,false);
	}

	/// <summary>
	/// Closes overlays before marking the icon, so selecting any icon clears what was open over the
	/// current screen.
	/// </summary>
	public void PushInBottomIcon(TopBarView.ScreenIcon icon)
	{
		CloseAllTopBarWindows();
		_topBarController.GetView().PushInIcon(icon);
	}

	private void Quit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Input is blocked by activating an invisible object over the UI: true blocks, false releases.
	/// </summary>
	public void LockInput(bool lockInput)
	{
		NGUITools.SetActive(_invisibleInputBlocker,lockInput);
	}
	/// <summary>
	/// Checked first by OnBackButtonPressed; each transition resets it through TutorialNotPlaying.
	/// </summary>
	public bool _tutorialPlaying;

	public void TutorialNotPlaying() //invoke to start something after tutorial finish
	{
		_tutorialPlaying = false;
	}

	public TutorialStep ActualTutorial;
	/// <summary>
	/// Does nothing when no tutorial is current.
	/// </summary>
	public void DisableActualTutorial()
	{
		if(ActualTutorial != null)
		{
			ActualTutorial.PrepareToDisable();
		}
	}

	public InfoPopupController GetInfoPopUpController()
	{
		return _infoPopupController;
	}

	public DailyBonusScreenController GetDailyBonuScreenController()
	{
		return _dailyBonusScreenController;
	}

	/// <summary>
	/// Both this and GetStartScreenController return the same controller.
	/// </summary>
	public StartScreenController GetLoginScreenController()
	{
		return _startScreenController;
	}

	public StartScreenController GetStartScreenController()
	{
		return _startScreenController;
	}

	public TransitionPanelScreenController TransitionPanelScreenController
	{
		get
		{
			return _transitionPanelScreenController;
		}
	}

	/// <summary>
	/// The indicator object and its controller are switched together; StopWaitingIndicator reverses
	/// both.
	/// </summary>
	public void PlayWaitingIndicator()
	{
		NGUITools.SetActive(_waitingIndicator,true);
		_waitingIndicatorController.PlayIndicator();
	}

	public void StopWaitingIndicator()
	{
		NGUITools.SetActive(_waitingIndicator,false);
		_waitingIndicatorController.StopIndicator();
	}

	public TrainerMetaScreenController GetTrainerMetaScreenController()
	{
		return _trainerMetaScreenController;
	}

	/// <summary>
	/// When showing, any open error screen is closed first so only the top bar's lost-connection
	/// popup is visible; hiding leaves the error screen as it is.
	/// </summary>
	public void ShowLostConnectionPopup(bool show)
	{
		if(show)
		{
			_errorScreenController.Close();
		}
		_topBarView.ShowLostConnectionPopup(show);
	}
}
