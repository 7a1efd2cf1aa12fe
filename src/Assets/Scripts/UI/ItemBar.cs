/*
 * Fills a reusable list row with one of three kinds of data: a shop or inventory item, a money
 * pack, or an active booster. Each public Set method writes the name label and the price, count or
 * time-left label, then stores the item id that GetItemId returns. For items and boosters, shared
 * helpers then pick the item, price and boost sprites. Select and ResetTween drive the _tween
 * inherited from CustomBar, which marks the row as selected.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

[RequireComponent(typeof(UIButton))]
public class ItemBar : CustomBar
{
	private const string standard_coin = "standard_coin";
    /// <summary>
    /// Sprite name for the premium price icon, read from LocalizationManager in Awake and read
    /// again by SetPriceIcon while it is still null.
    /// </summary>
    private string premium_coin;
	
    [SerializeField]
    private UILabel _itemNameLabel;

    [SerializeField]
    private UILabel _itemPriceLabel;

    [SerializeField]
    private UISprite _itemIconSprite;

    [SerializeField]
    private UISprite _priceIconSprite;

    [SerializeField]
    private UIButton _mainButton;

    [SerializeField]
    private UISprite[] _boostIcons;

    public InventoryItemData item;

    [SerializeField]
    private int _FontsSize = 17;

    private int _itemId;

    private void Awake() {
        // Runs the CustomBar setup explicitly, because Unity calls only this Awake on the derived
        // component.
        base.Awake();
        SetPremiumCoinIconName();
    }

    private void SetPremiumCoinIconName(){
        premium_coin = LocalizationManager.GetPremiumCurrencyIconName();
    }

    public void SetInfoClick(EventDelegate ed)
    { }

    public void SetSelectionClick(EventDelegate ed)
    {
        EventDelegate.Add(_mainButton.onClick, ed);
    }

    public void SetData(InventoryItemData item, bool shop = true)
    {
        this.item = item;
        // Pads ids below 10 to two digits, so item 7 looks up "Met_Text_Item_ID_07" and item 12
        // looks up "Met_Text_Item_ID_12".
        _itemNameLabel.text = Localization.Get("Met_Text_Item_ID_" + (item.ItemId < 10 ? "0" : string.Empty) + item.ItemId);
        _itemNameLabel.fontSize = _FontsSize;

        if (shop)
        {
			_priceIconSprite.enabled = true;
			
			// Both prices are joined with trailing spaces, so Price 100 and PremiumPrice 5 gives
			// "100 5 ". When both are zero the label is empty and the icon colour is left as it
			// was.
			string priceLabel = string.Empty;
			
			if(item.Price > 0)
			{
				priceLabel += item.Price.ToString() + " ";
				_priceIconSprite.color = Color.white;
			}
				
			if(item.PremiumPrice > 0)
			{
				priceLabel += item.PremiumPrice.ToString() + " ";
				_priceIconSprite.color = Color.white;
			}
				
            _itemPriceLabel.text = priceLabel;
            
            _itemPriceLabel.fontSize = _FontsSize;
        }
        else
        {
			_priceIconSprite.enabled = false;
            // Outside the shop the row shows an owned count in place of a price, formed as the
            // localized label, ": " and Count.
            _itemPriceLabel.text = Localization.Get("Met_text_count") + ": " + item.Count + string.Empty;
            _itemPriceLabel.fontSize = _FontsSize;
        }

        _itemId = item.ItemId;
        // The button object is renamed to the id string, for example item 42 gives "42".
        _mainButton.name = _itemId.ToString();

        SetItemIcon(_itemId, item is LeagueItemInventoryItemData);
        SetPriceIcon(item);
        

        // Receives the index of the last boost slot filled, or -1 if none are, and stays 0 for
        // item types SetBoostIcon does not handle.
        int lastIconIndex = 0;
        SetBoostIcon(item, out lastIconIndex);

        SetLabelAnchors(lastIconIndex);
    }

    public void SetMoneyPackData(MoneyPackItemData item)
    {
        this.item = item;
        // Shows the total currency with the real-money price, so Price 500, PremiumPrice 50 and
        // RealMoneyPrice 4.99 give "+550 for 4.99$ ".
        _itemNameLabel.text = "+" + (item.Price + item.PremiumPrice) + " for " + item.RealMoneyPrice + "$ ";
        _itemNameLabel.fontSize = _FontsSize;
        _itemPriceLabel.text = string.Empty;
        _itemId = item.ItemId;

        NGUITools.SetActive(_itemIconSprite.gameObject, false);
		NGUITools.SetActive(_priceIconSprite.gameObject, false);

        foreach (UISprite child in _boostIcons)
        {
            NGUITools.SetActive(child.gameObject, false);
        }
    }

    public void SetBoosterData(InventoryItemData boosterToShow)
    {
        this.item = boosterToShow;
        if (boosterToShow is BoosterInventoryItemData)
        {
            BoosterInventoryItemData booster = (BoosterInventoryItemData)boosterToShow;

            _itemNameLabel.text = booster.Name;
            _itemNameLabel.fontSize = _FontsSize;
            // TimeLeft is shown as seconds divided by 60, so 1800 reads as 30 minutes.
            _itemPriceLabel.text = booster.TimeLeft / 60 + " " + Localization.Get("MET_TEXT_MINUTES_LEFT");
        }
        else if (boosterToShow is LeagueItemInventoryItemData)
        {
            LeagueItemInventoryItemData booster = (LeagueItemInventoryItemData)boosterToShow;

            _itemNameLabel.text = booster.Name;
            _itemNameLabel.fontSize = _FontsSize;

            // Below one hour league items show minutes, otherwise hours, so 1800 gives 30 minutes
            // and 7200 gives 2 hours.
            if (booster.TimeLeft < 3600)
            {
                _itemPriceLabel.text = booster.TimeLeft / 60 + " " + Localization.Get("MET_TEXT_MINUTES_LEFT");
            }
            else
            {
                _itemPriceLabel.text = booster.TimeLeft / 3600 + " " + Localization.Get("MET_TEXT_HOURS_LEFT");
            }
        }
        _itemId = boosterToShow.ItemId;

        int iconId = 0;
        SetBoostIcon(boosterToShow, out iconId);

        SetLabelAnchors(iconId);

        // Booster rows end with the price icon object and every boost icon object deactivated.
        NGUITools.SetActive(_priceIconSprite.gameObject, false);

        foreach (UISprite child in _boostIcons)
        {
            NGUITools.SetActive(child.gameObject, false);
        }
    }

    private void SetLabelAnchors(int iconId)
    {
        // Clamps the index into 0..length, so -1 (no boost icons) becomes 0, and 5 with three
        // slots becomes 3.
        iconId = iconId >= _boostIcons.Length ? _boostIcons.Length : iconId;
        iconId = iconId <= 0 ? 0 : iconId;

        _itemIconSprite.rightAnchor.relative = -5;
    }

    private void SetBoosterIcon(BoosterInventoryItemData booster)
    {
        if (booster.HealthBoostStrength > 0)
        {
            _itemIconSprite.spriteName = "health_icon";
        }
        if (booster.EnergyBoostStrength > 0)
        {
            _itemIconSprite.spriteName = "power_icon";
        }
        if (booster.TimeBoostStrength > 0)
        {
            _itemIconSprite.spriteName = "time_icon";
        }
    }

    private void SetBoostIcon(InventoryItemData item, out int lastIconIndex)
    {
        // Stays 0 when the item is none of the three handled types.
        lastIconIndex = 0;

        if (item is SuplementInventoryItemData)
        {
            int iconId = 0;
            SuplementInventoryItemData supplement = (SuplementInventoryItemData)item;
            // Slots fill from index 0 in order. _boostIcons needs at least as many entries as
            // there are positive stats, or the indexing throws.
            if (supplement.Health > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "health_icon";
                iconId++;
            }
            if (supplement.Energy > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "power_icon";
                iconId++;
            }
            if (supplement.Time > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "time_icon";
                iconId++;
            }

            // Disables slots left over from earlier data when the row is reused.
            for (int i = iconId; i < _boostIcons.Length; i++)
            {
                _boostIcons[i].enabled = false;
            }
            // Points at the last filled slot: health and time give iconId 2, so the result is 1,
            // and no positive stat gives -1.
            lastIconIndex = iconId - 1;
        }
        if (item is BoosterInventoryItemData)
        {
            int iconId = 0;
            BoosterInventoryItemData booster = (BoosterInventoryItemData)item;
            if (booster.HealthBoostStrength > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "health_icon";
                iconId++;
            }
            if (booster.EnergyBoostStrength > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "power_icon";
                iconId++;
            }
            if (booster.TimeBoostStrength > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "time_icon";
                iconId++;
            }

            for (int i = iconId; i < _boostIcons.Length; i++)
            {
                _boostIcons[i].enabled = false;
            }
            lastIconIndex = iconId - 1;
        }
        if (item is LeagueItemInventoryItemData)
        {
            int iconId = 0;
            LeagueItemInventoryItemData booster = (LeagueItemInventoryItemData)item;
            // League items can only show the energy and time icons, in that order.
            if (booster.TempEnergy > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "power_icon";
                iconId++;
            }
            if (booster.TempTime > 0)
            {
                _boostIcons[iconId].enabled = true;
                _boostIcons[iconId].spriteName = "time_icon";
                iconId++;
            }

            for (int i = iconId; i < _boostIcons.Length; i++)
            {
                _boostIcons[i].enabled = false;
            }
            lastIconIndex = iconId - 1;
        }
    }

    private void SetPriceIcon(InventoryItemData item)
    {
		if(premium_coin == null){
			SetPremiumCoinIconName();
		}
		
		// A positive standard price takes precedence, so an item with both prices shows the
		// standard coin. If neither is positive, the sprite keeps its previous name.
		if(item.Price > 0){
			_priceIconSprite.spriteName = standard_coin;
		}else if(item.PremiumPrice > 0){
			_priceIconSprite.spriteName = premium_coin;
		}
    }

    public void OnClick()
    {
        
    }

    public void Select(bool selection)
    {
        // Plays the inherited tween forward to highlight the row, or in reverse to remove the
        // highlight.
        if (selection)
        {
            _tween.PlayForward();
        }
        else
        {
            _tween.PlayReverse();
        }
    }

    public void ResetTween()
    {
        _tween.ResetToBeginning();
    }

    public int GetItemId()
    {
        return _itemId;
    }
    
    public void SetItemIcon(int itemId, bool isLeague)
    {
        // Uses the raw id without padding, so item 7 uses sprite "Item_7".
        _itemIconSprite.spriteName = "Item_" + itemId;
    }
}
