/*
 * Plays the end-of-fight summary. AnimatedUpdateView stores the FightData, loads both HP bars from
 * fighters A and B and starts ShowPanelAnimation. That coroutine grows the black panel, then at
 * the end of the frame flashes it, hides the HP bars and starts the three count-up labels for what
 * fighter A gained. AnimatedUpdateView must run before FlashFightResultAnimation, which reads
 * _fightData.
 */
using UnityEngine;
using System.Collections;
using com.gardedex.mma.shared.data;

public class AnimatedFightSummary : MonoBehaviour {
   
	[SerializeField] private AnimatedLabel  _xpGainedAnimatedLabel;
    [SerializeField] private AnimatedLabel  _rankingPointsAnimatedLabel;
    [SerializeField] private AnimatedLabel  _moneyGainedAnimatedLabel;
    // Black panel animation
    [SerializeField, Space(20)]    private UIWidget _animatedWidget;
    [SerializeField]    private TweenHeight _tweenHeight;
    [SerializeField]    private UISprite _whiteFlashSprite;
    [SerializeField]    private TweenAlpha _tweenAlpha;
    [SerializeField]    private TweenScale _tweenScaleFightResult;
    // HP bars
    [SerializeField, Space(20)] private InfoProgressBarAnimated _playerHpBarAnimated;
    [SerializeField] private InfoProgressBarAnimated _opponentHpBarAnimated;
    
   
    private FightData _fightData;
    public void Awake()
    {
        // The height tween starts from the widget's height as laid out in the scene.
        _tweenHeight.from = _animatedWidget.height;
    }
	
	public void Update () {
	
	
	}

    IEnumerator ShowPanelAnimation()
    {
        // HP labels are shown while the panel grows and are hidden again by the flash.
        _playerHpBarAnimated._label.enabled = true;
        _opponentHpBarAnimated._label.enabled = true;

        _tweenHeight.ResetToBeginning();
        _tweenHeight.PlayForward();
        yield return new WaitForEndOfFrame();
        FlashFightResultAnimation();
    }
    public void FlashFightResultAnimation()
    {
        _whiteFlashSprite.color = Color.white;
        _tweenAlpha.ResetToBeginning();
        _tweenAlpha.PlayForward();
        _playerHpBarAnimated.AnimatedHide();
        _opponentHpBarAnimated.AnimatedHide();
        _playerHpBarAnimated._label.enabled = false;
        _opponentHpBarAnimated._label.enabled = false;
        ExpChangeAnimation();
        MoneyChangeAnimation();
        RankChangeAnimation();
      }
    
    public void AnimatedUpdateView(FightData fd)
    {
        _fightData = fd;
        _whiteFlashSprite.color = Color.black;

        _playerHpBarAnimated.ResetToBeginning();
        _opponentHpBarAnimated.ResetToBeginning();

        // FighterA's values go to the player bar and FighterB's to the opponent bar, with the
        // damage value set equal to current health.
        _playerHpBarAnimated.SetMaxValue(fd.FighterA.MaxHealth);
        _opponentHpBarAnimated.SetMaxValue(fd.FighterB.MaxHealth);
        _playerHpBarAnimated.SetValue(fd.FighterA.Health);
        _playerHpBarAnimated.SetDamageValue(fd.FighterA.Health);
        _opponentHpBarAnimated.SetValue(fd.FighterB.Health);
        _opponentHpBarAnimated.SetDamageValue(fd.FighterB.Health);
        StartCoroutine(ShowPanelAnimation());
    }

    public void ExpChangeAnimation()
    {
        // Counts from 0 to the gain, e.g. BeginExpA 120 and EndExpA 150 animate 0 to +30. A loss
        // shows as a negative number.
        var toValue = _fightData.EndExpA - _fightData.BeginExpA;
		_xpGainedAnimatedLabel.StartAnimation(0f, toValue);
	
	}
    public void RankChangeAnimation()
    {
        var toValue= _fightData.EndRankPointsA - _fightData.BeginRankPointsA;
		_rankingPointsAnimatedLabel.StartAnimation(0f, toValue);
	
	}
    public void MoneyChangeAnimation()
    {
		int toValue = 0;
		
		// The selected fighter's id decides between the winner's and the loser's cash prize.
		if(Gina.Instance.selectedFighter.FighterId == _fightData.WinnerId)
		{
			toValue = _fightData.WinnerCashPrize;
		}
		else
		{
			toValue = _fightData.LoserCashPrize;
		}
		_moneyGainedAnimatedLabel.StartAnimation(0f, toValue);
    }

    public void ResetToBeginning()
    {
        // Reactivates every part first, then rewinds the tweens and bars so the next
        // AnimatedUpdateView starts from the initial state.
        Show(true);
        _tweenAlpha.ResetToBeginning();

        _tweenHeight.ResetToBeginning();
        _whiteFlashSprite.color = Color.black;
        _playerHpBarAnimated.ResetToBeginning();
        _opponentHpBarAnimated.ResetToBeginning();
    }

    public void Show(bool show)
    {
        NGUITools.SetActive(_tweenAlpha.gameObject, show);
        NGUITools.SetActive(_tweenHeight.gameObject, show);
        NGUITools.SetActive(_whiteFlashSprite.gameObject, show);
        NGUITools.SetActive(_playerHpBarAnimated.gameObject, show);
        NGUITools.SetActive(_opponentHpBarAnimated.gameObject, show);
    }

    
    
}
