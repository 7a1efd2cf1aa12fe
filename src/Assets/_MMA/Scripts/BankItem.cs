/*
 * Fills one money pack entry in the shop. SetData writes the real-money price and the amount,
 * choosing standard or premium coin sprites by which amount is positive. The buy button is wired
 * by method name to a controller, with this item's pack as the argument. A highlight and promo
 * banner mark the best offer or best value.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;
using com.gardedex.mma.shared.@params;
using Sfs2X.Entities.Data;

public class BankItem : MonoBehaviour 
{
    const string BankCreditsIconName = "standard_coin"; 
    string BankPremiumPointsIconName = "premium_coin"; 

    [SerializeField] private UILabel _priceLabel;
    [SerializeField] private UILabel _countLabel;

    [SerializeField] private UISprite _highlightBackground;
    [SerializeField] private UISprite _currencySmallSprite;
    [SerializeField] private UISprite[] _currencyBigSprites;

    [SerializeField] private GameObject _promoDealObject;
    [SerializeField] private UILabel _promoTextLabel;

    [SerializeField] private UIButton _buyButton;

    [SerializeField] private Color _bestOfferColor;
    [SerializeField] private Color _bestValueColor;

    public int itemId;

    MoneyPackItemData _moneyPackItem;
	
    public void SetData(MoneyPackItemData moneyPack)
    {
        _moneyPackItem = moneyPack;

        // The price label is the real-money price followed by the currency, separated by a space.
        _priceLabel.text =  _moneyPackItem.RealMoneyPrice.ToString();
        _priceLabel.text += " " + _moneyPackItem.Currency.ToString();
		
		// Price = standard currency in GiNA
		if(_moneyPackItem.Price > 0)
		{
			// The standard price wins when both amounts are positive. When neither is, the count
			// label and sprites keep what they showed before.
			_countLabel.text = _moneyPackItem.Price.ToString();
			for (int i = 0; i < _currencyBigSprites.Length; i++)
			{
				_currencyBigSprites[i].spriteName = BankCreditsIconName;
				Gina.Instance.ResizeAspectRatio(_currencyBigSprites[i]);
			}
			_currencySmallSprite.spriteName = BankCreditsIconName;
			Gina.Instance.ResizeAspectRatio(_currencySmallSprite);
		}
		// PremiumPrice = premium currency in GiNA
		else if(_moneyPackItem.PremiumPrice > 0)
		{
			_countLabel.text = _moneyPackItem.PremiumPrice.ToString();
			for (int i = 0; i < _currencyBigSprites.Length; i++)
			{
				_currencyBigSprites[i].spriteName = BankPremiumPointsIconName;
				Gina.Instance.ResizeAspectRatio(_currencyBigSprites[i]);
			}
			_currencySmallSprite.spriteName = BankPremiumPointsIconName;
			Gina.Instance.ResizeAspectRatio(_currencySmallSprite);
		}
		
		
        // SetData only turns the promo object on for special packs; hiding it is left to
        // SetPromoDeal.
        if (moneyPack.isSpecial)
        {
            NGUITools.SetActive(_promoDealObject, true);
        }
    }

    public MoneyPackItemData moneyPackItem
    {
        get
        {
            return _moneyPackItem;
        }
        set
        {
            _moneyPackItem = value;
        }
    }

    public void SetBuyButtonDelegate(MoneyShopScreenController controller, string functionName)
    {
        EventDelegate del =  new EventDelegate(controller, functionName);
        // The parameter names the moneyPackItem property of this item, read when the click fires,
        // so the pack passed is the one held at that moment.
        EventDelegate.Parameter parameter = new EventDelegate.Parameter(this, "moneyPackItem");
        del.parameters.SetValue(parameter, 0);

        // Clearing first leaves exactly one buy handler on the button.
        _buyButton.onClick.Clear();
        _buyButton.onClick.Add(del);
    }

    public void SetPromoDeal(bool set, string text)
    {
        NGUITools.SetActive(_promoDealObject, set);
        _promoTextLabel.text = text;
    }

    public void SetBestOffer(bool set)
    {
        NGUITools.SetActive(_highlightBackground.gameObject, set);
        // Best offer and best value share one highlight and banner, so the later call decides the
        // colour and text. The colour changes even when hiding.
        _highlightBackground.color = _bestOfferColor;
        SetPromoDeal(set, "Best Deal!");
    }

    public void SetBestValue(bool set)
    {
        NGUITools.SetActive(_highlightBackground.gameObject, set);
        _highlightBackground.color = _bestValueColor;
        SetPromoDeal(set, "Best Value!");
    }

    public void LockInput(bool lockInput)
    {
        // Passing true disables the buy button.
        _buyButton.isEnabled = !lockInput;
    }
}
