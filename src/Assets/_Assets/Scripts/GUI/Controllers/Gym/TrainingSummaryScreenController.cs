/*
 * Holds the result of a finished training (fighter data from before and after, time and energy
 * spent as strings, and optionally the new slots and combo) and shows it through the attached
 * view. Each SetData overload stores the values first and then asks the view to redraw, and the
 * view reads them back through the getters. Clicking OK hides the screen, passes the post-training
 * data to the main scene and opens the level-up screen when the level changed. Init must run
 * before OK is clicked, since it supplies the scene used for the level-up call.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class TrainingSummaryScreenController : Controller
{

    public TrainingSummaryScreenView _view;

    private FighterData _beforeTrainingFighterData;
    private FighterData _afterTrainingFighterData;
    private MainScene _ms;

    private string _timeSpent;
    private string _energySpent;

    private SlotData[] _slots;
    private ComboData _combo;

    public SlotData[] slots { get{ return _slots; } set{ _slots = value; } }
    public ComboData combo { get { return _combo; } set { _combo = value; } }

    void Awake()
    {     
        // Looked up among this object's children, so the view must sit under the controller in the
        // hierarchy.
        _view = GetComponentInChildren<TrainingSummaryScreenView>();
    }

    void Update()
    {
    }

    public override View GetView()
    {
        return _view;
    }

    public void Init(ApplicationController app)
    {
        base.Init(app);
        // The cast assumes the application controller is the main scene; the stored reference is
        // what OnOKButtonClick uses for the level-up call.
        _ms = (MainScene)app;
    }

    public void SetData(FighterData beforeData, FighterData afterData, string timeSpent, string energySpent)
    {
        NGUITools.SetActive(gameObject, true);
        _beforeTrainingFighterData = beforeData;
        _afterTrainingFighterData = afterData;
        _timeSpent = timeSpent;
        _energySpent = energySpent;
        // The redraw comes after every field is assigned, because the view pulls its values back
        // through the getters below.
        _view.UpdateView();
    }

    /// <summary>
    /// The same as the four-argument overload, but it also replaces slots and combo; the shorter
    /// overload leaves any earlier slots and combo as they were.
    /// </summary>
    public void SetData(FighterData beforeData, FighterData afterData, string timeSpent, string energySpent, SlotData[] newSlots, ComboData newCombo)
    {
        NGUITools.SetActive(gameObject, true);
        _beforeTrainingFighterData = beforeData;
        _afterTrainingFighterData = afterData;
        _timeSpent = timeSpent;
        _energySpent = energySpent;
        _slots = newSlots;
        _combo = newCombo;
        _view.UpdateView();
    }

    public FighterData GetBeforeTrainingData()
    {
        return _beforeTrainingFighterData;
    }

    public FighterData GetAfterTrainingData()
    {
        return _afterTrainingFighterData;
    }

    public string GetTimeSpent()
    {
        return _timeSpent;
    }

    public string GetEnergySpent()
    {
        return _energySpent;
    }

    public void OnOKButtonClick()
    {
        NGUITools.SetActive(gameObject, false);
        Gina.GetInstance().mainScene.UpdateFighterInfo(_afterTrainingFighterData);
        // Any difference in level opens the level-up screen with the new level, for example going
        // from 4 to 5.
        if (_afterTrainingFighterData.Level-_beforeTrainingFighterData.Level != 0)
        {
            _ms.GoToLevelUp(_afterTrainingFighterData.Level);
        }
    }
}
