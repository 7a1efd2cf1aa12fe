/*
 * Runs the purchase flow of the trainer meta screen. The view collects a pending style, coaches
 * and trainings with a totalCost, and this controller sends them to the server. On success it
 * applies them to the selected fighter and to the player's cash. It owns warningPopup, which
 * TopBarController also uses for its prompts. ShowConfirmationPopup leads to
 * AcceptTrainingsButtonClick or BackButtonClick, and the server reply arrives in
 * OnSetStyleDataHandler.
 */
using UnityEngine;
using System.Collections;

using com.gardedex.mma.shared.data;

public class TrainerMetaScreenController : Controller {


	private Gina _gina;

	private TrainerMetaScreenView _view;
	private MainScene _ms;

	[SerializeField] public WarningPanel warningPopup;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init(ApplicationController appController)
	{
		base.Init (appController);
		_view = this.GetComponent<TrainerMetaScreenView> ();
		_view.Init ();
		_gina = Gina.Instance;
		_ms = (MainScene)appController;
	}

	public override View GetView()
	{
		return _view;
	}

	/// <summary>
	/// Coroutine that waits for three end-of-frame points before hiding the scene transition panel,
	/// so the panel stays up for three more frames.
	/// </summary>
	internal IEnumerator UpdateViewFinished()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		_ms.HideTransitionPanel();
	}

	public void UnlockView()
	{
		_view.LockInput (false);
	}

	internal void SetData()
	{
		_view.UpdateView();
	}

	public void AcceptTrainingsButtonClick()
	{
		// Cash must be strictly greater than totalCost. With cash equal to the cost, the
		// not-enough-money popup with a bank button is shown instead. Parts that did not change
		// are sent as style -1 or as empty id lists.
		if(_gina.loggedPlayer.BaseCash > _view.totalCost)
		{
			//request api
			ArrayList coachIds = new ArrayList();
			foreach(CoachData curCoach in _view.confirmedCoaches)
			{
				coachIds.Add(curCoach.CoachId);
			}
			ArrayList trainingIds = new ArrayList();
			foreach(TrainingData curTraining in _view.newTranings)
			{
				trainingIds.Add(curTraining.TrainingId);
			}
			SetStyleAndTrainersRequest request = new SetStyleAndTrainersRequest(_gina.selectedFighter.FighterId, _view.wasStyleChange ? _view.confirmedStyle.StyleId : -1, _view.wasTrainersChange ? coachIds : new ArrayList(), _view.wasTrainingChange ? trainingIds : new ArrayList());
			ConnectionManager.Instance.RequestAction(request, OnSetStyleDataHandler);
		}
		else
		{
			warningPopup.ShowConfirmationPopupWithBank(true, null, new EventDelegate.Callback(HidePopup), new EventDelegate.Callback(ShowBank), Localization.Get("MET_TEXT_DONT_HAVE_MONEY") ,false, false);
		}
	}

	public void HidePopup()
	{
		warningPopup.HideConfirmationPopup(true);
	}

	/// <summary>
	/// Opens the money pack shop on tab 0 with preset data, then closes the warning popup.
	/// </summary>
	public void ShowBank()
	{
		_ms.SetMoneyPackShopTab(0);
		_ms.OpenMoneyPackShopPresetData();
		warningPopup.HideConfirmationPopup(true);
	}

	//REQUEST HANDLER
	public void OnSetStyleDataHandler(ActionRequest action, RequestResponse response)
	{
		// On success the pending choices become the old ones and are written into the selected
		// fighter, replacing its trainers and training ids. The cost is subtracted locally before
		// the top bar is refreshed and before UpdateCost recalculates the price, so the amount
		// deducted is the one just paid.
		if(response.IsOK)
		{
			if(_view.wasStyleChange)
			{
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format ("Styles&Trainers:Style:StyleId_{0}", _view.confirmedStyle.StyleId));
			}
			if(_view.wasTrainersChange)
			{
				foreach(CoachData curTrainer in _view.confirmedCoaches)
				{
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("Styles&Trainers:Trainer:TrainerId_{0}", curTrainer.CoachId));
				}
			}
			if(_view.wasTrainingChange)
			{
				foreach(TrainingData curTraining in _view.newTranings)
				{
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent(string.Format("Styles&Trainers:Training:TrainingId_{0}", curTraining.TrainingId));
				}
			}
			
			_view.oldStyle = _view.confirmedStyle;
			_view.oldCoaches = _view.confirmedCoaches;
			
			_view.oldTrainings = _view.newTranings;
			
			_gina.selectedFighter.StyleId = _view.oldStyle.StyleId;
			_gina.selectedFighter.Trainers.Clear();
			foreach(CoachData curCoach in _view.oldCoaches)
			{
				_gina.selectedFighter.Trainers.Add(curCoach);
			}
			_gina.selectedFighter.Trainings.Clear();
			foreach(TrainingData curTraining in _view.newTranings)
			{
				_gina.selectedFighter.Trainings.Add(curTraining.TrainingId);
			}

			_gina.loggedPlayer.BaseCash -= _view.totalCost;

			_gina.mainScene.SetTopBar(_gina.loggedPlayer, _gina.selectedFighter);
			
			_view.SetData(_gina.selectedFighter);
			
			warningPopup.HideConfirmationPopup(true);
			
			_view.ActivateSummaryPanel();
			
			//calculate new price
			_view.UpdateCost();
		}
		else
		{
			// On failure nothing is applied, and the server message is shown with an OK button.
			_gina.mainScene.ShowErrorMessage(response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
		}
	}

	public void ShowConfirmationPopup()
	{
		NGUITools.SetActive(_view.TraningPanel.gameObject, false);
		warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(AcceptTrainingsButtonClick), new EventDelegate.Callback(BackButtonClick), Localization.Get("MET_TEXT_TR_WARNING_DESCRIPTION"), false, false);
	}

	public void BackButtonClick()
	{
		warningPopup.HideConfirmationPopup(true);
		_view.ActivateSummaryPanel();
		_view.UpdateCost();
	}

	/// <summary>
	/// Rebuilding the view from the selected fighter discards the pending choices. BackButtonClick
	/// instead keeps them and returns to the summary.
	/// </summary>
	public void CancelbuttonClick()
	{
		_view.SetData(_gina.selectedFighter);
		warningPopup.HideConfirmationPopup(true);
		_view.ActivateSummaryPanel();
		_view.UpdateCost();
	}
}
