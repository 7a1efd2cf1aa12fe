/*
 * Draws the top and bottom bars from values held by TopBarController on the same GameObject and
 * from shared game data in Gina. UpdateView redraws every part, while the single Update methods
 * let the controller redraw just the part whose value changed. It also switches the input
 * blockers, the bar panel and the lost connection popup, and sets which bottom icon appears
 * pressed.
 */
using UnityEngine;

public class TopBarView : View {
	public enum ScreenIcon {
		ShopIcon 				= 0,
		InventoryIcon 			= 1,
		MessageIcon 			= 2,
		HomeIcon 				= 3,
		FightIcon 				= 4,
		TrainIcon 				= 5,
		ManageIcon 				= 6,
		SettingsIcon 			= 7,
		TrainerMetaIcon			= 8
	};

	private TopBarController _controller;

	private Gina _gina;

	[SerializeField] private UILabel _baseCashLabel;
	[SerializeField] private UILabel _premiumCashLabel;
	[SerializeField] private LevelUpProgressBar _expProgressBar;
	[SerializeField] private GameObject _bottomBarBlocker;
	[SerializeField] private GameObject _topBarBlocker;
	[SerializeField] private UIButton _boosterActiveButton;
	[SerializeField] private UISprite[] _bottomBarIcons; 
	[SerializeField] private UILabel _MMADebugLabel;
	[SerializeField] private GameObject _MMADebugPanel;
	[SerializeField] private UISprite _messageCountSprite;
	[SerializeField] private UILabel _messageCountLabel;
	[SerializeField] private UILabel _FighterNameLabel;
	[SerializeField] private UISprite _AvatarPicture;
	[SerializeField] private GameObject _topAndBottomBarPanel;
	[SerializeField] private UILabel _LCDMonitor;
	[SerializeField] private GameObject _lostConnectionPopup;

	// Use this for initialization
	void Start () {
		// Init runs here only if the controller's Init has not already called it.
		if (_controller == null)
			Init ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init()
	{
		_controller = this.gameObject.GetComponent<TopBarController>();
		_gina = Gina.Instance;

		UpdateLCD();
	}

	public override void UpdateView()
	{
		UpdateMessages();
		UpdateBoosters();
		UpdateBaseCash();
		UpdatePremiumCash();
		UpdatePlayerLevel();
		UpdateNameAndPortrait ();
		UpdateLCD ();
	}

	public void UpdatePlayerLevel ()
	{
		//level stuff
		UpdateExpProgressBar();
	}

	private void UpdateLCD ()
	{
		string msg;
		// If the daily messages have no LCD entry, TryGetValue leaves msg null and the label gets
		// null text.
		_gina.GameData.DailyMessagesDictionary.TryGetValue("LCD", out msg);
		_LCDMonitor.text = msg;
	}
	
	/// <summary>
	/// Progress is the experience gained within the current level divided by the experience that
	/// level needs. Example: level 3 with exp 250, TotalExpLevels[3] = 200 and FighterLevels[3] =
	/// 100 gives (250 - 200) / 100 = 0.5. Both tables are indexed directly by level, so the level
	/// must be a valid index into each.
	/// </summary>
	private void UpdateExpProgressBar ()
	{
		int currentLevel = _controller.level;
		int totalExpPrevLevels = _gina.GameData.TotalExpLevels[currentLevel];
		int currentExp = _controller.exp - totalExpPrevLevels;
		int needExp = (int)_gina.GameData.FighterLevels[currentLevel];
		float progress = (float)currentExp / (float)needExp;

		_expProgressBar.SetValue (progress);
		_expProgressBar.SetLevel(currentLevel);
	}

	public void UpdateMessages()
	{
		if (_controller.GetMessagesCount() == 0)
		{
			NGUITools.SetActive (_messageCountSprite.gameObject, false);
		}
		else 
		{
			NGUITools.SetActive (_messageCountSprite.gameObject, true);
			_messageCountLabel.text = _controller.GetMessagesCount ().ToString();
		}
	}

	public void UpdateBoosters()
	{
		// The booster button is optional. If it is not assigned in the inspector, this step is
		// skipped.
		if(_boosterActiveButton != null)
		{
			if(_controller.boosterActive)
			{
				NGUITools.SetActive (_boosterActiveButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive (_boosterActiveButton.gameObject, false);
			}
		}
	}

	public override void LockInput(bool lockInput)
	{
		NGUITools.SetActive (_bottomBarBlocker.gameObject, lockInput);
		NGUITools.SetActive (_topBarBlocker.gameObject, lockInput);
	}

	public void ShowTopBar(bool show)
	{
		NGUITools.SetActive (_topAndBottomBarPanel, show);
	}

	public void UpdateBaseCash()
	{
		_baseCashLabel.text = _controller.baseCash.ToString ();
	}

	public void UpdatePremiumCash()
	{
		_premiumCashLabel.text = _controller.premiumCash.ToString ();
	}

	public void UpdateNameAndPortrait()
	{
		// With no fighter selected, the name and portrait are cleared. Otherwise the portrait
		// sprite name is the avatar's name with the _Head suffix.
		if (_gina.selectedFighter == null)
		{
			_AvatarPicture.spriteName = string.Empty;
			_FighterNameLabel.text = string.Empty;
		}
		else
		{
			_FighterNameLabel.text = _gina.selectedFighter.Name;
			_AvatarPicture.spriteName = Gina.Instance.GameData.GetAvatarFromDictionary(_gina.selectedFighter.AvatarId).Name + "_Head";
		}
	}

	/// <summary>
	/// Icons are matched to the enum by array position, so _bottomBarIcons must follow the
	/// ScreenIcon order. The chosen icon's parent button is set to Pressed and every other one to
	/// Normal. Icons with no parent UIButton are skipped.
	/// </summary>
	public void PushInIcon(ScreenIcon icon)
	{
		for(int i = 0; i < _bottomBarIcons.Length; i++)
		{
			if(i == (int)icon)
			{
				UIButton currentButton = _bottomBarIcons[i].GetComponentInParent<UIButton>();
				if(currentButton != null)
				{
					currentButton.SetState(UIButtonColor.State.Pressed, true);
				}
			}
			else
			{
				UIButton currentButton = _bottomBarIcons[i].GetComponentInParent<UIButton>();
				if(currentButton != null)
				{
					currentButton.SetState(UIButtonColor.State.Normal, true);
				}
			}
		}
	}

	public void ShowLostConnectionPopup(bool show)
	{
		NGUITools.SetActive (_lostConnectionPopup, show);
	}
}
