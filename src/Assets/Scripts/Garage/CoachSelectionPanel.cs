/*
 * Lets the player browse coaches in a centering scroll view and shows the centered coach's name,
 * price and trainings. SetData copies the coach list, selects the first coach, fills the
 * description and hands each scroll child a coach id. When the scroll view reports a change, the
 * centered child's name is parsed as a coach id to pick the selected coach. Coaches in the
 * optional old list cost zero; the others show the change cost. Training icons are renamed to a
 * prefix plus the training id, so that ShowTrainingInfo can recover the id from a clicked icon.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using com.gardedex.mma.shared.data;
using System.Linq;

public class CoachSelectionPanel : MonoBehaviour {

    [SerializeField]
    UIScrollView _scrollDescription;

    [SerializeField]
    UIButton _acceptButton;

    [SerializeField]
    ScrollViewScaleCenteredChild _scaleCenteredChild;

    [SerializeField]
    private UILabel _coachName;

    [SerializeField]
    private UILabel _coachPriceLabel;

    [SerializeField]
    private UILabel _coachDescription;

    [SerializeField]
    List<GameObject> _coachTranings;

    /// <summary>
    /// A private copy, so clearing it in SetData leaves the caller's list untouched.
    /// </summary>
    List<CoachData> _coaches = new List<CoachData>();

    private List<CoachData> _oldCoaches;

    private CoachData _selectedCoach; 

    private Gina _gina;

    private int changeCost;
    void Awake()
    {
        Init();
    }
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Falls back to the child scroll component when none is assigned, caches Gina, and subscribes
    /// OnCoachChange to scroll changes.
    /// </summary>
    void Init()
    {
        if (_scaleCenteredChild == null)
        {
            _scaleCenteredChild = GetComponentInChildren<ScrollViewScaleCenteredChild>();
        }
        _gina = Gina.Instance;
        _scaleCenteredChild.onChange += OnCoachChange;
    }

    private void OnCoachChange()
    {
        int coachId;
        string centeredObjName = _scaleCenteredChild.GetCenteredObjectName();
        // A centered child whose name does not parse as an int leaves the current selection
        // unchanged.
        if (int.TryParse(centeredObjName, out coachId))
        {
            CoachData childCoach = _coaches.Where(x => x.CoachId == coachId).FirstOrDefault();
            _selectedCoach = childCoach;
            SetDescription();
        }
    }

    public void Disable()
    {
        NGUITools.SetActive(gameObject,false);
    }

    public void CenterOnMostLeft()
    {
        _scaleCenteredChild.CenterOnMostLeftChild();
    }

    public void InstantCenterOnMostLeft()
    {
        _scaleCenteredChild.InstantCenterOn(null);
    }

    public void UpdateList()
    {
        _scaleCenteredChild.UpdateChildList();
        _scaleCenteredChild.CreateBalls();

    }

    public void SetDescription()
    {
        // The coach id is padded to two digits, so id 7 gives key MET_TEXT_COACH_NAME_07 and id 12
        // gives MET_TEXT_COACH_NAME_12.
        _coachName.text = Localization.Get("MET_TEXT_COACH_NAME_" + (SelectedCoach.CoachId < 10 ? "0" + SelectedCoach.CoachId.ToString() : SelectedCoach.CoachId.ToString()));
        // A coach whose id appears in the old coaches list shows a price of 0; all others show
        // changeCost.
        if ((_oldCoaches != null) && (_oldCoaches.Where(x=>x.CoachId == SelectedCoach.CoachId).FirstOrDefault() != null)) {
            _coachPriceLabel.text = "0";
        } else {
            _coachPriceLabel.text = changeCost.ToString();
        }
        _coachDescription.text = Localization.Get("MET_TEXT_COACH_DESCRIPTION_" + (SelectedCoach.CoachId < 10 ? "0" + SelectedCoach.CoachId.ToString() : SelectedCoach.CoachId.ToString()));
        // Icons beyond the coach's training count are hidden, and trainings beyond the icon count
        // are not shown.
        for (int i = 0; i < _coachTranings.Count; i++)
        {
            NGUITools.SetActive(_coachTranings[i], i < SelectedCoach.Trainings.Count);
            if (i < SelectedCoach.Trainings.Count)
            {
                _coachTranings[i].GetComponent<UISprite>().spriteName = Gina.GetTrainingSpriteName(SelectedCoach.Trainings[i].TrainingId);
                _coachTranings[i].name = LocalizationManager.trainingIconNamePrefix + SelectedCoach.Trainings[i].TrainingId.ToString();
            }
        }
    }

    /// <summary>
    /// The list must be non-empty: selecting _coaches[0] throws ArgumentOutOfRangeException on an
    /// empty list.
    /// </summary>
    public void SetData(List<CoachData> coaches, int cost, List<CoachData> oldCoaches = null) {
        changeCost = cost;
        if (_gina == null)
        {
            Init();
        }
        _coaches.Clear();
        foreach (var c in coaches)
        {
            _coaches.Add(c);
        }
        _selectedCoach = _coaches[0];
        _oldCoaches = oldCoaches;
        SetDescription();
        SetCoachScrollIcons();

    }

    /// <summary>
    /// Runs as a coroutine the caller must start. After the frame ends, it re-initializes the
    /// scroll view, centers it instantly and updates the balls.
    /// </summary>
    public IEnumerator DelayedCenterOnMostLeft()
    {
        yield return new WaitForEndOfFrame();
        _scaleCenteredChild.Init();
        _scaleCenteredChild.InstantCenterOn(null);
        _scaleCenteredChild.UpdateBalls();
    }

    internal void SetCoachScrollIcons()
    {
        if (_scaleCenteredChild == null || _gina == null)
        {
            Init();
        }
        // Scroll child i gets coach i, and children beyond the coach count are hidden; for
        // example, 3 coaches and 5 children hide children 3 and 4.
        for(int i =0; i < _scaleCenteredChild.transform.childCount; i++){
            var childGameObject = _scaleCenteredChild.transform.GetChild(i).gameObject;
            if (i < _coaches.Count)
            {
                NGUITools.SetActive(childGameObject, true);
                StyleSelection elementInList = childGameObject.GetComponent<StyleSelection>();
                elementInList.SetData(_coaches[i].CoachId);
            }
            else
            {
                NGUITools.SetActive(childGameObject, false);
            }
        }
    }

    public void ShowTrainingInfo(GameObject icon)
    {
        string iconName = icon.name;
        int trainingId = 0;
        // Strips the icon-name prefix, so the prefix followed by "15" gives training 15; a failed
        // parse leaves 0.
        int.TryParse(iconName.Substring(LocalizationManager.trainingIconNamePrefix.Length, iconName.Length - LocalizationManager.trainingIconNamePrefix.Length), out trainingId);
        TrainingData chosen = new TrainingData();
        // The last matching training wins. If none matches, an empty TrainingData is passed to the
        // info panel.
        foreach (var training in SelectedCoach.Trainings)
        {
            if (training.TrainingId == trainingId)
            {
                chosen = training;
            }
        }
        Gina.GetInstance().mainScene.ShowTrainingInfoPanel(chosen);
    }

    public CoachData SelectedCoach {
        get { return _selectedCoach; }
        set { _selectedCoach = value; }
    }

}
