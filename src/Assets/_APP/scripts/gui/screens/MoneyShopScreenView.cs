/*
 * Turns shop items into MoneyPackItemData and fills two fixed sets of BankItem slots. Premium
 * packs are sorted by PremiumPrice and credit packs by Price, ascending, up to five each, with
 * each buy button wired to the controller's OnBuyButtonClick. UpdateView reloads the packs from
 * Gina.tempShopItems, fills the slots and shows one group according to the controller's
 * tabToActivate. Init must run before any slots are filled, since it supplies the controller the
 * buttons target.
 */
using UnityEngine;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;

public class MoneyShopScreenView : View
{
	private Tab _selectedTab;
	private ItemBar _selectedItem;
	private MoneyShopScreenController _controller;
	private Gina _gina;
	private StoreManager _sm;

    [SerializeField]
    private List<BankItem> _creditsBankItems;

    [SerializeField]
    private List<BankItem> _premiumBankItems;

    [SerializeField]
    private GameObject _creditsItemsObject;

    [SerializeField]
    private GameObject _premiumItemsObject;

    /// <summary>
    /// Filled by PrepareDataFromDB or PrepareMMADebugData and re-sorted in place by each
    /// PrepareItemBars call, so its order changes.
    /// </summary>
    [SerializeField]
    public List<MoneyPackItemData> moneyPacks = new List<MoneyPackItemData>();

    [SerializeField]
    private GameObject _storeBlocker;

	/// <summary>
	/// The blocker starts hidden and is shown by FillMoneyPacksList when no packs exist.
	/// </summary>
	private void Awake()
	{
        NGUITools.SetActiveSelf(_storeBlocker, false);
	}

	/// <summary>
	/// Refills the slots from the current list without reloading data; with an empty list no slot
	/// changes.
	/// </summary>
	private void OnEnable()
	{
        PrepareItemBars();
	}

	public void Init()
	{
		_gina = Gina.Instance;
        _sm = _gina.storeManager;
		_controller = GetComponent<MoneyShopScreenController>();
	}

	/// <summary>
	/// The U key re-runs Init and UpdateView; keys 1 and 2 switch between the credit and premium
	/// groups.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.U))
		{
			Init();
			UpdateView();
		}

		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			NGUITools.SetActive(_creditsItemsObject, true);
			NGUITools.SetActive(_premiumItemsObject, false);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			NGUITools.SetActive(_creditsItemsObject, false);
			NGUITools.SetActive(_premiumItemsObject, true);

		}
	}

    public override void UpdateView()
    {
        PrepareMoneyPacksData();
        PrepareItemBars();

		// Reset tween if es selected
		if (selectedItem != null)
		{
			selectedItem.ResetTween();
		}
		
		selectedItem = null;

		// Only 0 selects credits; any other value selects premium.
		if (_controller.tabToActivate == 0)
		{
			NGUITools.SetActive(_creditsItemsObject, true);
			NGUITools.SetActive(_premiumItemsObject, false);
		}
		else
		{
			NGUITools.SetActive(_creditsItemsObject, false);
			NGUITools.SetActive(_premiumItemsObject, true);
		}
    }

    #region preparing data and item bars

    /// <summary>
    /// Builds ten packs, two per iteration. Credit packs get Price 1000–9000 in steps of 1000,
    /// because Random.Range with ints excludes its upper bound. Premium packs get 10–490 in steps
    /// of 10. The real prices are i+1 and 2(i+1). Currency falls back to "USD" when StoreManager
    /// has no code.
    /// </summary>
    public void PrepareMMADebugData()
    {
        moneyPacks.Clear();
        int packCount = 5;
        for (int i = 0; i < packCount; i++)
        {
            MoneyPackItemData mmaCredits = new MoneyPackItemData();
            mmaCredits.Price = UnityEngine.Random.Range(1, 10) * 1000;
            mmaCredits.PremiumPrice = 0;
            mmaCredits.RealMoneyPrice = i + 1;
            MoneyPackItemData premiumPoints = new MoneyPackItemData();
            premiumPoints.Price = 0;
            premiumPoints.PremiumPrice = UnityEngine.Random.Range(1, 50) * 10;
            premiumPoints.RealMoneyPrice = (i + 1) * 2;

            if (_sm.CurrencyCode != null && _sm.CurrencyCode.Length > 0)
            {
                mmaCredits.Currency = _sm.CurrencyCode;
                premiumPoints.Currency = _sm.CurrencyCode;
            }
            else
            {
                mmaCredits.Currency = "USD";
                premiumPoints.Currency = "USD";
            }

            moneyPacks.Add(mmaCredits);
            moneyPacks.Add(premiumPoints);
        }
    }

	/// <summary>
	/// Takes the amount from each itemId after dropping its first three characters, so "abc500"
	/// gives 500. Category CC puts it in Price; any other category puts it in PremiumPrice. An item
	/// whose remainder does not parse is still added, with none of these fields set. An itemId
	/// shorter than three characters makes Substring throw.
	/// </summary>
	public void PrepareDataFromDB()
	{
		moneyPacks.Clear();
		ShopItemData[] allShopItems = _gina.tempShopItems;
		foreach(ShopItemData item in allShopItems)
		{
			var moneyItem = new MoneyPackItemData();
			
			string itemName = item.itemId;
			string itemNameNumeric = itemName.Substring(3, itemName.Length - 3);
			int itemNumber = 0;
			if (int.TryParse(itemNameNumeric, out itemNumber))
			{
				moneyItem.Count = 1;
				moneyItem.Name = itemName;
				moneyItem.RealMoneyPrice = item.price;
				moneyItem.isSpecial = item.isSpecial;
				moneyItem.Currency = "USD";
				if (item.category == ShopItemCategory.CC)
				{
					moneyItem.CategoryId = (int)item.category;	
					moneyItem.Price = itemNumber;
					moneyItem.PremiumPrice = 0;
				}
				else
				{
					moneyItem.CategoryId = (int)item.category;	
					moneyItem.PremiumPrice = itemNumber;
					moneyItem.Price = 0;
				}
			}
			moneyPacks.Add(moneyItem);
		}
	}

    public void PrepareMoneyPacksData()
    {
        moneyPacks.Clear();
        // add data from db
        PrepareDataFromDB();

        PrepareItemBars();
    }

	// For MMA Debug data
    public void FillMoneyPacksList()
    {
        if (moneyPacks.Count == 0)
        {
            NGUITools.SetActiveSelf(_storeBlocker, true);

            PrepareMMADebugData();
        }
    }

    /// <summary>
    /// Example: premium prices [0,100,0,50] sort to [0,0,50,100], so slots 0 and 1 get the 50 and
    /// 100 packs, and zero-price packs are skipped. The loop stops once five slots are filled, so
    /// each slot list needs five entries. Slots beyond the packs found keep their earlier data. A
    /// pack with both prices above zero fills a slot in each group.
    /// </summary>
    private void PrepareItemBars()
    {
        int premiumItemsIdx = 0;
        int creditsItemsIdx = 0;

        moneyPacks.Sort(delegate(MoneyPackItemData i1, MoneyPackItemData i2){return i1.PremiumPrice.CompareTo(i2.PremiumPrice);});

        for (int i = 0; i < moneyPacks.Count; i++)
        {
            MoneyPackItemData moneyPackItem = moneyPacks[i];
            if (moneyPackItem.PremiumPrice > 0)
            {
                _premiumBankItems[premiumItemsIdx].SetData(moneyPackItem);
                _premiumBankItems[premiumItemsIdx].SetBuyButtonDelegate(_controller, "OnBuyButtonClick");
                premiumItemsIdx++;
            }
            if (premiumItemsIdx > 4)
                break;
        }

        moneyPacks.Sort(delegate(MoneyPackItemData i1, MoneyPackItemData i2) { return i1.Price.CompareTo(i2.Price); });

        for (int i = 0; i < moneyPacks.Count; i++)
        {
            MoneyPackItemData moneyPackItem = moneyPacks[i];
            if (moneyPackItem.Price > 0)
            {
                _creditsBankItems[creditsItemsIdx].SetData(moneyPackItem);
                _creditsBankItems[creditsItemsIdx].SetBuyButtonDelegate(_controller, "OnBuyButtonClick");
                creditsItemsIdx++;
            }
            if (creditsItemsIdx > 4)
                break;
        }
    }
    #endregion
	internal void UpdateFighterStats(com.gardedex.mma.shared.data.FighterData fighter)
	{
	}

	/// <summary>
	/// Applies the lock to every slot in both groups.
	/// </summary>
	public override void LockInput(bool lockInput)
    {
        for (int i = 0; i < _premiumBankItems.Count; i++)
        {
            _premiumBankItems[i].LockInput(lockInput);
        }
        for (int i = 0; i < _creditsBankItems.Count; i++)
        {
            _creditsBankItems[i].LockInput(lockInput);
        }
	}

	/// <summary>
	/// Affects only the credit slots.
	/// </summary>
	public void LockBuyCredits(bool lockBool)
	{
		foreach(BankItem bankitem in _creditsBankItems)
		{
			bankitem.LockInput(lockBool);
		}
	}

	/// <summary>
	/// Affects only the premium slots.
	/// </summary>
	public void LockBuyProPoints(bool lockBool)
	{
		foreach(BankItem bankitem in _premiumBankItems)
		{
			bankitem.LockInput(lockBool);
		}
	}

	public void ShowItemDescriptionPanel(com.gardedex.mma.shared.data.InventoryItemData item)
	{
	}

	/// <summary>
	/// Throws if nothing is selected, which is the state UpdateView leaves.
	/// </summary>
	public int GetItemId()
	{
		return selectedItem.item.ItemId;
	}

	public ItemBar selectedItem
	{
		get{return _selectedItem;}
		set{_selectedItem = value; }
	}
}
