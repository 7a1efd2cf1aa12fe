/*
 * Fills a fixed set of RankBars from the ranked fighters in a win/loss record. A first entry
 * ranked 1 or better is skipped, the remaining fighters go to the bars in order, and extra bars
 * are blanked. The bar of the selected fighter is highlighted and sets the progress bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;

public class RankedFighterList : MonoBehaviour {
	private UILabel _winLossLabel;
	
	[SerializeField] private UILabel _leagueNameLabel;
	[SerializeField] private List<RankBar> LegalRankBars;
	[SerializeField] private UIProgressBar _progressBar;
	
	void Awake () {
		Init();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void Init() {
	}
	
	public void SetData(FighterWinLossRecordData data, bool isLegal) {
		SetRankedFightersList(data.RankedFighterDatas);
	}
	
	private void SetRankedFightersList(System.Collections.ArrayList fighters) {
		int counter = 0;
		int counter2 = 0;
		
		// Runs only for index 0, so counter ends as 1 when the first fighter has rank 1 or better,
		// and as 0 otherwise.
		for(int i = 0; i < 1 ; i++) {
			RankedFighterData data = null;
			
			if(i <fighters.Count) {
				data  = (RankedFighterData)fighters[i];
			}
			
			if(data != null && data.Rank <= 1){
				counter++;
			}
		}
		
		for(int i = 0; i < LegalRankBars.Count; i++) {
			RankedFighterData data = null;

			if((i) < (fighters.Count - counter)) {
				data  = (RankedFighterData)fighters[i+counter];
			}
			
			if(data != null && i < (fighters.Count - counter)) {
				data  = (RankedFighterData)fighters[i+counter];
				
				LegalRankBars[i].SetData(data.Rank, data.Name, data.RankPoints);
			}else {
				LegalRankBars[i].SetBlank();
				// counter2 counts the bars blanked so far, which shrinks the divisor used below.
				counter2++;
			}

			if((i) < fighters.Count - counter) {
				data  = (RankedFighterData)fighters[i+counter];
		
				if(data.FighterId == Gina.Instance.selectedFighter.FighterId && !LegalRankBars[i].IsEmpty) {
					LegalRankBars[i].SetHighlight(true);
		
					// With n bars minus earlier blanks, the value is i/n + i/n². With 10 bars, no
					// earlier blanks and i = 4, this gives 0.4 + 0.04 = 0.44.
					_progressBar.value = (float) i / (LegalRankBars.Count - counter2) + (float) i / ((LegalRankBars.Count - counter2) * (LegalRankBars.Count - counter2));
					
				}else {
					LegalRankBars[i].SetHighlight(false);
				}
			}
		}
	}
}
