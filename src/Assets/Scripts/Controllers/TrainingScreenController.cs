/*
 * Runs the training screen: Init wires the view and the shared scene, connection and Gina
 * references, and every later method depends on it having run. A train click either shows a "stat
 * maxed" popup or sends an apply-training request for the view's chosen slots, then locks input.
 * The response handler reads the slots and the fighter snapshot saved at click time, opens the
 * training summary, overwrites the selected fighter with the server's data and unlocks input.
 * SetStatMaxed sets a flag that makes the next click with slots show the popup and clear the flag
 * instead of training.
 */
using UnityEngine;
using System.Collections;
using com.gardedex.mma.shared.data;
using GameAnalyticsSDK;

public class TrainingScreenController : Controller
{
    #region View & Singleton References
    private Gina _gina = null;
    private TrainingScreenView _view = null;
    MainScene _ms = null;
    ConnectionManager _cm = null;
    #endregion

    #region Mechanic References
    SlotData[] _slots = null;
    #endregion

    /// <summary>
    /// Snapshot of the selected fighter taken just before the request, so the summary can compare
    /// the old values with the updated ones after the selected fighter is overwritten.
    /// </summary>
    FighterData _beforeTrainingFighterData = new FighterData();
    SlotsCollection _slotsCollection = new SlotsCollection();

    /// <summary>
    /// Set from outside this class and used here only as strings passed to the summary screen.
    /// </summary>
    public int staminaCost { get; set; }
    public int energyCost { get; set; }

	// Use this for initialization
	void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        
    }

    /// <summary>
    /// The cast throws if appController is not a MainScene.
    /// </summary>
    public void Init( ApplicationController appController )
    {
        base.Init(appController);


        _view = GetComponent<TrainingScreenView>();
        _view.Init();

        _gina = Gina.Instance;


        _ms = (MainScene)appController;
        _cm = ConnectionManager.GetInstance();
    }

    public override TrainingScreenView GetView()
    {
        return _view;
    }

    /// <summary>
    /// Coroutine that waits for three end-of-frame points before hiding the transition panel, so
    /// the view's updates have rendered first.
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
        _view.LockInput(false);
    }
    #region View
    internal void SetData()
    {
        _view.UpdateViewBeforeActivate();
        _view.UpdateView();
    }
    #endregion

    #region UI Callbacks


    /// <summary>
    /// Does nothing when no training slots are chosen.
    /// </summary>
    public void OnTrainButtonClick()
    {
        SlotData[] _training;
        _training = _view.GetTrainingSlots();

        if (_training.GetLength(0) != 0 && _statMaxed)
        {
            InfoPopupController infoPopupController = _ms.GetInfoPopUpController();
            InfoPopupView infoPopupView = (InfoPopupView)_ms.GetInfoPopUpController().GetView();
            InfoPopupController.InfoButtonMask buttonMask = new InfoPopupController.InfoButtonMask(false, true, false);

            infoPopupController.SetInfoTeacher(InfoPopupController.InfoTeacher.TRAINER);
            infoPopupView.SetStatIcon(_whichStatMaxed);

            string statName = "";
            
            //Get attribute name
            switch (_whichStatMaxed)
            {
                case FighterData.Attribute.STRENGTH:
                    statName = "MET_TEXT_STRENGTH";
                    break;

                case FighterData.Attribute.DEXTERITY:
                    statName = "MET_TEXT_AGILITY";
                    break;

                case FighterData.Attribute.CONSTITUTION:
                    statName = "MET_TEXT_CARDIO";
                    break;

                case FighterData.Attribute.SPEED:
                    statName = "MET_TEXT_SPEED";
                    break;

                case FighterData.Attribute.STANDUPATTACK:
                    statName = "MET_TEXT_SU_ATK";
                    break;

                case FighterData.Attribute.STANDUPDEFENCE:
                    statName = "MET_TEXT_SU_DEF";
                    break;

                case FighterData.Attribute.ONTHEGROUNDATTACK:
                    statName = "MET_TEXT_OTG_ATK";
                    break;

                case FighterData.Attribute.ONTHEGROUNDDEFENCE:
                    statName = "MET_TEXT_OTG_DEF";
                    break;

                case FighterData.Attribute.GRAPPLING:
                    statName = "MET_TEXT_GRAPPLING";
                    break;

                default:
                    break;
            }

            // Both branches show the same maxed text, but only this one passes the gym-screen
            // scene and the gym-specific message key.
            if (_gina.highestLvlGym.GymId != 5) //If not last gym
            {
                infoPopupController.SetMessage(Localization.Get(statName) + " " + Localization.Get("Met_Text_MAXED") + "!", "MET_TEXT_GYM_MAX_STAT", buttonMask, true, InfoPopupController.Scenes._gymScreen);
            }
            else
            {
                infoPopupController.SetMessage(Localization.Get(statName) + " " + Localization.Get("Met_Text_MAXED") + "!", "MET_TEXT_MAX_STAT", true);
            }
            // Clearing the flag means a second click with the same slots sends the training
            // request, unless SetStatMaxed sets the flag again.
            _statMaxed = false;
        }
        else if (_training.GetLength(0) != 0)
        {
            int fighterId = _gina.selectedFighter.FighterId;
            // Kept in a field because OnTrainingApplyHandler reads it for analytics and for the
            // summary.
            _slots = _view.GetTrainingSlots();
            _beforeTrainingFighterData.CopyValuesFrom(_gina.selectedFighter);

			_slotsCollection.Slots = new System.Collections.ArrayList( _slots );
			
            ApplyTrainingRequest _applyTrainingRequest = new ApplyTrainingRequest(fighterId, _slotsCollection);
            _cm.RequestAction(_applyTrainingRequest, OnTrainingApplyHandler);

			// Input stays locked until OnTrainingApplyHandler runs, which unlocks it on success
			// and on failure.
			_ms.LockInput( true );
        }
    }

    /// <summary>
    /// Callback for the request sent in OnTrainButtonClick, so it depends on _slots and
    /// _beforeTrainingFighterData still holding that click's values.
    /// </summary>
    private void OnTrainingApplyHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            foreach(SlotData slot in _slots)
            {
                // Logs one design event per slot, so a slot with TrainingId 7 logs
                // "Trainings:TrainingId_7".
                GameAnalytics.NewDesignEvent(string.Format("Trainings:TrainingId_{0}", slot.TrainingId));
            }

            ApplyTrainingResponse _data = response as ApplyTrainingResponse;

            FighterData updatedFighter = _data.FighterData;
            ComboData combo = _data.Combo;

            string staminaCostAsString = staminaCost.ToString();
            string energyCostAsString = energyCost.ToString();

            _ms.GoToTrainingSummary(_beforeTrainingFighterData, updatedFighter, staminaCostAsString, energyCostAsString, _slots, combo);

			// Runs after the summary call, so the summary gets the pre-training snapshot as a
			// separate object from the selected fighter.
			_gina.selectedFighter.CopyValuesFrom( updatedFighter );
			_ms.UpdateFighterInfo( updatedFighter );
            _view.ClearTrainings();
        }
        else
        {
            _ms.ShowErrorMessage("Error response on applying trainings:" + '\n' + response.Msg);
        }
		
		_ms.LockInput( false );
    }
    /// <summary>
    /// Written only by SetStatMaxed and read and cleared in OnTrainButtonClick.
    /// </summary>
    bool _statMaxed;
    FighterData.Attribute _whichStatMaxed;

    /// <summary>
    /// Passes the hex's training to the scene, which shows its info panel.
    /// </summary>
    public void OnTrainingHexButtonClick(TrainingData training)
    {
        _ms.ShowTrainingInfoPanel(training);
    }
	
	public void SetStatMaxed( bool statMaxed, FighterData.Attribute maxedAttribute )
	{
		_statMaxed = statMaxed;
		_whichStatMaxed = maxedAttribute;
	}
	
    #endregion
}
