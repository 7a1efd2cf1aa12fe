/*
 * Builds fabricated FightData for tutorial fights, with the currently selected fighter as fighter
 * A and a generated opponent as fighter B. Each Create method follows the same sequence: build the
 * opponent, record starting values, let PrepareFakeRounds generate a single round of hits with the
 * end health, then fill experience, rank points, winner and cash prizes. The Create methods also
 * add a prize to the logged player's BaseCash, so each call changes player state. The regular
 * opponent's name and avatar come from the MatchOpponentScreenView on the same GameObject.
 */
using System;
using UnityEngine;
using System.Collections;
using com.gardedex.mma.shared.data;

/// <summary>
/// ========== READ ME ========
/// When we want to play Tutorial fight fisrt, we need to make fake fight data
/// because in the game's state, we don't have any fighter to fight.
/// It's mean we're not choose fighter or opponent yet for this fight.
/// so we make fake fight data and play a fight.
/// ===========================
/// </summary>
public class FakeFightPreparationController : MonoBehaviour 
{
	[Header("This Script creates first fake fight for purpose of Tutorial ")]
	private Gina _gina;
	private MatchOpponentScreenView _view;

	private void Awake() 
	{
		Init();
	}
	
    public void Init()
	{
		_gina = Gina.GetInstance();
		_view =	gameObject.GetComponent<MatchOpponentScreenView>();
	}
	
	#region Fight data for first debug fight in Tutorial
	#region Debug Fight
	/// <summary>
	/// Debug variant with a fixed opponent, 100 for all four opponent attributes, caller-chosen
	/// experience and rank gains, and zero cash prizes, so BaseCash is left unchanged.
	/// </summary>
	public FightData CreateDebugFakeFightData(int expGain, int rankGain)
	{
		if(_gina == null)
		{
			Init();
		}
		
		FightData fightData;
		fightData = new FightData();
		
		FighterData fighterData1;
		FighterData fighterData2;
		
		fighterData1 = _gina.selectedFighter;
		fighterData2 = PrepareDebugFakeOponent();
		
		fightData.BaseCashFight = true;
		fightData.FighterA = fighterData1;
		fightData.FighterB = fighterData2;
		
		int myEndHealth;
		int oponentEndHealth;
		
		// Starting values are read from fighter A before the end health and experience are written
		// back into it below.
		fightData.BeginHealthA = fighterData1.Health;
		fightData.BeginHealthB = 100;
		fightData.Rounds = PrepareFakeRounds(fighterData1, fighterData2, out myEndHealth, out oponentEndHealth);
		
		fightData.FighterA.Health = myEndHealth;
		fightData.FighterB.Health = oponentEndHealth;
		
		fightData.FighterB.Attribs = PrepareFakeAttribs(100, 100);
		fightData.FighterB.LegalWinLossRecord = new FighterWinLossRecordData();
		
		fightData.BeginLevelA = fighterData1.Level;
		fightData.BeginExpA = fighterData1.Exp;
		
		int currentExp = fighterData1.Exp + expGain;
		fightData.EndExpA = currentExp;
		fightData.FighterA.Exp = currentExp;
		
		fightData.BeginRankPointsA = fighterData1.LegalRankPoints;
		fightData.EndRankPointsA = fighterData1.LegalRankPoints + rankGain;
		
		fightData.WinnerId = fighterData1.FighterId;
		fightData.Result = 1;

		fightData.WinnerCashPrize = 0;
		fightData.LoserCashPrize = 0;

		_gina.loggedPlayer.BaseCash += fightData.WinnerCashPrize;
		
		return fightData;
	}
	
	private FighterData PrepareDebugFakeOponent()
	{
		FighterData opponent = new FighterData();

		opponent.AvatarId = 1;
		opponent.Name = "Sparring Dummy";
		
		opponent.FighterId = 1;
		opponent.TemplateId = 1;
		opponent.Health = 100;
		opponent.MaxHealth = 100;
		
		return opponent;
	}
	#endregion
	
	#region Common Fight Data
	/// <summary>
	/// An expGain of 0 means a random gain of 101 to 119, because Unity's integer Random.Range
	/// excludes its upper bound. Rank points rise by 30, and both prizes fall in 180 to 203.
	/// </summary>
	public FightData CreateFakeFightData(int averageStand, int averageGround, int expGain = 0)
	{
		if(_gina == null)
		{
			Init();
		}
		
		FightData fightData;
		fightData = new FightData();

		FighterData fighterData1;
		FighterData fighterData2;
		
		fighterData1 = _gina.selectedFighter;
		fighterData2 = PrepareFakeOponent();

		if (expGain == 0) {
			expGain = UnityEngine.Random.Range(101, 120);
		}
		
		fightData.BaseCashFight = true;
		fightData.FighterA = fighterData1;
		fightData.FighterB = fighterData2;

		int myEndHealth;
		int oponentEndHealth;

		fightData.BeginHealthA = fighterData1.Health;
		fightData.BeginHealthB = 100;
		fightData.Rounds = PrepareFakeRounds(fighterData1, fighterData2, out myEndHealth, out oponentEndHealth);

		fightData.FighterA.Health = myEndHealth;
		fightData.FighterB.Health = oponentEndHealth;
		
		fightData.FighterB.Attribs = PrepareFakeAttribs(averageStand, averageGround);
		fightData.FighterB.LegalWinLossRecord = new FighterWinLossRecordData();
		
		fightData.BeginLevelA = fighterData1.Level;
		fightData.BeginExpA = fighterData1.Exp;

		int currentExp = fighterData1.Exp + expGain;
		fightData.EndExpA = currentExp;
		fightData.FighterA.Exp = currentExp;

		fightData.BeginRankPointsA = fighterData1.LegalRankPoints;
		fightData.EndRankPointsA = fighterData1.LegalRankPoints + 30;

		fightData.WinnerId = fighterData1.FighterId;
		fightData.Result = 1;

		// cash
		fightData.WinnerCashPrize = UnityEngine.Random.Range(180, 204);
		fightData.LoserCashPrize = UnityEngine.Random.Range(180, 204);

		_gina.loggedPlayer.BaseCash += fightData.WinnerCashPrize;
		
		return fightData;
	}
	
	/// <summary>
	/// Loss variant: the rounds are built with isLost, experience rises by 60 to 79, rank points
	/// stay the same, and the loser prize of 105 to 118 is credited. It does not call Init when
	/// _gina is null, so Awake or Init must have run first.
	/// </summary>
	public FightData CreateFakeLostFightData(int averageStand, int averageGround)
	{
		FightData fightData;
		fightData = new FightData();
		
		FighterData fighterData1;
		FighterData fighterData2;
		
		fighterData1 = _gina.selectedFighter;
		fighterData2 = PrepareFakeOponent();
		
		fightData.BaseCashFight = true;
		fightData.FighterA = fighterData1;
		fightData.FighterB = fighterData2;

		int myEndHealth;
		int oponentEndHealth;
		
		fightData.BeginHealthA = fighterData1.Health;
		fightData.BeginHealthB = 100;
		fightData.Rounds = PrepareFakeRounds(fighterData1, fighterData2, out myEndHealth, out oponentEndHealth, true);
		
		fightData.FighterA.Health = myEndHealth;
		fightData.FighterB.Health = oponentEndHealth;

		fightData.FighterB.Attribs = PrepareFakeAttribs(averageStand, averageGround);
		fightData.FighterB.LegalWinLossRecord = new FighterWinLossRecordData();
		
		fightData.BeginLevelA = fighterData1.Level;
		fightData.BeginExpA = fighterData1.Exp;
		
		int currentExp = fighterData1.Exp + UnityEngine.Random.Range(60, 80);
		fightData.EndExpA = currentExp;
		fightData.FighterA.Exp = currentExp;
		
		fightData.BeginRankPointsA = fighterData1.LegalRankPoints;
		fightData.EndRankPointsA = fighterData1.LegalRankPoints;
		
		fightData.WinnerId = -1;
		fightData.Result = 1;

		// cash
		fightData.WinnerCashPrize = UnityEngine.Random.Range(180, 204);
		fightData.LoserCashPrize = UnityEngine.Random.Range(105, 119);

		_gina.loggedPlayer.BaseCash += fightData.LoserCashPrize;
		
		return fightData;
	}

	/// <summary>
	/// Uses a remainder test, so negative odd numbers count as odd too (-3 % 2 is -1).
	/// </summary>
	public static bool IsOdd(int value)
	{
	    return !(value % 2 == 0);
	}
	
	private BaseAttribsHandlerData PrepareFakeAttribs(int averageStand, int averageGround)
	{
		BaseAttribsHandlerData attribsWrapper = new BaseAttribsHandlerData();

		attribsWrapper.StandUpAttack = averageStand;
		attribsWrapper.StandUpDefence = averageStand;
		attribsWrapper.OnTheGroundAttack = averageGround;
		attribsWrapper.OnTheGroundDefence = averageGround;
		
		return attribsWrapper;
	}
	
	/// <summary>
	/// Puts every hit into one RoundData. The loop runs for i = 0..4, so the player lands three
	/// hits (even i) and the opponent two (odd i). In a win, the player's hits deal 21 to 29 each
	/// and the opponent's 5 to 11; isLost swaps these ranges. Player health starts from me.Health
	/// and the opponent's from MaxHealth.
	/// </summary>
	private ArrayList PrepareFakeRounds(FighterData me, 
	                                                FighterData oponent, 
	                                                out int myEndHealth, 
	                                                out int oponentEndHealth,
	                                                bool isLost = false)
	{
		myEndHealth = (int)me.Health;
		oponentEndHealth = (int)oponent.MaxHealth;

		ArrayList rounds = new ArrayList();
		ArrayList hits = new ArrayList();
		
		RoundData round = new RoundData();

		for(int i = 0; i <= 4; i++)
		{
		    if (IsOdd(i))
			{
		        HitData hit = new HitData();
				int dmg = UnityEngine.Random.Range(5, 12);

				if (isLost)
				{
					dmg = UnityEngine.Random.Range(21, 30);
				}
	
				hit.Damage = dmg;
				myEndHealth = myEndHealth - dmg;
				hit.AttackerId = oponent.FighterId;

				hits.Add(hit);
		    }
			else
			{
				HitData hit = new HitData();
				int dmg = UnityEngine.Random.Range(21, 30);

				if (isLost)
				{
					dmg = UnityEngine.Random.Range(5, 12);
				}

				hit.Damage = dmg;
				oponentEndHealth = oponentEndHealth - dmg;
				hit.AttackerId = me.FighterId;

				hits.Add(hit);
		    }
		}

		// In a loss, a final opponent hit brings the player to 60% of starting health minus 10.
		// Example: Health 200, two hits of 25 leave 150, dmg = (int)(150 - 120) + 10 = 40, ending
		// at 110. Below 5 a 7-point hit is used: Health 100 with 50 left gives dmg 0, so 7 is
		// dealt and 43 remains.
		if (isLost)
		{
			HitData hit = new HitData();
			int dmg = (int)(myEndHealth - me.Health * 0.6f) + 10;
			
			if (dmg < 5)
			{
				dmg = 7;
			}
			
			hit.Damage = dmg;
			myEndHealth = myEndHealth - dmg;
			hit.AttackerId = oponent.FighterId;
			
			hits.Add(hit);
		}
		
		round.Hits = hits;
		rounds.Add(round);
		
		return rounds;
	}
	
	/// <summary>
	/// Avatar and name come from the view's selected opponent; the ids and the 100 health are
	/// fixed.
	/// </summary>
	private FighterData PrepareFakeOponent()
	{
		FighterData opponent = new FighterData();
		
		string avatarId = _view.selectedOpponent.GetHeadSpriteId();
		opponent.AvatarId = HeadSpriteIdToAvatarId(avatarId);
		opponent.Name = _view.selectedOpponent.GetNameLabel();
		
		opponent.FighterId = 1;
		opponent.TemplateId = 1;
		opponent.Health = 100;
		opponent.MaxHealth = 100;
		
		return opponent;
	}
	
	/// <summary>
	/// Strips as many trailing characters as the postfix has, then continues only if the last
	/// remaining character is a digit. That digit is the result unless an avatar in GameData has
	/// exactly the stripped name, in which case that avatar's id is used (the last match wins). If
	/// the last character is not a digit, TryParse leaves result at 0. Example: "name3" plus the
	/// postfix gives 3, or the id of an avatar named "name3".
	/// </summary>
	private int HeadSpriteIdToAvatarId(string headSpriteId)
	{
		headSpriteId = headSpriteId.Remove(headSpriteId.Length - OpponentSelectionBar.avatarHeadPostfix.Length, OpponentSelectionBar.avatarHeadPostfix.Length);
		
		int result;
		
		if(int.TryParse(headSpriteId.Substring(headSpriteId.Length - 1, 1), out result))
		{
			foreach(AvatarData av in _gina.GameData.Avatars)
			{
				if(av.Name == headSpriteId)
				{
					result = av.AvatarId;
				}
			}
		}
		
		return result;
	}
	#endregion
	#endregion
}
