/*
 * Drives the home screen. It shows the selected fighter's avatar, info, health, energy and time
 * bars and ranked list. Each UpdateView also starts at most one tutorial step, then shows a daily
 * message popup and a daily bonus screen when stored player preferences show they are due. It
 * reads shared state from the Gina singleton and hands follow-up work to the HomeScreenController
 * coroutine. Layout shifts on wide screens: the bar anchors move when the camera aspect is above
 * 1.5.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class HomeScreenView : View {

// INITIALIZATION
	private HomeScreenController _controller;

	[SerializeField]
	private HomeScreenTutorial _tutorial;

	
	[SerializeField]
	private UITexture _avatarTexture;
	
// BARS
	[SerializeField] private InfoProgressBar _timeBarProgress;
	[SerializeField] private InfoProgressBar _energyBarProgress;
	[SerializeField] private InfoProgressBar _hpBarProgress;
	
	Gina _gina;
	
	[SerializeField] private Vector3 _playerAvatarLocalScale;	


// TUTORIALS
	[SerializeField] TutorialStep _trainTutorialStep;
	[SerializeField] TutorialStep _fightTutorialStep;
	[SerializeField] TutorialStep _inventoryTutorialStep;
	[SerializeField] TutorialStep _STTSTutorialStep;
	[SerializeField] TutorialStep _StylesNotConfirmedTutorialStep;

	[SerializeField]
	private FighterInfo _fighterInfo;
	
	[SerializeField]
	private RankedFighterListDouble _rankedList;
	
	[SerializeField] private UISprite _timeBar;
	[SerializeField] private UISprite _energyBar;
	[SerializeField] private UISprite _hpBar;


	void Awake(){
		Init();
	}

	
	public void Init(){
		
		_controller = GetComponent<HomeScreenController>();
		_gina = Gina.Instance;
	}
	
	
	void Update () {
		
	}
	
	
	#region UPDATE VIEW
	
	/// <summary>
	/// Registers itself as Gina's current view before filling the widgets, and starts the
	/// controller's finish coroutine before the daily popups are checked.
	/// </summary>
	public override void UpdateView() {

		_gina.actualView = this;
		ChangeBarsAnchor();

		FighterData fd = _gina.selectedFighter;

		SetAvatar(_avatarTexture);
		_fighterInfo.SetData(fd);
		UpdateFighterStats(fd);

		_rankedList.SetData(_gina.selectedFighter);
		
		CheckTutorials();

		// Guards against UpdateView running before Awake has cached the controller.
		if(_controller == null){ Init();}
		StartCoroutine(_controller.UpdateViewFinished());
		ShowDailyMessages();
		ShowDailyBonus();
	}


	/// <summary>
	/// The else-if chain starts at most one tutorial per call, in the order Train, Fight,
	/// Inventory, Trainers, for the first check that returns true.
	/// </summary>
	public void CheckTutorials(){
		
		if(_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Train)){
			OnTutorial(true, Tutorial.Tutorials.Train);
		}else if(_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Fight)){
			OnTutorial(true, Tutorial.Tutorials.Fight);
		}else if(_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Inventory)){
			OnTutorial(true, Tutorial.Tutorials.Inventory);
		}else if(_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Trainers)){
			OnTutorial(true, Tutorial.Tutorials.Trainers);
		}
	}
	
	/// <summary>
	/// Each step runs Init before PlayTutorial, and steps not assigned in the inspector are
	/// skipped.
	/// </summary>
	public override void OnTutorial (bool display, Tutorial.Tutorials tutorial)
	{
		if(display){
			if(tutorial == Tutorial.Tutorials.Train && _trainTutorialStep != null){
				_trainTutorialStep.Init();
				_trainTutorialStep.PlayTutorial();
			}if(tutorial == Tutorial.Tutorials.Fight && _fightTutorialStep!= null){
				_fightTutorialStep.Init();
				_fightTutorialStep.PlayTutorial();
			}if(tutorial == Tutorial.Tutorials.Inventory && _inventoryTutorialStep!= null){
				_inventoryTutorialStep.Init();
				_inventoryTutorialStep.PlayTutorial();
			}if(tutorial == Tutorial.Tutorials.Trainers && _STTSTutorialStep!=null){
				// The trainers step plays only for fighters whose league id is above 1.
				if(_gina.selectedFighter.LegalLeagueId > 1){
					_STTSTutorialStep.Init();
					_STTSTutorialStep.PlayTutorial();
				}
			}
		}
	}

	/// <summary>
	/// True only when the fighter's league id is above 1, its style id is below 1, and the Trainers
	/// tutorial check returns false.
	/// </summary>
	private bool CheckTrainerTutorialWasConfirmed(){
		if( _gina.selectedFighter.LegalLeagueId > 1 && _gina.selectedFighter.StyleId < 1 && !_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Trainers) ) return true;
		
		return false;
	}
	
	public void SetAvatar(){
		SetAvatar(_avatarTexture);
	}
	
	/// <summary>
	/// Sets the avatar for Fighters
	/// </summary>
	/// <param name="avatarTexture">Represents how and where is it going to appear the background image</param>
	///
	private void SetAvatar(UITexture avatarTexture){
		_gina.SetAvatar(avatarTexture, _gina.selectedFighter, 0);
		// keepAspectRatio is saved before MakePixelPerfect and written back afterwards, so that
		// call cannot leave it changed; the inspector scale is then applied over the pixel-perfect
		// size.
		UIWidget.AspectRatioSource source = avatarTexture.keepAspectRatio;
		avatarTexture.MakePixelPerfect();
		avatarTexture.keepAspectRatio = source;
		avatarTexture.transform.localScale = _playerAvatarLocalScale;
		
		Vector3 pos = avatarTexture.transform.localPosition;
		// Example: a 4:3 screen (aspect 1.33) centres the avatar at x 0, while 16:9 (1.78) or
		// exactly 1.5 moves it to x 120.
		if(Camera.main.aspect < 1.5f){			
			pos.x = 0;
		}else{
			pos.x = 120;
		}		
		avatarTexture.transform.localPosition = pos;
	}

    /// <summary>
    /// Each bar gets its maximum before its current value, so the value is set against the right
    /// range.
    /// </summary>
    public void UpdateFighterStats(FighterData fd){
		_hpBarProgress.SetMaxValue(fd.MaxHealth);
		_hpBarProgress.SetValue(fd.Health);
		_energyBarProgress.SetMaxValue(fd.MaxEnergy);
		_energyBarProgress.SetValue(fd.Energy);	
		_timeBarProgress.SetMaxValue(fd.MaxTime);
		_timeBarProgress.SetValue(fd.Time);
    }
	#endregion
	
	public void CloseTrainTutorial(){
		_trainTutorialStep.Close();
	}

	public void CloseFightTutorial(){
		_fightTutorialStep.Close();
	}

	
	/// <summary>
	/// Runs only for aspects strictly above 1.5; at 1.5 or below the anchors keep their inspector
	/// values.
	/// </summary>
	private void ChangeBarsAnchor(){
		if(Camera.main.aspect > 1.5f){
						
		_energyBar.leftAnchor.absolute	= 0;
		_energyBar.rightAnchor.absolute	= 0;
		_energyBar.bottomAnchor.absolute	= -54;
		_energyBar.topAnchor.absolute	= -54;
		// ResetAnchors followed by UpdateAnchors makes the widgets re-read the new offsets right
		// away.
		_energyBar.ResetAnchors();
		_energyBar.UpdateAnchors();

		_timeBar.leftAnchor.absolute	= 0;
		_timeBar.rightAnchor.absolute	= 0;
		_timeBar.bottomAnchor.absolute = -54;
		_timeBar.topAnchor.absolute	= -54;
		_timeBar.ResetAnchors();
		_timeBar.UpdateAnchors();

		_hpBar.leftAnchor.absolute	= 2;
		_hpBar.rightAnchor.absolute = 162;
		_hpBar.bottomAnchor.absolute = -284;
		_hpBar.topAnchor.absolute	= -224;
		_hpBar.ResetAnchors();
		_hpBar.UpdateAnchors();
		}
	}	
	
	/// <summary>
	/// Shows the server's daily popup once per distinct message text, using PlayerPrefs to remember
	/// the last one shown.
	/// </summary>
	void ShowDailyMessages(){
		
		
		string message;
		_gina.GameData.DailyMessagesDictionary.TryGetValue("POPUP", out message);
		
		string title;
		_gina.GameData.DailyMessagesDictionary.TryGetValue("TITLE", out title);
		
		
		// With no stored value GetString returns an empty string, so a missing or empty message
		// still differs from it, and the next check suppresses the popup.
		if(PlayerPrefs.GetString("DailyMessages") != message){
			if(!string.IsNullOrEmpty(message)){
				InfoPopupController infoPopup = _gina.mainScene.GetInfoPopUpController();
				InfoPopupView infoPopupView = (InfoPopupView)_gina.mainScene.GetInfoPopUpController().GetView();
				infoPopup.SetInfoTeacher(InfoPopupController.InfoTeacher.TUTORIALTEACHER);
				infoPopupView.SetStatIcon("NONE");
				infoPopup.SetMessage(title,message, false);
				// Stored only after the popup is queued, so the same text is not shown on later
				// home-screen updates.
				PlayerPrefs.SetString("DailyMessages",message);
			}
		}
	}
	
	/// <summary>
	/// Compares the player's daily reward status with the last status saved in PlayerPrefs, which
	/// defaults to 0.
	/// </summary>
	void ShowDailyBonus(){
		int status = _gina.loggedPlayer.DailyRewardStatus;
		if(status != PlayerPrefs.GetInt("DailyStatus")){
			// A nonzero status opens the bonus screen. This method does not save it, so the saved
			// value here changes only when the status is 0.
			if(status != 0){
				DailyBonusScreenController dailyBonus= _gina.mainScene.GetDailyBonuScreenController();
				DailyBonusScreenView dailyBonusView = (DailyBonusScreenView)dailyBonus.GetView();
				dailyBonusView.ShowDailyBonusScreen(status);
			}else{
				PlayerPrefs.SetInt("DailyStatus",status);
			}			
		}
	}
}
