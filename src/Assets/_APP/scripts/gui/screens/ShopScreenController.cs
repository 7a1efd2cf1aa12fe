/*
 * Runs the item shop. A buy click opens a confirmation when the view allows the purchase, or
 * otherwise shows an info popup naming the needed item. Accepting sends a BuyItemRequest for the
 * selected item and locks input. On success the handler raises the cached inventory item's Count,
 * deducts its prices from the player and reports a GameAnalytics resource sink. _item links
 * OnAcceptClick to the handler and is cleared after every response.
 */
using UnityEngine;

public class ShopScreenController : Controller 
{
	private ShopScreenView _view;
	private com.gardedex.mma.shared.data.InventoryItemData _item;

	private Gina _gina;
	private ConnectionManager _cm;
	private MainScene _ms;

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// Also records this shop's view as Gina's actual view.
	/// </summary>
	public void Init(ApplicationController app)
	{
		base.Init(app);
		_view = GetComponent<ShopScreenView>();
		_view.Init();
		_gina = Gina.Instance;
        _gina.actualView = GetView();
		_cm = ConnectionManager.GetInstance();
		_ms = (MainScene)app;
	}

	/// <summary>
	/// Tabs are rebuilt from the category dictionary before the view is refreshed.
	/// </summary>
	public void SetData()
	{
        _view.SetTabsByCategoryDictionary();

		_view.UpdateView();
	}

    public override View GetView()
    {
        return _view;
    }

    public void OnBackClick()
    {
        NGUITools.SetActive(gameObject, false);
    }


	public void OnBuyItemClick()
	{
		if (_view.CheckIfBuyAllowed())
		{
			_view.ShowConfirmationPopup(true);
		}
		else
		{
			InfoPopupController iPC = _gina.mainScene.GetInfoPopUpController();
			iPC.SetInfoTeacher(InfoPopupController.InfoTeacher.TUTORIALTEACHER);
			InfoPopupController.ItemNeeded itemNeeded = _view.CheckIfItemNeeded();
			iPC.SetMessageWithNeed(itemNeeded, new InfoPopupController.InfoButtonMask(false, true, false), InfoPopupController.Scenes._shopScreen);
		}
	}

	/// <summary>
	/// The inventory entry is looked up before the request so the handler can update it; if the
	/// lookup gives null, a successful buy changes nothing locally.
	/// </summary>
	public void OnAcceptClick()
	{	
		int itemId = _view.GetItemId();
		BuyItemRequest request = new BuyItemRequest(itemId);

		_item = _gina.loggedPlayer.Inventory.GetItemFromDict(itemId);
		_cm.RequestAction(request, OnBuyItemHandler);

		_view.ShowConfirmationPopup(false);
		_view.LockInput(true);
	}

	public void OnCancelClick()
	{
		_view.ShowConfirmationPopup(false);
	}

	private void OnBuyItemHandler(ActionRequest action, RequestResponse response)
	{
		if (response.IsOK)
		{
			if (_item != null)
			{
				_item.Count++;
				_gina.loggedPlayer.BaseCash -= _item.Price;
				_gina.loggedPlayer.PremiumCash -= _item.PremiumPrice;
				
                SetResourcesEventForGA();                
			}
		}
		else
		{
			_ms.ShowErrorMessage("Cannot buy item:\n" + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
		}
		_view.LockInput(false);
		_item = null;
	}

    #region Game Analytics
    /// <summary>
    /// Uses "CC" with Price when Price is above zero, and otherwise "PP" with PremiumPrice.
    /// Category 1–3 map to named groups, and any other value maps to "Gyms". For example, Price 0,
    /// PremiumPrice 30 and category 2 give PP, 30, "Boosters". Needs _item set, so it is only
    /// called before the handler clears it.
    /// </summary>
    private void SetResourcesEventForGA()
    {
        string currencyUsed;
        int currencyValue;

        if (_item.Price > 0)
        {
            currencyUsed = "CC";
            currencyValue = _item.Price;
        }
        else
        {
            currencyUsed = "PP";
            currencyValue = _item.PremiumPrice;
        }

        string categoryId;
        switch (_item.CategoryId)
        {
            case 1:
                categoryId = "Supplements";
                break;
            case 2:
                categoryId = "Boosters";
                break;
            case 3:
                categoryId = "LeagueItems";
                break;
            default:
                categoryId = "Gyms";
                break;
        }


        // Normal resource event
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, currencyUsed, currencyValue, categoryId, _item.Name);
    }
    #endregion
}
