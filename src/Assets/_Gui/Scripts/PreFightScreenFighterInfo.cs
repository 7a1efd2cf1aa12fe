/*
 * Fills the pre-fight panel with both fighters' health, stand-up and ground averages, win/loss
 * records, names and avatars, taking FighterA as the player and FighterB as the opponent. Awake
 * caches the avatar position tweens. OnEnable rewinds them and plays them again each time the
 * panel is shown, so the avatars slide in on every opening. UpdateStats reads the FightData and
 * the shared Gina instance and writes each label.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class PreFightScreenFighterInfo : MonoBehaviour
{
	private Gina _gina; 
	[SerializeField] private FightScreenView _fightScreenView;
	
	[Header("Player Labels ")]
	[SerializeField] private UILabel _playerHealthLabel;
	[SerializeField] private UILabel _playerStandupLabel;
	[SerializeField] private UILabel _playerGroundLabel;
	[SerializeField] private UILabel _playerWinRatioLabel;
	
	[SerializeField] private UILabel _playerNameLabel;
	[SerializeField] private UILabel _playerWeightClassLabel;

	[SerializeField] private UITexture _playerAvatarTexture;
	private TweenPosition _playerAvatarTweenPosition;
	
	[Header("Opponent Labels ")]
	[SerializeField] private UILabel _opponentHealthLabel;
	[SerializeField] private UILabel _opponentStandupLabel;
	[SerializeField] private UILabel _opponentGroundLabel;
	[SerializeField] private UILabel _opponentWinRatioLabel;
	
	[SerializeField] private UILabel _opponentNameLabel;
	
	[SerializeField] private UITexture _opponentAvatarTexture;
	private TweenPosition _opponentAvatarTweenPosition;
	
	/// <summary>
	/// Unity runs Awake before OnEnable, so the tweens are already cached when OnEnable rewinds
	/// them.
	/// </summary>
	void Awake() {

		_gina = Gina.GetInstance();

		_playerAvatarTweenPosition = _playerAvatarTexture.GetComponent<TweenPosition>();
		_opponentAvatarTweenPosition = _opponentAvatarTexture.GetComponent<TweenPosition>();
	}
	
	void OnEnable() {
	
		_playerAvatarTweenPosition.ResetToBeginning();
		_opponentAvatarTweenPosition.ResetToBeginning();
	
		_playerAvatarTweenPosition.PlayForward();
	
		_opponentAvatarTweenPosition.PlayForward();
	}

	public void UpdateStats(FightData fd) {
		_playerNameLabel.text = fd.FighterA.Name;
		_opponentNameLabel.text = fd.FighterB.Name;
		
		_playerHealthLabel.text = fd.FighterA.MaxHealth.ToString();
		_opponentHealthLabel.text =  fd.FighterB.MaxHealth.ToString();
		
		// The shown value is the integer mean of attack and defence: 55 and 60 give 115/2 = 57.
		_playerStandupLabel.text =  ((fd.FighterA.Attribs.StandUpAttack + fd.FighterA.Attribs.StandUpDefence)/2).ToString();
		_opponentStandupLabel.text  = ((fd.FighterB.Attribs.StandUpAttack + fd.FighterB.Attribs.StandUpDefence)/2).ToString();
		
		_playerGroundLabel.text  = ((fd.FighterA.Attribs.OnTheGroundAttack + fd.FighterA.Attribs.OnTheGroundDefence)/2).ToString();
		_opponentGroundLabel.text  = ((fd.FighterB.Attribs.OnTheGroundAttack + fd.FighterB.Attribs.OnTheGroundDefence)/2).ToString();
		

		FighterWeightClassData wcd;
		// When the weight class is not found, the label keeps whatever text it already had. The id
		// is added to the key, so id 3 looks up "Met_text_weight_name_03".
		_gina.GameData.WeightClassesDictionary.TryGetValue(_gina.selectedFighter.WeightClassId, out wcd);
		if(wcd != null){
			_playerWeightClassLabel.text = Localization.Get("Met_text_weight_name_0"+wcd.WeightClassId);
		}

		// The fight's league decides whether the legal or the illegal record is shown. Only the
		// player's record is formatted with this fight's win and draw outcome.
		if(fd.FightType == FightData.FightLeague.LEGAL) {
			_playerWinRatioLabel.text = fd.FighterA.LegalWinLossRecord.ToString(fd.FighterA.FighterId == fd.WinnerId, fd.Result == (int)FightData.FightResult.DRAW);
			_opponentWinRatioLabel.text  = fd.FighterB.LegalWinLossRecord.ToString();
		}else {
			_playerWinRatioLabel.text = fd.FighterA.IllegalWinLossRecord.ToString(fd.FighterA.FighterId == fd.WinnerId, fd.Result == (int)FightData.FightResult.DRAW);
			_opponentWinRatioLabel.text  = fd.FighterB.IllegalWinLossRecord.ToString();
		}

		_gina.SetAvatar(_playerAvatarTexture, fd.FighterA);
		_gina.SetAvatar(_opponentAvatarTexture, fd.FighterB);

		// Runs after SetAvatar so the resize uses the newly assigned textures.
		_gina.ResizeAspectRatio(_playerAvatarTexture,true);
		_gina.ResizeAspectRatio(_opponentAvatarTexture,true);

	}
}
