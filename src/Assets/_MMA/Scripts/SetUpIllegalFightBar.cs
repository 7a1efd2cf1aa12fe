/*
 * Shows whether an illegal fight is allowed for a fighter, using two alpha-tweened states and a
 * matching localized label. Each button click reports the choice to the match controller and locks
 * both buttons. The next state change unlocks them again.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class SetUpIllegalFightBar : MonoBehaviour {
	/// <summary>
	/// Reuses the challenge bar's state enum but only handles NotSet and Set.
	/// </summary>
	private SetChallengeBar.State _state = SetChallengeBar.State.NotSet;

	public MatchOpponentScreenController _controller;

	public SetChallengeBar.State state
	{
		get { return _state; }
		set {
			_state = value;
			ChangeState(value);
		}
	}

	#region SERIALIZE_FILEDS
	[SerializeField, Header("Buttons")] UIButton _setChallengeButton;
	[SerializeField] UIButton _cancelChallengeButton;
	[SerializeField, Header("Labels")] UILabel _challengeLabel;
	[SerializeField, Header("Tweens")] TweenAlpha _noSetTween;
	[SerializeField] TweenAlpha _setTween;
	#endregion

	public void Init(FighterData fd)
	{
		// Listeners are added only if none exist yet, so calling Init again does not register
		// duplicate handlers.
		if (_cancelChallengeButton.onClick.Count == 0){
			_cancelChallengeButton.onClick.Add(new EventDelegate(this.OnAbortButtonClick));
		}
		if (_setChallengeButton.onClick.Count == 0)
		{
			_setChallengeButton.onClick.Add(new EventDelegate(this.OnAcceptButtonClick));
		}
		// Fighters that allow illegal fights start in NotSet, and all others in Set.
		if(fd.GetAllowIllegal())
		{
			state = SetChallengeBar.State.NotSet;
		} else {
			state = SetChallengeBar.State.Set;
		}
	}

	void SetDisplayData(SetChallengeBar.State myState)
	{
		switch(myState)
		{
		case SetChallengeBar.State.NotSet:
			_noSetTween.PlayForward();
			_setTween.PlayReverse();
			_challengeLabel.text = Localization.Get("Met_Text_Illegal_Fight_Unset");
			break;
		case SetChallengeBar.State.Set:
			_noSetTween.PlayReverse();
			_setTween.PlayForward();
			_challengeLabel.text = Localization.Get("Met_Text_Illegal_Fight_Set");
			break;
		default:
			break;
		}
	}

	#region Listeners

	/// <summary>
	/// Both buttons stay locked until the next state assignment calls ChangeState.
	/// </summary>
	public void OnAcceptButtonClick()
	{
		_controller.SetIllegalFight(true);
		LockButtons();
	}
	
	public void OnAbortButtonClick()
	{
		_controller.SetIllegalFight(false);
		LockButtons();
	}
	
	public void LockButtons() {
		_setChallengeButton.isEnabled = false;
		_cancelChallengeButton.isEnabled = false;
	}

	public void UnlockButtons() {
		_setChallengeButton.isEnabled = true;
		_cancelChallengeButton.isEnabled = true;
	}

	/// <summary>
	/// Re-enabling the buttons here undoes the lock set by a previous click.
	/// </summary>
	public void ChangeState(SetChallengeBar.State state)
	{
		UnlockButtons();
		SetDisplayData(state);
	}


	#endregion
}
