/*
 * Runs the money shop: SetData stores which tab to open and refreshes the view, and a purchase
 * sends an AddCashRequest with the pack's Price and PremiumPrice while the view's input stays
 * locked. _item is shared between OnBuyButtonClick and OnAddCashHandler. Only a purchase started
 * through OnBuyButtonClick adds the pack's amounts to the logged player locally when the server
 * answers OK. AddCashAfterPurchase hands the pack to StoreManager instead of sending, while the
 * application is in the background.
 */
using UnityEngine;

public class MoneyShopScreenController : Controller 
{
	private MoneyShopScreenView _view;
	private com.gardedex.mma.shared.data.MoneyPackItemData _item;

	private Gina _gina;
	private ConnectionManager _cm;
	private MainScene _ms;

    private StoreManager _sm;
    /// <summary>
    /// Read by the view's UpdateView: 0 shows the credit packs, and any other value shows the
    /// premium packs.
    /// </summary>
    public int tabToActivate { get; private set; }

    private int _itemId = 0;

	/// <summary>
	/// The view is initialised before the singletons are cached. The cast throws if app is not a
	/// MainScene.
	/// </summary>
	public void Init(ApplicationController app)
	{
		base.Init(app);
		_view = GetComponent<MoneyShopScreenView>();
        _view.Init();
		_gina = Gina.Instance;
        _sm = _gina.storeManager;
		_cm = ConnectionManager.GetInstance();
		_ms = (MainScene)app;
	}

    /// <summary>
    /// Unlocks the view before refreshing it, so a lock left by an earlier request is cleared.
    /// </summary>
    public void SetData(int tabId)
	{
        tabToActivate = tabId;
        _view.LockInput(false);
        _view.UpdateView();
	}

    public override View GetView()
    {
        return _view;
    }

	/// <summary>
	/// Pushes the bottom icon that matches the type of Gina's actual view, then hides the shop. If
	/// no listed view type matches, the shop is only hidden.
	/// </summary>
	public void OnBackClick()
	{
		if (_gina.actualView is HomeScreenView)
		{
			_ms.PushInBottomIcon(TopBarView.ScreenIcon.HomeIcon);
		}

        if (_gina.actualView is FighterStatisticScreenView)
        {
            _ms.PushInBottomIcon(TopBarView.ScreenIcon.ManageIcon);
        }

        if (_gina.actualView is TrainingScreenView)
        {
            _ms.PushInBottomIcon(TopBarView.ScreenIcon.TrainIcon);
        }

        if (_gina.actualView is SettingsScreenView)
        {
            _ms.PushInBottomIcon(TopBarView.ScreenIcon.SettingsIcon);
        }

        NGUITools.SetActive(gameObject, false);
	}

    /// <summary>
    /// Stores the pack so the handler can credit it locally.
    /// </summary>
    public void OnBuyButtonClick(com.gardedex.mma.shared.data.MoneyPackItemData moneyItem)
    {		
		_item = moneyItem;
        AddCashRequest request = new AddCashRequest(moneyItem.Price, moneyItem.PremiumPrice);	
		_cm.RequestAction(request, OnAddCashHandler);
		_view.LockInput(true);
    }

    /// <summary>
    /// These paths leave _item unset, so on success the handler only clears the pref and unlocks
    /// input.
    /// </summary>
    public void AddCashAfterPurchase(com.gardedex.mma.shared.data.MoneyPackItemData moneyItem)
    {        
        if (_gina.applicationInBackground)
        {
            _sm.SendAddCashRequestLater(moneyItem);
        }
        else
        {
            AddCashRequest request = new AddCashRequest(moneyItem.Price, moneyItem.PremiumPrice);
            _cm.RequestAction(request, OnAddCashHandler);
            _view.LockInput(true);
        }		
    }

    public void RemoteSendAddCashAfterPurchase(com.gardedex.mma.shared.data.MoneyPackItemData moneyItem)
    {
        AddCashRequest request = new AddCashRequest(moneyItem.Price, moneyItem.PremiumPrice);
        _cm.RequestAction(request, OnAddCashHandler);
        _view.LockInput(true);

    }

    /// <summary>
    /// On OK, the stored pack's Price and PremiumPrice are added to BaseCash and PremiumCash, and
    /// SHOULD_ADD_MONEY is cleared whether or not a pack was stored. On failure, an error is shown.
    /// </summary>
    private void OnAddCashHandler(ActionRequest action, RequestResponse response)
	{
		if (response.IsOK)
		{
			if (_gina == null)
			{
				_gina = Gina.GetInstance();
			}
			if (_item != null)
			{
				_gina.loggedPlayer.BaseCash += _item.Price;
				_gina.loggedPlayer.PremiumCash += _item.PremiumPrice;
			}

            PlayerPrefs.SetString("SHOULD_ADD_MONEY", string.Empty);
		}
		else
		{
			_ms.ShowErrorMessage("Cannot buy item:\n" + response.Msg, ErrorScreenController.BUTTON_OK, null, null, null);
		}
		// Runs on both outcomes, so every request ends with input unlocked and no stored pack.
		_item = null;
		_view.LockInput(false);
	}   
}
