/*
 * Holds the legal and illegal rankings, each made of a ranked list and a top list, and switches
 * between them with tweens. SetData feeds each record to its matching pair of lists. ShowLegalList
 * and ShowIllegalList fade one set out and the other in, swap the emphasis on the two buttons and
 * swap the helper colliders. isLegal records which set is currently shown, and each switch does
 * nothing when that set is already shown.
 */
using UnityEngine;

using com.gardedex.mma.shared.data;

public class RankedFighterListDouble : MonoBehaviour {
	[SerializeField] private UILabel _rankListLabel;
	[SerializeField] private UILabel _illegalListLabel;
	[SerializeField] private RankedFighterList _rankList;
	[SerializeField] private TopRankedFighterList _topRankList;
	[SerializeField] private RankedFighterList _illegalList;
	[SerializeField] private TopRankedFighterList _topIllegalList;
	[SerializeField] private UIPanel _illegalListMovingPanel;
	[SerializeField] private UIProgressBar _progressBar;
	
	// Animation Parameters 
	private Coroutine _currentCoroutine;
	private bool _moving = false;
	
	private bool _direction = false;
    [SerializeField]
    private float _movingTimer;
	
	[SerializeField]private UIWidget _legalButton;
	[SerializeField]private UIWidget _illegalButton;
	
	/// <summary>
	/// Starts true, so the scene must open with the legal set visible for the first switch to be
	/// consistent.
	/// </summary>
	public bool isLegal = true;

	[SerializeField]
	private GameObject RankHelperColider;

	[SerializeField]
	private GameObject IllegalHelperColider;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetData(FighterData fd) {
        _rankList.SetData(fd.LegalWinLossRecord, true);
        _topRankList.SetData(fd.LegalWinLossRecord, true);
        _illegalList.SetData(fd.IllegalWinLossRecord, false);
        _topIllegalList.SetData(fd.IllegalWinLossRecord, false);
	}

	/// <summary>
	/// The alpha tweens play forward on the set being left and in reverse on the set being shown,
	/// so each tween's forward direction must be its fade-out.
	/// </summary>
	public void ShowLegalList(){
		if(!isLegal){
			_topIllegalList.gameObject.GetComponent<TweenAlpha>().PlayForward();
			_illegalList.gameObject.GetComponent<TweenAlpha>().PlayForward();
			_illegalListLabel.gameObject.GetComponent<TweenAlpha>().PlayForward();
			
			_topRankList.gameObject.GetComponent<TweenAlpha>().PlayReverse();
			_rankList.gameObject.GetComponent<TweenAlpha>().PlayReverse();
			_rankListLabel.gameObject.GetComponent<TweenAlpha>().PlayReverse();
			
			_legalButton.gameObject.GetComponent<TweenScale>().PlayReverse();
			_illegalButton.gameObject.GetComponent<TweenScale>().PlayForward();
			_legalButton.gameObject.GetComponentInChildren<TweenAlpha>().PlayReverse();
			_illegalButton.gameObject.GetComponentInChildren<TweenAlpha>().PlayForward();
			isLegal = true;

			// Only the collider of the visible list stays active.
			NGUITools.SetActive(RankHelperColider,true);
			NGUITools.SetActive(IllegalHelperColider,false);
		}
	}

	/// <summary>
	/// This mirrors ShowLegalList with the roles swapped, so any tween added to one method needs
	/// its mirror in the other.
	/// </summary>
	public void ShowIllegalList(){
		if(isLegal){		
			_rankListLabel.gameObject.GetComponent<TweenAlpha>().PlayForward();
			_topRankList.gameObject.GetComponent<TweenAlpha>().PlayForward();
			_rankList.gameObject.GetComponent<TweenAlpha>().PlayForward();
			
			_topIllegalList.gameObject.GetComponent<TweenAlpha>().PlayReverse();
			_illegalList.gameObject.GetComponent<TweenAlpha>().PlayReverse();
			
			_illegalButton.gameObject.GetComponent<TweenScale>().PlayReverse();
			_illegalListLabel.gameObject.GetComponent<TweenAlpha>().PlayReverse();
			
			_legalButton.gameObject.GetComponent<TweenScale>().PlayForward();
			_legalButton.gameObject.GetComponentInChildren<TweenAlpha>().PlayForward();
			_illegalButton.gameObject.GetComponentInChildren<TweenAlpha>().PlayReverse();
			isLegal = false;

			NGUITools.SetActive(RankHelperColider,false);
			NGUITools.SetActive(IllegalHelperColider,true);
		}
	}
}
