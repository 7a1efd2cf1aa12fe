/*
 * Runs the screen where the selected fighter's style, coaches and trainings are changed.
 * UpdateView calls InitData, which calls SetData to take the fighter's current style, coaches and
 * trainings as "old" snapshots and copy them into the working lists (confirmedStyle,
 * confirmedCoaches, newTranings). Panel actions such as AcceptStyle, AddCoach, RemoveCoach and
 * RemoveAllCoaches edit only the working lists and then call UpdateCost, which compares them with
 * the snapshots and charges each changed category once. ActivatePanel keeps exactly one of the
 * four panels visible. Init must run before UpdateView, because it sets _gina and _controller.
 */
using com.gardedex.mma.shared.data;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrainerMetaScreenView : View
{
    public StyleSelectionPanel StylePanel;
    public CoachSelectionPanel CoachPanel;
    public TrainingSelectionPanel TraningPanel;

    [SerializeField]
    private GameObject _summaryPanel;

    [SerializeField]
    private UITexture selectedStyleTexture;

    [SerializeField]
    private UILabel selectedSlotNameLabel;

    [SerializeField]
    private List<UILabel> totalCostLabels;

    [SerializeField]
    private List<TrainerSlot> coachesSlots;

    private StylesData stylesData;

    /// <summary>
    /// Taken from the fighter in SetData. UpdateCost compares it with confirmedStyle by reference.
    /// </summary>
    public StyleData oldStyle;
    private TrainerSlot selectedSlot;

    public StyleData confirmedStyle;
    /// <summary>
    /// Indexed by trainer slot position. An entry whose CoachId is 0 marks an emptied slot, so the
    /// indexes stay aligned with coachesSlots.
    /// </summary>
    public List<CoachData> confirmedCoaches;
    public List<CoachData> oldCoaches;
    public List<TrainingData> oldTrainings;
    /// <summary>
    /// Working copy of oldTrainings. Removals edit this list only, so UpdateCost can still compare
    /// against the snapshot.
    /// </summary>
    public List<TrainingData> newTranings;
    public List<TrainingData> allTranings;

    /// <summary>
    /// UpdateCost resets this value and the three flags below, then recomputes them on every call.
    /// </summary>
    public int totalCost;
    public bool wasStyleChange;
    public bool wasTrainersChange;
    public bool wasTrainingChange;
    [SerializeField]
    UIButton CancelCoachButton;
    [SerializeField]
    UIButton CancelStyleButton;
    [SerializeField]
    UIButton TraingsButton;

    /// <summary>
    /// ActivatePanel maps Training, and any value it does not list, to the training panel through
    /// its default branch.
    /// </summary>
    private enum PanelType
    {
        Style,
        Coach,
        Training,
        Summary
    }

    private TrainerMetaScreenController _controller;
    private Gina _gina;
    [SerializeField]
    private StyleChangeSummaryScreenController _summaryScreenController;
    [SerializeField]
    private ScrollViewScaleCenteredChild _changeStyleScrollController;
    [SerializeField]
    private ScrollViewScaleCenteredChild _changeCoachScrollController;
    [SerializeField]
    GameObject styleChangeBlocker;
    [SerializeField]
    GameObject totalCostToHide;
    [SerializeField]
    TutorialStep _STTSTutorialStep;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Must be called before UpdateView, which reads _gina and _controller.warningPopup.
    /// </summary>
    public void Init()
    {
        _gina = Gina.Instance;
        _controller = GetComponent<TrainerMetaScreenController>();
    }

    public override void UpdateView()
    {
        GameData gameData = _gina.GameData;
        InitData(gameData.Styles);
        _gina.actualView = this;
        ActivateSummaryPanel();
        // The blocker is shown only while LegalLeagueId is at most 1.
        NGUITools.SetActive(styleChangeBlocker, (_gina.selectedFighter.LegalLeagueId <= 1));
        CheckTutorials();
        // Hides any warning popup left open from an earlier visit to the screen.
        _controller.warningPopup.HideConfirmationPopup(true);
    }

    private void CheckTutorials()
    {
        // The step plays only if it is assigned, the Trainers tutorial has been passed and the
        // fighter's league id is above 1.
        if (_STTSTutorialStep != null && _gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Trainers) && _gina.selectedFighter.LegalLeagueId > 1)
        {
            _STTSTutorialStep.Init();
            _STTSTutorialStep.PlayTutorial();
        }
    }

    /// <summary>
    /// Waits one frame so that the style panel, activated in the same frame, exists in its active
    /// state before it is centred and CreateBalls runs on both scroll controllers.
    /// </summary>
    private IEnumerator DelayedSyleScrollReposition()
    {
        yield return new WaitForEndOfFrame();
        StylePanel.CenterOnSelected();
        _changeStyleScrollController.CreateBalls();
        _changeCoachScrollController.CreateBalls();
    }

    /// <summary>
    /// SetData must run before UpdateCost, because UpdateCost compares against the snapshots
    /// SetData fills. Right after SetData the working lists equal the snapshots, so the cost comes
    /// out as 0 and totalCostToHide is hidden.
    /// </summary>
    public void InitData(StylesData styles)
    {
        _gina = Gina.GetInstance();
        allTranings = new List<TrainingData>();
        foreach (var t in _gina.GameData.Trainings.Trainings)
        {
            allTranings.Add(t);
        }
        stylesData = styles;
        StylePanel.SetData(stylesData);
        SetData(_gina.selectedFighter);
        UpdateCost();
    }

    public void SetData(FighterData fd)
    {
        //Setting actual players style
        oldStyle = StylePanel._styles.Where(x => x.StyleId == fd.StyleId).FirstOrDefault();
        if (oldStyle != null)
        {
            _gina.SetTexture(selectedStyleTexture, LocalizationManager.styleResourcesPath + oldStyle.Name);
            selectedSlotNameLabel.text = Localization.Get("MET_TEXT_STYLE_" + oldStyle.StyleId);
        }
        else
        {
            _gina.SetTexture(selectedStyleTexture, string.Empty);
            selectedSlotNameLabel.text = string.Empty;
        }
        confirmedStyle = oldStyle;
        //Creating list of old coaches objects
        oldCoaches = new List<CoachData>();
        foreach (var c in fd.Trainers)
        {
            oldCoaches.Add((CoachData)c);
        }
        confirmedCoaches = new List<CoachData>();
        // Three slots, with -1 marking a slot that has no coach. Coach ids fill the slots in the
        // fighter's trainer order, and SetTrainerSlotsData then reinterprets the -1 entries
        // according to the league.
        int[] coachesIds = new int[] { -1, -1, -1 };
        int k = 0;
        foreach (var oldCoach in oldCoaches)
        {
            coachesIds[k] = oldCoach.CoachId;
            confirmedCoaches.Add(oldCoach);
            ++k;
        }
        SetTrainerSlotsData(coachesIds);

        //Creating list of old trainings
        oldTrainings = new List<TrainingData>();
        k = 0;
        foreach (int tid in fd.Trainings)
        {
            var id = tid;
            if (id < 0)
                ++k;
            // A training id with no match in allTranings (for example a negative id) yields null
            // and is skipped.
            var tmpTraining = allTranings.Where(x => x.TrainingId == id).FirstOrDefault();
            if (tmpTraining != null)
            {
                oldTrainings.Add(tmpTraining);
            }
        }
        // Copied entry by entry so that later Clear and Remove calls on newTranings leave
        // oldTrainings untouched.
        newTranings = new List<TrainingData>();
        foreach (var old in oldTrainings)
        {
            newTranings.Add(old);
        }
        TraningPanel.SetSelectedTrainings(oldTrainings);
        TraningPanel.SetAvaiableSlots(_gina.selectedFighter.LegalLeagueId);
        // The first slot is selected by default. AddCoach and RemoveCoach act on the selected
        // slot.
        SelectSlot(coachesSlots[0]);

    }

    /// <summary>
    /// Rewrites the array in place by league. Above 2, every negative id becomes 0 (an open slot).
    /// At exactly 2, ids of 0 or less become 0 in slot 0 and -1 (locked) in the other slots. At 1
    /// or below, the ids are left unchanged. For example, {7,-1,-1} becomes {7,0,0} in league 3 and
    /// stays {7,-1,-1} in league 2, while {-1,-1,-1} becomes {0,-1,-1} in league 2.
    /// </summary>
    public void SetTrainerSlotsData(int[] coachesId)
    {
        for (int i = 0; i < coachesSlots.Count; ++i)
        {
            if (_gina.selectedFighter.LegalLeagueId > 2)
            {
                if (coachesId[i] < 0)
                {
                    coachesId[i] = 0;
                }

            }
            else if (_gina.selectedFighter.LegalLeagueId > 1 && coachesId[i] <= 0)
            {
                if (i == 0)
                {
                    coachesId[i] = 0;
                }
                else
                {
                    coachesId[i] = -1;
                }
            }
            coachesSlots.ElementAt(i).SetTexture(coachesId[i]);
        }
    }

    /// <summary>
    /// Deselects every slot first, so only one slot is highlighted at a time.
    /// </summary>
    public void SelectSlot(TrainerSlot slot)
    {
        foreach (var c in coachesSlots)
        {
            c.Select(false);
        }
        slot.Select(true);
        selectedSlot = slot;
    }

    /// <summary>
    /// Each category is charged at most once, however many changes it has. A coach or training
    /// counts as changed only if it is a real entry (coach id above 0, training id not -1) that is
    /// absent from the old list, so removals alone cost nothing. Example: a new style plus one new
    /// coach costs StyleChangeCost + TrainerChangeCost.
    /// </summary>
    public void UpdateCost()
    {
        wasStyleChange = false;
        wasTrainersChange = false;
        wasTrainingChange = false;
        totalCost = 0;
        if (confirmedStyle != oldStyle)
        {
            wasStyleChange = true;
            totalCost += stylesData.StyleChangeCost;
        }
        bool coachHasChanged = false;
        if (confirmedCoaches != null)
        {
            foreach (var c in confirmedCoaches)
            {
                var currentCoach = c;
                if (currentCoach.CoachId > 0 && oldCoaches.Where(x=> x.CoachId == currentCoach.CoachId).FirstOrDefault() == null)
                {
                    coachHasChanged = true;
                    break;
                }
            }
            if (coachHasChanged)
            {
                wasTrainersChange = true;
                totalCost += stylesData.TrainerChangeCost;
            }
        }

        // The same flag is reused, now tracking whether any training changed.
        coachHasChanged = false;
        if (newTranings != null)
        {
            foreach (var t in newTranings)
            {
                var currentTraining = t;
                if (currentTraining.TrainingId != -1 && oldTrainings.Where(x=> x.TrainingId == currentTraining.TrainingId).FirstOrDefault() == null)
                {
                    coachHasChanged = true;
                    break;
                }
            }
            if (coachHasChanged)
            {
                wasTrainingChange = true;
                totalCost += stylesData.TrainingsChangeCost;
            }
        }

        foreach (UILabel costLabel in totalCostLabels)
        {
            costLabel.text = totalCost.ToString();
        }
        // The cost display is hidden whenever nothing is charged.
        NGUITools.SetActive(totalCostToHide, (totalCost > 0));
    }

    /// <summary>
    /// Choosing a different style wipes every coach and all trainings, because ActivateCoachPanel
    /// offers coaches only from confirmedStyle.Coaches. Choosing the old style again does not bring
    /// the old coaches back.
    /// </summary>
    public void AcceptStyle()
    {
        if (StylePanel.selectedStyle != confirmedStyle)
        {
            RemoveAllCoaches();
            confirmedStyle = StylePanel.selectedStyle;
            _gina.SetTexture(selectedStyleTexture, LocalizationManager.styleResourcesPath + confirmedStyle.Name);
            selectedSlotNameLabel.text = Localization.Get("MET_TEXT_STYLE_" + confirmedStyle.StyleId);
            UpdateCost();
        }
    }

    public void AddCoach()
    {

        // Defaults to 0 when selectedSlot matches none of the slots.
        var tmpId = 0;
        for (int i = 0; i < coachesSlots.Count; ++i)
        {
            if (selectedSlot == coachesSlots.ElementAt(i))
            {
                tmpId = i;
            }
        }

        // Rejects a coach already placed in any slot and shows a warning popup instead.
        if (confirmedCoaches.Where(x => x.CoachId == CoachPanel.SelectedCoach.CoachId).FirstOrDefault() == null)
        {
            // Pads the list with blank CoachData so the new coach lands at the slot's index.
            // Example: with one entry and slot index 2, one blank is added, giving a count of 2,
            // and the coach is then appended at index 2.
            while (confirmedCoaches.Count < tmpId)
                confirmedCoaches.Add(new CoachData());
            if (confirmedCoaches.Count <= tmpId)
            {
                confirmedCoaches.Add(CoachPanel.SelectedCoach);
            }
            else
            {
                confirmedCoaches[tmpId] = CoachPanel.SelectedCoach;
            }

            selectedSlot.SetTexture(CoachPanel.SelectedCoach.CoachId);
            UpdateCost();
        }
        else
        {
            _controller.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(this.HidePopup), null, "MET_TEXT_COACH_ALREADY_CHOOSED");
        }
    }

    public void HidePopup()
    {
        _controller.warningPopup.HideConfirmationPopup(true);
    }

    /// <summary>
    /// Entries are replaced with id-0 coaches rather than removed, so slot indexes stay valid.
    /// Slots with a negative coachId stay locked, and all chosen trainings are cleared too.
    /// </summary>
    public void RemoveAllCoaches()
    {
        for (int i = 0; i < confirmedCoaches.Count; ++i)
        {
            confirmedCoaches[i] = new CoachData();
            confirmedCoaches[i].CoachId = 0;
        }
        foreach (TrainerSlot ts in coachesSlots)
        {
            if (ts.coachId >= 0)
                ts.SetTexture(0);
        }

        RemoveAllTranings();
    }

    public void RemoveAllTranings()
    {
        TraningPanel.ClearSlots();
        newTranings.Clear();
    }
    /// <summary>
    /// Matching trainings are collected first and removed afterwards, because removing from
    /// newTranings while enumerating it would throw. A null coach, a coach without trainings or an
    /// empty slot (id 0) removes nothing, but the panel is still refreshed.
    /// </summary>
    public void RemoveTraningsForTrainer(CoachData coach)
    {
        TraningPanel.ClearSlots();
        List<TrainingData> removedTraining = new List<TrainingData>();

        if (coach != null && coach.Trainings != null && coach.CoachId != 0)
        {
            foreach (TrainingData new_training in newTranings)
            {
                foreach (TrainingData td in coach.Trainings)
                {
                    if (new_training.TrainingId == td.TrainingId)
                    {
                        removedTraining.Add(new_training);
                    }
                }
            }
        }
        foreach (TrainingData rem in  removedTraining)
        {
            newTranings.Remove(rem);
        }
        TraningPanel.SetSelectedTrainings(newTranings);
    }

    /// <summary>
    /// The slot's coach has its trainings removed before the entry is overwritten with an id-0
    /// coach, because after that the coach's training list is no longer reachable.
    /// </summary>
    public void RemoveCoach()
    {
        var tmpId = 0;
        for (int i = 0; i < coachesSlots.Count; ++i)
        {
            if (selectedSlot == coachesSlots.ElementAt(i))
            {
                tmpId = i;
            }
        }

        CoachData new_coach = new CoachData();
        new_coach.CoachId = 0;
        if (tmpId < confirmedCoaches.Count)
        {
            RemoveTraningsForTrainer(confirmedCoaches[tmpId]);
            confirmedCoaches[tmpId] = new_coach;
        }
        selectedSlot.SetTexture(0);
        UpdateCost();
    }

    public void ActivateStylePanel()
    {
        // Cancel stays enabled only until the Trainers tutorial has been passed.
        CancelStyleButton.isEnabled = !_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Trainers);
        StylePanel.UpdateStylesList();
        StylePanel.ConfirmedStyle = confirmedStyle;
        StylePanel.OldStyle = oldStyle;
        ActivatePanel(PanelType.Style);
        StartCoroutine(DelayedSyleScrollReposition());
    }

    public void ActivateSummaryPanel()
    {
        // The trainings button is enabled only when the fighter's StyleId is above 1.
        TraingsButton.isEnabled = _gina.selectedFighter.StyleId > 1;
        ActivatePanel(PanelType.Summary);
    }

    public void OnAcceptClick()
    {

    }

    public void OnCancelClick()
    {
    }

    /// <summary>
    /// A slot with a negative coachId is locked and only shows a warning. Otherwise the slot is
    /// emptied first through RemoveCoach, which also recomputes wasTrainersChange. The panel then
    /// lists the style's coaches that are not in another slot, with a price of 0 if a trainer
    /// change is already being charged and TrainerChangeCost otherwise.
    /// </summary>
    public void ActivateCoachPanel()
    {
        CancelCoachButton.isEnabled = !_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Trainers);
        if (selectedSlot.coachId < 0)
        {
            _controller.warningPopup.ShowConfirmationPopup(true, new EventDelegate.Callback(HidePopup), null, Localization.Get("MET_TEXT_LOCKED_SELECTION"));
        }
        else
        {
            RemoveCoach();
            List<CoachData> coachsList = new List<CoachData>();
            foreach (CoachData cd in  confirmedStyle.Coaches)
            {
                CoachData current = cd;
                if (confirmedCoaches.Where(x => x.CoachId == current.CoachId).FirstOrDefault() == null)
                {
                    coachsList.Add(current);
                }
            }

            if (wasTrainersChange)
            {
                CoachPanel.SetData(coachsList, 0);
            }
            else
            {

                CoachPanel.SetData(coachsList, stylesData.TrainerChangeCost, oldCoaches);
            }
            if (selectedSlot == null)
            {
                selectedSlot = coachesSlots[0];
            }
            CoachPanel.UpdateList();
            ActivatePanel(PanelType.Coach);
            StartCoroutine(CoachPanel.DelayedCenterOnMostLeft());
        }
    }

    public void ActivateTrainingPanel()
    {
        // Collects the trainings of every non-empty confirmed coach and hands them to the training
        // panel as one list.
        ArrayList unavaibleTraining = new ArrayList();
        foreach (CoachData coach in confirmedCoaches)
        {
            if (coach.Trainings != null && coach.CoachId != 0)
            {
                unavaibleTraining.AddRange(coach.Trainings);
            }
        }
        TraningPanel.SetData(unavaibleTraining);
        ActivatePanel(PanelType.Training);
        TraningPanel.SetAllCategory();
    }

    /// <summary>
    /// All four panels are deactivated before the chosen one is activated, so exactly one panel is
    /// visible afterwards.
    /// </summary>
    private void ActivatePanel(PanelType type)
    {
        GameObject _panelToActivate;
        switch (type)
        {
            case PanelType.Style:
                _panelToActivate = StylePanel.gameObject;
                break;
            case PanelType.Summary:
                _panelToActivate = _summaryPanel;
                break;
            case PanelType.Coach:
                _panelToActivate = CoachPanel.gameObject;
                break;
            default:
                _panelToActivate = TraningPanel.gameObject;
                break;
        }

        NGUITools.SetActive(CoachPanel.gameObject, false);
        NGUITools.SetActive(StylePanel.gameObject, false);
        NGUITools.SetActive(TraningPanel.gameObject, false);
        NGUITools.SetActive(_summaryPanel, false);
        NGUITools.SetActive(_panelToActivate, true);
    }
}
