/*
 * Lets the player plan a gym session by placing trainings into a row of active fields while
 * keeping the planned time and energy cost within the selected fighter's stats. Every drop, swap
 * or removal edits a field's SlotData and then calls UpdateActiveTrainings. That method rebuilds
 * the slot collection, the summed training stats, the costs kept on the controller, the last
 * occupied index and the combo match, all from the fields alone. UpdateViewBeforeActivate clears
 * the old training hexes, reads the gym's limits and rebuilds the hexes in five attribute tabs.
 * UpdateView then resets the plan and activates the first tab a few frames later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;
using System;

public class TrainingScreenView : View {

    private TrainingScreenController _controller;
    private Gina _gina;
    /// <summary>
    /// Index of the last occupied active field, or -1 when none is occupied; UpdateActiveTrainings
    /// sets it, and RemoveTraining and GetTrainingSlots rely on it.
    /// </summary>
    private int _lastTrainingIdx;
    /// <summary>
    /// Start value only; UpdateViewBeforeActivate replaces it with the highest gym's limit.
    /// </summary>
    private int _maxIntensification = 3;
    /// <summary>
    /// Start value only; UpdateViewBeforeActivate replaces it with the highest gym's slot count,
    /// and fields past it are hidden.
    /// </summary>
    private int _slotsCount = 5;

    /// <summary>
    /// Rebuilt from scratch by every UpdateActiveTrainings call, holding the occupied slots in
    /// field order.
    /// </summary>
    private SlotsCollection _activeTrainings = new SlotsCollection();
    /// <summary>
    /// Sum of the base TrainingData of every occupied field, cleared and summed again on each
    /// update and passed to the stat change scroll.
    /// </summary>
    private TrainingData _fullTrainingStats = new TrainingData();

    [SerializeField]
    private List<ActiveTrainingField> _activeTrainingFields;
    [SerializeField]
    private List<Tab> _tabs;
    [SerializeField]
    private MainStatPanel _mainStatPanel;

    [SerializeField]
    private GameObject _trainingHexPrefab;

    [SerializeField]
    private UIButton _trainButton;

    public int activeTrainingsCount { get; set; }

    [SerializeField]
    private List<ComboBookElement> _comboBookElements;

    [SerializeField]
    private ComboList _comboList;
    [SerializeField]
    private UIButton _comboListButton;
    [SerializeField]
    private UISprite[] _arrows;
    [SerializeField]
    private StatChangeScroll _statChangeScroll;

    private int _trainTutorialStep = 0;
    [SerializeField]
    private TutorialStep _tutorial;

    private UIScrollView _scroll;

    /// <summary>
    /// The player's saved combo whose slots match the current plan, or null when none matches.
    /// </summary>
    private ComboData _combo;


    void Awake()
    {
        Init();
    }

    public void Init() 
    {
        _gina = Gina.Instance;
        _controller = GetComponent<TrainingScreenController>();
    }

    void OnDisable()
    {
        // Clears each field's icon, drag state and slot when the screen is disabled; totals are
        // recomputed the next time UpdateActiveTrainings runs.
        foreach (var item in _activeTrainingFields)
        {
            item.SetTrainingIcon((string)null);
            item.SetActiveDragDrop(false);
            item.slot.Clear();
        }
    }

    void Update()
    {
    }

    private void CheckIfNavigationArrowVisible()
    {
        // The up arrow shows once the scroll bar has moved past 5% and the down arrow shows until
        // it reaches 95%; when the content fits, both arrows stay hidden.
        if (_scroll.shouldMoveVertically)
        {
            UIProgressBar bar = _scroll.verticalScrollBar;
            if (bar.value > 0.05f)
            {
                NGUITools.SetActive(_arrows[0].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(_arrows[0].gameObject, false);
            }

            if (bar.value < 0.95f)
            {
                NGUITools.SetActive(_arrows[1].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(_arrows[1].gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(_arrows[0].gameObject, false);
            NGUITools.SetActive(_arrows[1].gameObject, false);
        }
    }

    /// <summary>
    /// Requires _scroll, which is set by ActivateTab.
    /// </summary>
    private void CheckIfVerticalDragAllowed()
    {
        for (int i = 0; i < _scroll.transform.childCount; i++)
        {
            Transform child = _scroll.transform.GetChild(i);
            TrainingHex th = child.GetComponent<TrainingHex>();
            // When the list can scroll, hex drags are restricted to horizontal movement so
            // vertical swipes are left to the scroll view.
            if (_scroll.shouldMoveVertically)
            {
                th.SetDragRestriction(UIDragDropItem.Restriction.Horizontal);
            }
            else
            {
               th.SetDragRestriction(UIDragDropItem.Restriction.None);
            }

        }
    }

    /// <summary>
    /// Places the dropped slot into a field after checking that the extra time and energy still
    /// fit. Dropping the same training onto its own field raises its intensification; dropping a
    /// different one replaces the old training, and only the net cost change is checked. An empty
    /// dropped slot, with intensification -1, clears the field instead.
    /// </summary>
    internal void SetActiveTraining(ActiveTrainingField field, SlotData slot, int intensification = -1, bool comboConstructed = false)
    {
        TrainingData training = _gina.availableTrainingsDict[slot.TrainingId];
        if (training != null)
        {
            float stamina = training.TimeCost;
            float energy = training.EnergyCost;
            InfoPopupController.ItemNeeded item;
            

            if (slot.Intensification != -1)
            {
                string icon = Gina.GetTrainingSpriteName(slot.TrainingComboId);

                // Same training again, so the intensification goes up by one. Costs follow the
                // multipliers used in UpdateActiveTrainings (0.2 at level 1 and 0.5 at level 2),
                // so only the difference is checked. For example, with TimeCost 10 and EnergyCost
                // 10, going to level 1 gives time -2 and energy +2, and going to level 2 gives
                // time -3 and energy +3. Any other level checks the full base cost.
                if (slot.TrainingId == field.slot.TrainingId)
                {
                    int inten = field.slot.Intensification + 1;
                    if (inten == 1)
                    {
                        stamina *= -0.2f;
                        energy *= 0.2f;
                    }
                    else if (inten == 2)
                    {
                        stamina *= -0.3f;
                        energy *= 0.3f;
                    }
                    if (CheckIfStatsRequirementMet((int)stamina, (int)energy, out item))
                    {
                        field.SetIntensification(inten, true);
                        field.SetTrainingIcon(icon);
                    }
                    else
                    {
                        // When a whole combo is being built, a failed step clears every field so
                        // the earlier combo steps do not stay placed.
                        if (comboConstructed)
                        {
                            ClearTrainings();
                        }
                        CallMessagePopup(item);
                        return;
                    }
                } 
                else
                {
                    // The field already holds another training, so its current cost at its own
                    // intensification is subtracted first. For example, a new training costing 10
                    // time and 8 energy replaces one costing 6 time and 5 energy at level 1: 4.8
                    // becomes 4 and 6 stays 6, so the check uses 6 time and 2 energy.
                    if (field.slot.Intensification != -1)
                    {
                        TrainingData t = _gina.availableTrainingsDict[field.slot.TrainingId];
                        float ts = t.TimeCost;
                        float te = t.EnergyCost;

                        if (field.slot.Intensification == 1)
                        {
                            ts *= 0.8f;
                            te *= 1.2f;

                        }else if(field.slot.Intensification == 2)
                        {
                            ts *= 0.5f;
                            te *= 1.5f;
                        }

                        stamina -= (int)ts;
                        energy -= (int)te;
                    }
                    
                    if (CheckIfStatsRequirementMet((int)stamina, (int)energy, out item))
                    {
                        field.SetIntensification(slot.Intensification, true);
                        field.SetTrainingIcon(icon);
                    }
                    else
                    {
                        if (comboConstructed)
                        {
                            ClearTrainings();
                        }
                        CallMessagePopup(item);
                        return;
                    }
                }

                // The slot is written only after the cost check passes; every failing path returns
                // before reaching this point.
                field.slot.TrainingId = slot.TrainingId;
                field.slot.TrainingComboId = slot.TrainingComboId;
                field.SetActiveDragDrop(true);
                UpdateActiveTrainings();
            }
            else
            {
                ResetActiveTraining(field);
            }
        }
    }

    private void CallMessagePopup(InfoPopupController.ItemNeeded _item)
    {
        InfoPopupController popup = _gina.mainScene.GetInfoPopUpController();
        popup.SetInfoTeacher(InfoPopupController.InfoTeacher.TUTORIALTEACHER);
        popup.SetMessageWithNeed(_item,new InfoPopupController.InfoButtonMask(true,true,false),InfoPopupController.Scenes._trainingScreen);
    }

    /// <summary>
    /// Adds the proposed change to the totals already planned on the controller and compares each
    /// result with the fighter's current Time and Energy. Each shortfall flashes its bar label red.
    /// When both fall short, ENERGY_ITEM is the one reported because it is assigned last.
    /// </summary>
    private bool CheckIfStatsRequirementMet(int stamina, int energy, out InfoPopupController.ItemNeeded _itemReturn)
    {
        var stmn = _controller.staminaCost + stamina;
        var nrg = _controller.energyCost + energy;

        FighterData fd = _gina.selectedFighter;
        bool canTrain = true;
        _itemReturn = InfoPopupController.ItemNeeded.NONE;

        if (stmn > fd.Time)
        {
            StartCoroutine(InsuficientStamina());
            canTrain = false;
            _itemReturn = InfoPopupController.ItemNeeded.TIME_ITEM;
        }
        if (nrg > fd.Energy)
        {
            StartCoroutine(InsuficientEnergy());
            canTrain = false;
            _itemReturn = InfoPopupController.ItemNeeded.ENERGY_ITEM;
        }
        return canTrain;      
    }

    /// <summary>
    /// Turns the energy label red for one second; UpdateView sets it back to white in case this
    /// coroutine is stopped partway.
    /// </summary>
    IEnumerator InsuficientEnergy() {
        _mainStatPanel.energyBar._label.color = Color.red;
        yield return new WaitForSeconds (1);
        _mainStatPanel.energyBar._label.color = Color.white;
    }
    IEnumerator InsuficientStamina()
    {
        _mainStatPanel.timeBar._label.color = Color.red;
        yield return new WaitForSeconds(1);
        _mainStatPanel.timeBar._label.color = Color.white;
    }

    /// <summary>
    /// Fields that may take a drop are drawn fully opaque and the rest at 40% alpha. The same flag
    /// is passed to the field's LockInput.
    /// </summary>
    private void SetActiveFieldDropContainer(ActiveTrainingField field, bool active)
    {
        UIWidget widget = field.GetComponent<UIWidget>();
        Color c = widget.color;
        if (active)
        {
            c.a = 1.0f;
        }
        else
        {
            c.a = 0.4f;
        }
        field.LockInput(active);
        widget.color = c;
    }

    /// <summary>
    /// Springs the active tab's list by exactly one hex height, taken from the prefab's widget;
    /// ScrollUp moves the same distance the other way.
    /// </summary>
    public void ScrollDown()
    {
        Vector3 change = new Vector3(0, _trainingHexPrefab.GetComponent<UIWidget>().height, 0);
        change = _scroll.transform.localPosition + change;
        SpringPanel p = SpringPanel.Begin(_scroll.gameObject, change, 10);
        p.onFinished = OnSpringFinished;
    }
    private void OnSpringFinished()
    {
    }

    public void ScrollUp()
    {
        Vector3 change = new Vector3(0, _trainingHexPrefab.GetComponent<UIWidget>().height, 0);
        change = _scroll.transform.localPosition - change;
        SpringPanel p = SpringPanel.Begin(_scroll.gameObject, change, 10);
        p.onFinished = OnSpringFinished;
    }

    /// <summary>
    /// Clears a single field and recomputes all totals, which may lower _lastTrainingIdx.
    /// </summary>
    public void ResetActiveTraining(ActiveTrainingField field)
    {
        field.SetTrainingIcon((string)null);
        field.SetActiveDragDrop(false);
        field.slot.Clear();
        UpdateActiveTrainings();
    }
    /// <summary>
    /// Removes a training and closes the gap by shifting later trainings one field to the left.
    /// Each level copies field i+1 into field i and then recurses on i+1, until the last occupied
    /// field is reached and cleared. For example, with fields 0 to 2 filled, removing field 0 gives
    /// 0←1 and 1←2, then field 2 is cleared and _lastTrainingIdx drops to 1.
    /// </summary>
    public void RemoveTraining(ActiveTrainingField field)
    {
        for (int i = 0; i < _activeTrainingFields.Count; i++)
        {
            if (_activeTrainingFields[i] == field)
            {
                if (_lastTrainingIdx == i)
                {
                    ResetActiveTraining(field);
                    return;
                }
                if (i + 1 < _activeTrainingFields.Count)
                {
                    _activeTrainingFields[i].slot.TrainingId = _activeTrainingFields[i + 1].slot.TrainingId;
                    _activeTrainingFields[i].slot.TrainingComboId = _activeTrainingFields[i + 1].slot.TrainingComboId;
                    _activeTrainingFields[i].slot.Intensification = _activeTrainingFields[i + 1].slot.Intensification;
                    string s = Gina.GetTrainingSpriteName(_activeTrainingFields[i].slot.TrainingComboId);
                    _activeTrainingFields[i].SetTrainingIcon(s);
                    _activeTrainingFields[i].SetIntensification(_activeTrainingFields[i].slot.Intensification, true);
                    RemoveTraining(_activeTrainingFields[i + 1]);
                    UpdateActiveTrainings();
                    return;
                }
            }
        }
        
    }

    /// <summary>
    /// Rebuilds every derived value from the fields, so it must run after any change to a field's
    /// slot.
    /// </summary>
    private void UpdateActiveTrainings()
    {
        _activeTrainings.RemoveAll();
        activeTrainingsCount = 0;
        _controller.staminaCost = 0;
        _controller.energyCost = 0;
        _lastTrainingIdx = -1;
        _fullTrainingStats.ClearTraining();

        for (int i = 0; i < _activeTrainingFields.Count; i++) {
            ActiveTrainingField field = _activeTrainingFields[i];
            if (field.slot.Intensification != -1 && field.slot != null) {
                TrainingData td = _gina.availableTrainingsDict[field.slot.TrainingId];
                _fullTrainingStats += td;

                field.slot.SlotIdx = i;
                _activeTrainings.Add(field.slot);

                float inten = 0.0f;
                if (field.slot.Intensification == 1) {
                    inten = 0.2f;
                }
                if (field.slot.Intensification == 2) {
                    inten = 0.5f;
                }
                // Higher intensification lowers the time cost and raises the energy cost. For
                // example, at level 2 a training costing 10 time and 10 energy counts as 5 time
                // and 15 energy. Each slot is truncated to an int before it is added.
                float sta = td.TimeCost * (1 - inten);
                float ene = td.EnergyCost * (1 + inten);

                _controller.staminaCost += (int)sta;
                _controller.energyCost += (int)ene;
                activeTrainingsCount++;
                _lastTrainingIdx = i;
            }
        }

        // Drops are allowed up to one field past the last occupied one, so trainings stay
        // contiguous. With no trainings, to is 1 and only the first field accepts a drop.
        int to = _lastTrainingIdx + 2;
        for (int i = 0; i < _activeTrainingFields.Count; i++) {
            if (i < to) {
                SetActiveFieldDropContainer(_activeTrainingFields[i], true);
            } else {
                SetActiveFieldDropContainer(_activeTrainingFields[i], false);
            }
        }

        FighterWeightClassData fwd = _gina.GameData.WeightClassesDictionary[_gina.selectedFighter.WeightClassId];
        CheckIfKnownComboSet(_activeTrainings);

        SetTempStatValue();

        _statChangeScroll.UpdateView(_gina.selectedFighter, _fullTrainingStats, _combo, _gina.highestLvlGym.MaxStatValue, fwd.MaxAttribs);
    }

    /// <summary>
    /// Compares the current plan with each saved combo and keeps the last match, or null if none
    /// matches.
    /// </summary>
    private void CheckIfKnownComboSet(SlotsCollection activeTrainings)
    {
        PlayerData player = _gina.loggedPlayer;
        _combo = null;
        for (int i = 0; i < player.CombosCollection.CombosCount; i++)
        {
            ComboData combo = player.CombosCollection.GetComboByIdx(i);
            if (combo.SlotsCollection == activeTrainings)
            {
                _combo = combo;
            }
        }
    }

    /// <summary>
    /// Shows the fighter's energy and time minus the planned costs, so the panel previews what is
    /// left after training.
    /// </summary>
    private void SetTempStatValue()
    {
        FighterData fd = _gina.selectedFighter;
        int en = (int)fd.Energy;
        int st = (int)fd.Time;
        en -= _controller.energyCost;
        st -= _controller.staminaCost;

        _mainStatPanel.UpdateOneValue(MainStatPanel.MainStat.ENERGY, en);
        _mainStatPanel.UpdateOneValue(MainStatPanel.MainStat.TIME, st);
    }

    /// <summary>
    /// The train button is enabled only when time and energy cover the planned costs and at least
    /// one slot is filled.
    /// </summary>
    private bool CheckIfTrainPossible()
    {
        FighterData fd = _gina.selectedFighter;
        int time = (int)fd.Time;
        int en = (int)fd.Energy;

        if (time < _controller.staminaCost || en < _controller.energyCost || _activeTrainings.SlotsCount == 0)
        {
            _trainButton.isEnabled = false;
            return false;
        }
        else
        {
            _trainButton.isEnabled = true;
            return true;
        }
    }

    /// <summary>
    /// Returns new SlotData copies of the occupied fields up to the last index, so changes to the
    /// fields afterwards do not touch the returned array.
    /// </summary>
    public SlotData[] GetTrainingSlots()
    {
        int count = _lastTrainingIdx+1;

        List<SlotData> slots = new List<SlotData>();

        for (int i = 0; i < count; i++) {
            if (_activeTrainingFields[i].slot.Intensification != -1) {
                SlotData newSlot = new SlotData ();
                SlotData oldSlot = _activeTrainingFields [i].slot;
                newSlot.Intensification = oldSlot.Intensification;
                newSlot.SlotIdx = oldSlot.SlotIdx;
                newSlot.TrainingId = oldSlot.TrainingId;
                newSlot.TrainingComboId = oldSlot.TrainingComboId;
                slots.Add(newSlot);
            }
        }
       
        return slots.ToArray();
    }

    #region Callbacks
    public int[] GetTrainings()
    {
        // The array is sized from activeTrainingsCount, so the number of fields with an enabled
        // icon must not exceed that count, or the write below runs past the end.
        int[] trainings = new int[activeTrainingsCount];

        int idx = 0;
        foreach (ActiveTrainingField field in _activeTrainingFields)
        {
            if (field.GetIcon().enabled)
            {
                trainings[idx] = field.slot.TrainingId;
                idx++;
            }
        }

        return trainings;
    }

    public override void LockInput(bool lockInput)
    {
    }

    /// <summary>
    /// Rebuilds the plan from a saved combo, placing slot i into field i with comboConstructed set.
    /// A failed cost check therefore clears all fields and shows the need popup. Extra combo slots
    /// beyond the number of fields are ignored.
    /// </summary>
    public void SetCombo(ComboData combo)
    {
        ClearTrainings();
        for (int i = 0; i < _activeTrainingFields.Count; i++)
        {
            _activeTrainingFields[i].SetTrainingIcon((string)null);

            if (i < combo.SlotsCollection.SlotsCount)
            {
                SetActiveTraining(_activeTrainingFields[i], combo.SlotsCollection.GetSlotByIdx(i), -1,true);
            }
        }
        _comboList.Hide();
    }
    #endregion

    #region  Overrides

    public override void UpdateView()
    {
        _gina.actualView = this;
        UpdateFighterStats(_gina.selectedFighter);

        // On the first show after the hexes were rebuilt, the first tab is activated two frames
        // later, which also signals the controller that the view finished updating.
        if (_firstViewAfterCreation)
        {
            StartCoroutine(LateActivateTab(_tabs[0], 2));
        }
        _firstViewAfterCreation = false;
        ClearTrainings();
        UpdateActiveTrainings();
        PlayerData player = _gina.loggedPlayer;

        // The combo list button only appears when the player has at least one saved combo.
        if (player.CombosCollection.CombosCount > 0)
        {
            NGUITools.SetActive(_comboListButton.gameObject, true);
            _comboList.selectedPage = 0;
            _comboList.UpdateView();
        }
        else
        {
            NGUITools.SetActive(_comboListButton.gameObject, false);
        }

        StartCoroutine(LatePlayTutorial(2));
        _mainStatPanel.energyBar._label.color = Color.white;
        _mainStatPanel.timeBar._label.color = Color.white;
    }

    /// <summary>
    /// Waits the given number of frames before checking the tutorial, so it runs after the view has
    /// been laid out.
    /// </summary>
    IEnumerator LatePlayTutorial(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        if (_tutorial != null)
        {
            if (_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Train))
            {
                _tutorial.SetAlreadyPlayed(false);
                _tutorial.PlayTutorialOnce();
            }
        }
    }

    public override void OnTutorial(bool display, Tutorial.Tutorials tutorial)
    {
        
    }

    public void ClearTrainings()
    {
        foreach (var field in _activeTrainingFields)
        {
            ResetActiveTraining(field);
        }
    }
    #endregion

    /// <summary>
    /// Prepares the screen before it is shown: it destroys the old hexes in every tab, refreshes
    /// the training collection and builds new hexes. It also reads the max intensification and slot
    /// count from the highest gym. It sets _firstViewAfterCreation so that UpdateView activates the
    /// first tab later.
    /// </summary>
    public void UpdateViewBeforeActivate()
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            for (int j = 0; j < _tabs[i].panelToActivate.transform.childCount; j++)
            {
                GameObject go = _tabs[i].panelToActivate.transform.GetChild(j).gameObject;
                Destroy(go);
            }
        }

        // Passes true when the Train bit is not set in the player's tutorial mask, and false once
        // it is set.
        if (!((_gina.loggedPlayer.Tutorial & (int)Tutorial.Tutorials.Train) == (int)Tutorial.Tutorials.Train))
        {
            _gina.UpdateTrainingCollection(true);
        }
        else
        {
            _gina.UpdateTrainingCollection(false);
        }

        CreateTrainingBars();
        _firstViewAfterCreation = true;

        // Makes sure a highest gym exists before its limits are read below.
        if (_gina.highestLvlGym == null) _gina.SetHighestLvlGym(null);
        _maxIntensification = _gina.highestLvlGym.MaxIntensification;
        _slotsCount = _gina.highestLvlGym.SlotsCount;
        for (int i = 0; i < _activeTrainingFields.Count; i++)
        {
            _activeTrainingFields[i].SetMaxIntensification(_maxIntensification);
            if (i < _slotsCount)
            {
                NGUITools.SetActive(_activeTrainingFields[i].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(_activeTrainingFields[i].gameObject, false);
            }
        }
    }

    public void UpdateFighterStats(FighterData fd)
    {
        _mainStatPanel.UpdateValues(fd);
        SetTempStatValue();
    }

    /// <summary>
    /// Waits the given frames, activates the tab, then starts the controller's UpdateViewFinished
    /// coroutine.
    /// </summary>
    public IEnumerator LateActivateTab(Tab tabToActivate, int frames) {
        for (int i = 0; i < frames; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        ActivateTab(tabToActivate);

        StartCoroutine(_controller.UpdateViewFinished());
    }

    /// <summary>
    /// Only the matching tab is activated. Its scroll view is reset and stored in _scroll, which
    /// the arrow, drag and scroll methods all read.
    /// </summary>
    public void ActivateTab(Tab tabToActivate, bool changeTraining = true)
    {
        foreach (Tab tab in _tabs)
        {
            if (tab == tabToActivate)
            {
                tab.ActivateTab(true);
                UIScrollView ui = tab.GetComponentInChildren<UIScrollView>();
                ui.ResetPosition();
                _scroll = ui;
                CheckIfVerticalDragAllowed();
            }
            else
            {
                tab.ActivateTab(false);
            }
        }
    }

    /// <summary>
    /// Builds one hex per training in every tab whose attribute it raises. Tabs 0 to 3 are for
    /// strength, dexterity, constitution and speed, and tab 4 is for any of the five fighting
    /// skills. A training that raises several attributes therefore appears in several tabs.
    /// Afterwards each tab's grid uses the prefab height as its cell height and is repositioned.
    /// </summary>
    public void CreateTrainingBars()
    {
        BetterList<GameObject> created = new BetterList<GameObject>();

        for (int i = _gina.availableTrainings.Count-1; i >= 0; i--)
        {
            created.Clear();
            GameObject go = null;

            TrainingData td = _gina.availableTrainings[i];

            #region Attribs
            if (td.Attribs.Strength > 0)
            {
                go = InstantiateTrainingBar(_tabs[0]);
                go.GetComponent<TrainingHex>().Init(td,GetController() ,"OnTrainingHexButtonClick");
                created.Add(go);
            }
            if (td.Attribs.Dexterity > 0)
            {
                go = InstantiateTrainingBar(_tabs[1]);
                go.GetComponent<TrainingHex>().Init(td, GetController(), "OnTrainingHexButtonClick");
                created.Add(go);
            }
            if (td.Attribs.Constitution > 0)
            {
                go = InstantiateTrainingBar(_tabs[2]);
                go.GetComponent<TrainingHex>().Init(td, GetController(), "OnTrainingHexButtonClick");
                created.Add(go);
            }
            #endregion
            #region Skills
            if (td.Attribs.Speed > 0)
            {
                go = InstantiateTrainingBar(_tabs[3]);
                go.GetComponent<TrainingHex>().Init(td, GetController(), "OnTrainingHexButtonClick");
                created.Add(go);
            }
            if (td.Attribs.StandUpDefence > 0 ||
                td.Attribs.StandUpAttack > 0 ||
                td.Attribs.OnTheGroundDefence > 0 ||
                td.Attribs.OnTheGroundAttack > 0 ||
                td.Attribs.Grappling > 0)
            {
                go = InstantiateTrainingBar(_tabs[4]);
                go.GetComponent<TrainingHex>().Init(td, GetController(), "OnTrainingHexButtonClick");
                created.Add(go);
            }
            #endregion

            
        }

        for (int i = 0; i < _tabs.Count; i++)
        {
            // The true argument includes inactive children, so grids in tabs that are currently
            // hidden are also found.
            UIGrid grid = _tabs[i].GetComponentsInChildren<UIGrid>(true)[0];
            grid.cellHeight = _trainingHexPrefab.GetComponent<UIWidget>().localSize.y;
            grid.Reposition();
            grid.repositionNow = true;
            UIScrollView scroll = _tabs[i].GetComponentsInChildren<UIScrollView>(true)[0];
            scroll.ResetPosition();
        }
    }

     /// <summary>
     /// With criteria 0, a hex is disabled if it trains any stat that is already at the gym
     /// maximum. With criteria 1, it is disabled only when every stat it trains is at the maximum.
     /// </summary>
     private void CheckTrainingHex(TrainingHex trainingHex, BaseAttribsHandlerData _stats, int _criteria)
     {    
         BaseAttribsHandlerData _statsToBlock = RecognizeStatsToBlock();

         if (_criteria == 0)
         {
             CheckTrainingHexWithBlockAllCriteria(trainingHex, _stats, _statsToBlock);
         }
         else if (_criteria == 1)
         {
             if (CheckTrainingHexWithOnlyOneCriteria(_stats, _statsToBlock))
             {
                 trainingHex.Disable();
             }
         }
     }

     private void CheckTrainingHexWithBlockAllCriteria(TrainingHex trainingHex, BaseAttribsHandlerData _stats, BaseAttribsHandlerData _BlockedStats)
     {
         if (_BlockedStats.Strength == 1 && _stats.Strength != 0) {
             trainingHex.Disable ();
         }
         if (_BlockedStats.StandUpDefence == 1 && _stats.StandUpDefence != 0)
         {
             trainingHex.Disable ();
         }
         if (_BlockedStats.StandUpAttack == 1 && _stats.StandUpAttack != 0)
         {
             trainingHex.Disable ();
         }
         if (_BlockedStats.Speed == 1 && _stats.Speed != 0)
         {
             trainingHex.Disable ();
         }
         if (_BlockedStats.OnTheGroundDefence == 1 && _stats.OnTheGroundDefence != 0)
         {
             trainingHex.Disable();
         }
         if (_BlockedStats.OnTheGroundAttack == 1 && _stats.OnTheGroundAttack != 0)
         {
             trainingHex.Disable ();
         }
         if (_BlockedStats.Grappling == 1 && _stats.Grappling != 0)
         {
             trainingHex.Disable ();
         }
         if (_BlockedStats.Dexterity == 1 && _stats.Dexterity != 0)
         {
             trainingHex.Disable ();
         }
         if (_BlockedStats.Constitution == 1 && _stats.Constitution != 0)
         {
             trainingHex.Disable ();
         }
     }

     /// <summary>
     /// Zeros each blocked stat on the passed object itself and returns true when nothing remains.
     /// For example, a hex training Strength and Speed with only Strength maxed keeps Speed, so it
     /// returns false.
     /// </summary>
     private bool CheckTrainingHexWithOnlyOneCriteria(BaseAttribsHandlerData _stats, BaseAttribsHandlerData _BlockedStats)
     {
         bool activator = true;
         if (_BlockedStats.Strength == 1 && _stats.Strength != 0)
         {
             _stats.Strength = 0;
         }
         if (_BlockedStats.Dexterity == 1 && _stats.Dexterity != 0)
         {
             _stats.Dexterity = 0;
         }
         if (_BlockedStats.Constitution == 1 && _stats.Constitution != 0)
         {
             _stats.Constitution = 0;
         }
         if (_BlockedStats.Speed == 1 && _stats.Speed != 0)
         {
             _stats.Speed = 0;
         }
         if (_BlockedStats.StandUpDefence == 1 && _stats.StandUpDefence != 0)
         {
             _stats.StandUpDefence = 0;
         }
         if (_BlockedStats.StandUpAttack == 1 && _stats.StandUpAttack != 0)
         {
             _stats.StandUpAttack = 0;
         }
         if (_BlockedStats.OnTheGroundDefence == 1 && _stats.OnTheGroundDefence != 0)
         {
             _stats.OnTheGroundDefence = 0;
         }
         if (_BlockedStats.OnTheGroundAttack == 1 && _stats.OnTheGroundAttack != 0)
         {
             _stats.OnTheGroundAttack = 0;
         }
         if (_BlockedStats.Grappling == 1 && _stats.Grappling != 0)
         {
             _stats.Grappling = 0;
         }

         if (_stats.Strength == 0 && _stats.Dexterity == 0 && _stats.Constitution == 0 && 
             _stats.Speed == 0 && _stats.StandUpDefence == 0 && _stats.StandUpAttack == 0 && 
             _stats.OnTheGroundDefence == 0 && _stats.OnTheGroundAttack == 0 && 
             _stats.Grappling == 0)
         {
             return activator = true;
         }
         else
         {
             return activator = false;
         }
     }

     /// <summary>
     /// Marks with 1 each fighter attribute at or above the highest gym's MaxStatValue; other
     /// attributes stay at their default.
     /// </summary>
     private BaseAttribsHandlerData RecognizeStatsToBlock()
     {
         FighterData fighterData = _gina.selectedFighter;
         int FighterStatsMaximumValue = _gina.highestLvlGym.MaxStatValue;
         BaseAttribsHandlerData _statsToBlock = new BaseAttribsHandlerData();
         if (fighterData.Attribs.Strength >= FighterStatsMaximumValue)
         {
             _statsToBlock.Strength = 1;
         }
         if (fighterData.Attribs.Dexterity >= FighterStatsMaximumValue)
         {
             _statsToBlock.Dexterity = 1;
         }
         if (fighterData.Attribs.Constitution >= FighterStatsMaximumValue)
         {
             _statsToBlock.Constitution = 1;
         }
         if (fighterData.Attribs.Grappling >= FighterStatsMaximumValue)
         {
             _statsToBlock.Grappling = 1;
         }
         if (fighterData.Attribs.OnTheGroundAttack >= FighterStatsMaximumValue)
         {
             _statsToBlock.OnTheGroundAttack = 1;
         }
         if (fighterData.Attribs.OnTheGroundDefence >= FighterStatsMaximumValue)
         {
             _statsToBlock.OnTheGroundDefence = 1;
         }
         if (fighterData.Attribs.Speed >= FighterStatsMaximumValue)
         {
             _statsToBlock.Speed = 1;
         }
         if (fighterData.Attribs.StandUpAttack >= FighterStatsMaximumValue)
         {
             _statsToBlock.StandUpAttack = 1;
         }
         if (fighterData.Attribs.StandUpDefence >= FighterStatsMaximumValue)
         {
             _statsToBlock.StandUpDefence = 1;
         }
         return _statsToBlock;
     }

     /// <summary>
     /// Swaps the trainings of two fields after a drag, moving container1's training into
     /// container2. If container2 was empty, container1 is removed instead of receiving anything.
     /// </summary>
     internal void ChangeTrainings(ActiveTrainingField container1, ActiveTrainingField container2)
     {
         SlotData _tempSlot = new SlotData();
         _tempSlot.Intensification = container2.slot.Intensification;
         _tempSlot.TrainingId = container2.slot.TrainingId;
         _tempSlot.TrainingComboId = container2.slot.TrainingComboId;

         string temp = Gina.GetTrainingSpriteName(container1.slot.TrainingComboId);
         string temp2 = Gina.GetTrainingSpriteName(container2.slot.TrainingComboId);

         container2.ResetContainerPosition();
         container2.SetTrainingIcon(temp);
         container2.slot.Intensification = container1.slot.Intensification;
         container2.slot.TrainingId = container1.slot.TrainingId;
         container2.slot.TrainingComboId = container1.slot.TrainingComboId;
         container2.SetIntensification(container2.slot.Intensification, false);
         // Runs before container1 changes, so _lastTrainingIdx already counts container2 as
         // occupied when RemoveTraining reads it. For example, dragging field 0 onto an empty
         // field 1 shifts the training back into field 0 and clears field 1.
         UpdateActiveTrainings();

         if (_tempSlot.Intensification > -1)
         {
             container1.ResetContainerPosition();
             container1.SetTrainingIcon(temp2);
             container1.slot.TrainingId = _tempSlot.TrainingId;
             container1.slot.TrainingComboId = _tempSlot.TrainingComboId;
             container1.slot.Intensification = _tempSlot.Intensification;
             container1.SetIntensification(container1.slot.Intensification, false);
         }
         else
         {
             // Removing container1 also shifts any later trainings left, closing the gap.
             RemoveTraining(container1);
         }
         // Drag-and-drop is enabled only on fields that end up holding a training.
         if (container1.slot.Intensification >= 0)
         {
             container1.SetActiveDragDrop(true);
         }
         else
         {
             container1.SetActiveDragDrop(false);
         }
         if (container2.slot.Intensification >= 0)
         {
             container2.SetActiveDragDrop(true);
         }
         else
         {
             container2.SetActiveDragDrop(false);
         }

         // Recomputes totals again after container1 has changed.
         UpdateActiveTrainings();

     }


     internal TrainingScreenController GetController()
     {
         return _controller;
     }

    /// <summary>
    /// Set by UpdateViewBeforeActivate and cleared by UpdateView after the first show schedules the
    /// tab activation.
    /// </summary>
    public bool _firstViewAfterCreation { get; set; }
    #region _Instantiates_
    private GameObject InstantiateTrainingBar(Tab parentTab)
    {
        // Adds the hex prefab as a child of the tab's panel, which is the panel
        // UpdateViewBeforeActivate empties and CreateTrainingBars refills.
        return NGUITools.AddChild(parentTab.panelToActivate.gameObject, _trainingHexPrefab);
    }
    #endregion

}
