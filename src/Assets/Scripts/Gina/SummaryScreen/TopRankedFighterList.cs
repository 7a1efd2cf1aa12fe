/*
 * Fills a fixed list of RankBar widgets from the ranked fighters in a win-loss record, then
 * highlights the bar that holds the currently selected fighter. SetData passes the record's ranked
 * fighter list to SetRankedFightersList. That method walks the bars by index and, for each one,
 * fills it, empties it or blanks it.
 */
using UnityEngine;
using System.Collections;
using com.gardedex.mma.shared.vo;
using com.gardedex.mma.shared.data;
using System.Collections.Generic;

// This class is just a List of RankBars
public class TopRankedFighterList : MonoBehaviour {

	private UILabel _winLossLabel;
	
	[SerializeField]
	private UILabel _leagueNameLabel;
	[SerializeField]
	private List<RankBar> _topRankBars;
	
	// Use this for initialization
	void Awake()
	{
		Init();
	}	
	
	void Start () 
	{			
	}
	
	// Update is called once per frame
	void Update()
	{
	}
		
	private void Init()
	{
	}
	
	public void SetData(FighterWinLossRecordData data, bool isLegal)
	{
		SetRankedFightersList(data.RankedFighterDatas);
	}
	
	private void SetRankedFightersList(ArrayList fighters)
	{
		for(int i = 0; i < _topRankBars.Count; i++)
		{
			RankedFighterData fighterData;
			
			// The list must hold at least one fighter, because fighters[0] is read on every pass.
			// Index 1 is read here so that bar 1 can test its rank below.
			if (fighters.Count >= 2)
				fighterData = (RankedFighterData)fighters[1];
			else
				fighterData = (RankedFighterData)fighters[0];
			
 			if (i == 0)
			{
				fighterData = (RankedFighterData) fighters[0];
				_topRankBars[0].SetData(fighterData.Rank, fighterData.Name, fighterData.RankPoints);
			}
 			else if (i == 1)
			{
				// Bar 1 is emptied when the second fighter is not rank 2 and there are more than
				// two fighters. With exactly one fighter, fighterData is fighters[0], so any rank
				// other than 2 blanks the bar. With exactly two fighters, the second is shown
				// whatever its rank.
				if (fighterData.Rank != 2 && fighters.Count > 2)
				{
					_topRankBars[1].SetEmptyData();
				}
				else if (fighterData.Rank != 2 && fighters.Count == 1)
				{
					_topRankBars[1].SetBlank();
				}
				else
				{
					fighterData = (RankedFighterData)fighters[1];
					_topRankBars[1].SetData(fighterData.Rank, fighterData.Name, fighterData.RankPoints);	
				}
			}
			else
			{
				if (i < fighters.Count) // i is always at least 2
				{
					// From index 2 on, a bar shows a fighter only if that fighter's rank is 3; any
					// other rank leaves the bar empty.
					fighterData = (RankedFighterData)fighters[i];
					if (fighterData.Rank == 3)
						_topRankBars[i].SetData(fighterData.Rank, fighterData.Name, fighterData.RankPoints);
					else
						_topRankBars[i].SetEmptyData();
				}
				else
				{
					_topRankBars[i].SetBlank();
				}
			}	
			
			// Highlight is set only where a list entry exists, and an emptied bar is never
			// highlighted even if its entry is the selected fighter.
			if (i < fighters.Count)
			{
				fighterData = (RankedFighterData) fighters[i];
				if (fighterData.FighterId == Gina.Instance.selectedFighter.FighterId
						&& _topRankBars[i].IsEmpty == false) 
					_topRankBars[i].SetHighlight(true);
				else
					_topRankBars[i].SetHighlight(false);
			}
		}
	}
}
