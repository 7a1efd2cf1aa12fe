/*
 * Fills the post-fight summary screen from the FightData that FightSummaryScreenController
 * supplies: XP and ranking points gained, money, fighter names, avatars, winner highlight, result
 * label, sound and result picture. UpdateView is the entry point. It sets _isWinner before
 * SetFightResultTexture reads it, so those steps must stay in that order. When animated is true, a
 * coroutine slides the panel in, zeroes the gain labels and hands the same fight data to
 * AnimatedFightSummary; otherwise that component is hidden. GetFBCheckboxValue reads the Facebook
 * checkbox only while the share object is active.
 */
using System.Collections;
using com.gardedex.mma.shared.data;
using UnityEngine;

public class FightSummaryScreenView : View, IFacebookView
{
private FightSummaryScreenController _controller;

[SerializeField]
private TweenPosition _animatedPanel;
public TweenPosition AnimatedPanel
{
    get { return _animatedPanel; }
}

#region Labels
[Header(" Labels ")]
[SerializeField]
private UILabel _fightResultLabel;
[SerializeField]
private UILabel _xpGainedLabel;
[SerializeField]
private UILabel _moneyGainedLabel;
[SerializeField]
private UILabel _rankingPointsLabel;
[SerializeField]
[Space(20)]
private UILabel _playerNameLabel;
[SerializeField]
private UILabel _opponentNameLabel;
[SerializeField]
private GameObject _playerWinnerHighlight;
[SerializeField]
private GameObject _opponentWinnerHighlight;
#endregion labels

#region sprites and textures
[SerializeField]
[Header("Sprites and Textures")]
private UISprite _leagueLogoSprite;
[SerializeField]
private UITexture _fightResultTexture;
[SerializeField]
[Space(20)]
private UITexture _playerAvatarTexture;
[SerializeField]
private UITexture _opponentAvatarTexture;
[SerializeField]
private UISprite _cashSprite;
#endregion sprites and textures

/// <summary>
/// Set by UpdateView from whether the winner is the selected fighter; SetFightResultTexture uses it
/// to pick the _Won or _Lost suffix.
/// </summary>
private bool _isWinner;
private Gina _gina;
/// <summary>
/// Side A's end value minus its begin value, computed in UpdateView; for example, 120 XP at the
/// start and 150 at the end gives 30.
/// </summary>
private int expGained;
private int rankPointsGained;

public bool animated
{
    get { return _animated; }
    set { _animated = value; }
}

[SerializeField]
[Space(20)]
private AnimatedFightSummary _animatedFightSummary;

[SerializeField]
private GameObject _shareOnFacebookGameObject;
[SerializeField]
private UIToggle _facebookCheckbox;

[SerializeField]
private UIButton _okButton;

private bool _animated;

/// <summary>
/// Icon name for the premium currency, looked up only in Awake; Init does not set it.
/// </summary>
string premium_coin;

private static string standard_coin="standard_coin";
#region MonoMethods
	private void Awake()
	{
		_controller = GetComponent<FightSummaryScreenController>();
		_gina = Gina.Instance;
		premium_coin = LocalizationManager.GetPremiumCurrencyIconName();
	}

	private void Update()
	{
	}

	#endregion MonoMethods

	public void Init()
	{
		_controller = GetComponent<FightSummaryScreenController>();
		_gina = Gina.Instance;
	}

	public override void LockInput(bool lockInput)
	{
		_okButton.isEnabled = !lockInput;
	}

	public override void UpdateView()
	{
		_gina.actualView = this;

		// The controller is fetched lazily here in case neither Awake nor Init has assigned it
		// yet.
		if (_controller == null)
		{
			_controller = GetComponent<FightSummaryScreenController>();
		}

		// This opening sound is played directly, so it ignores the controller's playSound flag
		// that PlaySound checks.
		_gina.soundManager.Play(SoundsList.Sounds.OPEN_MAINSTAT_PANEL);

		FightData fightData = _controller.GetFightData();

		expGained = fightData.EndExpA - fightData.BeginExpA;
		rankPointsGained = fightData.EndRankPointsA - fightData.BeginRankPointsA;

		// Zmiana ikony (zależny od typu waluty)
		if (fightData.BaseCashFight)
		{
			_cashSprite.spriteName = standard_coin;
		}
		else
		{
			_cashSprite.spriteName = premium_coin;
		}

		string league_logo = string.Empty;
		if (fightData.FightType == com.gardedex.mma.shared.data.FightData.FightLeague.LEGAL)
		{
			league_logo += LocalizationManager.legalLeagueIconNamePrefix + "0" + fightData.BeginLeagueIdA;
		}
		else if (fightData.FightType == com.gardedex.mma.shared.data.FightData.FightLeague.UNDERGROUND)
		{
			league_logo += LocalizationManager.illegalLeagueIconNamePrefix + "0" + fightData.BeginLeagueIdA;
		}

		// A tween factor of zero means the panel has not moved yet, so the gain labels stay blank.
		// Otherwise the format "+#;-#;0" adds a sign: 30 becomes +30, -4 stays -4 and 0 prints 0.
		if (_animatedPanel.tweenFactor == 0)
		{
			_rankingPointsLabel.text = string.Empty;
			_xpGainedLabel.text = string.Empty;
			_moneyGainedLabel.text = string.Empty;
		}

		else
		{
			_rankingPointsLabel.text = rankPointsGained.ToString("+#;-#;0") + "  " + Localization.Get("MET_TEXT_POINTS");
			_xpGainedLabel.text = expGained.ToString("+#;-#;0") + " " + Localization.Get("MET_TEXT_XP");
            _moneyGainedLabel.text = _controller.moneyGained.ToString("+#;-#;0");
		}
        
		_playerNameLabel.text = fightData.FighterA.Name;
		_opponentNameLabel.text = fightData.FighterB.Name;

		// Side A is highlighted when it won; otherwise side B is highlighted, except on a draw,
		// where neither is.
		if (fightData.WinnerId == fightData.FighterA.FighterId)
		{
			NGUITools.SetActive(_playerWinnerHighlight, true);
			NGUITools.SetActive(_opponentWinnerHighlight, false);
		}
		else
		{
			NGUITools.SetActive(_playerWinnerHighlight, false);
			NGUITools.SetActive(_opponentWinnerHighlight, fightData.Result != (int)FightData.FightResult.DRAW);
		}
		// The share object is hidden on every update, so GetFBCheckboxValue returns false until
		// something activates it again.
		NGUITools.SetActive(_shareOnFacebookGameObject, false);

		// A draw leaves the result label empty and keeps the previous _isWinner. Wins and losses
		// compare the winner with the selected fighter rather than with side A, and choose between
		// two sounds because Random.Range(0, 2) returns 0 or 1.
		if (fightData.Result == (int)FightData.FightResult.DRAW)
		{
			_fightResultLabel.text = string.Empty;
			PlaySound(SoundsList.Sounds.FIGHT_DRAW);
		}
		else if (fightData.WinnerId == _gina.selectedFighter.FighterId)
		{
			_isWinner = true;
			_fightResultLabel.text = Localization.Get("FIGHT_TEXT_WIN");
			if (Random.Range(0, 2) == 0)
			{
				PlaySound(SoundsList.Sounds.FIGHT_WIN_01);
			}
			else
			{
				PlaySound(SoundsList.Sounds.FIGHT_WIN_02);
			}
		}
		else
		{
			_isWinner = false;
			_fightResultLabel.text = Localization.Get("FIGHT_TEXT_LOSE");
			if (Random.Range(0, 2) == 0)
			{
				PlaySound(SoundsList.Sounds.FIGHT_LOOSE_01);
			}
			else
			{
				PlaySound(SoundsList.Sounds.FIGHT_LOOSE_02);
			}
		}

		SetFightResultTexture();

		_gina.SetAvatar(_playerAvatarTexture, fightData.FighterA, 0);
		_gina.SetAvatar(_opponentAvatarTexture, fightData.FighterB, 0);

		_gina.ResizeAspectRatio(_playerAvatarTexture, true);
		_gina.ResizeAspectRatio(_opponentAvatarTexture, true);

		// In animated mode the gain display is handed to LateAnimatedUpdateView; otherwise the
		// animated summary is hidden and the static labels set above remain.
		if (_animated)
		{
			StartCoroutine(LateAnimatedUpdateView());
		}
		else
		{
			_animatedFightSummary.Show(false);
		}
	}

	/// <summary>
	/// Frees the aspect ratio for a moment so the widget can take the texture's height and ratio
	/// and snap to pixel size. It then restores the previous setting and scales the widget to 0.8.
	/// </summary>
	private void SetTextureRatio(UITexture texture)
	{
		UIWidget.AspectRatioSource ratio = texture.keepAspectRatio;

		texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		texture.height = texture.mainTexture.height;
		texture.aspectRatio = (texture.mainTexture.width) / (texture.mainTexture.height);
		texture.MakePixelPerfect();

		texture.keepAspectRatio = ratio;
		texture.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
	}

	public void ActivateFacebook(bool activate)
	{
		NGUITools.SetActive(_facebookCheckbox.gameObject, activate);
	}
	public void SetFacebookCheckbox(bool check)
	{
		_facebookCheckbox.value = check;
	}

	/// <summary>
	/// Result sounds play only while the controller's playSound flag is true.
	/// </summary>
	private void PlaySound(SoundsList.Sounds sound)
	{
		if (_controller.playSound)
		{
			_gina.soundManager.Play(sound);
		}
	}

	/// <summary>
	/// Plays the panel tween forward and waits 10% longer than its duration. It then resets the
	/// animated summary and waits for the end of the frame before starting the counting update.
	/// </summary>
	IEnumerator LateAnimatedUpdateView()
	{
		_animatedPanel.PlayForward();
		yield return new WaitForSeconds(_animatedPanel.duration * 1.1f);
		_animatedFightSummary.ResetToBeginning();
		yield return new WaitForEndOfFrame();
		AnimatedUpdateView();
	}

	private void AnimatedUpdateView()
	{
		_xpGainedLabel.text = "0";
		_rankingPointsLabel.text = "0";
		_moneyGainedLabel.text = "0";

		_animatedFightSummary.AnimatedUpdateView(_controller.GetFightData());
	}

	/// <summary>
	/// The path is the result resources path plus the FightResult enum name, with _Won or _Lost
	/// appended except for a draw; a non-draw result named X that the selected fighter lost loads
	/// X_Lost.
	/// </summary>
	private void SetFightResultTexture()
	{
		FightData fightData = _controller.GetFightData();

		string picturePath = LocalizationManager.fightResultResourcesPath + (FightData.FightResult)fightData.Result;
		if (fightData.Result != (int)FightData.FightResult.DRAW)
		{
			if (_isWinner)
				picturePath += "_Won";
			else
				picturePath += "_Lost";
		}

		_gina.SetTexture(_fightResultTexture, picturePath);
	}

	/// <summary>
	/// Returns the checkbox value only while the share object is active, so a hidden share option
	/// never counts as checked.
	/// </summary>
	public bool GetFBCheckboxValue()
	{
		if (_shareOnFacebookGameObject.activeSelf)
		{
			return _facebookCheckbox.value;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Drops the result texture reference when the screen is disabled; the next UpdateView assigns
	/// a new one through SetFightResultTexture.
	/// </summary>
	void OnDisable()
	{
		_fightResultTexture.mainTexture = null;
	}
}
