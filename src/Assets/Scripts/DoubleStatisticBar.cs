/*
 * Shows an attack and a defense value as two progress bars with number labels, plus train bars
 * that reuse the same labels. Init runs from Awake, adds the two main UIProgressBar components and
 * wires them and the labels to child widgets found by name. Each value setter stores its value,
 * overwrites the shared maximum, and updates one bar's fill and its label.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class DoubleStatisticBar:MonoBehaviour{

	/// <summary>
	/// Shared by all four value setters; each call replaces it with its own maxValue argument.
	/// </summary>
	private float _maxValue = 1000;

	private float _attackValue;
	private float _defenseValue;

	private UILabel _attackValueLabel;
	private UILabel _defenseValueLabel;
	private UILabel _statisticNameLabel;

	public UIProgressBar _attackProgressBar;
	public UIProgressBar _defenseProgressBar;
	public UIProgressBar _trainAttackProgressBar;
	public UIProgressBar _trainDefenseProgressBar;
	public BaseAttribsHandlerData[] _attributes;

	private void Awake() {
		Init();
	}

	public void Init() {
		_attackProgressBar = gameObject.AddComponent<UIProgressBar>();
		foreach(UISprite sprite in this.GetComponentsInChildren<UISprite>(true)) {
			switch(sprite.name) {
				case "attackBarFill":
				_attackProgressBar.foregroundWidget = sprite;
				break;
				case "statBarBackground":
				_attackProgressBar.backgroundWidget = sprite;
				break;
				default: break;
			}
		}
		// Both bars take the same statBarBackground sprite as their background; only the fill
		// sprite differs.
		_defenseProgressBar = gameObject.AddComponent<UIProgressBar>();
		foreach(UISprite sprite in this.GetComponentsInChildren<UISprite>(true)) {
			switch(sprite.name) {
				case "defenseBarFill":
				_defenseProgressBar.foregroundWidget = sprite;
				break;
				case "statBarBackground":
				_defenseProgressBar.backgroundWidget = sprite;
				break;
				default: break;
			}
		}
		// A label whose name matches none of these leaves its field null, and the matching text
		// setter would then throw NullReferenceException.
		foreach(UILabel label in this.GetComponentsInChildren<UILabel>(true)) {
			switch(label.name) {
				case "statBarName":
					_statisticNameLabel = label;
				break;
				case "AttackBarValue":
					_attackValueLabel = label;
				break;
				case "DefenseBarValue":
					_defenseValueLabel = label;
				break;
				default: break;
			}
		}
	}

	void Update () {
		
	}

	public BaseAttribsHandlerData[] GetAttribute() {
		return _attributes;
	}

	/// <summary>
	/// The fill is value divided by maxValue, so SetAttackValue(250) gives 0.25 and the label
	/// "250". The label truncates, so 249.9 shows "249".
	/// </summary>
	public void SetAttackValue(float value, float maxValue = 1000) {
		_attackValue = value;
		_maxValue = maxValue;
		
		// A zero maximum skips both the bar and the label update, but the value is still stored.
		if (_maxValue != 0) {
			_attackProgressBar.value = _attackValue / _maxValue;
			_attackValueLabel.text = ((int)_attackValue).ToString();
		}
	}

	public void SetDefenseValue(float value, float maxValue = 1000) {
		_defenseValue = value;

		_maxValue = maxValue;

		if (_maxValue != 0) {
			_defenseProgressBar.value = _defenseValue / _maxValue;
			_defenseValueLabel.text = ((int)_defenseValue).ToString();
		}
	}
	/// <summary>
	/// Init never creates the train bars, so they must be assigned as public fields before these
	/// setters run. They write the same value fields and labels as the main setters.
	/// </summary>
	public void SetTrainDefenseValue(float value, float maxValue = 1000) {
		_defenseValue = value;
		
		_maxValue = maxValue;
		
		if (_maxValue != 0) {
			_trainDefenseProgressBar.value = _defenseValue / _maxValue;
			_defenseValueLabel.text = ((int)_defenseValue).ToString();
		}
	}

	public void SetTrainAttackValue(float value, float maxValue = 1000) {
		_attackValue = value;
		_maxValue = maxValue;

		if (_maxValue != 0) {
			_trainAttackProgressBar.value = _attackValue / _maxValue;
			_attackValueLabel.text = ((int)_attackValue).ToString();
		}
	}
	public void SetAttackValueText(string text){
		_attackValueLabel.text = text;
	}
	public void SetDefenseValueText(string text){
		_defenseValueLabel.text = text;
	}
	public void SetAttackTextColor(Color color){
		_attackValueLabel.color = color;
	}
	public void SetDefenseTextColor(Color color){
		_defenseValueLabel.color = color;
	}
	public void SetStatisticName(string text){
		_statisticNameLabel.text = text;
	}
}
