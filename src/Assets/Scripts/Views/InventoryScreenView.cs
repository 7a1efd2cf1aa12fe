/*
 * Drives the inventory screen. Item categories 1, 2 and 3 are mapped onto serialized Tab objects,
 * and pooled ItemBar children in each tab's grid are filled from the logged player's inventory.
 * Selecting a bar previews its effect on the MainStatPanel and enables the Use button when the
 * fighter can use it. Init and SetTabsByCategoryDictionary must run before UpdateView,
 * PrepareItemBars and tab activation, because those read _gina and _tabsByCategoryId. UpdateView
 * hides every bar, so PrepareItemBars has to follow it for items to appear. The first tab is then
 * clicked one frame later by a coroutine. Use, accept and cancel go through
 * InventoryScreenController.
 */
using com.gardedex.mma.shared.data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(InventoryScreenController))]
public class InventoryScreenView : View
{
    public ItemBar selectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            _selectedItem = value;
        }
    }

    /// <summary>
    /// The tab last passed to OnTabClick. UpdateView sets it to null until the delayed activation
    /// runs.
    /// </summary>
    private Tab _selectedTab;


    private ItemBar _selectedItem;
    private InventoryScreenController _controller;

    private Gina _gina;

    private InventoryData inv;

    [SerializeField]
    private List<Tab> _tabs;

    [SerializeField]
    private WarningPanel _confirmationPopup;
    [SerializeField]
    private GameObject _inventoryItemBarPrefab;
    [SerializeField]
    private TabulatorsBarController _tabulatorsBarController;

    [SerializeField]
    private UIButton _useButton;

    [SerializeField]
    private UITexture _bigItemTexture;
    [SerializeField]
    private UITexture _gymBackground;

    [SerializeField]
    private MainStatPanel _mainStatPanel;

    [SerializeField]
    private UILabel _noItemInfoLabel;

    [SerializeField]
    private GameObject _invisibleInputBlocker;

    [SerializeField]
    private TutorialStep _tutorial;

    /// <summary>
    /// Only categories with these ids get a tab. A tab's position in _tabs follows the order in
    /// which the categories appear in GameData, not the id.
    /// </summary>
    private List<int> categoryIds = new List<int> { 1, 2, 3 };
    private Dictionary<int, Tab> _tabsByCategoryId;
    /// <summary>
    /// Set only by ActivateTab; the no-item label refresh and the shop button read it.
    /// </summary>
    private Tab activeTab;



    void Awake()
    {

    }
    public void Init()
    {
        _gina = Gina.Instance;
        _controller = gameObject.GetComponent<InventoryScreenController>();
    }

    public void OnEnable()
    {
    }

    /// <summary>
    /// Each matching category takes the next unused _tabs entry and gets its localized label. For
    /// example, if GameData lists categories 3, 1, 5, 2, then 3 maps to _tabs[0], 1 to _tabs[1] and
    /// 2 to _tabs[2], and 5 is skipped. _tabs needs at least as many entries as there are matches.
    /// A repeated CategoryId makes Dictionary.Add throw.
    /// </summary>
    public void SetTabsByCategoryDictionary()
    {
        int indexForTabs = 0;

        _tabsByCategoryId = new Dictionary<int, Tab>();
        for (int i = 0; i < _gina.GameData.ItemCategoriesCount; i++)
        {
            ItemCategoryData itemCategoryData = _gina.GameData.GetItemCategoryByIdx(i);
            if (categoryIds.Contains(itemCategoryData.CategoryId))
            {
                _tabsByCategoryId.Add(itemCategoryData.CategoryId, _tabs[indexForTabs++]);
                _tabsByCategoryId[itemCategoryData.CategoryId]._tabLabel.text = Localization.Get(SetLocalizationTabsName(itemCategoryData.CategoryId));
            }
        }
    }

    /// <summary>
    /// There are three cases. A normal confirm wires accept and cancel. The isMax case switches to
    /// a caution title and routes the single button to OnCancelClick. toActivated false hides the
    /// popup whatever isMax is.
    /// </summary>
    public void ShowConfirmationPopup(bool toActivated, string msg = "", bool isMax = false)
    {
        if (toActivated == true && isMax == false)
        {
            _confirmationPopup.ShowConfirmationPopup(toActivated, OnAcceptClick, OnCancelClick, msg, isMax, true);
        }
        else if (toActivated == true && isMax == true)
        {
            _confirmationPopup.SetTitleToCaution();
            _confirmationPopup.ShowConfirmationPopup(toActivated, OnCancelClick, null, msg, isMax, true);
        }
        else
        {
            _confirmationPopup.HideConfirmationPopup();
        }
    }

    public void OnAcceptClick()
    {
        _controller.OnAcceptClick();
    }

    public void OnCancelClick()
    {
        _controller.OnCancelClick();
    }

    /// <summary>
    /// The keys Z, U and R re-lay out the selected tab's grid. They need _selectedTab to be set and
    /// its grid to be a MyGrid.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            _selectedTab.GetGrid().Reposition();
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            MyGrid grid = (MyGrid)_selectedTab.GetGrid();
            grid.UpdateChildList();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            MyGrid grid = (MyGrid)_selectedTab.GetGrid();
            grid.AnchorVerticallyAllChildren();
        }
    }

    /// <summary>
    /// Clicking the already selected tab skips ActivateTab, so its selection and scroll position
    /// stay. The tab bar highlight is updated on every click.
    /// </summary>
    public void OnTabClick(Tab tab)
    {
        if (_selectedTab != null)
        {
            if (_selectedTab != tab)
            {
                ActivateTab(tab);
            }
        }
        else
        {
            ActivateTab(tab);
        }

        _selectedTab = tab;

        _tabulatorsBarController.SetActiveTab(Gina.GetSelectedTabNumber(tab, _tabs));
    }

    /// <summary>
    /// Activates the tab. Deactivates the rest of them.
    /// </summary>
    /// <param name="tab">Tab to activate.</param>
    private void ActivateTab(Tab tab)
    {
        foreach (Tab t in _tabs)
        {
            t.ActivateTab(false);
        }

        tab.ActivateTab(true);
        // The scroll view is reset so each newly shown tab starts at its top.
        tab.GetScrollView().ResetPosition();

        // The previous selection belonged to another tab, so it is cleared before the preview and
        // the Use button are recalculated below.
        if (selectedItem != null)
        {
            selectedItem.Select(false);
            selectedItem = null;
        }

        // Category 2 must be in the dictionary, or this lookup throws KeyNotFoundException.
        if (tab == _tabsByCategoryId[2])
        {
            _tabulatorsBarController.ResetLockTab();
        }

        ActivateNoItemInfoLabel(tab);

        activeTab = tab;
        // Passing null redraws the stat panel at the fighter's current values, with no preview.
        SetMainStatPanelValues(null);
        CheckIfUseAllowed();
    }

    /// <summary>
    /// Marks the first child of the grid as selected by snapping its tween to END without
    /// animation, rather than through Select. An empty grid clears the selection instead.
    /// </summary>
    private void SelectFirstItem(Tab tab)
    {
        if (tab != null)
        {
            MyGrid grid = (MyGrid)tab.GetGrid();
            Transform trans = grid.transform;

            if (trans.childCount > 0)
            {//daj mu stan wcisniêtego
                ItemBar ib = grid.childList[0].GetComponent<ItemBar>();
                if (selectedItem != null)
                {
                    selectedItem.SetTweenWithoutAnimation(CustomBar.TweenState.BEGGINING);
                }
                if (ib != null)
                {
                    ib.SetTweenWithoutAnimation(CustomBar.TweenState.END);
                    selectedItem = ib;
                }
            }
            else
            {
                SetSelectedItem(null);
            }
        }
    }

    /// <summary>
    /// Deselects the previous bar only when it differs from the new one, so passing the current bar
    /// leaves it selected.
    /// </summary>
    private void SetSelectedItem(ItemBar ib)
    {
        if (selectedItem != null && selectedItem != ib)
        {
            selectedItem.Select(false);
        }

        selectedItem = ib;
    }

    public void OnItemBarClick()
    {
        // Reads the bar from NGUI's UIButton.current, so this works only as the click delegate
        // that UpdateView attaches to each bar.
        ItemBar ib = UIButton.current.gameObject.GetComponent<ItemBar>();

        if (selectedItem != null && ib != selectedItem)
        {
            //clean z tweenem
            selectedItem.Select(false);
        }
        //ustaw nowy tween
        ib.Select(true);
        selectedItem = ib;

        CheckIfUseAllowed();
        SetMainStatPanelValues(ib.item);
    }

    /// <summary>
    /// Supplements add to the current health, energy and time. League items raise the energy and
    /// time maximums. A league item from one league below the fighter's LegalLeagueId gives 70% and
    /// one from two below gives 40%, rounded. For example, TempEnergy 10 becomes 7 or 4. Any other
    /// league id keeps the full value. Null shows current values with no change, and other item
    /// types leave the panel untouched.
    /// </summary>
    private void SetMainStatPanelValues(InventoryItemData inventoryItemData)
    {
        if (inventoryItemData is SuplementInventoryItemData)
        {
            SuplementInventoryItemData suplementInventoryItemData = inventoryItemData as SuplementInventoryItemData;

            SetStatBarTempValue(_mainStatPanel.hpBar, _gina.selectedFighter.Health, suplementInventoryItemData.Health);
            SetStatBarTempValue(_mainStatPanel.energyBar, _gina.selectedFighter.Energy, suplementInventoryItemData.Energy);
            SetStatBarTempValue(_mainStatPanel.timeBar, _gina.selectedFighter.Time, suplementInventoryItemData.Time);
        }
        else if (inventoryItemData is LeagueItemInventoryItemData)
        {
            LeagueItemInventoryItemData leagueItemInventoryItemData = inventoryItemData as LeagueItemInventoryItemData;
            int tempEnergy = leagueItemInventoryItemData.TempEnergy;
            int tempTime = leagueItemInventoryItemData.TempTime;

            if (leagueItemInventoryItemData.LeagueId == _gina.selectedFighter.LegalLeagueId - 1)
            {//one league under
                tempTime = Mathf.RoundToInt(leagueItemInventoryItemData.TempTime * 0.7f);
                tempEnergy = Mathf.RoundToInt(leagueItemInventoryItemData.TempEnergy * 0.7f);
            }
            else if (leagueItemInventoryItemData.LeagueId == _gina.selectedFighter.LegalLeagueId - 2)
            {//two leagues under
                tempTime = Mathf.RoundToInt(leagueItemInventoryItemData.TempTime * 0.4f);
                tempEnergy = Mathf.RoundToInt(leagueItemInventoryItemData.TempEnergy * 0.4f);
            }

            SetStatBarMaxTempValue(_mainStatPanel.energyBar, _gina.selectedFighter.MaxEnergy, tempEnergy);
            SetStatBarMaxTempValue(_mainStatPanel.timeBar, _gina.selectedFighter.MaxTime, tempTime);
        }
        else if (inventoryItemData == null)
        {
            SetStatBarTempValue(_mainStatPanel.hpBar, _gina.selectedFighter.Health, 0);
            SetStatBarTempValue(_mainStatPanel.energyBar, _gina.selectedFighter.Energy, 0);
            SetStatBarTempValue(_mainStatPanel.timeBar, _gina.selectedFighter.Time, 0);
        }
    }

    /// <summary>
    /// Colors the label by the sign of the change and shows the summed value. For example, health
    /// 50 with +20 shows 70 in green, and with -10 shows 40 in red.
    /// </summary>
    private void SetStatBarTempValue(InfoProgressBar infoProgressBar, float oldValue, int newValue)
    {
        if (newValue > 0)
        {
            infoProgressBar._label.color = Color.green;
        }
        else if (newValue == 0)
        {
            infoProgressBar._label.color = Color.white;
        }
        else if (newValue < 0)
        {
            infoProgressBar._label.color = Color.red;
        }

        infoProgressBar.SetValue(oldValue + newValue);
    }

    /// <summary>
    /// Unlike SetStatBarTempValue, a negative value leaves the label color as it was.
    /// </summary>
    private void SetStatBarMaxTempValue(InfoProgressBar infoProgressBar, float oldValue, int newValue)
    {
        if (newValue > 0)
        {
            infoProgressBar._label.color = Color.green;
        }
        else if (newValue == 0)
        {
            infoProgressBar._label.color = Color.white;
        }

        infoProgressBar.SetMaxValue(oldValue + newValue);
    }

    /// <summary>
    /// Builds the big-icon resource path from the selected bar's item id, so a bar must be
    /// selected.
    /// </summary>
    private void SetSelectedItemIcon()
    {
        string path = LocalizationManager.shopBigItemResourcesPath + LocalizationManager.shopBigItemPrefix + selectedItem.GetItemId();
        _gina.SetTexture(_bigItemTexture, path);
    }

    public override void LockInput(bool lockInput)
    {
        _useButton.isEnabled = !lockInput;
        // The invisible blocker object is active only while input is locked.
        NGUITools.SetActive(_invisibleInputBlocker, lockInput);
    }

    /// <summary>
    /// Use is enabled only for a selected item whose Level is at most the fighter's Level and whose
    /// Count is above 0.
    /// </summary>
    private void CheckIfUseAllowed()
    {
        if (selectedItem != null)
        {
            if (selectedItem.item.Level <= _gina.selectedFighter.Level && selectedItem.item.Count > 0)
            {
                _useButton.isEnabled = true;
            }
            else
            {
                _useButton.isEnabled = false;
            }
        }
        else
        {
            _useButton.isEnabled = false;
        }
    }

    /// <summary>
    /// Resets the screen to a clean state. It registers this as the actual view, clears the tab and
    /// item selection, and hides every pooled bar, then refreshes stats, background and tutorials.
    /// </summary>
    public override void UpdateView()
    {
        _gina.actualView = this;
        _selectedTab = null;
        NGUITools.SetActive(_invisibleInputBlocker, false);

        // Each bar gets a fresh click delegate and is hidden. PrepareItemBars later reactivates
        // one bar per owned item.
        foreach (Tab tab in _tabsByCategoryId.Values)
        {
            NGUITools.SetActive(tab.gameObject, true);
            MyGrid grid = (MyGrid)tab.GetGrid();
            grid.AnchorVerticallyAllChildren();
            for (int j = 0; j < tab.panelToActivate.transform.childCount; j++)
            {
                Transform child = tab.panelToActivate.transform.GetChild(j);
                ItemBar itabBar = child.GetComponent<ItemBar>();
                EventDelegate del = new EventDelegate(OnItemBarClick);
                itabBar.SetSelectionClick(del);
                NGUITools.SetActive(itabBar.gameObject, false);
            }

        }

        // The mapped tabs are the first _tabsByCategoryId.Count entries of _tabs, because
        // SetTabsByCategoryDictionary fills from index 0. Every later entry is hidden.
        for (int i = _tabsByCategoryId.Count; i < _tabs.Count; i++)
        {
            NGUITools.SetActive(_tabs[i].gameObject, false);
        }

        _useButton.isEnabled = false;

        // Clicks _tabs[0] after one end-of-frame wait instead of now, so tab activation runs after
        // this setup and anything else done in the same frame.
        StartCoroutine(LateTabActivation(_tabs[0], 1));

        if (selectedItem != null)
        {
            selectedItem.Select(false);
        }
        selectedItem = null;
        CheckIfUseAllowed();

        UpdateFighterStats(_gina.selectedFighter);
        SetGymBackground();

        CheckTutorials();

    }

    /// <summary>
    /// If the Inventory tutorial has passed, tab index 1 is locked and hidden; otherwise it is
    /// shown and unlocked. The block below can still show it again.
    /// </summary>
    private void CheckTutorials()
    {
        if (_gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Inventory))
        {
            _tabulatorsBarController.LockTab(1);
            _tabs[1].gameObject.SetActive(false);
        }
        else
        {
            _tabs[1].gameObject.SetActive(true);
            _tabulatorsBarController.ResetLockTab();
        }

        // These are bit-flag checks on the player's Tutorial mask. etraining is true when the
        // ETrainingShortcut bit is set. newLeagueTutorial is true when the NewLeague bit is not
        // set.
        bool etraining = ((_gina.loggedPlayer.Tutorial & (int)Tutorial.Tutorials.ETrainingShortcut) == (int)Tutorial.Tutorials.ETrainingShortcut);
        bool newLeagueTutorial = !((_gina.loggedPlayer.Tutorial & (int)Tutorial.Tutorials.NewLeague) == (int)Tutorial.Tutorials.NewLeague);

        // With both conditions met and at least one category-1 item, tab 1 is relabeled with the
        // category-2 name, shown, and its tutorial is replayed.
        if (etraining && newLeagueTutorial && _gina.loggedPlayer.Inventory.GetNumberOfCategoryInInventory(1) >= 1)
        {
            _tabs[1]._tabLabel.text = Localization.Get(SetLocalizationTabsName(2));
            _tabs[1].gameObject.SetActive(true);
            _tutorial.SetAlreadyPlayed(false);
            _tutorial.PlayTutorialOnce();
        }
    }

    /// <summary>
    /// Maps a category id to its tab label key. Any id other than 1, 2 or 3 gives an empty key.
    /// </summary>
    private string SetLocalizationTabsName(int id)
    {
        switch (id)
        {
            case 1:
                return "Met_text_Supplements";
            case 2:
                return "Met_text_Boosters";
            case 3:
                return "Met_Text_Leagueitems";
        }

        return string.Empty;
    }


    private void SetGymBackground()
    {
        // when value highestLvlGym is null, someone is calling this method before GameDataManager gets replay from server

        if (_gina.highestLvlGym == null)
        {
            // Called with null when no highest-level gym is cached yet; the next line dereferences
            // highestLvlGym, so it must be set by then.
            _gina.SetHighestLvlGym(null);
        }

        string gymTextureName = LocalizationManager.gymNamePrefix + _gina.highestLvlGym.GymId;
        // The texture is loaded only when the current background's name differs from the expected
        // one, which avoids reloading the same image.
        if (_gina.highestLvlGym != null && _gymBackground.mainTexture.name != gymTextureName)
        {
            string path = LocalizationManager.gymResourcesPath + gymTextureName;
            _gina.SetTexture(_gymBackground, path);
        }
    }

    /// <summary>
    /// Refreshes the base values first and then re-applies the selected item's preview on top, so
    /// the preview reflects the new stats.
    /// </summary>
    internal void UpdateFighterStats(FighterData fighter)
    {
        _mainStatPanel.UpdateValues(fighter);
        if (selectedItem != null)
        {
            SetMainStatPanelValues(selectedItem.item);
        }
        else
        {
            SetMainStatPanelValues(null);
        }
    }

    /// <summary>
    /// Each inventory item with Count above 0 claims the first inactive bar in its category's grid.
    /// One bar is used per item, and an item is not shown if no inactive bar is left. League items
    /// from a league above the fighter's LegalLeagueId are skipped, as are items whose category has
    /// no tab.
    /// </summary>
    public void PrepareItemBars()
    {
        InventoryData inv = _gina.loggedPlayer.Inventory;

        for (int i = 0; i < inv.ItemsCount; i++)
        {
            InventoryItemData inventoryItemData = inv.GetItemByIdx(i);

            if (inventoryItemData.Count > 0)
            {
                int categoryId = inventoryItemData.CategoryId;
                bool showItem = true;

                if (inventoryItemData is LeagueItemInventoryItemData)
                {
                    LeagueItemInventoryItemData leagueData = (LeagueItemInventoryItemData)inventoryItemData;
                    //show items that can be used in current league
                    if (leagueData.LeagueId > _gina.selectedFighter.LegalLeagueId)
                    {
                        showItem = false;
                    }
                }

                if (showItem && _tabsByCategoryId.ContainsKey(categoryId))
                {
                    MyGrid grid = (MyGrid)_tabsByCategoryId[categoryId].GetGrid();
                    NGUITools.SetActiveSelf(grid.gameObject, true);
                    for (int j = 0; j < grid.transform.childCount; j++)
                    {
                        Transform child = grid.transform.GetChild(j);

                        if (child.gameObject.activeInHierarchy == false)
                        {
                            NGUITools.SetActive(child.gameObject, true);
                            ItemBar itabBar = child.GetComponent<ItemBar>();
                            itabBar.SetData(inventoryItemData, false);

                            break;
                        }
                    }
                    grid.AnchorVerticallyAllChildren();
                }
            }
        }
    }
    public void ShowItemDescriptionPanel()
    {

    }

    /// <summary>
    /// Returns the index of _selectedTab in _tabs. When no tab is selected it also returns 0, which
    /// looks the same as the first tab.
    /// </summary>
    public int GetSelectedTabId()
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            if (_selectedTab == _tabs[i])
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Waits the given number of end-of-frame points, then clicks the tab just as a user would.
    /// </summary>
    IEnumerator LateTabActivation(Tab tab, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        OnTabClick(tab);
    }

    /// <summary>
    /// Returns the selected bar's GameObject name, not an item id. It needs a selection.
    /// </summary>
    public string GetSelectedItemId()
    {
        return selectedItem.name;
    }

    public ItemBar GetSelectedItemBar()
    {
        return selectedItem;
    }

    /// <summary>
    /// Rereads the item from the inventory by ItemId after a use. At Count 0 the bar is hidden, the
    /// grid is re-anchored, the selection is cleared and the empty label is rechecked for the
    /// active tab. Otherwise the bar and the preview show the new count.
    /// </summary>
    internal void DecreaseItemCount()
    {
        InventoryItemData iid = _gina.loggedPlayer.Inventory.GetItemFromDict(selectedItem.item.ItemId);
        if (iid.Count == 0)
        {
            _useButton.isEnabled = false;
            // The grid is taken before the bar is deactivated so that its siblings can be re-laid
            // out after.
            MyGrid grid = _selectedItem.transform.GetComponentInParent<MyGrid>();
            selectedItem.ResetTween();
            NGUITools.SetActive(selectedItem.gameObject, false);

            grid.AnchorVerticallyAllChildren();
            selectedItem = null;
            SetMainStatPanelValues(null);
            ActivateNoItemInfoLabel(activeTab);
        }
        else
        {
            selectedItem.SetData(iid, false);
            SetMainStatPanelValues(selectedItem.item);
        }
    }

    /// <summary>
    /// Activate label when there are no active item bars.
    /// </summary>
    /// <param name="tab"></param>
    private void ActivateNoItemInfoLabel(Tab tab)
    {
        MyGrid grid = (MyGrid)tab.GetGrid();
        // Only the first entry of childList is inspected. The label is hidden when that bar has an
        // item and shown when it does not. If that entry has no ItemBar, the label keeps its
        // state.
        if (grid.childList.Count > 0)
        {
            ItemBar itemBar = grid.childList[0].GetComponent<ItemBar>();
            if(itemBar != null)
            {
                if(itemBar.item != null)
                {
                    NGUITools.SetActive(_noItemInfoLabel.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(_noItemInfoLabel.gameObject, true);
                }
            }
        }
        else
        {
            NGUITools.SetActive(_noItemInfoLabel.gameObject, true);
        }

    }

    public void OnShopButtonClick()
    {
        // Opens the shop on the tab number that matches the currently active inventory tab.
        _gina.mainScene.OpenShop(Gina.GetSelectedTabNumber(activeTab, _tabs));
    }
}
