/*
 * Shows the selected fighter's stats on a tabbed screen and lets the player spend level points on
 * health, energy and time through three MainStatChangeControl widgets. UpdateView rebuilds
 * everything from Gina.selectedFighter: it activates the stored tab, resets the manage tab, checks
 * tutorials and tab locks, and refreshes the group or gym panel. _pointsToSpend holds the
 * fighter's available level points and _pointsSpent the sum chosen so far.
 * CheckIfStatChangeAvailable compares the two to enable the increase and OK buttons. The
 * controller reads the chosen points through GetHpPoints, GetEnergyPoints and GetTimePoints.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using com.gardedex.mma.shared.data;
using UnityEngine;

public class FighterStatisticScreenView : View
{
    private FighterStatisticScreenController _controller;

    private int _pointsToSpend;
    private int _pointsSpent;
    private FighterData _selectedFighter;
    private Gina _gina;

    #region coaches

    [SerializeField]
    [Space(20)]
    private UITexture _coachTexture;

    [SerializeField]
    private CoachDescription _coachDescription;

    #endregion coaches

    #region group

    [SerializeField]
	private GroupPanel _groupPanel;

	#endregion group

	#region gym

	[SerializeField]
	private GymUpgradePanel _gymPanel;

	#endregion gym

	#region tabs
	public enum Tabs { Stats }
	public List<Tab> _tabs;
	#endregion tabs

	#region tutorials

	[Header("Tutorials")]
	public TutorialStep _tutorial;
	public TutorialStep _GymTutorial;
	public TutorialStep _GroupTutorial;
	public TutorialStep _LevelUpTutorial;

	#endregion tutorials

	#region stat values

	[SerializeField]
	private UnityEngine.GameObject _tabBarBlocker;

	/// <summary>
	/// UpdateStats indexes this array from 0 to 8, so it needs nine bars in the order strength,
	/// dexterity, constitution, speed, grappling, stand-up attack, stand-up defence, ground attack
	/// and ground defence.
	/// </summary>
	[SerializeField]
	[Space(20)]
    [Tooltip("Przeciągnij tutaj obiekt statBars i upewnij się, że obiekty w liście są w takiej samej kolejności jak na scenie, czyli: Strength|Agility|Cardio|Speed|Grappling|SuAttack|SuDefence|GGAttack|GGDefence")]
    private StatisticBar[] _statBars;

	#endregion stat values

	#region Tabs Bar
	[SerializeField]
	[Space(20)]
	private TabulatorsBarController _tabulatorsBarController;
	#endregion tabs bar

	#region primary stats
	public UILabel _pointsLeftStaticLabel;
	public UILabel _pointsLeftLabel;

	[Header("Bars")]
	public MainStatChangeControl _hpChange;
	public MainStatChangeControl _energyChange;
	public MainStatChangeControl _timeChange;
	public InfoProgressBar _hpBar;
	public InfoProgressBar _energyBar;
	public InfoProgressBar _timeBar;
	#endregion primary stats

	#region buttons
	[Header("Buttons")]
	public UIButton _okButton;
	public UIButton _abortButton;
	#endregion buttons

	#region fighter info
	public com.gardedex.mma.shared.data.StylesData metaStyleData;

	[Header("Labels")]
	public UILabel _fighterNameLabel;
	public UILabel _fighterLevelLabel;

	public FighterInfo _fighterInfo;
	#endregion fighter info

	#region scroll controller
	[SerializeField]
	private ScrollViewScaleCenteredChild _groupScrollController;

	#endregion scroll controller

	#region blockers
	[SerializeField]
	[Space(20)]
	private UnityEngine.GameObject _tabBlocker;

	#endregion blockers

	#region monobehavioral methods

	private void Awake()
	{
		_controller = GetComponent<FighterStatisticScreenController>();
		_gina = Gina.Instance;
	}

	private void Update()
	{
	}

	#endregion monobehavioral methods

	public override void UpdateView()
	{
		_gina.actualView = this;
		for (int i = 0; i < _tabs.Count; i++)
        {
            NGUITools.SetActive(_tabs[i].gameObject, true);
        }
        _selectedFighter = _gina.selectedFighter;
		// Index 2 skips ActivateTab, but OnTabClick below still activates that tab.
		if (_controller.tabToActivateIdx != 2)
        {
            ActivateTab(_tabs[_controller.tabToActivateIdx]);    
        }
		
		UpdateManageTab();
		NGUITools.SetActive(_tabBarBlocker, false);
		CheckTutorials();
		LockTabsIfNeeded();
		// Shifted by one to match the case labels: index 1 refreshes the group panel, indexes 2
		// and 3 the gym panel, and index 0 neither.
		switch (_controller.tabToActivateIdx+1)
		{
		case 2:
			UpdateGroupPanel();
			break;
		case 3:
			UpdateGymPanel();
			break;
		case 4:
			UpdateGymPanel();
			break;
		}
		OnTabClick(_tabs[_controller.tabToActivateIdx]);
        _tabulatorsBarController.SetActiveTab(_controller.tabToActivateIdx + 1);
		_fighterInfo.SetData(_gina.selectedFighter);

		StartCoroutine(_controller.UpdateViewFinished());
	}

	#region manageTab
	public void UpdateManageTab()
	{
		_selectedFighter = _gina.selectedFighter;
		// Resets the spent count and the three change controls, so any unconfirmed selection is
		// discarded.
		_pointsSpent = 0;
		_hpChange.Init();
		_energyChange.Init();
		_timeChange.Init();
		UpdateMainStatValues();

		_fighterNameLabel.text = _selectedFighter.Name;
		_fighterLevelLabel.text = Localization.Get("MET_TEXT_LEVEL") + ": " + _selectedFighter.Level + " " + Localization.Get("MET_TEXT_RANK") + ": " + _selectedFighter.LegalRankPoints;

		_pointsLeftLabel.text = _selectedFighter.LevelPoints.ToString();
		_pointsToSpend = _selectedFighter.LevelPoints;
		UpdateStats();
		// The OK button and the points labels show only when the fighter has level points; zero
		// LevelPoints hides them.
		if (_pointsToSpend > 0)
		{
			ShowControls(true);
		}
		else
		{
			ShowControls(false);
		}
		CheckIfStatChangeAvailable();
	}

	private void UpdateStats()
	{
		com.gardedex.mma.shared.data.FighterData fighter = _gina.selectedFighter;

		foreach(StatisticBar t in _statBars)
        {
            t.Init();
        }
        SetStatBarValueWithCornerValues(_statBars[0], fighter.Attribs.Strength);
        SetStatBarValueWithCornerValues(_statBars[1], fighter.Attribs.Dexterity);
        SetStatBarValueWithCornerValues(_statBars[2], fighter.Attribs.Constitution);
        SetStatBarValueWithCornerValues(_statBars[3], fighter.Attribs.Speed);
        SetStatBarValueWithCornerValues(_statBars[4], fighter.Attribs.Grappling);
        SetStatBarValueWithCornerValues(_statBars[5], fighter.Attribs.StandUpAttack);
        SetStatBarValueWithCornerValues(_statBars[6], fighter.Attribs.StandUpDefence);
        SetStatBarValueWithCornerValues(_statBars[7], fighter.Attribs.OnTheGroundAttack);
        SetStatBarValueWithCornerValues(_statBars[8], fighter.Attribs.OnTheGroundDefence);
	}

	private void LockTabsIfNeeded()
	{
		_tabulatorsBarController.ResetLockTab();

		// Earlier locks are cleared first, so the tab unlocks on the first refresh after level 14
		// is reached.
		if (!Gina.CheckifLevelReached(14))
			_tabulatorsBarController.LockTab(1); // Group level 14
	}

	/// <summary>
	/// Splits the value by 100: the quotient goes to the left corner and the remainder fills the
	/// bar out of 100. For example, 1234 shows 12 and 34%, and 1205 shows 12 and "   5%", padded
	/// for one digit. A zero remainder, as in 1200, is raised to 1, so the bar shows 1%.
	/// </summary>
	public void SetStatBarValueWithCornerValues(StatisticBar statBar, int value)
	{
		statBar.SetTextColor(Color.white);

		int val = value / 100;
		int add = value - (val * 100);

		if (add == 0)
		{
			add = 1;
		}

		if (add != 0)
		{
			statBar.SetValue(add, 100f);

			string text = add <= 9 ? "   " + add + "%" : add + "%";
			statBar.SetCornerValuesText(val.ToString(), text);
		}
		else
		{
			statBar.SetValue(add, 100f);
			statBar.SetCornerValuesText(val.ToString(), "   0%");
		}
	}
    
	#endregion manageTab

	private void CheckTutorials()
	{
		// Tests bits in the player's tutorial flags. The level-up tutorial plays for a fighter at
		// level 2 or above with unspent points while ADD_STATS is unset. Otherwise the group
		// tutorial plays above level 9 while FIRST_GROUP_FIGHT is unset. The returns let at most
		// one tutorial start per call.
		if (_LevelUpTutorial != null && _gina.selectedFighter.LevelPoints != 0 && _gina.selectedFighter.Level >= 2 &&
		    (_gina.loggedPlayer.Tutorial & (int)Tutorial.Tutorials.ADD_STATS) !=
		    (int)Tutorial.Tutorials.ADD_STATS)
		{
			_LevelUpTutorial.SetAlreadyPlayed(false);
			_LevelUpTutorial.PlayTutorialOnce();
			return;
		}
		if (_GroupTutorial != null && _gina.selectedFighter.Level > 9 &&
		    (_gina.loggedPlayer.Tutorial & (int)Tutorial.Tutorials.FIRST_GROUP_FIGHT) !=
		    (int)Tutorial.Tutorials.FIRST_GROUP_FIGHT)
		{
			_GroupTutorial.SetAlreadyPlayed(false);
			_GroupTutorial.PlayTutorialOnce();
			return;
		}
	}

    #region CoachAndStyle

    /// <summary>
    /// Maps the trainer id into 1 to 4 by modulo, so 5 gives 2 and 4 gives 1. A result of 1 hides
    /// the coach texture; any other value loads the icon named with that number.
    /// </summary>
    private void SetCoachTexture()
    {
        int coachId = _gina.GetTrainerId();
        coachId = coachId % 4 + 1;
        if (coachId != 1)
        {
            _coachTexture.enabled = true;
            string path = LocalizationManager.coachResourcesPath + LocalizationManager.coachIconNamePrefix + coachId;
            _gina.SetTexture(_coachTexture, path);
        }
        else
        {
            _coachTexture.enabled = false;
        }
    }

	#endregion CoachAndStyle

	#region info_widget
	private void ShowControls(bool active)
	{
		NGUITools.SetActive(_okButton.gameObject, active);
		NGUITools.SetActive(_pointsLeftLabel.gameObject, active);
		NGUITools.SetActive(_pointsLeftStaticLabel.gameObject, active);
	}

	#endregion info_widget

	#region change_styles_and_coaches

	public void ActivateTab(Tab tabToActivate)
	{
		foreach(Tab t in _tabs)
		{
			if (tabToActivate == t)
            {
                t.ActivateTab(true);
            }
            else
            {
                t.ActivateTab(false);
            }
		}
		_fighterInfo.SetData(_gina.selectedFighter);
	}

	#endregion change_styles_and_coaches

	#region primary_stats

	public void UpdateMainStatValues()
	{
		_selectedFighter = _gina.selectedFighter;
		_hpBar.SetMaxValue(_selectedFighter.MaxHealth);
		_hpBar.SetValue(_selectedFighter.Health);
        _energyBar.SetMaxValue(_selectedFighter.MaxEnergy);
        _energyBar.SetValue(_selectedFighter.Energy);
        _timeBar.SetMaxValue(_selectedFighter.MaxTime);
        _timeBar.SetValue(_selectedFighter.Time);
        _pointsToSpend = _selectedFighter.LevelPoints;
		_pointsLeftLabel.text = _pointsToSpend.ToString();
	}

	/// <summary>
	/// Locking disables every stat button. Unlocking re-enables them, then recomputes the increase
	/// and OK states and turns off the decrease buttons of controls with no points. These steps
	/// must run in this order, or the blanket enable would undo them.
	/// </summary>
	public override void LockInput(bool lockInput)
	{
		_okButton.isEnabled = !lockInput;
		_hpChange.ActivateIncreaseButton(!lockInput);
		_energyChange.ActivateIncreaseButton(!lockInput);
		_timeChange.ActivateIncreaseButton(!lockInput);

		_hpChange.ActivateDecreaseButton(!lockInput);
		_energyChange.ActivateDecreaseButton(!lockInput);
		_timeChange.ActivateDecreaseButton(!lockInput);

		if (!lockInput)
		{
			CheckIfStatChangeAvailable();
			if(_hpChange.points == 0)
				_hpChange.ActivateDecreaseButton(false);
			if (_energyChange.points == 0)
				_energyChange.ActivateDecreaseButton(false);
			if (_timeChange.points == 0)
				_timeChange.ActivateDecreaseButton(false);
		}
		// The tab bar blocker follows the lock only for fighters whose CoachId is 1.
		if (_gina.selectedFighter.CoachId == 1)
		{
			NGUITools.SetActive(_tabBarBlocker, lockInput);
		}
	}

	/// <summary>
	/// Lowers the available count directly and leaves _pointsSpent untouched.
	/// </summary>
	public void DecreasePointsToSpend(int newPoints)
	{
		_pointsToSpend -= newPoints;
		_pointsLeftLabel.text = _pointsToSpend.ToString();
	}

	/// <summary>
	/// The increase buttons stay on while points remain; for example, 3 to spend with 1 spent
	/// leaves 2. OK is enabled only once at least one point is chosen.
	/// </summary>
	private void CheckIfStatChangeAvailable()
	{
		if (_pointsToSpend - _pointsSpent > 0)
		{
			_hpChange.ActivateIncreaseButton(true);
			_energyChange.ActivateIncreaseButton(true);
			_timeChange.ActivateIncreaseButton(true);
			_fighterInfo.SetActiveAdditionalLabels(false);
		}
		else
		{
			_hpChange.ActivateIncreaseButton(false);
			_energyChange.ActivateIncreaseButton(false);
			_timeChange.ActivateIncreaseButton(false);
		}

		if (_pointsSpent == 0)
			_okButton.isEnabled = false;
		else
		{
			_okButton.isEnabled = true;
		}
	}

	/// <summary>
	/// Below level 14, clicking the group tab (_tabs[1]) shows an explanation popup instead of
	/// switching tabs.
	/// </summary>
	public void OnTabClick(Tab tabClicked)
	{
        if (tabClicked == _tabs[1] && !Gina.CheckifLevelReached(14))
        {
            InfoPopupController info = _gina.mainScene.GetInfoPopUpController();
            info.SetInfoTeacher(InfoPopupController.InfoTeacher.TUTORIALTEACHER);
            info.SetTitleIcon("levelUpArrow");
            info.SetMessage(Localization.Get("MET_TEXT_NO_GROUP"), "INF_Description_No_Group_Tab", true);
        }
        else
        {
            foreach (Tab t in _tabs)
            {
                if (t == tabClicked)
                {
                    t.ActivateTab(true);
                }
                else
                {
                    t.ActivateTab(false);
                }
            }
            _tabulatorsBarController.SetActiveTab(Gina.GetSelectedTabNumber(tabClicked, _tabs));
        }
	}

	/// <summary>
	/// Sums the points chosen in the three controls; with 5 available and 2, 1 and 0 chosen, the
	/// label shows 2. When every point is allotted, the remaining-points labels hide and the
	/// fighter info shows its additional labels.
	/// </summary>
	public void OnChangeStatClick()
	{
		_pointsSpent = _hpChange.points + _energyChange.points + _timeChange.points;
		if (_pointsSpent != _pointsToSpend)
		{
			NGUITools.SetActive(_pointsLeftLabel.gameObject, true);
			NGUITools.SetActive(_pointsLeftStaticLabel.gameObject, true);
			CheckIfStatChangeAvailable();
			_pointsLeftLabel.text = (_pointsToSpend - _pointsSpent).ToString();
		}
		else
		{
			NGUITools.SetActive(_pointsLeftLabel.gameObject, false);
			NGUITools.SetActive(_pointsLeftStaticLabel.gameObject, false);
			CheckIfStatChangeAvailable();
			_fighterInfo.SetActiveAdditionalLabels(true);
		}
	}

	public int GetHpPoints()
	{
		return _hpChange.points;
	}
	public int GetEnergyPoints()
	{
		return _energyChange.points;
	}
	public int GetTimePoints()
	{
		return _timeChange.points;
	}
	#endregion primary_stats

	#region coach_and_style

	public void OnChangeCoachAcceptClick()
	{
	}

	public void OnChangeStyleAcceptClick()
	{
		ActivateTab(_tabs[0]);
	}

    #endregion coach_and_style

    #region tabBlocker

    public void DisableTabBlocker()
    {
        NGUITools.SetActive(_tabBlocker, false);
    }

    #endregion tabBlocker

    #region Group

    public void UpdateGroupPanel()
    {
        _groupPanel.UpdateView();
		StartCoroutine(LateCreateBalls());
    }

    #endregion Group

    #region Gym

    public void UpdateGymPanel()
    {
        _gymPanel.UpdateView();
    }

    #endregion gym

    /// <summary>
    /// UpdateManageTab initialises the controls again and reloads the fighter's stored points.
    /// </summary>
    public void ClearSpentPoints()
    {
        _hpChange.Init();
        _energyChange.Init();
        _timeChange.Init();
        UpdateManageTab();
    }

    #region groupAccessMethods

    /// <summary>
    /// Starts at 10 and lowers the minimum to the lowest non-zero slot level, then allows the group
    /// tab if any fighter reaches it. Slot levels 0, 4 and 12 give a minimum of 4, so the tab is
    /// allowed.
    /// </summary>
    private bool CheckifGroupTabAllowed()
    {
        bool groupTabAllowed = false;

        PlayerData _player = _gina.loggedPlayer;
        int minLevel = 10;

        for (int i = 0; i < _player.FighterSlotsCount; i++)
        {
            int fighterLevel = _player.GetFighterSlotByIdx(i).Level;
            if ((fighterLevel < minLevel) && (fighterLevel != 0))
            {
                minLevel = fighterLevel;
            }
        }

        foreach (FighterData fighter in _gina.loggedPlayer.GetFighters())
        {
            if (fighter.Level >= minLevel)
            {
                groupTabAllowed = true;
            }
        }

        return groupTabAllowed;
    }

	#endregion groupAccessMethods

	/// <summary>
	/// Waits for the end of the frame after the group panel update. It then centers the scroll view
	/// on the child named with the selected fighter's id and creates the balls.
	/// </summary>
	public IEnumerator LateCreateBalls()
	{
		yield return new WaitForEndOfFrame();
		int childCount = _groupScrollController.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Transform child = _groupScrollController.transform.GetChild(i);
			if (child.name == _selectedFighter.FighterId.ToString())
			{
				_groupScrollController.InstantCenterOn(child);
			}
		}
		_groupScrollController.CreateBalls();
	}
}
