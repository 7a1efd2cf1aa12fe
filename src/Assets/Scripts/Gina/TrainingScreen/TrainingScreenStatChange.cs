/*
 * Draws one fighter attribute as a level number plus progress within the level, using four bars:
 * current, increase, decrease and next-level overflow. SetCurrentValue splits a raw value into a
 * level (the hundreds) and a remainder, and must run before SetNewValue. SetNewValue previews a
 * change against that stored remainder and shows an up or down arrow when the level would change.
 * MaxedStat hides the bars and shows MAX instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data.prototype;
using com.gardedex.mma.shared.data;
using com.gardedex.mma.shared.vo;

public class TrainingScreenStatChange : MonoBehaviour 
{
	[SerializeField]
	private UIProgressBar _currentValueBar;
	[SerializeField]
	private UIProgressBar _increasedValueBar;
	[SerializeField]
	private UIProgressBar _decreasedValueBar;
	[SerializeField]
	private UIProgressBar _nextLevelValueBar;
		
	[SerializeField]
	private UISprite _statIcon;
	[SerializeField]
	private UILabel _statNameLabel;
	
	[SerializeField]
	private GameObject _progressBarObject;
	
	[SerializeField]
	private UISprite _levelUpIcon;
	[SerializeField]
	private UILabel _levelValueLabel;
	
	[SerializeField]
	private int _fontSize = 25;
	
	private string _statName;
	private int _level = 0;
	
	public FighterData.Attribute statName;
	
	private int _value;
	
	void Awake()
	{
		_statName = _statNameLabel.text;
		// The GameObject is renamed from the statName attribute plus "_StatChange".
		name = statName.ToString() + "_StatChange";
		NGUITools.SetActive(_levelUpIcon.gameObject, false);
        _statNameLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
		_statNameLabel.maxLineCount = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnDisable()
	{
		ResetLevelUpIcon();
	}
	
	public void SetCurrentValue(int value)
	{
		// For example, 257 gives level 2 and remainder 57, so all bars except next-level start at
		// 0.57.
		_level = (int) Mathf.Floor(value / 100f);
		_levelValueLabel.text = _level.ToString();
		_levelValueLabel.color = Color.white;
		
		while(value >= 100)
			value = value - 100;
		
		_value = value;
		
		_currentValueBar.value = _value / 100f > 0 ? _value / 100f : 0;
		_increasedValueBar.value = _value / 100f > 0 ? _value / 100f : 0;
		_decreasedValueBar.value = _value / 100f;
		_nextLevelValueBar.value = 0; // reset 
		
		// The refresh coroutine starts only while the object is active, because Unity cannot start
		// coroutines on inactive objects.
		if (gameObject.activeSelf)
			StartCoroutine(RefreshDelay());
	}
	
	public void SetNewValue(int value)
	{
		// A gain keeps current at the old remainder and extends the increased bar; remainder 57
		// plus 20 shows 0.57 and 0.77. A loss (or zero) moves current and increased to the new
		// value while decreased keeps the old one.
		if (value > 0) // increased stat
		{
			_decreasedValueBar.value = _value / 100f;
			_currentValueBar.value = _value / 100f;
			_increasedValueBar.value = (_value + value) /  100f;
			
			if (gameObject.activeSelf)
				StartCoroutine(RefreshDelay());
		}
		else // decreased stat
		{
			_decreasedValueBar.value = _value / 100f;
			_currentValueBar.value = (_value + value) / 100f;
			_increasedValueBar.value = (_value + value) /  100f;
			
			if (gameObject.activeSelf)
				StartCoroutine(RefreshDelay());
		}		
		
		_nextLevelValueBar.value = 0;
		SetStatLevelIcon(false, false);
		
		// when stat >= 100 (level up)
		if (_value + value >= 100)
		{
			_nextLevelValueBar.value = (_value + value - 100) / 100f;
			_levelValueLabel.text = (_level + 1).ToString();
			SetStatLevelIcon(true, true);
		}
		
		// when (level is 0 AND stat + amount of change < 0) - or stat<0 (level down)
		if (_value + value < 0) 
		{
			if (_level == 0)
			{
				
				if (value > -3)
				{
					value *= 3;
				}
				
				_decreasedValueBar.value = 1f;
				_currentValueBar.value = 0;
				_levelValueLabel.text = _level.ToString();
				SetStatLevelIcon(false, false);	
			}
			else
			{
				if (value > -3)
				{
					value *= 3;
				}
				
				_decreasedValueBar.value = 1f;
				var percentage = (100f + _value + value) / 100f;
				_currentValueBar.value = percentage;
				_levelValueLabel.text = (_level - 1).ToString();
				SetStatLevelIcon(true, false);	
			}
		}
	}
	
	/// <summary>
	/// A drop gets a red arrow turned 180 degrees; a rise gets a green upright arrow. The check
	/// reads the quaternion's z component, which is 0 upright and 1 after a half turn, so the turn
	/// is applied only when needed.
	/// </summary>
	private void SetStatLevelIcon(bool active, bool upOrDown)
	{
		if (!upOrDown)
		{
			_levelUpIcon.color = Color.red;
			if (_levelUpIcon.transform.rotation.z == 0)
				_levelUpIcon.transform.Rotate(0, 0, 180);
		}
		else
		{
			_levelUpIcon.color = Color.green;
			if (_levelUpIcon.transform.rotation.z == 1)
				_levelUpIcon.transform.Rotate(0, 0, -180);
		}
			
		NGUITools.SetActive(_levelUpIcon.gameObject, active);
	}
	
	/// <summary>
	/// Restores the green upright arrow and hides it whenever the object is disabled.
	/// </summary>
	private void ResetLevelUpIcon()
	{
		_levelUpIcon.color = Color.green;
		if (_levelUpIcon.transform.rotation.z == 1)
			_levelUpIcon.transform.Rotate(0, 0, -180);
		NGUITools.SetActive(_levelUpIcon.gameObject, false);
	}	
	
	private IEnumerator RefreshDelay()
	{
		yield return new WaitForEndOfFrame(); // needed, because don't get the same current value from fighterdata as before
		
		// little refresh		
		_currentValueBar.value += 0.001f;
		_currentValueBar.value -= 0.001f;
		_increasedValueBar.value += 0.001f;
		_increasedValueBar.value -= 0.001f;
		
	}
	
	public void MaxedStat(bool maxed)
	{
		// Maxed hides the bar group and shows a red MAX label. Unmaxed restores only the name
		// label's colour, size and overflow, so the level label needs SetCurrentValue again.
		NGUITools.SetActive(_progressBarObject, !maxed);
		
		if (maxed)
		{
			_statNameLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
			_statNameLabel.fontSize = _fontSize;
			NGUITools.SetActive(_levelUpIcon.gameObject, false);
			_levelValueLabel.text = "MAX";
			_levelValueLabel.color = Color.red;
		}
		else
		{
			_statNameLabel.color = Color.white;
			_statNameLabel.fontSize = _fontSize;
			_statNameLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
		}
	}
		
}
