/*
 * Drives a training-selection screen built from a grid of available training hexes and a row of
 * active training slots. SetData loads the available trainings, and SetSelectedTrainings or
 * SetActiveTraining fill the slots and rebuild _selectedTrainingList. Every rebuild of the grid,
 * through SetAllCategory or UpdateTrainingList, lists only available trainings whose TrainingId is
 * not already selected, so a training appears in one area at a time. After a slot changes,
 * SetActiveTraining hands a copy of the selection to the view so it can recompute cost. Awake runs
 * Init so _gina and _selectedTrainingList exist before the other methods use them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using com.gardedex.mma.shared.data;

public class TrainingSelectionPanel : MonoBehaviour 
{
    /// <summary>
    /// Walked in list order by ClearSlots and SetAvaiableSlots; SetAvaiableSlots indexes it
    /// directly, so its count argument must not exceed this list's Count.
    /// </summary>
    [SerializeField]
    List<ActiveTrainingField> _trainingsSlots;
    [SerializeField]
    private GameObject _availableTrainingsContainer;
    [SerializeField]
    private GameObject _activeTrainingsContainer;
    [SerializeField]
    private GameObject _trainingHexPrefab;
    [SerializeField]
    private GameObject _dragAndDropPanel;
    [SerializeField]
    private GameObject _helperColider;
    /// <summary>
    /// Null until SetData runs; while it is null, SetAllCategory and UpdateTrainingList build no
    /// hexes.
    /// </summary>
    List<TrainingData> _availableTrainingList;
    /// <summary>
    /// Trainings currently placed in slots, used to leave those trainings out of the available
    /// grid; it is rebuilt from scratch rather than edited in place.
    /// </summary>
    public List<TrainingData> _selectedTrainingList;


    [SerializeField]
    private TrainingInfoSmallPopup _popupScript;
    [SerializeField]
    private ScrollViewScaleCenteredChild _scaleCenteredChild;

    [SerializeField]
    private TrainerMetaScreenView _view;


    private CoachData _selectedCoach;

    private Gina _gina;

    void Awake()
    {
        Init();
    }

    void Update()
    {

    }

    private void Init()
    {
        _gina = Gina.Instance;
        if(_selectedTrainingList == null)
        {
            _selectedTrainingList = new List<TrainingData>();
        }
    }


    /// <summary>
    /// categoryName is fixed to "All", so CheckTrainingToCategory always passes and the filter only
    /// drops selected trainings. For example, with available ids 1, 2, 3 and id 2 selected, hexes
    /// are built for 1 and 3.
    /// </summary>
    private void OnCategoryChange()
    {
        string categoryName = "All";

        List<TrainingData> availableHexList = new List<TrainingData>();

        if (_availableTrainingList != null)
        {
            foreach (TrainingData td in _availableTrainingList)
            {            
                if(CheckTrainingToCategory(categoryName, td) && _selectedTrainingList.Where((x) => x.TrainingId == td.TrainingId).FirstOrDefault() == null)
                {
                    availableHexList.Add(td);
                }
            }
            GenerateTreningHex(availableHexList);
        }
    }

    public void SetAllCategory() 
    {
        List<TrainingData> availableHexList = new List<TrainingData>();
        
        if (_availableTrainingList != null)
        {
            foreach (TrainingData td in _availableTrainingList)
            {            
                if(CheckTrainingToCategory("All", td) && _selectedTrainingList.Where((x) => x.TrainingId == td.TrainingId).FirstOrDefault() == null)
                {
                    availableHexList.Add(td);
                }
            }
            GenerateTreningHex(availableHexList);
        }
    }

    /// <summary>
    /// A named category matches when its attribute is above zero, and MartialArts matches if any of
    /// its five combat attributes is. "All" and any unrecognised name match every training.
    /// </summary>
    private bool CheckTrainingToCategory(string categoryName, TrainingData td)
    {
        switch(categoryName)
        {
            case "All":
                return true;
            case "Strenght":
                return td.Attribs.Strength > 0;
            case "Agility":
                return td.Attribs.Dexterity > 0;
            case "Cardio":
                return td.Attribs.Constitution > 0;
            case "Speed":
                return td.Attribs.Speed > 0;
            case "MartialArts":
                return (td.Attribs.Grappling > 0 || td.Attribs.OnTheGroundAttack > 0 || td.Attribs.OnTheGroundDefence > 0 || td.Attribs.StandUpAttack > 0 || td.Attribs.StandUpDefence > 0);
            default:
                return true;
        }
    }

    public void Disable()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void SetDescription()
    {

    }

    /// <summary>
    /// Replaces the available list without rebuilding the grid, so SetAllCategory or
    /// UpdateTrainingList must follow. The foreach casts each ArrayList element to TrainingData, so
    /// any other element type throws InvalidCastException.
    /// </summary>
    public void SetData(ArrayList trainings)
    {
        _availableTrainingList = new List<TrainingData>();
        foreach (TrainingData training in trainings)
        {
            _availableTrainingList.Add(training);
        }

        NGUITools.SetActive(_popupScript.gameObject, false);
    }

    /// <summary>
    /// Fills the i-th child of _activeTrainingsContainer from trainings[i]. Entries past the number
    /// of children still join _selectedTrainingList but get no slot, and null entries are added to
    /// the list while their slot stays empty.
    /// </summary>
    public void SetSelectedTrainings(List<TrainingData> trainings)
    {
        ClearSlots();
        var slotList = new List<GameObject>();

        foreach (Transform childTransform in _activeTrainingsContainer.transform)
        {
            slotList.Add(childTransform.gameObject);
        }

        _selectedTrainingList.Clear();

        for (int i = 0; i < trainings.Count; i++)
        {
            var training = trainings[i];
            _selectedTrainingList.Add(training);

            if (i < slotList.Count)
            {
                ActiveTrainingField field = slotList[i].GetComponent<ActiveTrainingField>();

                if (training != null)
                {
                    var iconName = Gina.GetTrainingSpriteName(training.TrainingComboId);
                    field.SetTrainingIcon(iconName);
                    field.slot.TrainingId = training.TrainingId;
                    field.slot.TrainingComboId = training.TrainingComboId;
                }
            }
        }
    }

    public void UpdateTrainingList()
    {
        OnCategoryChange();
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the old hexes still count during the
    /// first RepositionGrid. When the object is active, the grid is positioned again at end of
    /// frame, after they are gone. Unity cannot start a coroutine on an inactive object, so in that
    /// case the grid is repositioned at once.
    /// </summary>
    public void GenerateTreningHex(List<TrainingData> trainings)
    {
        GameObject bar = null;
        var slotList = new List<GameObject>();

        foreach (Transform childTransform in _availableTrainingsContainer.transform)
        {
            slotList.Add(childTransform.gameObject);
        }

        slotList.ForEach(child => Destroy(child));
        
        RepositionGrid();
        foreach (TrainingData td in trainings)
        {
            bar = InstantiateTrainingBar(_availableTrainingsContainer);
            // Each hex gets this panel and the name of the click handler below, which opens the
            // info popup for that training.
            bar.GetComponent<TrainingHex>().Init(td, this, "OnTrainingHexButtonClick");

        }

        if(this.gameObject.activeSelf)
        {
            StartCoroutine(LateRepositionGrid());
        }
        else
        {
            RepositionGrid();
        }
    }

    public IEnumerator LateRepositionGrid()
    {
        yield return new WaitForEndOfFrame();
        RepositionGrid();
    }

    public void RepositionGrid()
    {
        UIGrid grid = _availableTrainingsContainer.GetComponent<UIGrid>();
        grid.Reposition();

        // This forces the grid to recalculate its position based on its parent panel
        // and prevents it from starting the with temporary active items 
        grid.repositionNow = true;

        // Resets the scroll view so the rebuilt list starts from its first position.
        UIScrollView view = _availableTrainingsContainer.GetComponent<UIScrollView>();
        view.ResetPosition();
    }

    public void OnTrainingHexButtonClick(TrainingData training)
    {
        _popupScript.SetTrainingInfo(training);
    }

    /// <summary>
    /// Waits until the end of the frame, so this frame's layout changes are applied before the
    /// scroll helper is initialised and centred with a null target.
    /// </summary>
    public IEnumerator DelayedCenterOnMostLeft()
    {
        yield return new WaitForEndOfFrame();
        _scaleCenteredChild.Init();
        _scaleCenteredChild.InstantCenterOn(null);
    }

    /// <summary>
    /// Also turns drag-and-drop off on every slot, so SetAvaiableSlots has to run afterwards to
    /// make the usable slots accept drops again.
    /// </summary>
    public void ClearSlots()
    {
        if (_selectedTrainingList == null)
        {
            _selectedTrainingList = new List<TrainingData>();
        }

        _selectedTrainingList.Clear();

        foreach (ActiveTrainingField field in _trainingsSlots)
        {
            field.SetTrainingIcon((string)null);
            field.SetActiveDragDrop(false);
            field.slot.Clear();
        }
    }

    /// <summary>
    /// With count 2 and four slots, slots 0 and 1 get full alpha and drag-and-drop. Slots 2 and 3
    /// get alpha 0.4, lose drag-and-drop and have their slot data and icon cleared.
    /// </summary>
    public void SetAvaiableSlots(int count)
    {
        for (int i = 0; i < count; i++)
        {
            SetActiveFieldDropContainer(_trainingsSlots[i], true);
            _trainingsSlots[i].SetActiveDragDrop(true);
        }

        for (int i = count; i < _trainingsSlots.Count; i++)
        {
            SetActiveFieldDropContainer(_trainingsSlots[i], false);
            _trainingsSlots[i].SetActiveDragDrop(false);

            _trainingsSlots[i].slot.Clear();
            _trainingsSlots[i].SetTrainingIcon((string)null);
        }
    }

    /// <summary>
    /// Alpha 1 marks a usable slot and 0.4 a dimmed one, and the same flag is passed to LockInput.
    /// </summary>
    private void SetActiveFieldDropContainer(ActiveTrainingField field, bool active)
    {
        UIWidget w = field.GetComponent<UIWidget>();
        Color c = w.color;

        if (active)
        {
            c.a = 1f;
        }
        else
        {
            c.a = 0.4f;
        }

        field.LockInput(active);
        w.color = c;
    }

    private GameObject InstantiateTrainingBar(GameObject parent)
    {
        GameObject newBar = NGUITools.AddChild(parent, _trainingHexPrefab);
        // Hexes are shown at 0.8 of the prefab's scale.
        newBar.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        return newBar;
    }

    /// <summary>
    /// The field is written only when the slot's training is in the available list and its
    /// Intensification is not -1. The selection is then rebuilt from every ActiveTrainingField
    /// under _activeTrainingsContainer in child order, skipping ids not found among the available
    /// trainings. Finally the grid is rebuilt so a newly slotted training leaves it.
    /// </summary>
    internal void SetActiveTraining(ActiveTrainingField field, SlotData slot, int intensification = -1, bool comboConstructed = false)
    {
        var training = _availableTrainingList.Where((x) => x.TrainingId == slot.TrainingId).FirstOrDefault();

        if (training != null && slot.Intensification != -1)
        {
            var iconName = Gina.GetTrainingSpriteName(slot.TrainingComboId);
            field.SetTrainingIcon(iconName);
            field.slot.TrainingId = slot.TrainingId;
            field.slot.TrainingComboId = slot.TrainingComboId;
        }

        var slotList = new List<GameObject>();

        foreach (Transform childTransform in _activeTrainingsContainer.transform)
        {
            slotList.Add(childTransform.gameObject);
        }

        _selectedTrainingList.Clear();

        foreach (GameObject child in slotList)
        {
            ActiveTrainingField tempField = child.GetComponentInChildren<ActiveTrainingField>();

            if (tempField != null)
            {

                var td = _availableTrainingList.Where((x) => x.TrainingId == tempField.slot.TrainingId).FirstOrDefault();
                if(td != null)
                    _selectedTrainingList.Add(td);
            }
        }

        _view.newTranings.Clear();
        // A new list is assigned, so later changes to _selectedTrainingList do not reach the
        // view's list.
        _view.newTranings = new List<TrainingData>(_selectedTrainingList);
        _view.UpdateCost();
        UpdateTrainingList();
    }

    public void ActiveTrainingFieldButtonClick(ActiveTrainingField field)
    {
        if(field != null)
        {
            // A disabled field shows the localised error, yet execution continues and the
            // training's info popup can still open.
            if (!field.isEnabled) 
            {
                _gina.mainScene.ShowErrorMessage(Localization.Get("MET_TEXT_NEED_UPDATE_GYM"), ErrorScreenController.BUTTON_OK, null, null, null);

            }

            var td = _availableTrainingList.Where((x) => x.TrainingId == field.slot.TrainingId).FirstOrDefault();
            if(td != null)
            {
                _popupScript.SetTrainingInfo(td);
            }
        }
    }

    public CoachData SelectedCoach
    {
        get
        {
            return _selectedCoach;
        }
        set
        {
            _selectedCoach = value;

        }
    }
}
