/*
 * Drives the opponent-selection screen. It builds pooled selection bars for three leagues (ranked,
 * underground challenge and duel) from the controller's opponent lists, switches between the three
 * tabs, and tracks which opponent is selected. UpdateView is the entry point: it clears
 * selections, rebuilds the bars, resets scrolling, refreshes the player's stats and avatar, and
 * schedules the ranked tab to activate two frames later. Picking a bar fills the opponent stat
 * bars and avatar, and CheckIfFightAvaiable enables the fight button only when health, cash and
 * time all suffice. The controller's fightLeague is set when a tab activates and is then used as
 * an index into selectedOpponents, so each tab remembers its own selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.gardedex.mma.shared.data;

public class MatchOpponentScreenView : View
{
    /// <summary>
    /// Minimum fighter health for a fight; below it the fight button stays locked, the HP label
    /// turns red and a click asks for an HP item.
    /// </summary>
    private const int _hpNeededForFight = 50;
    private MatchOpponentScreenController _controller;
    private GameObject _enemySelectionGrid;
    [SerializeField]
    private GameObject _opponentInfoPanel;
    private Tab _selectedTab;
    [SerializeField]
    private UIButton _fightButton;
    /// <summary>
    /// Grids holding each league's bars, found lazily by CheckGrids from the first bar's parent and
    /// then reused.
    /// </summary>
    private MyGrid OpponenetsBarGrid;
    private MyGrid ChallengeOpponenetsBarGrid;
    private MyGrid DuelOpponenetsBarGrid;
    [Header("Lists of Opponent Bars")]
    public List<OpponentSelectionBar> OpponentsBars;
    [Space(20)]
    [SerializeField]
    private MainStatPanel _mainStatPanel;
    private bool _isAlreadyCreated;
    private Gina _gina;
    /// <summary>
    /// Number of opponents currently shown per league (the visible part of each pool), used for the
    /// stat-bar check and the scroll position.
    /// </summary>
    private int RankedOpponentsCount;
    private int ChallengeOpponentsCount;
    private int DuelOpponentsCount;
    [SerializeField]
    private UITexture _avatarTexture;
    [SerializeField]
    private UITexture _myTexture;
    [SerializeField]
    public GameObject _selectEnemyPrefab;
    [SerializeField]
    private Vector3 _playerAvatarLocalScale;
    [SerializeField]
    private TutorialStep _fightTutorial;
    [SerializeField]
    private TutorialStep _shopTutorial;
    [SerializeField]
    private TutorialStep _inventoryTutorial;
    [SerializeField]
    private TutorialStep _ChallengeTutorial;
    [SerializeField]
    private TutorialStep _IllegalFightTutorial;
    [SerializeField]
    private SetChallengeBar _setChallengeBar;
    [SerializeField]
    private Tab _rankFightTab;
    [SerializeField]
    private Tab _duelTab;
    [SerializeField]
    private Tab _illegalRankTab;
    [SerializeField]
    private TabulatorsBarController _tabulatorsBarController;
    [SerializeField]
    [Header("OpponentStats")]
    private SimpleStatBar _groundStat;
    [SerializeField]
    private SimpleStatBar _standStat;
    [SerializeField]
    private GameObject _noOpponentsInfoLabel;
    [SerializeField]
    private UILabel _myGroundStat;
    [SerializeField]
    private UILabel _myStandStat;

    /// <summary>
    /// One remembered selection per league, indexed by the integer value of the controller's
    /// fightLeague, so switching tabs can restore the earlier choice.
    /// </summary>
    private OpponentSelectionBar[] selectedOpponents = new OpponentSelectionBar[3];

    /// <summary>
    /// Tabs gated by level: index 1 unlocks at level 10 and index 2 at level 12, matching
    /// LockLockedTabs and CheckUnlockedTabs.
    /// </summary>
    public Tab[] _tabs = new Tab[3];

    public List<OpponentSelectionBar> ChallengeOpponentsBars = new List<OpponentSelectionBar>();

    public List<OpponentSelectionBar> DuelOpponentsBars = new List<OpponentSelectionBar>();

    public OpponentSelectionBar selectedOpponent { get; set; }

    void Awake()
    {
        _controller = GetComponent<MatchOpponentScreenController>();
        _opponentInfoPanel.SetActive(false);
        _gina = Gina.Instance;
    }

    void Update()
    {
    }

    public override void UpdateView()
    {
        // Clears the current and remembered selections before rebuilding, because the pooled bars
        // are reused and could otherwise stay selected with new data.
        _gina.actualView = this;
        _selectedTab = null;
        SetSelectedOpponent(null);
        for (int i = 0; i < 3; i++)
        {
            selectedOpponents[i] = null;
        }
        float tic = Time.realtimeSinceStartup;
        tic = Time.realtimeSinceStartup;
        CreateOpponentSelectionBars();
        for (int i = 0; i < _tabs.Length; i++)
        {
            var tab = _tabs[i];
            // Takes the first UIScrollView under each tab, including inactive ones, so every tab
            // must contain one; each scroll bar is moved back to the top.
            var tabScroll = tab.gameObject.GetComponentsInChildren<UIScrollView>(true)[0];
            if (tabScroll.verticalScrollBar != null)
            {
                tabScroll.verticalScrollBar.value = 0;
                tabScroll.UpdatePosition();
            }
        }
        SetAvatar(_myTexture);
        _myStandStat.text = ((_gina.selectedFighter.Attribs.StandUpAttack + _gina.selectedFighter.Attribs.StandUpDefence) / 200).ToString();
        _myGroundStat.text = ((_gina.selectedFighter.Attribs.OnTheGroundAttack + _gina.selectedFighter.Attribs.OnTheGroundDefence) / 200).ToString();
        SetAvatar(_avatarTexture, string.Empty);
        CheckTutorials();
        LockLockedTabs();
        // The ranked tab is activated two end-of-frame yields later rather than at once, after the
        // bars and grids built above have been laid out.
        StartCoroutine(LateActivateTab(_rankFightTab, 2));
        _mainStatPanel.UpdateValues(_gina.selectedFighter);
        CheckIfFightAvaiable();
        if (_opponentInfoPanel.gameObject.activeInHierarchy)
        {
            _opponentInfoPanel.gameObject.SetActive(false);
        }
        SetChallengeBarData(true);
        // The controller's UpdateViewFinished runs as a coroutine after every refresh step above
        // has been started.
        StartCoroutine(_controller.UpdateViewFinished());
    }

    /// <summary>
    /// Plays at most one tutorial per refresh, tested in order: fight screen, then shop, then
    /// inventory. Each chosen one is marked not played and then played once.
    /// </summary>
    private void CheckTutorials()
    {
        if (_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.FightScreen))
        {
            _fightTutorial.SetAlreadyPlayed(false);
            _fightTutorial.PlayTutorialOnce();
        }
        else if (_gina.selectedFighter.Health < 0.6f * _gina.selectedFighter.MaxHealth && _gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Shop))
        {
            ShowHidePanel hidePanel = _mainStatPanel.GetShowHidePanel();
            if (hidePanel != null)
            {
                hidePanel.SetSpringMovement(0f);
            }
            _shopTutorial.SetAlreadyPlayed(false);
            _shopTutorial.PlayTutorialOnce();
        }
        else if (_inventoryTutorial != null && _gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Inventory))
        {
            _inventoryTutorial.SetAlreadyPlayed(false);
            _inventoryTutorial.PlayTutorialOnce();
        }
    }

    /// <summary>
    /// Avatar taken from the controller's fighter data; a positive maxHeight also resizes the
    /// texture and re-applies its anchors.
    /// </summary>
    private void SetAvatar(UITexture _avatarTexture, int maxHeight = 0)
    {
        FighterData fd = _controller.GetData();
        _gina.SetAvatar(_avatarTexture, fd, 0);
        if (maxHeight > 0)
        {
            _avatarTexture.height = maxHeight;
            _avatarTexture.UpdateAnchors();
        }
    }

    /// <summary>
    /// Avatar chosen by sprite name instead; passing string.Empty is how UpdateView clears the
    /// opponent avatar.
    /// </summary>
    private void SetAvatar(UITexture _avatarTexture, string avatarName, int maxHeight = 0)
    {
        _gina.SetAvatar(_avatarTexture, avatarName);
        if (maxHeight > 0)
        {
            _avatarTexture.height = maxHeight;
            _avatarTexture.UpdateAnchors();
        }
    }

    /// <summary>
    /// Refreshes stats after an idle change, closes the info panel, rechecks the fight button and
    /// re-enables ranked bars by time cost.
    /// </summary>
    public void UpdateIdle(FighterData fighter)
    {
        _mainStatPanel.UpdateValues(fighter);
        if (_opponentInfoPanel.gameObject.activeInHierarchy)
        {
            _opponentInfoPanel.gameObject.SetActive(false);
        }
        CheckIfFightAvaiable();
        UpdateOponentsBars();
    }

    public void UpdateMainStatValues(FighterData fighter)
    {
        _mainStatPanel.UpdateValues(fighter);
        if (_opponentInfoPanel.gameObject.activeInHierarchy)
        {
            _opponentInfoPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only ranked bars are rechecked here: a bar's button is enabled only when its time cost does
    /// not exceed the fighter's remaining time.
    /// </summary>
    private void UpdateOponentsBars()
    {
        foreach (var bar in OpponentsBars)
        {
            if (bar.GetTimeCost() > _gina.selectedFighter.Time)
            {
                bar.SetActiveButton(false);
            }
            else
            {
                bar.SetActiveButton(true);
            }
        }
    }

    /// <summary>
    /// Fills the three bar pools. For each list, existing bars are reactivated and re-bound,
    /// missing ones are instantiated into that league's tab, and surplus bars are hidden. Only the
    /// ranked list is sorted, by ascending level, and only ranked bars are gated by time cost.
    /// </summary>
    private void CreateOpponentSelectionBars()
    {
        bool isButtonActive = false;
        var collection = _controller.GetLegalOpponents();
        collection.Sort(
             delegate(OpponentFighterData i1, OpponentFighterData i2)
             {
                 return i1.Level.CompareTo(i2.Level);
             });

        // isButtonActive starts true for an empty ranked list so no popup appears; otherwise it
        // becomes true only if at least one opponent is affordable in time.
        if (collection.Count < 1)
        {
            isButtonActive = true;
        }
        RankedOpponentsCount = collection.Count;
        for (int i = 0; i < collection.Count; i++)
        {
            OpponentSelectionBar bar;
            if (OpponentsBars.Count <= i)
            {
                GameObject go = InstantiateOpponentSelectionBar(_rankFightTab);
                bar = go.GetComponent<OpponentSelectionBar>();
                OpponentsBars.Add(bar);
            }
            else
            {
                NGUITools.SetActive(OpponentsBars[i].gameObject, true);
                bar = OpponentsBars[i];
            }
            bar.SetData(collection[i], _gina.selectedFighter.Level, false);
            // Every bar, in every league, routes clicks to OnOpponentSelectionBarClick; a new
            // delegate is set on each rebuild.
            EventDelegate del = new EventDelegate(OnOpponentSelectionBarClick);
            bar.SetSelectionClick(del);
            if (bar.GetTimeCost() > _gina.selectedFighter.Time)
            {
                bar.SetActiveButton(false);
            }
            else
            {
                bar.SetActiveButton(true);
                isButtonActive = true;
            }
        }
        for (int i = collection.Count; i < OpponentsBars.Count; i++)
        {
            NGUITools.SetActive(OpponentsBars[i].gameObject, false);
        }
        // Every ranked opponent costs more time than the fighter has, so the popup asks for a time
        // item.
        if (!isButtonActive)
        {
            InfoPopupController popupController = _gina.mainScene.GetInfoPopUpController();
            popupController.SetMessageWithNeed(InfoPopupController.ItemNeeded.TIME_ITEM, new InfoPopupController.InfoButtonMask(false, true, false), InfoPopupController.Scenes._matchOpponent);
        }

        collection = _controller.GetIllegalOpponents();
        ChallengeOpponentsCount = collection.Count;
        for (int i = 0; i < collection.Count; i++)
        {
            OpponentSelectionBar bar;
            if (ChallengeOpponentsBars.Count <= i)
            {
                GameObject go = InstantiateOpponentSelectionBar(_illegalRankTab);
                bar = go.GetComponent<OpponentSelectionBar>();
                ChallengeOpponentsBars.Add(bar);
            }
            else
            {
                NGUITools.SetActive(ChallengeOpponentsBars[i].gameObject, true);
                bar = ChallengeOpponentsBars[i];
            }
            bar.SetData(collection[i], _gina.selectedFighter.Level, false);
            EventDelegate del = new EventDelegate(OnOpponentSelectionBarClick);
            bar.SetSelectionClick(del);
        }
        for (int i = collection.Count; i < ChallengeOpponentsBars.Count; i++)
        {
            NGUITools.SetActive(ChallengeOpponentsBars[i].gameObject, false);
        }

        collection = _controller.GetDuelOpponents();
        DuelOpponentsCount = collection.Count;
        for (int i = 0; i < collection.Count; i++)
        {
            OpponentSelectionBar bar;
            if (DuelOpponentsBars.Count <= i)
            {
                GameObject go = InstantiateOpponentSelectionBar(_duelTab);
                bar = go.GetComponent<OpponentSelectionBar>();
                DuelOpponentsBars.Add(bar);
            }
            else
            {
                NGUITools.SetActive(DuelOpponentsBars[i].gameObject, true);
                bar = DuelOpponentsBars[i];
            }
            // Duel bars are the only ones given true as the third SetData argument.
            bar.SetData(collection[i], _gina.selectedFighter.Level, true);
            EventDelegate del = new EventDelegate(OnOpponentSelectionBarClick);
            bar.SetSelectionClick(del);
        }
        for (int i = collection.Count; i < DuelOpponentsBars.Count; i++)
        {
            NGUITools.SetActive(DuelOpponentsBars[i].gameObject, false);
        }

        // Grids are looked up only once bars exist; a league that has never had a bar keeps a null
        // grid and is skipped below.
        CheckGrids();
        if (ChallengeOpponenetsBarGrid != null)
        {
            StartCoroutine(HideInactiveInGrid(ChallengeOpponenetsBarGrid));
        }
        if (OpponenetsBarGrid != null)
        {
            StartCoroutine(HideInactiveInGrid(OpponenetsBarGrid));
        }
        if (DuelOpponenetsBarGrid != null)
        {
            StartCoroutine(HideInactiveInGrid(DuelOpponenetsBarGrid));
        }
        // Resets each tab's scroll view and re-anchors the grid children; like UpdateView, this
        // expects every tab to hold a MyGrid and a UIScrollView.
        for (int i = 0; i < _tabs.Length; i++) //align them vertically
        {
            MyGrid grid = _tabs[i].GetComponentsInChildren<MyGrid>(true)[0];
            var tabScroll = _tabs[i].GetComponentsInChildren<UIScrollView>(true)[0];
            tabScroll.ResetPosition();
            tabScroll.UpdatePosition();
            grid.AnchorVerticallyAllChildren();
        }
        // Opponent stats are zeroed because no bar is selected after a rebuild.
        _standStat.SetStats(0, "MET_TEXT_STAND_UP");
        _groundStat.SetStats(0, "MET_TEXT_GROUND");
        CheckIfStatBarsNeeded();
    }

    /// <summary>
    /// Caches each league's grid from the parent of its first pooled bar, only while the cached
    /// grid is still null.
    /// </summary>
    private void CheckGrids()
    {
        if (ChallengeOpponenetsBarGrid == null && ChallengeOpponentsBars.Count != 0)
        {
            ChallengeOpponenetsBarGrid = ChallengeOpponentsBars[0].GetComponentInParent<MyGrid>();
        }
        if (OpponenetsBarGrid == null && OpponentsBars.Count != 0)
        {
            OpponenetsBarGrid = OpponentsBars[0].GetComponentInParent<MyGrid>();
        }
        if (DuelOpponenetsBarGrid == null && DuelOpponentsBars.Count != 0)
        {
            DuelOpponenetsBarGrid = DuelOpponentsBars[0].GetComponentInParent<MyGrid>();
        }
    }

    /// <summary>
    /// Repositions the grid two frames later, after the activation changes made during the rebuild
    /// have taken effect.
    /// </summary>
    private IEnumerator HideInactiveInGrid(MyGrid grid)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        grid.Reposition();
    }

    /// <summary>
    /// Adds a bar prefab under the tab's grid. The width tween runs from the panel width minus 50
    /// to the full width (a 600 panel gives 550 to 600), the left edge is anchored to the parent,
    /// and the width is then reset to the prefab's.
    /// </summary>
    private GameObject InstantiateOpponentSelectionBar(Tab parentTab)
    {
        GameObject barGo = NGUITools.AddChild(parentTab.GetGrid().gameObject, _selectEnemyPrefab);
        UISprite uisBar = barGo.GetComponent<UISprite>();
        TweenWidth tw = barGo.GetComponent<TweenWidth>();
        tw.from = (int)(parentTab.panelToActivate.width - 50);
        tw.to = (int)(parentTab.panelToActivate.width);
        uisBar.leftAnchor.target = uisBar.transform.parent;
        uisBar.leftAnchor.Set(0, 0);
        uisBar.ResetAndUpdateAnchors();
        uisBar.width = _selectEnemyPrefab.GetComponent<UIWidget>().width;
        return barGo;
    }

    public void OnOpponentSelectionBarClick()
    {
        // UIButton.current is the NGUI button raising the click, so this handler only works when
        // invoked from a bar's button.
        OpponentSelectionBar clickedBar = UIButton.current.gameObject.GetComponent<OpponentSelectionBar>();
        clickedBar.Select(true);
        // The previous bar is deselected if still visible; if it sits in a hidden tab only its
        // tween is reset.
        if (selectedOpponent != null && selectedOpponent != clickedBar && selectedOpponent.gameObject.activeInHierarchy)
        {
            selectedOpponent.Select(false);
        }
        else if (selectedOpponent != null && selectedOpponent != clickedBar && !selectedOpponent.gameObject.activeInHierarchy)
        {
            selectedOpponent.ResetTween();
        }
        SetSelectedOpponent(clickedBar);
        CheckIfFightAvaiable();
        InfoPopupController.ItemNeeded itemNeeded = InfoPopupController.ItemNeeded.NONE;
        // The on-click check may open a popup naming the item that would make the fight possible.
        if (!CheckIfFightAvailibleOnClick(out itemNeeded))
        {
            InfoPopupController popupController = _gina.mainScene.GetInfoPopUpController();
            popupController.SetMessageWithNeed(itemNeeded, new InfoPopupController.InfoButtonMask(false, true, false), InfoPopupController.Scenes._matchOpponent);
        }
    }
    /// <summary>
    /// Input lock here only toggles the fight button.
    /// </summary>
    public override void LockInput(bool lockInput)
    {
        _fightButton.isEnabled = !lockInput;
    }

    public IEnumerator LateActivateTab(Tab tab, int frames)
    {
        int i = 0;
        while (i < frames)
        {
            yield return new WaitForEndOfFrame();
            i++;
        }
        ActivateTab(tab);
    }

    public IEnumerator LateSetScrollPosition(Tab activeTab, float position)
    {
        yield return new WaitForEndOfFrame();
        activeTab.GetComponentInChildren<UIProgressBar>().value = position;
    }
    /// <summary>
    /// Clears all locks, then locks tab 1 below level 10 and tab 2 below level 12; the result is
    /// always true.
    /// </summary>
    private bool LockLockedTabs()
    {
        _tabulatorsBarController.ResetLockTab();
        if (!Gina.CheckifLevelReached(10))
        {
            _tabulatorsBarController.LockTab(1);
        }
        if (!Gina.CheckifLevelReached(12))
        {
            _tabulatorsBarController.LockTab(2);
        }
        return true;
    }
    /// <summary>
    /// Blocks opening a level-gated tab and shows a popup explaining the level requirement; returns
    /// true for any unlocked tab.
    /// </summary>
    private bool CheckUnlockedTabs(Tab tabToActivate)
    {
        if (tabToActivate == _tabs[1] && !Gina.CheckifLevelReached(10))
        {
            InfoPopupController popupController = _gina.mainScene.GetInfoPopUpController();
            popupController.SetInfoTeacher(InfoPopupController.InfoTeacher.TUTORIALTEACHER);
            popupController.SetTitleIcon("levelUpArrow");
            popupController.SetMessage(Localization.Get("MET_TEXT_NO_ILLEGAL "), "INF_Description_No_Illegal", true);
            return false;
        }
        if (tabToActivate == _tabs[2] && !Gina.CheckifLevelReached(12))
        {
            InfoPopupController popupController = _gina.mainScene.GetInfoPopUpController();
            popupController.SetInfoTeacher(InfoPopupController.InfoTeacher.TUTORIALTEACHER);
            popupController.SetTitleIcon("levelUpArrow");
            popupController.SetMessage(Localization.Get("MET_TEXT_NO_DUEL "), "INF_Description_No_Duel", true);
            return false;
        }
        return true;
    }

    public void ActivateTab(Tab tabToActivate)
    {
        // Before switching, the current choice is stored under the league being left, which is
        // still the controller's fightLeague at this point.
        if (selectedOpponent != null)
        {
            selectedOpponents[(int)_controller.fightLeague] = selectedOpponent;
        }
        if (CheckUnlockedTabs(tabToActivate))
        {
            foreach (Tab t in _tabs)
            {
                if (t == tabToActivate)
                {
                    t.ActivateTab(true);
                    _selectedTab = t;
                }
                else
                {
                    t.ActivateTab(false);
                }
            }
            if (_selectedTab != null)
            {
                // tabBarCount defaults to 1 so the scroll division below has a divisor if the
                // selected tab matches none of the three.
                float tabBarCount = 1;
                List<OpponentSelectionBar> opponentsBar = OpponentsBars;
                if (_selectedTab == _illegalRankTab)
                {
                    _controller.fightLeague = FightData.FightLeague.UNDERGROUND;
                    opponentsBar = ChallengeOpponentsBars;
                    tabBarCount = ChallengeOpponentsCount;
                }
                else if (_selectedTab == _rankFightTab)
                {
                    _controller.fightLeague = FightData.FightLeague.LEGAL;
                    opponentsBar = OpponentsBars;
                    tabBarCount = RankedOpponentsCount;
                }
                else if (_selectedTab == _duelTab)
                {
                    _controller.fightLeague = FightData.FightLeague.DUEL;
                    opponentsBar = DuelOpponentsBars;
                    tabBarCount = DuelOpponentsCount;
                }
                // Restores the remembered bar for the new league; null clears the selection and
                // zeroes the stats below.
                OpponentSelectionBar opponent = selectedOpponents[(int)_controller.fightLeague];
                SetSelectedOpponent(opponent);
                if (opponent != null)
                {
                    opponent.Select(true);
                    // Scroll value is index / count plus that value / count: index 2 of 5 gives
                    // 0.4 + 0.08 = 0.48.
                    float scrollProgressbarSetValue = opponentsBar.FindIndex(x => x == opponent) / tabBarCount;
                    scrollProgressbarSetValue += scrollProgressbarSetValue / tabBarCount;
                    StartCoroutine(LateSetScrollPosition(_selectedTab, scrollProgressbarSetValue));
                }
                else
                {
                    _standStat.SetStats(0, "MET_TEXT_STAND_UP");
                    _groundStat.SetStats(0, "MET_TEXT_GROUND");
                    // Without a remembered opponent the scroll bar is set to 0.3 one frame later.
                    StartCoroutine(LateSetScrollPosition(_selectedTab, 0.3f));
                }
            }
            CheckIfStatBarsNeeded();
            // Highlights the tab button whose position in _tabs matches the activated tab.
            _tabulatorsBarController.SetActiveTab(Gina.GetSelectedTabNumber(tabToActivate, _tabs));
        }
    }

    public void SetChallengeBarData(bool updateAfterHandler = false)
    {
        _setChallengeBar.SetData(_gina.selectedFighter, updateAfterHandler);
    }

    public void UnlockChallengeBar()
    {
        _setChallengeBar.UnlockAcceptButton();
    }

    /// <summary>
    /// Resets the previous bar's tween when the selection changes, shows the new opponent's average
    /// stats and avatar, refreshes the player's stats, then rechecks the fight button. Passing null
    /// only clears the field; the opponent stats are cleared by callers.
    /// </summary>
    private void SetSelectedOpponent(OpponentSelectionBar tb)
    {
        if (selectedOpponent != null && selectedOpponent != tb)
        {
            selectedOpponent.ResetTween();
        }
        if (tb != null)
        {
            int stand;
            int ground;
            tb.GetAverageStats(out stand, out ground);

            _standStat.SetStats(stand, "MET_TEXT_STAND_UP");
            _groundStat.SetStats(ground, "MET_TEXT_GROUND");
            _myStandStat.text = ((_gina.selectedFighter.Attribs.StandUpAttack + _gina.selectedFighter.Attribs.StandUpDefence) / 200).ToString();
            _myGroundStat.text = ((_gina.selectedFighter.Attribs.OnTheGroundAttack + _gina.selectedFighter.Attribs.OnTheGroundDefence) / 200).ToString();
            // Opponent avatar name is the shared prefix, the bar's avatar id and "_ekto" joined
            // together.
            SetAvatar(_avatarTexture, LocalizationManager.avatarIconNamePrefix + tb.GetAvatarId() + "_ekto");
        }
        selectedOpponent = tb;
        CheckIfFightAvaiable();
    }

    /// <summary>
    /// Shows the two opponent stat bars or the no-opponents label, never both.
    /// </summary>
    private void ActiveStats(bool active)
    {
        if (active)
        {
            _standStat.SetActiveParent();
        }
        NGUITools.SetActive(_standStat.gameObject, active);
        NGUITools.SetActive(_groundStat.gameObject, active);
        NGUITools.SetActive(_noOpponentsInfoLabel, !active);
    }

    /// <summary>
    /// Stat bars are shown only when the current league has at least one opponent; any other league
    /// value hides them.
    /// </summary>
    private void CheckIfStatBarsNeeded()
    {
        switch (_controller.fightLeague)
        {
            case FightData.FightLeague.UNDERGROUND:
                {
                    if (ChallengeOpponentsCount == 0)
                    {
                        ActiveStats(false);
                    }
                    else
                    {
                        ActiveStats(true);
                    }
                    break;
                }
            case FightData.FightLeague.LEGAL:
                {
                    if (RankedOpponentsCount == 0)
                    {
                        ActiveStats(false);
                    }
                    else
                    {
                        ActiveStats(true);
                    }
                    break;
                }
            case FightData.FightLeague.DUEL:
                {
                    if (DuelOpponentsCount == 0)
                    {
                        ActiveStats(false);
                    }
                    else
                    {
                        ActiveStats(true);
                    }
                    break;
                }
            default:
                {
                    ActiveStats(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Fight button is enabled only with a selected opponent, health of at least 50, price within
    /// the player's BaseCash and time cost within the fighter's time. Health 49 locks it and turns
    /// the HP label red; a time shortfall turns the time label red.
    /// </summary>
    private void CheckIfFightAvaiable()
    {
        if (_gina == null)
        {
            _gina = Gina.Instance;
        }
        if (selectedOpponent != null)
        {
            if (_gina.selectedFighter.Health >= _hpNeededForFight && selectedOpponent.price <= _gina.loggedPlayer.BaseCash && selectedOpponent.GetTimeCost() <= _gina.selectedFighter.Time)
            {
                LockInput(false);
            }
            else
            {
                LockInput(true);
            }
            _mainStatPanel.timeBar._label.color = selectedOpponent.GetTimeCost() > _gina.selectedFighter.Time ? Color.red : Color.white;
        }
        else
        {
            LockInput(true);
        }
        _mainStatPanel.hpBar._label.color = _gina.selectedFighter.Health < _hpNeededForFight ? Color.red : Color.white;
    }

    /// <summary>
    /// Needs a non-null selectedOpponent. The time check runs after the health check, so when both
    /// fail the reported item is TIME_ITEM. Cash is not checked here.
    /// </summary>
    public bool CheckIfFightAvailibleOnClick(out InfoPopupController.ItemNeeded _itemNeeded)
    {
        if (_gina == null)
        {
            _gina = Gina.Instance;
        }
        bool isFightAvailible = true;
        InfoPopupController.ItemNeeded itemNeeded = InfoPopupController.ItemNeeded.NONE;
        _mainStatPanel.timeBar._label.color = selectedOpponent.GetTimeCost() > _gina.selectedFighter.Time ? Color.red : Color.white;
        _mainStatPanel.hpBar._label.color = _gina.selectedFighter.Health < _hpNeededForFight ? Color.red : Color.white;
        if (_gina.selectedFighter.Health < _hpNeededForFight)
        {
            itemNeeded = InfoPopupController.ItemNeeded.HP_ITEM;
            isFightAvailible = false;
        }
        if (selectedOpponent.GetTimeCost() > _gina.selectedFighter.Time)
        {
            isFightAvailible = false;
            itemNeeded = InfoPopupController.ItemNeeded.TIME_ITEM;
        }
        _itemNeeded = itemNeeded;
        return isFightAvailible;
    }

    public void GetAverageOpponentStats(out int stand, out int ground)
    {
        selectedOpponent.GetAverageStats(out stand, out ground);
    }

    /// <summary>
    /// The fighter id is read from the bar's GameObject name; TryParse overwrites the initial -1,
    /// so a non-numeric name yields 0.
    /// </summary>
    public int GetOpponentFighterId()
    {
        int id = -1;
        int.TryParse((selectedOpponent.name), out id);
        return id;
    }

    /// <summary>
    /// Price comes from the challenge bar, not from the selected opponent.
    /// </summary>
    public int GetMoney()
    {
        return _setChallengeBar.price;
    }
    public SetChallengeBar GetSetChallengeBar()
    {
        return _setChallengeBar;
    }
}
