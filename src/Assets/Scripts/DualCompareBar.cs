/*
 * Shows player and opponent attack and defence as four progress bars with labels on a 0–1000
 * scale. Awake finds existing child bars by the names of their fill sprites and finds labels by
 * their own names. SetValue clamps a value and updates the chosen bar and label, and the named
 * setters forward to it. SetPlayerValue and SetOpponentValue first look up the given attribute in
 * _attributes to choose between attack and defence.
 */
using System;
using UnityEngine;
using System.Linq;
using com.gardedex.mma.shared.data;

public class DualCompareBar : MonoBehaviour {
	
	public enum DualAtrribute{
		PLAYER_ATTACK,
		PLAYER_DEFENCE,
		OPPONENT_ATTACK,
		OPPONENT_DEFENCE
	}

	/// <summary>
	/// This is the scale maximum: values are capped at it, and the fill is the value divided by it.
	/// </summary>
	private int _maxProgressBarValue = 1000;
	
	private UIProgressBar _playerAttackProgressBar;
	private UIProgressBar _opponentAttackProgressBar;
	private UIProgressBar _playerDefenceProgressBar;
	private UIProgressBar _opponentDefenceProgressBar;
	
	private UILabel _playerAttackValueLabel;
	private UILabel _opponentAttackValueLabel;
	private UILabel _playerDefenceValueLabel;
	private UILabel _opponentDefenceValueLabel;
	
	public BaseAttribsHandlerData[] _attributes;

	void Awake () {
		// Without the includeInactive flag only active children are found, so a bar or label on an
		// inactive child leaves its field null.
		foreach (UIProgressBar bar in this.GetComponentsInChildren<UIProgressBar>()) {
			switch (bar.foregroundWidget.name) {
			case "OpponentAttackBarFull_Sprite": 
				_opponentAttackProgressBar = bar;
				break;
			case "PlayerAttackBarFull_Sprite":
				_playerAttackProgressBar = bar;
				break;
			case "OpponentDefenceBarFull_Sprite":
				_opponentDefenceProgressBar = bar;
				break;
			case "PlayerDefenceBarFull_Sprite":
				_playerDefenceProgressBar = bar;
				break;
			default:
				break;
			}
		}

		foreach (UILabel label in this.GetComponentsInChildren<UILabel>()) {
			switch (label.name) {
			case "OpponentAttackBarValue_Label":
				_opponentAttackValueLabel = label;
				break;
			case "PlayerAttackBarValue_Label":
				_playerAttackValueLabel = label;
				break;
			case "OpponentDefenceBarValue_Label":
				_opponentDefenceValueLabel = label;
				break;
			case "PlayerDefenceBarValue_Label":
				_playerDefenceValueLabel = label;
				break;
			default:
				break;
			}
		}
	}
	
	
	public void SetValue (int value, DualAtrribute attribute) {
		
		UIProgressBar progressBar = null;
		UILabel valueLabel = null;

		// Only the upper end is clamped. 1500 becomes 1000, giving fill 1.0 and the label "1000",
		// while 250 gives 0.25 and negative values pass through unchanged.
		if (value > _maxProgressBarValue) {
			value = _maxProgressBarValue;
		}

		// All four enum members are handled, so progressBar and valueLabel stay null only for a
		// value outside the enum.
		switch (attribute) {
		case DualAtrribute.OPPONENT_ATTACK:
			progressBar = _opponentAttackProgressBar;
			valueLabel = _opponentAttackValueLabel;
			break;
		case DualAtrribute.PLAYER_ATTACK:
			progressBar = _playerAttackProgressBar;
			valueLabel = _playerAttackValueLabel;
			break;
		case DualAtrribute.OPPONENT_DEFENCE:
			progressBar = _opponentDefenceProgressBar;
			valueLabel = _opponentDefenceValueLabel;
			break;
		case DualAtrribute.PLAYER_DEFENCE:
			progressBar = _playerDefenceProgressBar;
			valueLabel = _playerDefenceValueLabel;
			break;
		default:
			break;
		}
		
		if (_maxProgressBarValue != 0){
			progressBar.value = (float)value / (float)_maxProgressBarValue;
			valueLabel.text = value.ToString();
		}
	}

	public void SetPlayerAttackValue(int value) {
		SetValue(value, DualAtrribute.PLAYER_ATTACK);
	}
	public void SetPlayerDefenceValue(int value) {
		SetValue(value, DualAtrribute.PLAYER_DEFENCE);
	}

	public void SetOpponentAttackValue(int value) {
		SetValue(value, DualAtrribute.OPPONENT_ATTACK);
	}
	
	public void SetOpponentDefenceValue (int value) {
		SetValue(value, DualAtrribute.OPPONENT_DEFENCE);
	}
	/// <summary>
	/// Uses == to find attr among _attributes. On each match, attr's ToString text containing
	/// ATTACK selects the attack bar and anything else selects defence. A null _attributes throws,
	/// and duplicate entries set the same bar again.
	/// </summary>
	public void SetPlayerValue (int value,BaseAttribsHandlerData attr) {
		foreach(BaseAttribsHandlerData attribute in GetAttributes()) {
			if(attr==attribute) {
				if(attr.ToString().Contains("ATTACK")) {
					SetPlayerAttackValue(value); 
				} else {
					SetPlayerDefenceValue(value);
				}
			}
		}
	}
	public void SetOpponentValue (int value, BaseAttribsHandlerData attr) {
		foreach(BaseAttribsHandlerData attribute in GetAttributes()) {
			if(attr==attribute) {
				if(attr.ToString().Contains("ATTACK")) {
					SetOpponentAttackValue(value);
				} else {
					SetOpponentDefenceValue(value);
				}
			}
		}
	}
	
	void Update () {
	
	}

	public BaseAttribsHandlerData[] GetAttributes() {
		return _attributes;
	}
}
