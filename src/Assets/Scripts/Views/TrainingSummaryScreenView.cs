/*
 * Fills the post-training summary popup from the TrainingSummaryScreenController that Awake
 * fetches. UpdateView writes the XP, time and energy labels, shows one field per training slot,
 * and lists each changed attribute with a coloured delta and an icon. It then plays the popup
 * sound and handles combos. A combo that the logged player lacks is added to their collection and
 * plays a scale tween that reverses itself when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using com.gardedex.mma.shared.data;

public class TrainingSummaryScreenView : View {

	[SerializeField]
	private TrainingScreenView _trainingScreenView;
	/// <summary>
	/// Base scale passed to ResizeIcon. Ground, stand-up and grappling icons use it divided by 1.5,
	/// e.g. 0.7 / 1.5 ≈ 0.467.
	/// </summary>
	public static float iconSize = 0.7f;
	public TrainingSummaryScreenController _controller;
	public UILabel _trainingResultLabel;
	public UILabel _xpGainedLabel;
	public UILabel _timeSpentLabel;
	public UILabel _energySpentPointsLabel;

	public List<UISprite> _changeStatIcons;
	public List<UILabel> _changeStatLabels;
	public List<ActiveTrainingField> _trainingFields;
	public UISprite _background;

	[SerializeField]
	private UIGrid _trainingGrid;
	[SerializeField]
	private UIGrid _statGrid;
	[SerializeField]
	private UIScrollView _statScrollView;
	[SerializeField]
	private UIWidget _statScrollViewHelperWidget;
	private UICenterOnChild _CenterOnChildScrollView;

	[SerializeField]
	private UILabel _comboLabel;
	private TweenScale _comboTweenScale;
	private EventDelegate _comboEvent;

	private bool _isWinner;

	private float iconSizeHelper;

	/// <summary>
	/// The combo label must already have a TweenScale. _comboEvent is built once so that the same
	/// delegate can be added and later removed.
	/// </summary>
	void Awake() {
		_controller = GetComponent<TrainingSummaryScreenController> ();
		_comboTweenScale = _comboLabel.gameObject.GetComponent<TweenScale> ();
		_comboEvent = new EventDelegate (EndComboAnimation);	
	}

	void Update() {
	}

	/// <summary>
	/// Random.Range with ints excludes its upper bound, which gives 0 to 5 slots, Intensification 0
	/// to 2 and TrainingId 10 to 29.
	/// </summary>
	private void MMADebugSlots() {

		int trainingSlotCounter = UnityEngine.Random.Range(0,6);
		SlotData[] slots = new SlotData[trainingSlotCounter];

		for(int i = 0; i < trainingSlotCounter; i++) {
			SlotData slot = new SlotData();
			slot.Intensification = UnityEngine.Random.Range(0,3);
			slot.TrainingId = UnityEngine.Random.Range(10,30);
			slots[i] = slot;
		}
		this._controller.slots = slots;
	}

	public override void UpdateView() {
		int gainedExp = _controller.GetAfterTrainingData().Exp - _controller.GetBeforeTrainingData().Exp;
		_xpGainedLabel.text = gainedExp.ToString() + " " + Localization.Get("MET_TEXT_XP");
		_timeSpentLabel.text = _controller.GetTimeSpent();
		_energySpentPointsLabel.text = _controller.GetEnergySpent();
		SetTrainingSlots ();
		SetTrainingResultSprites ();
		Gina.Instance.soundManager.Play (SoundsList.Sounds.OPEN_POPUP);
		CheckCombo ();
	}

	private void CheckCombo() {
		ComboData collectedCombo = _controller.combo;
		if (collectedCombo == null) {
			NGUITools.SetActive (_comboLabel.gameObject, false);
			
			return;
		}
		// A combo counts as new only if it is missing from the player's collection. It is added
		// first, and then the training screen refreshes and the tween plays.
		if (Gina.Instance.loggedPlayer.CombosCollection.GetComboFromDictionary(collectedCombo.ComboId) == null) {
			this._comboLabel.text = "You found new combo:\n" + collectedCombo.Name + " !!!";
			Gina.Instance.soundManager.Play(SoundsList.Sounds.COMBO_UNLOCK);
			Gina.Instance.loggedPlayer.CombosCollection.AddCombo(collectedCombo);
			_trainingScreenView.UpdateView();
			PlayComboAnimation();
		}else {
			this._comboLabel.text = "Combo: " + collectedCombo.Name;
		}
		NGUITools.SetActive(_comboLabel.gameObject, true);
	}

	private void PlayComboAnimation() {
		_comboTweenScale.SetOnFinished (_comboEvent);
		_comboTweenScale.PlayForward ();
	}
	
	/// <summary>
	/// Removing the delegate before reversing keeps the finish of the reverse tween from calling
	/// this method again.
	/// </summary>
	private void EndComboAnimation() {
		_comboTweenScale.RemoveOnFinished (_comboEvent);
		_comboTweenScale.PlayReverse ();
	}

	/// <summary>
	/// Shows one field for each slot, in order, and hides the remaining fields. It then lays out
	/// the grid and starts a check of the result.
	/// </summary>
	private void SetTrainingSlots() {
		
		for(int i = 0; i < _trainingFields.Count; i++) {
			if(i < _controller.slots.Length) {
				NGUITools.SetActive(_trainingFields[i].gameObject, true);
				_trainingFields[i].SetTrainingSlot(_controller.slots[i]);
			} else {
				NGUITools.SetActive(_trainingFields[i].gameObject, false);
			}
		}

		_trainingGrid.Reposition();

		StartCoroutine (CheckIfRepositionSuccessful());
	}

	private IEnumerator CheckIfRepositionSuccessful() {
		// Compares the x gap between each pair of neighbouring shown fields with cellWidth; with
		// cellWidth 200 and x values 0, 200, 350, the check fails at the third field. On the first
		// mismatch it waits two ends of frame, repositions once and stops. slots must not
		// outnumber _trainingFields here.
		for (int i = 0; i < _controller.slots.Length; i++) {
			if(i > 0) {
				Vector3 curPos = _trainingFields[i].transform.localPosition;
				Vector3 prevPos = _trainingFields[i - 1].transform.localPosition;
				if(curPos.x - prevPos.x != _trainingGrid.cellWidth) {
					yield return new WaitForEndOfFrame();
					yield return new WaitForEndOfFrame();
					_trainingGrid.Reposition();
					break;
				}
			}
		}
	}

	private void SetTrainingResultSprites() {
		FighterData beforeData = _controller.GetBeforeTrainingData();
		FighterData afterData = _controller.GetAfterTrainingData();
		// change is after minus before, as computed by the type's subtraction operator.
		BaseAttribsHandlerData change = afterData.Attribs - beforeData.Attribs;
		
		int counter = 0;
		// Every field is read, public or not and static or instance. The cast below requires each
		// field to hold an int, and the icons follow the order that GetFields returns.
		FieldInfo[] fields = typeof(BaseAttribsHandlerData).GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		foreach(FieldInfo field in fields) {
			string statName = field.Name;
			int statValue = (int)field.GetValue(change);
			if(statValue != 0) {
				SetStatIcon(statName, statValue, counter);
				counter++;
			}
		}
		for(int i = counter; i < _changeStatIcons.Count; i++) {
			NGUITools.SetActive(_changeStatIcons[i].cachedGameObject, false);
			NGUITools.SetActive(_changeStatLabels[i].cachedGameObject, false);
		}

		_statGrid.Reposition ();
		_statScrollView.UpdatePosition ();
	}

	/// <summary>
	/// Runs only for index 2 or more. It stretches the helper widget from the first icon to the
	/// icon at index, with center-on-child enabled during the anchor update and disabled
	/// afterwards.
	/// </summary>
	private void SetHelperAnchors(int index) {
		if(index > 1) {

			if(_CenterOnChildScrollView == null) {
				_CenterOnChildScrollView = _statScrollView.gameObject.GetComponent<UICenterOnChild>();
			}
			_CenterOnChildScrollView.enabled = true;

			_statScrollViewHelperWidget.leftAnchor.target = _changeStatIcons[0].gameObject.transform;
			_statScrollViewHelperWidget.leftAnchor.absolute = 0;
			_statScrollViewHelperWidget.rightAnchor.target = _changeStatIcons[index].gameObject.transform;
			_statScrollViewHelperWidget.rightAnchor.absolute = 0;
			_statScrollViewHelperWidget.UpdateAnchors();

			_CenterOnChildScrollView.enabled = false;
		}
	}

	/// <summary>
	/// Maps a lowercased field name to a sprite name, and unmatched names are used as the sprite
	/// name directly. idx must be below the counts of both lists.
	/// </summary>
	private void SetStatIcon(string statName, int statValue, int idx) {
		string statIcon = statName.ToLower();
		iconSizeHelper = iconSize;

		switch(statIcon) {
			case "constitution":
				statIcon = "cardio";
				break;
			case "dexterity":
				statIcon = "agility";
				break;
			case "onthegroundattack":
				statIcon = "gg_attack";
				iconSizeHelper = iconSize / 1.5f;
				break;
			case "onthegrounddefence":
				statIcon = "gg_defence";
				iconSizeHelper = iconSize / 1.5f;
				break;
			case "standupattack":
				statIcon = "su_attack";
				iconSizeHelper = iconSize / 1.5f;
				break;
			case "standupdefence":
				statIcon = "su_defence";
				iconSizeHelper = iconSize / 1.5f;
				break;
			case "grappling":
				statIcon = "gr";
				iconSizeHelper = iconSize / 1.5f;
				break;
			default: break;
		}

		if(statValue > 0 && idx < _changeStatIcons.Count) {
			_changeStatLabels[idx].color = Color.green;
		} else if(statValue < 0 && idx < _changeStatIcons.Count) {
			_changeStatLabels[idx].color = Color.red;
		}

		NGUITools.SetActive (_changeStatIcons[idx].cachedGameObject, true);
		NGUITools.SetActive (_changeStatLabels[idx].cachedGameObject, true);

		// Signed format: 3 shows "+3" and -2 shows "-2".
		_changeStatLabels[idx].text = statValue.ToString("+#;-#;0");
		_changeStatIcons[idx].spriteName = statIcon;

		StartCoroutine (LateResizeIcon (_changeStatIcons [idx], iconSizeHelper));
	}

	private IEnumerator LateResizeIcon(UISprite sprite, float iconSizeHelper) {
		yield return new WaitForEndOfFrame ();
		Gina.Instance.ResizeIcon (sprite, iconSizeHelper);
	}

	public void OnCloseButtonClick() {
		NGUITools.SetActive(this.gameObject, false);
	}

}
