/*
 * Drives a challenge price bar through three display states by cross-fading one alpha tween per
 * state. SetData reads a fighter's base and premium prices and picks the currency, price and
 * display state. If the bar is unset, it derives a price range from the fighter level. Arrow
 * clicks and holds move the price by _stepValue, clamped to that range, and every price write
 * refreshes both labels and the arrow buttons. An invisible blocker swallows input after each
 * state change until SetData finds no tween still running.
 */
using System;
using UnityEngine;
using com.gardedex.mma.shared.data;

public class SetChallengeBar : MonoBehaviour {

	public enum State
	{
		NotSet,
		Setting,
		Set
	}

	#region SERIALIZE_FILEDS
	[SerializeField, Header("Buttons")] UIButton _setChallengeButton;
	[SerializeField] UIButton _cancelChallengeButton;
	[SerializeField] UIButton _abortChallengeButton;
	[SerializeField] UIButton _acceptChallengeButton;
	[SerializeField] UIButton _leftArrowButton;
	[SerializeField] UIButton _rightArrowButton;
	[SerializeField, Header("Labels")] UILabel _challengeLabel;
	[SerializeField] UILabel _priceSettingLabel;
	[SerializeField] UILabel _priceSetLabel;
	[SerializeField, Header("Tweens")] TweenAlpha _noSetTween;
	[SerializeField] TweenAlpha _settingTween;
	[SerializeField] TweenAlpha _setTween;
	[SerializeField] GameObject _invisibleInputBlocker;
	/// <summary>
	/// Grey level applied to the currency icon that is not selected.
	/// </summary>
	[SerializeField, Range(0,1)] float _shadowAmount = 0.25f;
	[SerializeField] float _holdButtonSpeed = 1;
	[Header("Cash type Change")]
	[SerializeField] UISprite _standardCurrencyIcon;
	[SerializeField] UISprite _premiumCurrencyIcon;
	[SerializeField] UISprite _setCurrencyIcon;
	#endregion
	#region Varaibles
	bool _lockInput = false;
	bool _isPremiumCash = false;
	/// <summary>
	/// Hold progress built up frame by frame. It is cleared on every price change.
	/// </summary>
	float _holdValue = 0;
	State _state;
	int _fighterLevel;
	int _minValue;
	int _maxValue;
	int _stepValue;
	int _price;
	string premium_coin;
	static string standard_coin = "standard_coin";
	#endregion

	#region Properites
	/// <summary>
	/// Setting the state also plays the tweens and locks input through SetDisplayData.
	/// </summary>
	public State state
	{
		get { return _state; }
		set {
			_state = value;
			SetDisplayData(_state);
		}
	}

	/// <summary>
	/// Writing the price refreshes both price labels and re-evaluates which arrows are enabled.
	/// </summary>
	public int price
	{
		get{ return _price;	}
		set{ 
				_price = value;
				_priceSetLabel.text = _price.ToString();
				_priceSettingLabel.text = _price.ToString();
				_priceSettingLabel.MarkAsChanged();
				CheckIfArrowsEnabled();
		}
	}
	public bool IsPremiumCash
	{
		get{
			return _isPremiumCash;		
		}
	}
	#endregion


	void Awake()
	{
		premium_coin = LocalizationManager.GetPremiumCurrencyIconName();
		_premiumCurrencyIcon.spriteName = premium_coin;
	}
	public void Init()
	{
		_standardCurrencyIcon.color = Color.white;
		_premiumCurrencyIcon.color = new Color(_shadowAmount,_shadowAmount,_shadowAmount);

		// Any premium price on the selected fighter starts the bar in premium currency.
		if(Gina.GetInstance().selectedFighter.PremiumAdPrice > 0)
		{
			_isPremiumCash =  true;
		} else {
			_isPremiumCash = false;
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetData (FighterData fighter, bool updateAfterHandler = false)
	{
		var	baseAdPrice	= fighter.BaseAdPrice; 
		var premiumAdPrice	= fighter.PremiumAdPrice;
		// A positive base price takes precedence. With neither price positive, the currency flag
		// and price are left unchanged.
		if(baseAdPrice > 0){
			_isPremiumCash = false;
			price = baseAdPrice;
		} else if(premiumAdPrice > 0)
		{
			_isPremiumCash = true;
			price = premiumAdPrice;
		}
		if(_isPremiumCash)
		{
			_premiumCurrencyIcon.color = Color.white;
			_standardCurrencyIcon.color = new Color(_shadowAmount,_shadowAmount,_shadowAmount);
		} else {
			_standardCurrencyIcon.color = Color.white;
			_premiumCurrencyIcon.color = new Color(_shadowAmount,_shadowAmount,_shadowAmount);
		}
		_fighterLevel	   = fighter.Level;
		
		if(baseAdPrice > 0 || premiumAdPrice > 0)
		{
			SetDisplayData(State.Set);
		} else {
			SetDisplayData(State.NotSet);
		}
		// _state was just set by SetDisplayData, so the range is recalculated only for fighters
		// with no price.
		if(_state == State.NotSet)
		{
			UpdateMinMax(updateAfterHandler);
		}

		// Worked example: a standard range of 100..300 gives a step of 20. Premium always steps by
		// 1.
		_stepValue   =  _isPremiumCash ? 1 : (_maxValue-_minValue)/10;

		if(!_setTween.enabled && !_settingTween.enabled && !_noSetTween.enabled)
		{
			UnlockInput();
		}
	}

	/// <summary>
	/// Standard worked example, level 3: the raw range is 99..297, which is rounded to tens as
	/// 100..300, giving a step of 20. The price starts at the raw 99, and the arrow call below
	/// moves it to 119. Premium worked example, level 5: the minimum is ceil(2.5) = 3 and the
	/// maximum is 6.
	/// </summary>
	void UpdateMinMax(bool updateAfterHandler = false)
	{
		if(!_isPremiumCash)
		{
			_minValue 	   = _fighterLevel * 33;
			_maxValue 	   = _fighterLevel * 99;
			_price			= _minValue;
			
			var min = _minValue/10.0f;
			min = Mathf.RoundToInt(min);
			_minValue = (int)min *10;
			
			var max = _maxValue/10.0f;
			max = Mathf.RoundToInt(max);
			_maxValue = (int)max *10;
			
			_stepValue   =  (_maxValue-_minValue)/10;
		} else if(_isPremiumCash)
		{
			_minValue 	   = Mathf.CeilToInt(_fighterLevel *1 - 0.5f*_fighterLevel);
			_maxValue 	   = _minValue * 2;
			_price	   = _minValue;
			_stepValue   =  1;
		}
		// Moves the price one step up and refreshes the labels, arrows and accept button colour.
		OnRightArrowButtonClick();
	}

	public void LockAcceptButton()
	{
		_acceptChallengeButton.isEnabled = false;
	}

	public void UnlockAcceptButton()
	{
		_acceptChallengeButton.isEnabled = true;
	}
	
	/// <summary>
	/// Fades in the tween of the requested state and reverses the other two. Entering Setting also
	/// resets the price to the current minimum.
	/// </summary>
	void SetDisplayData(State state)
	{
		switch(state)
		{
			case State.NotSet:
				_noSetTween.PlayForward();
				_settingTween.PlayReverse();
				_setTween.PlayReverse();
			break;
		case State.Setting:
				_noSetTween.PlayReverse();
				_settingTween.PlayForward();
				_setTween.PlayReverse();
				price = _minValue;
			break;
		case State.Set:
				_noSetTween.PlayReverse();
				_settingTween.PlayReverse();
				_setTween.PlayForward();
			_setCurrencyIcon.spriteName = _isPremiumCash ? premium_coin : standard_coin;
			break;
		default:
			break;
		}
		_state = state;
		// Input stays blocked here. SetData unlocks it only when none of the three tweens is still
		// enabled.
		LockInput(true);
	}

	#region Listeners
	public void OnSetButtonClick()
	{
		state = State.Setting;
	}
	
	public void OnAcceptButtonClick()
	{
		state = State.Set;
	}
	
	public void OnAbortButtonClick()
	{
		state = State.NotSet;
	}

	public void OnLeftArrowButtonClick()
	{
		ChangePriceValue(-_stepValue);
		CheckIfPriceIsGood();
	}

	public void OnRightArrowButtonClick()
	{
		ChangePriceValue(_stepValue);
		CheckIfPriceIsGood();
	}

	private void CheckIfPriceIsGood()
	{
		// Compares the price with the player's balance in the matching currency. It only recolours
		// the accept button and does not disable it.
		if(price > (_isPremiumCash ? Gina.Instance.loggedPlayer.PremiumCash : Gina.Instance.loggedPlayer.BaseCash))
		{
			_acceptChallengeButton.defaultColor = _acceptChallengeButton.disabledColor;
		} else {
			_acceptChallengeButton.defaultColor = Color.white;
		}
	}

	public void OnRightArrowHold()
	{
		// Worked example: a step of 66 gives a hold step of 6. At speed 1 and about 60 fps, each
		// frame adds about 1.1, so the price moves every 6 frames or so.
		_holdValue += Time.deltaTime * _holdButtonSpeed * _stepValue;
		var step = Math.Max(1, _stepValue/10);
		if(_holdValue >= step)
		{
			ChangePriceValue(step);
		}
	}

	public void OnLeftArrowHold()
	{
		_holdValue +=Time.deltaTime * _holdButtonSpeed * _stepValue;
		var step = Math.Max(1, _stepValue/10);
		if(_holdValue >= step)
		{
			ChangePriceValue(-step);
		}
	}

	void ChangePriceValue(int value)
	{
		// Worked example: a price of 280, a step of +30 and a maximum of 300 clamp to 300.
		// Decreases clamp to the minimum the same way.
		int newValue = price + value;
		if(value > 0)
		{
			if(newValue > _maxValue)
			{
				price = _maxValue;
			} else {
				price = newValue;
			}
		} else {
			if(newValue < _minValue)
			{
				price = _minValue;
			} else {
				price = newValue;
			}
		}
		_holdValue = 0;
		CheckIfArrowsEnabled();
	}
	
	void CheckIfArrowsEnabled()
	{
		_leftArrowButton.isEnabled = price > _minValue  ? true : false;
		_rightArrowButton.isEnabled = price < _maxValue  ? true : false;
	}

	#endregion

	#region InputMethods
	public void LockInput(bool lockInput)
	{
		NGUITools.SetActive(_invisibleInputBlocker, lockInput);
	}
	
	public void UnlockInput(){
		LockInput(false);
	}

	public void ChangeCashType()
	{
		// Switching currency recomputes the range from the fighter level and discards the current
		// price.
		_isPremiumCash = !_isPremiumCash;

		if(_isPremiumCash)
		{
			_premiumCurrencyIcon.color = Color.white;
			_standardCurrencyIcon.color = new Color(_shadowAmount,_shadowAmount,_shadowAmount);
		} else {
			_standardCurrencyIcon.color = Color.white;
			_premiumCurrencyIcon.color = new Color(_shadowAmount,_shadowAmount,_shadowAmount);
		}
		UpdateMinMax();
	}

	#endregion
}
