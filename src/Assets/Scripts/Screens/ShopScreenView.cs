/*
 * Runs the shop screen. UpdateView fills one tab per shop category with ItemBar rows taken from
 * the logged player's inventory, then activates the first tab after one end-of-frame wait.
 * Clicking a bar selects it, enables the buy button and writes a description based on the item's
 * type. The selectedItem property shows the description label only while something is selected.
 * Purchase checks compare the selected item's prices with the player's cash, and popup accept and
 * cancel clicks go to ShopScreenController. Init must run first, then SetTabsByCategoryDictionary,
 * because UpdateView reads both _gina and _tabsByCategoryId.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using com.gardedex.mma.shared.data;
using com.gardedex.mma.shared;

public class ShopScreenView : View {
	
	/// <summary>
	/// Null means no tab has been clicked since the last UpdateView, so the next OnTabClick always
	/// activates its tab.
	/// </summary>
	private Tab _selectedTab=null;

	/// <summary>
	/// Backing field for selectedItem. Assign through the property so the description label's
	/// visibility follows the selection.
	/// </summary>
	private ItemBar _selectedItem;
	[SerializeField]private WarningPanel	_confirmationPopup;

	
	[SerializeField]
	private List<Tab> _tabs;
	[SerializeField]
	private GameObject _shopItemBarPrefab;
	
	private ShopScreenController _controller;
	private Gina _gina;
	[SerializeField]
	private UIButton _buyButton;
	[SerializeField]
	private UITexture _bigItemTexture;

	[SerializeField]
	private UITexture _gymBackground;

	[SerializeField]
	private MainStatPanel _mainStatPanel;

	[SerializeField]
	private TabulatorsBarController _tabulatorsBarController;

	[SerializeField]
	private UILabel _itemDescriptionLabel;

	[SerializeField]
	private UISprite[] _itemDescriptionIcons;
		
	/// <summary>
	/// Category ids that get a shop tab. Which _tabs entry each one gets depends on the order of
	/// categories in game data.
	/// </summary>
	private List<int> categoryIds=  new List<int>() { 1, 2, 3 };

	/// <summary>
	/// Filled by SetTabsByCategoryDictionary. UpdateView also uses its count to hide the remaining
	/// tabs, so the mapped tabs are expected to be the first entries of _tabs.
	/// </summary>
	[HideInInspector]
	public Dictionary<int,Tab> _tabsByCategoryId;

	[SerializeField]private TutorialStep _tutorial;
	private FakeShopItemsController _fakeShopItemController;
	// Use this for initialization
	public void Init() {

		_gina = Gina.Instance;
		_fakeShopItemController = gameObject.GetComponent<FakeShopItemsController>();
		_controller = gameObject.GetComponent<ShopScreenController>();
	}

	/// <summary>
	/// Walks the game-data categories in index order and hands out _tabs in sequence to those whose
	/// id is in categoryIds. For example, ids 5,1,2,7,3 at indices 0 to 4 give 1→_tabs[0],
	/// 2→_tabs[1], 3→_tabs[2]. There must be at least as many _tabs as matched categories, and a
	/// repeated category id makes Dictionary.Add throw.
	/// </summary>
	public void SetTabsByCategoryDictionary() {
		int j = 0;
		_tabsByCategoryId =new Dictionary<int,Tab>();
		for (int i = 0; i < _gina.GameData.ItemCategoriesCount; i++) {
			ItemCategoryData icd = _gina.GameData.GetItemCategoryByIdx(i);
			if (categoryIds.Contains(icd.CategoryId)) {
				_tabsByCategoryId.Add(icd.CategoryId,_tabs[j++]);
				_tabsByCategoryId[icd.CategoryId]._tabLabel.text = Localization.Get(SetLocalizationTabsName(icd.CategoryId));
			}
		}
	}

	/// <summary>
	/// Maps a category id to its tab-title localization key. Any other id gives an empty string.
	/// </summary>
	private string SetLocalizationTabsName(int id) {
		switch (id) {
			case 1:
				return "Met_text_Supplements";
			case 2:
				return "Met_text_Boosters";
			case 3:
				return "Met_Text_Leagueitems";
		}
		return string.Empty;
	}

	/// <summary>
	/// A tab is re-activated only when none is selected or a different one is clicked. Clicking the
	/// active tab again only reports its position to the tab bar.
	/// </summary>
	public void OnTabClick(Tab tab) {
		if (_selectedTab != null) {
			if (_selectedTab != tab) {
				ActivateTab(tab);
				_selectedItem = null;
			}
		} else {
			ActivateTab(tab);
		}
		_selectedTab = tab;		

		_tabulatorsBarController.SetActiveTab(Gina.GetSelectedTabNumber(tab, _tabs));
	}

	/// <summary>
	/// Hides every tab, then shows the given one and scrolls it back to the start. It clears the
	/// current item selection and disables buying until a new item is clicked.
	/// </summary>
	private void ActivateTab(Tab tab) {
		foreach (Tab t in _tabs) {
			t.ActivateTab(false);
		}
		tab.ActivateTab(true);
		tab.GetScrollView().ResetPosition();

		if (selectedItem != null) {
			selectedItem.Select(false);
			selectedItem = null;
		}

		_buyButton.isEnabled = false;
	}


	/// <summary>
	/// Puts the previously selected bar back to its beginning tween state and the grid's first
	/// child to its end state, both without animation. The first child becomes the selection; an
	/// empty grid clears the selection.
	/// </summary>
	private void SelectFirstItem(Tab tab){
		if (tab != null) {
			MyGrid mg = ((MyGrid)tab.GetGrid());
			Transform t = mg.transform;
			if (t.childCount > 0) {
				ItemBar ib = mg.childList[0].GetComponent<ItemBar>();
				if (selectedItem != null) {
					selectedItem.SetTweenWithoutAnimation(CustomBar.TweenState.BEGGINING);
				}

				if (ib != null) {
					ib.SetTweenWithoutAnimation(CustomBar.TweenState.END);
					selectedItem = ib;
				}
			} else {
				SetSelectedItem(null);
			}
		}
	}

	/// <summary>
	/// Deselects the old bar only when a different bar (or null) is chosen. Null clears the
	/// selection and, through the property, hides the description label.
	/// </summary>
	private void SetSelectedItem(ItemBar ib) {
		if (selectedItem != null && selectedItem != ib) {
			selectedItem.Select(false);
		}
		selectedItem = ib;
	}

	/// <summary>
	/// Wired by UpdateView as every bar's selection click. UIButton.current tells which bar's
	/// button fired, and that GameObject is expected to carry an ItemBar.
	/// </summary>
	public void OnItemBarClick() {

		ItemBar ib = UIButton.current.gameObject.GetComponent<ItemBar>();
		
		if (selectedItem != null && ib!=selectedItem) {
			selectedItem.Select(false);
		}

		ib.Select(true);		
		selectedItem = ib;

		_buyButton.isEnabled = true;

		SetItemDescription(ib.item);
	}

	/// <summary>
	/// Hides all description icons, then builds text by item type. A supplement gets one line per
	/// non-zero stat among health, energy and time, each with an icon in the next free slot. For
	/// example, Health 20, Energy 0, Time 30 fills slots 0 and 1 with the hp and time sprites. All
	/// three non-zero needs three icons.
	/// </summary>
	private void SetItemDescription(InventoryItemData inventoryItemData) {
		string itemDescription = string.Empty;

		for (int i = 0; i < _itemDescriptionIcons.Length; i++) {
			_itemDescriptionIcons [i].enabled = false;
		}

		if (inventoryItemData is SuplementInventoryItemData) {

			SuplementInventoryItemData sii = ((SuplementInventoryItemData)inventoryItemData);
			int c = 0;

			if (sii.Health != 0) {
				itemDescription += Localization.Get("Met_Text_HEALTH") + ": " + sii.Health +"\n\n";
				_itemDescriptionIcons[c].spriteName = "hpIcon";
				_itemDescriptionIcons[c].enabled = true;
				c++;
			} 
			if (sii.Energy != 0) {
				itemDescription += Localization.Get("Met_Text_ENERGY") + ": " + sii.Energy +"\n\n";
				_itemDescriptionIcons[c].spriteName = "nrgIcon";
				_itemDescriptionIcons[c].enabled = true;
				c++;
			}
			if (sii.Time != 0) {
				itemDescription += Localization.Get("Met_Text_TIME") + ": " + sii.Time;
				_itemDescriptionIcons[c].spriteName = "timeIcon";
				_itemDescriptionIcons[c].enabled = true;
				c++;
			} 
		} 
		if (inventoryItemData is BoosterInventoryItemData) {
			BoosterInventoryItemData bii = (BoosterInventoryItemData)inventoryItemData;
			// The lookup result is used only when it differs from the uppercased key; a result
			// equal to that key is treated as having no description.
			string tempDesc = Localization.Get("MET_TEXT_ITEM_ID_" + bii.ItemId + "_DESCRIPTION");
			if (tempDesc != ("MET_TEXT_ITEM_ID_" + bii.ItemId + "_DESCRIPTION").ToUpper()) {
				itemDescription = tempDesc;
			} 
		} 
		if (inventoryItemData is LeagueItemInventoryItemData) {
			LeagueItemInventoryItemData litd = (LeagueItemInventoryItemData)inventoryItemData;
			string tempDesc = Localization.Get("ITM_Description_League_Item_0" + litd.ResourceId);
			if (tempDesc != ("ITM_Description_League_Item_0" + litd.ResourceId).ToUpper()) {
				itemDescription = tempDesc;
			} 
		} else {
			_itemDescriptionLabel.text = string.Empty;
		}
		// This assignment sets the final text whichever type branch ran above.
		_itemDescriptionLabel.text = itemDescription;
	}

	/// <summary>
	/// Setting a non-null bar shows the description label, and setting null hides it.
	/// </summary>
	public ItemBar selectedItem {
		get { return _selectedItem; }

		set { _selectedItem = value; 
			_itemDescriptionLabel.gameObject.SetActive (_selectedItem == null ? false : true);
		}
	}

	/// <summary>
	/// The texture resource path is the shop path and prefix followed by the selected item's id.
	/// </summary>
	private void SetSelectedItemIcon() {
		string itemResource = LocalizationManager.shopBigItemResourcesPath + LocalizationManager.shopBigItemPrefix + selectedItem.GetItemId();

		_gina.SetTexture(_bigItemTexture, itemResource);
	}

	/// <summary>
	/// Reports which currency is lacking for the selected item, which must not be null. The premium
	/// check runs second, so it wins when both apply. The base check uses &gt;=, so a price of 100
	/// with 100 base cash reports BASE_MONEY, while the premium check uses &gt;.
	/// </summary>
	public InfoPopupController.ItemNeeded CheckIfItemNeeded(){
		InfoPopupController.ItemNeeded item = InfoPopupController.ItemNeeded.NONE;
			if (selectedItem.item.Price > 0 &&  selectedItem.item.Price >= _gina.loggedPlayer.BaseCash)
			{
				item = InfoPopupController.ItemNeeded.BASE_MONEY;
			}

			if (selectedItem.item.PremiumPrice > 0 &&  selectedItem.item.PremiumPrice > _gina.loggedPlayer.PremiumCash)
			{
				item = InfoPopupController.ItemNeeded.PREMIUM_MONEY;
			}
			return item;
	}

	/// <summary>
	/// True only when both prices are covered. For example, price 50 and premium price 0, with 80
	/// base cash and 0 premium cash, gives true.
	/// </summary>
	public bool CheckIfBuyAllowed() {
		if (selectedItem == null) {
			return false;
		}
		if (selectedItem.item.Price <= _gina.loggedPlayer.BaseCash && selectedItem.item.PremiumPrice <= _gina.loggedPlayer.PremiumCash)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Rebuilds the screen. Each mapped tab is shown, its grid re-anchored, and every bar is hooked
	/// to OnItemBarClick and hidden; PrepareItemBars then re-shows one bar per listed item.
	/// Selection and _selectedTab are reset so that the delayed OnTabClick treats the first tab as
	/// new.
	/// </summary>
	public override void UpdateView() {
		_gina.actualView = this;

		foreach (Tab tab in _tabsByCategoryId.Values) {
			NGUITools.SetActive(tab.gameObject, true);

			MyGrid mg = ((MyGrid)tab.GetGrid());
			mg.AnchorVerticallyAllChildren();

			// Each child of panelToActivate is expected to carry an ItemBar.
			for (int i = 0; i < tab.panelToActivate.transform.childCount; i++) {
				Transform t = tab.panelToActivate.transform.GetChild(i);
				ItemBar ib = t.GetComponent<ItemBar>();
				EventDelegate ed = new EventDelegate(this.OnItemBarClick);
				ib.SetSelectionClick(ed);
				NGUITools.SetActive(ib.gameObject, false);
			}
		}

		for (int i = _tabsByCategoryId.Count; i < _tabs.Count; i++) {
			NGUITools.SetActive(_tabs[i].gameObject, false);
		}

		if (selectedItem != null) {selectedItem.Select(false);};
		selectedItem = null;
		_selectedTab = null;//resetting after each call of ShopScreen and setting first Tab
		// ActivateTab, called from the delayed OnTabClick, disables this button again until an
		// item is picked.
		_buyButton.isEnabled = true;

		PrepareItemBars(); 
		UpdateFighterStats(_gina.selectedFighter); 
		StartCoroutine(LateTabActivation(_tabs[0], 1));
		SetGymBackground();

		// Below 60% of max health counts as low. For example, with MaxHealth 100, Health 59
		// triggers the shop tutorial replay and hides shop items, while 60 does not.
		if (_gina.selectedFighter.Health < (0.6f * _gina.selectedFighter.MaxHealth) && _gina.tutorial.CheckIfTutorialPassed(Tutorial.Tutorials.Shop)) {
			_fakeShopItemController.DeactivateShopItems();
			_tutorial.SetAlreadyPlayed(false);
			_tutorial.PlayTutorialOnce();
		} else if (_fakeShopItemController.buttonsDeactivated) {
			_fakeShopItemController.ActivateShopItems();
		}
	}

	/// <summary>
	/// Asks Gina to set the highest gym when none is stored. The background is reloaded only when
	/// the current texture's name differs from the gym's name, so repeat visits skip the load.
	/// </summary>
	void SetGymBackground() {
		if (_gina.highestLvlGym == null) {
			_gina.SetHighestLvlGym(null);
		}
		string gymName = LocalizationManager.gymNamePrefix + _gina.highestLvlGym.GymId;
		if (_gina.highestLvlGym != null && _gymBackground != null  && _gymBackground.mainTexture.name != gymName) {
			string resource = LocalizationManager.gymResourcesPath + gymName;
			_gina.SetTexture(_gymBackground, resource);
		}
	}
	#region MainStatPanel
		internal void UpdateFighterStats(FighterData fighter) {
			_mainStatPanel.UpdateValues(fighter);
		}
	#endregion
	
	/// <summary>
	/// Locking affects only the buy button.
	/// </summary>
	public override void LockInput(bool lockInput) {
		_buyButton.isEnabled = !lockInput;
	}
	
	/// <summary>
	/// For each inventory item in a mapped category, league items above the fighter's legal league
	/// are skipped. Otherwise the first inactive bar in that category's grid is switched on, filled
	/// with the item and given an info click. This relies on UpdateView having hidden every bar
	/// first. When a grid has no inactive bar left, the item is not shown.
	/// </summary>
	private void PrepareItemBars () {
		InventoryData id = _gina.loggedPlayer.Inventory;
		for (int i = 0; i < id.ItemsCount; i++) {
			InventoryItemData inventoryItem = id.GetItemByIdx(i);
			int categoryId = inventoryItem.CategoryId;
			if (_tabsByCategoryId.ContainsKey(categoryId)) {
				var showItem = true;
				if (inventoryItem is LeagueItemInventoryItemData) {
					var ItemLeague = (LeagueItemInventoryItemData)inventoryItem;
					if (ItemLeague.LeagueId > _gina.selectedFighter.LegalLeagueId) {
						showItem = false;
					}
				}

				if(showItem){
					MyGrid mg = (MyGrid) _tabsByCategoryId[categoryId].GetGrid();
	
					NGUITools.SetActiveSelf(mg.gameObject, true);
					for (int j = 0; j < mg.transform.childCount; j++) {
						Transform childTransform = mg.transform.GetChild(j);
						if (!childTransform.gameObject.activeInHierarchy) {
							NGUITools.SetActiveSelf(childTransform.gameObject,true);
	
							ItemBar ib = childTransform.GetComponent<ItemBar>();
							ib.SetData(inventoryItem, true);
							EventDelegate ed = new EventDelegate();
							// The info click calls ShowItemDescriptionPanel by name, and its
							// single parameter carries the inventory item as value.
							ed.Set(this, "ShowItemDescriptionPanel");
							EventDelegate.Parameter param = new EventDelegate.Parameter(ib, "item" ); param.obj=ib; param.value=inventoryItem;
							ed.parameters.SetValue( param,0);
							ib.SetInfoClick(ed);
							// Stops after one bar, so each item takes exactly one row.
							break;
						}
					}	
				}
			}

		}
	}

	/// <summary>
	/// Only league items get text here, without the missing-key check that SetItemDescription
	/// applies.
	/// </summary>
	public void ShowItemDescriptionPanel(InventoryItemData item) {
		if (item is LeagueItemInventoryItemData) {
			LeagueItemInventoryItemData litd = (LeagueItemInventoryItemData)item;
			_itemDescriptionLabel.text =  Localization.Get("ITM_Description_League_Item_0" + litd.ResourceId);
		} else {
			_itemDescriptionLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Yields one end-of-frame per count before clicking the tab. A count of 0 clicks on the
	/// coroutine's first run.
	/// </summary>
	public System.Collections.IEnumerator LateTabActivation(Tab tab, int frames) {
		for (int i = 0; i < frames; i++) {
			yield return new WaitForEndOfFrame();
		}
		OnTabClick(tab);
	}

	/// <summary>
	/// Requires a current selection.
	/// </summary>
	public int GetItemId() {
		return selectedItem.item.ItemId;
	}

	/// <summary>
	/// True shows the popup with the confirmation key and accept/cancel callbacks; false hides it.
	/// </summary>
	public void ShowConfirmationPopup(bool toActivated ) {
		if (toActivated) {
			_confirmationPopup.ShowConfirmationPopup(toActivated, new EventDelegate.Callback(OnAcceptClick), new EventDelegate.Callback(OnCancelClick), "MET_TEXT_CONFIRMED_PURCHASE", false, true);
		} else if (!toActivated){
			_confirmationPopup.HideConfirmationPopup();
		}
	}

	/// <summary>
	/// The buy button is locked before the controller handles the purchase, so it cannot be pressed
	/// again meanwhile.
	/// </summary>
	public void OnAcceptClick() {
		LockInput(true);
		_controller.OnAcceptClick();
	}

	public void OnCancelClick() {
		_controller.OnCancelClick();
	}
}
