/*
 * Shows a modal info popup and builds what it says. When a fighter lacks health, energy, time or
 * currency, it picks the title and message keys, the icon, and a screen to jump to. Callers set
 * the text through the SetMessage overloads, which pass everything to the InfoPopupView on the
 * same GameObject. RecognizeGoToScene chooses a destination, checking the logged player's
 * inventory for supplement items. RecognizeDestinationScene turns that destination into a
 * MainScene callback and labels the go-to button. Init must run before any setter, since the view,
 * Gina and MainScene references are cached there.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

[System.Serializable]
public class InfoPopupController : Controller{
	
	/// <summary>
	/// Values are distinct powers of two, so they could be combined as bits, but the shown code
	/// only compares single values.
	/// </summary>
	public enum  InfoTeacher { NONE = 1, TRAINER = 2, TUTORIALTEACHER = 4}
	public enum ItemNeeded { NONE = 1, HP_ITEM = 2,ENERGY_ITEM = 4, TIME_ITEM = 8, BASE_MONEY = 16, PREMIUM_MONEY = 32}

	/// <summary>
	/// These constants repeat the ItemNeeded values for code that works with plain ints.
	/// </summary>
	public const int NONE = 1;
	public const int HP_ITEM = 2;
	public const int ENERGY_ITEM = 4;
	public const int TIME_ITEM = 8;
	public const int BASE_MONEY = 16;
	public const int PREMIUM_MONEY = 32;
// INITIALIZATION

	public OnButtonClick onOK;
	public OnButtonClick onCancel;
	public OnButtonClick onRetry;
	private Gina _gina;
	private MainScene _ms;
	private InfoPopupView _view;
	
	private ItemNeeded _itemNeeded;
	private InfoTeacher _teacher;
	
	public delegate void OnButtonClick();

	public struct InfoButtonMask{
		public bool Ok;
		public bool Cancel;
		public bool GoTo;
		public InfoButtonMask(bool ok, bool goTo, bool cancel){
			Ok = ok;
			GoTo = goTo;
			Cancel = cancel;
		}
	}

	
	Scenes _goToDestination;

	/// <summary>
	/// Init runs from Awake, so the view reference is ready before any other object calls the
	/// setters.
	/// </summary>
	void Awake(){
		Init(Gina.Instance.mainScene);
	}
	
	public void Init(ApplicationController app){
				
		base.Init(app);
		
		_view = GetComponent<InfoPopupView>();
		_gina = Gina.Instance;
		_ms = _gina.mainScene;
		
		// Every fresh popup starts with the tutorial teacher until SetInfoTeacher changes it.
		_teacher = InfoTeacher.TUTORIALTEACHER;
		
	}

	/// <summary>
	/// The field is set before the view refreshes its texture, so the refresh runs with the new
	/// teacher already in place.
	/// </summary>
	public void SetInfoTeacher(InfoTeacher teacher){
		_teacher = teacher;
		_view.SetTeacherTexture();
	}
		
	public void SetMessage(string title, string message, InfoButtonMask buttonmask, bool localization = false, Scenes gotoDestination = Scenes._homeScreen){	
		_view.SetMessage(title, message, buttonmask, localization, gotoDestination);
	}

	public void SetMessage(string title, string message, InfoButtonMask buttonmask, bool localization = false){	
		_view.SetMessage(title, message, buttonmask, localization, Scenes._homeScreen);
	}
	public void SetMessage(string title, string message, bool localization = false){	
		_view.SetMessage(title, message, localization);
	}
	
	public void SetQuitMessage(string title,string message, bool localization =false){
		_view.SetQuitMessage(title,message, localization);
	}
		
	/// <summary>
	/// RecognizeNeedMessage fills the title through its out parameter and returns the message, and
	/// both go to the view along with the item and the button mask.
	/// </summary>
	public void SetMessageWithNeed(ItemNeeded itemNeeded,  InfoButtonMask buttonmask, Scenes scene){
		string title = string.Empty;
		string message = RecognizeNeedMessage(itemNeeded, out title, scene);
		_view.SetMessageWithNeed(message, title, itemNeeded, buttonmask);
	}
	

	public override View GetView ()
	{
		return _view;
	}
	

	public InfoTeacher GetTeacher ()
	{
		return _teacher;
	}
	
	
	public void SetStatIcon(FighterData.Attribute attribute){
		_view.SetStatIcon(attribute);
	}
	
	public void SetTitleIcon(string iconName){
		_view.SetStatIcon(iconName);
	}
	
	/// <summary>
	/// Runs the OK callback before hiding, so a callback that reopens or reconfigures the popup is
	/// overridden by the deactivation and input lock that follow.
	/// </summary>
	public void OkClick(){
		if(onOK != null){
			onOK();
		}
		this.gameObject.SetActive(false);
		_view.LockInput(true);
	}
	
	/// <summary>
	/// Only hides the popup; no callback is invoked on this path.
	/// </summary>
	public void CloseClick(){
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Labels the go-to button and, for some screens, presets a tab on MainScene before returning
	/// the navigation callback. Example: _groupScreen sets tab 2 and returns
	/// GoToFighterInfoCallback, and _gymScreen does the same.
	/// </summary>
	public TransitionPanelScreenView.CloseFinish RecognizeDestinationScene(Scenes scene){
		
		switch(scene){
		// The button text is left as it was for this destination.
		case Scenes._matchOpponent:
			return _ms.GoToMatchOpponent;
		case Scenes._fighterStatisticScreen:
			_view.SetGoToButtonText("Met_Text_Stats");
			_ms.SetStatisticScreenTab(1);
			return _ms.GoToFighterInfoCallback;
			
		case Scenes._groupScreen:
			_view.SetGoToButtonText("MET_TEXT_GROUP");
			_ms.SetStatisticScreenTab(2);
			return _ms.GoToFighterInfoCallback;
			
		case Scenes._coachScreen:
			_view.SetGoToButtonText("MET_TEXT_TRAINER");
			_ms.SetStatisticScreenTab(3);
			return _ms.GoToFighterInfoCallback;
		case Scenes._gymScreen:
			_view.SetGoToButtonText("MET_TEXT_GYM");
			_ms.SetStatisticScreenTab(2);
			return _ms.GoToFighterInfoCallback;
		case Scenes._boostersScreen:
			_view.SetGoToButtonText("Met_text_Boosters");
			return _ms.OpenActiveBoostersScreen;
		case Scenes._settingsScreen:
			_view.SetGoToButtonText("Met_text_Settings");
			return _ms.OpenSettingsScreen;
			
		case Scenes._moneyShopScreen:
			_view.SetGoToButtonText("Met_text_Bank");
			_ms.SetMoneyPackShopTab(0);			
			return _ms.OpenMoneyPackShopPresetData;
			
		case Scenes._moneyShopScreenPro:
			_view.SetGoToButtonText("Met_text_Bank");
			_ms.SetMoneyPackShopTab(1);
			return _ms.OpenMoneyPackShopPresetData;
		case Scenes._shopScreen:
			_view.SetGoToButtonText("met_text_shop");
			return _ms.OpenShopDefault;
		case Scenes._inventoryScreen:
			_view.SetGoToButtonText("met_text_inventory");
			return _ms.OpenInventory;
			
		case Scenes._trainingScreen:
			_view.SetGoToButtonText("Met_Text_Train");
			return _ms.GoToTraining;
			
		case Scenes._messageCenterPopup:
			_view.SetGoToButtonText("Met_text_Message_center");
			return _ms.GoToMessageCenter;
			
		case Scenes._exit:
			_view.SetGoToButtonText("Met_text_quit");
			return _ms.QuitApplication;
		// Other destinations, such as _homeScreen or _challengeOponent, get no callback, and
		// callers receive null.
		default:
			return null;
		}
	}

	/// <summary>
	/// Maps an attribute to a sprite name. Paired attributes share one icon: both stand-up
	/// attributes give "su", and both on-the-ground attributes give "gg".
	/// </summary>
	public static string RecognizeStatIcon(FighterData.Attribute attribute ){
		switch(attribute){
		case FighterData.Attribute.STRENGTH:
			return "strength";
		case FighterData.Attribute.CONSTITUTION:
			return "cardio";
		case FighterData.Attribute.DEXTERITY:
			return "agility";
		case FighterData.Attribute.SPEED:
			return "speed";
		case FighterData.Attribute.STANDUPATTACK:
			return "su";
		case FighterData.Attribute.STANDUPDEFENCE:
			return "su";
		case FighterData.Attribute.GRAPPLING:
			return "gr";
		case FighterData.Attribute.ONTHEGROUNDATTACK:
			return "gg";	
		case FighterData.Attribute.ONTHEGROUNDDEFENCE:
			return "gg";
		default:
			// Any other attribute gets its enum name in lower case with the localization suffix
			// appended.
			return attribute.ToString().ToLower()+LocalizationManager.statIconSuffix;
		}
	}

	public enum Scenes{_matchOpponent, _challengeOponent, _coachScreen, _gymScreen, _groupScreen, _homeScreen, _trainingScreen, _fighterStatisticScreen, _messageCenterPopup, _shopScreen, _inventoryScreen, _moneyShopScreen,_moneyShopScreenPro , _boostersScreen, _settingsScreen, _exit}

	/// <summary>
	/// Item shortfalls send the player to the inventory when a matching supplement is already
	/// owned, and to the shop otherwise. Currency goes to the matching money-shop tab. NONE and
	/// anything unlisted fall back to _homeScreen.
	/// </summary>
	public static Scenes RecognizeGoToScene(ItemNeeded needItem){
		
		Scenes scene = Scenes._homeScreen;
		
		switch(needItem){
		case ItemNeeded.HP_ITEM:
			if(CheckIfNeededItemIsInInventory(ItemNeeded.HP_ITEM)){
				scene = Scenes._inventoryScreen;
			}else{
				scene = Scenes._shopScreen;
			}
			break;
		case ItemNeeded.BASE_MONEY: 
			scene = Scenes._moneyShopScreen;
			break;
		case ItemNeeded.PREMIUM_MONEY: 
			scene = Scenes._moneyShopScreenPro;
			break;
		case ItemNeeded.TIME_ITEM:
			if(CheckIfNeededItemIsInInventory(ItemNeeded.TIME_ITEM)){
				scene = Scenes._inventoryScreen;
			}else{
				scene = Scenes._shopScreen;
			}
			break;
		case ItemNeeded.ENERGY_ITEM:
			if(CheckIfNeededItemIsInInventory(ItemNeeded.ENERGY_ITEM)){
				scene = Scenes._inventoryScreen;
			}else{
				scene = Scenes._shopScreen;
			}
			break;		
		}
		return scene;
	}

	/// <summary>
	/// Scans inventory slots in order and returns true at the first supplement item with a positive
	/// count that restores the requested stat.
	/// </summary>
	public static bool CheckIfNeededItemIsInInventory( ItemNeeded item){

		InventoryData inventory = Gina.GetInstance().loggedPlayer.Inventory;
		for(int i = 0; i<= inventory.ItemsCount; i++){
			try{
			// A slot that is not a supplement makes this cast throw. The catch below then ends the
			// scan, so later slots are not checked.
			SuplementInventoryItemData sd = (SuplementInventoryItemData)inventory.GetItemByIdx(i);
			// A null slot is taken as the end of the items.
			if(sd == null){
				break;
			}else if(sd != null && item == ItemNeeded.ENERGY_ITEM && sd.Energy > 0 && sd.Count > 0){
				return true;			
			}else if(sd != null && item == ItemNeeded.TIME_ITEM && sd.Time > 0 && sd.Count > 0){
				return true;
			}else if(sd != null && item == ItemNeeded.HP_ITEM && sd.Health > 0 && sd.Count > 0){
				return true;
			}
			}catch{
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns localization keys, not display text. Example: BASE_MONEY with scene _gymScreen gives
	/// the title "INF_Title_No_Currency" and the gym-upgrade description. BASE_MONEY with
	/// _matchOpponent matches no branch and keeps both defaults.
	/// </summary>
	public static string RecognizeNeedMessage(ItemNeeded itemNeeded, out string title, Scenes scene){
		
		// Both keys start as this generic info key, so any item and scene pair without a branch
		// still shows a popup.
		string message = "Met_Text_Info";
		title = "Met_Text_Info";
		
		switch(itemNeeded){
		case ItemNeeded.BASE_MONEY:
		    if(scene == Scenes._shopScreen){
                title = "INF_Title_No_Currency_In_Shop";
                message = "INF_Description_No_Currency_In_Shop";
            }else if(scene == Scenes._challengeOponent){
                title = "INF_Title_No_Currency_In_Challenge";
                message = "INF_Description_No_Currency_In_Challenge";
            }else if(scene == Scenes._coachScreen) {
                title = "INF_Title_No_Currency";
                message = "INF_Description_No_Currency_To_Change_Coach";
            }else if(scene == Scenes._groupScreen) {
                title = "INF_Title_No_Currency";
                message = "INF_Description_No_Currency_In_Group";
            }else if(scene == Scenes._gymScreen) {
                title = "INF_Title_No_Currency";
                message = "INF_Description_No_Currency_In_Gym_Upgrade";
            }
			break;
		case ItemNeeded.PREMIUM_MONEY:
		    if(scene == Scenes._shopScreen){
                title = "INF_Title_No_Currency_In_Shop";
                message = "INF_Description_No_Currency_In_Shop";
            } else if(scene == Scenes._groupScreen) {
                title = "INF_Title_No_Currency";
                message = "INF_Description_No_Currency_In_Group";
            }
			break;
		case ItemNeeded.HP_ITEM:
			title = "INF_Title_No_Hp_To_Fight";
            message = "INF_Description_No_Hp_To_Fight";
			break;
		case ItemNeeded.ENERGY_ITEM:
			title = "INF_Title_No_Energy_To_Train";
            message = "INF_Description_No_Energy_To_Train";
			break;
		case ItemNeeded.TIME_ITEM:
			if(scene == Scenes._trainingScreen){
				title = "INF_Title_No_Time_To_Train";
                message = "INF_Description_No_Time_To_Train";
			}else if(scene == Scenes._matchOpponent){
				title = "INF_Title_No_Time_To_Fight";
                message = "INF_Description_No_Time_To_Fight";
			}
			break;
		}
		return message;
	}
	
	/// <summary>
	/// Returns a sprite name for the needed resource; the premium coin's name comes from
	/// LocalizationManager.
	/// </summary>
	public static string RecognizeNeedIcon(ItemNeeded itemNeeded){
		
		switch(itemNeeded){
		case ItemNeeded.BASE_MONEY:
			return "standard_coin";
		case ItemNeeded.PREMIUM_MONEY:
			return LocalizationManager.GetPremiumCurrencyIconName();
		case ItemNeeded.HP_ITEM:
			return "health_icon";
		case ItemNeeded.ENERGY_ITEM:
			return "power_icon";
		case ItemNeeded.TIME_ITEM:
			return "time_icon";
		}
		// NONE reaches here and gets an empty icon name.
		return string.Empty;
	}
	
}
