/*
 * Runs the inventory screen by tying the view to the shared Gina state, the connection manager and
 * the main scene, all of which Init sets and so must run first. SetData fills the tabs and item
 * bars. A use click goes through CheckIfNeedToShowConfirmationPopup, which on tab 0 asks
 * CheckIfItemIsNeeded whether a supplement would be wasted and, if so, shows a popup whose accept
 * reaches UseItem. UseItem sends a UseItemRequest and locks input on the view and main scene until
 * OnUseItemHandler answers. On success the handler swaps in the server's player and fighter data.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class InventoryScreenController : Controller {
    private InventoryScreenView _view;
    private Gina _gina;
    private ConnectionManager _cm;
    private MainScene _ms;
    private InventoryItemData _item;

    private void Start() {
    }

    private void Update() {

    }

    #region Interface
    public void Init(ApplicationController app) {
        base.Init(app);
        this._view = this.GetComponent<InventoryScreenView>();
        _view.Init();
        _gina = Gina.Instance;
        // Publishes this view as Gina's current view, so other code reading actualView sees the
        // inventory.
        _gina.actualView = GetView();
        _cm = ConnectionManager.GetInstance();
        // A direct cast, so an ApplicationController that is not a MainScene throws
        // InvalidCastException here.
        _ms = (MainScene)app;
    }

    public void SetData() {
        _view.SetTabsByCategoryDictionary();
        _view.UpdateView();
        _view.PrepareItemBars(); //animations
    }

    public override InventoryScreenView GetView() {
        return _view;
    }

    public void OnBackClick() {
        NGUITools.SetActive(this.gameObject,false);
    }

    public void CheckIfNeedToShowConfirmationPopup() {
        ItemBar itemBar = _view.GetSelectedItemBar();
        InventoryItemData temp = _gina.loggedPlayer.Inventory.GetItemFromDict(itemBar.item.ItemId);
        string popupMessage;
        bool isMax = false;
        int tabId = _view.GetSelectedTabId();
        // Only tab 0 is checked; on any other tab the item is used at once.
        if(tabId==0 && !CheckIfItemIsNeeded(temp, out popupMessage, out isMax)) {
            _view.ShowConfirmationPopup(true,popupMessage, isMax);
        } else {
            UseItem();
        }
    }

    public void UseItem() {
        //cm action
        int playerId = _gina.loggedPlayer.PlayerId;
        int fighterId = _gina.selectedFighter.FighterId;

        ItemBar itemBar = _view.GetSelectedItemBar();
        int itemId = itemBar.item.ItemId;
        _item = _gina.loggedPlayer.Inventory.GetItemFromDict(itemId);

        UseItemRequest action = new UseItemRequest(itemId, fighterId);
        _cm.RequestAction(action,OnUseItemHandler);

        // Both locks stay on until OnUseItemHandler releases them, so no second use can be sent
        // while one is pending.
        _view.LockInput(true);
        _ms.LockInput(true);
    }

    public void OnUseItemClick() {
        CheckIfNeedToShowConfirmationPopup();
    }

    public void OnAcceptClick() {
        _view.ShowConfirmationPopup(false, string.Empty, false);
        UseItem();
    }

    public void OnCancelClick() {
        _view.ShowConfirmationPopup(false, string.Empty, false);
    }

    #endregion
    #region PRIVATE
    /// <summary>
    /// Checks energy, then time, then health, each only when the item adds to it. A stat already at
    /// its maximum sets the max message and isNeeded false, but checking goes on, so a later stat
    /// can overwrite the message or set isNeeded back to true. A stat within the item's amount of
    /// its maximum returns false at once with the room left. Example: MaxEnergy 100, Energy 85,
    /// item Energy 20 gives 85 &gt;= 80, so diff is 15.
    /// </summary>
    private bool CheckIfItemIsNeeded(InventoryItemData inventoryItemData, out string popupMessage, out bool isMax) {
        bool isNeeded = true;
        popupMessage = string.Empty;
        isMax = false;
        int diff = 0;

        // Anything that is not a category-1 supplement returns false, which the caller treats as
        // needing confirmation.
        if(!(inventoryItemData is SuplementInventoryItemData) || inventoryItemData.CategoryId!=1) {
            return false;
        }

        SuplementInventoryItemData item = inventoryItemData as SuplementInventoryItemData;
        FighterData fighter =  _gina.selectedFighter;

        if(item.Energy>0 && fighter.Energy>=fighter.MaxEnergy) {
            popupMessage = Localization.Get("WARNING_INV_MAX_ENERGY");
            isMax = true;
            isNeeded = false;
        } else if(item.Energy>0 && fighter.Energy>= fighter.MaxEnergy - item.Energy) {
            diff = Mathf.RoundToInt(fighter.MaxEnergy - fighter.Energy);
            popupMessage = Localization.Get("WARNING_INV_HIGH_ENERGY") + diff + Localization.Get("WARNING_INV_USE_ITEM");
            isMax = false;
            return isNeeded = false;
        } else if(item.Energy > 0 && fighter.Energy<=fighter.MaxEnergy-item.Energy) {
            isNeeded = true;
        }

        if(item.Time>0 && fighter.Time>=fighter.MaxTime) {
            popupMessage = Localization.Get("WARNING_INV_MAX_TIME");
            isMax = true;
            isNeeded = false;
        } else if(item.Time>0 && fighter.Time>=fighter.MaxTime-item.Time) {
            diff = Mathf.RoundToInt(fighter.MaxTime - fighter.Time);
            popupMessage = Localization.Get("WARNING_INV_HIGH_TIME") + diff + Localization.Get("WARNING_INV_USE_ITEM");
            isMax = false;
            return isNeeded = false;
        } else if(item.Time > 0 && fighter.Time<fighter.MaxTime-item.Time) {
            isNeeded = true;
        }

        if(item.Health>0 && fighter.Health>=fighter.MaxHealth) {
            popupMessage = Localization.Get("WARNING_INV_MAX_HEALTH");
            isMax = true;
            isNeeded = false;
        } else if(item.Health>0 && fighter.Health>=fighter.MaxHealth-item.Health) {
            diff = Mathf.RoundToInt(fighter.MaxHealth - fighter.Health);
            popupMessage = Localization.Get("WARNING_INV_HIGH_HEALTH") + diff + Localization.Get("WARNING_INV_USE_ITEM");
            isMax = false;
            return isNeeded = false;
        } else if(item.Health > 0 && fighter.Health<fighter.MaxHealth-item.Health) {
            isNeeded = true;
        }


        return isNeeded;
    }

    private void OnUseItemHandler(ActionRequest action,RequestResponse response) {
        if(response.IsOK) {
            float t = Time.realtimeSinceStartup;
            UseItemResponse responseConverted = (UseItemResponse)response;
            // Runs on the received player data before the fighter lookup below reads from it.
            responseConverted.PlayerData.SetAllDictionaries();
            _gina.loggedPlayer=responseConverted.PlayerData;
            // Looks the selected fighter up again by id so that it points into the new player
            // data, not the replaced object.
            _gina.selectedFighter=_gina.loggedPlayer.GetFighterFromDictionary(_gina.selectedFighter.FighterId);
            _ms.UpdateFighterInfo(_gina.selectedFighter);
            _view.LockInput(false);
            _view.DecreaseItemCount();
        } else {
            _ms.ShowErrorMessage("Cannot use item:\n" + response.Msg,ErrorScreenController.BUTTON_OK);
            _view.LockInput(false);
        }
        // Reached on both outcomes, so the main scene is unlocked whether the request succeeded or
        // failed.
        _ms.LockInput(false);
        _item=null;
    }
    #endregion
}
