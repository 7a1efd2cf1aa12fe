/*
 * Shows one opponent in a selectable list: name, level and rank or an ad price, head sprite and
 * the fight's time cost. SetData fills every label from an OpponentFighterData and stores the
 * values that the getters later return. The click handlers are supplied from outside through
 * SetInfoClick and SetSelectionClick. Select and ResetTween drive the inherited _tween to show or
 * clear selection, and SetActiveButton switches the main button between a greyed-out look and its
 * normal look.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class OpponentSelectionBar : CustomBar {
	public const string avatarHeadPostfix="_Head";
	[SerializeField]int _avatarId;
	[SerializeField]UILabel _opponentNameLabel;
	[SerializeField]UILabel _opponentLvlLabel;
	[SerializeField]UISprite _opponentHeadSprite;
	[SerializeField]UISprite _cashSprite;
	[SerializeField]UIButton _infoButton;
	[SerializeField]UIButton _mainButton;
	[SerializeField]UILabel _timeCostLabel;
	private int _timeCost;
	[SerializeField]SoundsList.Sounds _selectionSound;
	private int _averageStandUp;
	private int _averageOnTheGround;
	public int price{set;get;}
	private string premium_coin;
	private static string standard_coin="standard_coin";

	void Awake() {
		base.Awake();
		// This is resolved once here, so Awake must run before SetData shows a premium price.
		premium_coin = LocalizationManager.GetPremiumCurrencyIconName ();
	}
	
	public void SetInfoClick(EventDelegate ed) {
		EventDelegate.Add(_infoButton.onClick, ed);
	}
	
	public void SetSelectionClick(EventDelegate ed) {
		EventDelegate.Add(_mainButton.onClick, ed);
	}
	
	public void SetData(OpponentFighterData fd, int attackerLvl=1, bool showPrice=false) {
		// Reset on every call so that a reused bar showing no price never keeps an old one.
		price = 0;
		_averageOnTheGround = fd.AverageOnTheGround;
		_averageStandUp = fd.AverageStandUp;
		_opponentNameLabel.text = fd.Name;
		_timeCost=CalculateTimeCost(attackerLvl, fd.Level);
		_timeCostLabel.text=_timeCost.ToString();
		// Both the bar and its info button take the fighter id as their object name.
		this.gameObject.name=fd.FighterId.ToString();
		if(!showPrice){
			_opponentLvlLabel.text = Localization.Get("MET_TEXT_LEVEL")+": " + fd.Level + " "+Localization.Get("MET_TEXT_RANK")+": " + fd.LegalRankPoints+" ";
			NGUITools.SetActive(_cashSprite.gameObject,false);
		}else{
	    
			NGUITools.SetActive(_cashSprite.gameObject,true);
			// A base price wins over a premium price, and the coin sprite follows the chosen
			// currency.
			if(fd.BaseAdPrice>0){
				_opponentLvlLabel.text = Localization.Get("Met_Text_Price")+": " + fd.BaseAdPrice + " ";
				price = fd.BaseAdPrice;
				_cashSprite.spriteName = standard_coin;
			}else if(fd.PremiumAdPrice>0){
				_opponentLvlLabel.text = Localization.Get("Met_Text_Price")+": " + fd.PremiumAdPrice + " ";
				price = fd.PremiumAdPrice;
				_cashSprite.spriteName = premium_coin;
	        
			}
		}
		_infoButton.name=fd.FighterId.ToString();
		
		_avatarId = fd.AvatarId;
		SetHeadSprite(_avatarId);
	}
	
	/// <summary>
	/// Adds the attacker level and one base cost for each level the target is above the attacker,
	/// with a floor of the base cost. Example with a base of 10: attacker 5 against level 7 gives
	/// 10+5+2*10=35; against level 3 it gives 10+5-20=-5, which is raised to 10.
	/// </summary>
	private int CalculateTimeCost(int attackerLvl, int attackedLvl) {
		int baseTimeCost = Gina.Instance.GameData.Global.FightTimeCost;
		int lvlsDifference = attackedLvl - attackerLvl;
		int timeCost =  baseTimeCost + attackerLvl + lvlsDifference * baseTimeCost;
		timeCost = (timeCost < baseTimeCost)? baseTimeCost : timeCost;
		return timeCost;
	}
	
	public void OnClick() {
		
	}
	
	/// <summary>
	/// Playing forward shows the selection and plays the configured sound; deselecting only plays
	/// the tween back, with no sound.
	/// </summary>
	public void Select(bool selection){
		if(selection){
			_tween.PlayForward();
			Gina.Instance.soundManager.Play(_selectionSound);
		}else{
			_tween.PlayReverse();
		}
	}
	
	public void ResetTween(){
		_tween.PlayReverse();
	}
	
	public void SetHeadSprite(int avatarId) {
		// The head sprite name is the avatar's name with "_Head" added to it.
		string avatarName = Gina.Instance.GameData.GetAvatarFromDictionary(avatarId).Name+avatarHeadPostfix; //Name of sprite are like male_avatar_01_Head
		_opponentHeadSprite.spriteName=avatarName;
	}
	
	public string GetHeadSpriteId() {
		return _opponentHeadSprite.spriteName;
	}
	
	public int GetAvatarId(){
		return _avatarId;
	}

	public string GetNameLabel(){
		return _opponentNameLabel.text;
	}
	
	public int GetTimeCost() {
		return _timeCost;
	}
	
	/// <summary>
	/// Copying disabledColor into defaultColor and then calling UpdateColor(true) applies the
	/// greyed look at once, instead of on the next hover change.
	/// </summary>
	public void SetActiveButton(bool active){
		if(!active) {
			_mainButton.defaultColor = _mainButton.disabledColor;
		}else {
			_mainButton.defaultColor = Color.white;
		}
		_mainButton.UpdateColor(true);
		_mainButton.enabled = active;
		_mainButton.isEnabled = active;
		(gameObject.GetComponent<BoxCollider>()).enabled=true;
	}
	
	public void GetAverageStats(out int Stand, out int Ground) {
		Stand = _averageStandUp;
		Ground = _averageOnTheGround;
	}

}
