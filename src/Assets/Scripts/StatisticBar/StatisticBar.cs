/*
 * Drives one stat bar built from NGUI widgets. Init finds or creates its UIProgressBar and binds
 * child sprites and labels by their object names. The setters then write fill fractions, label
 * texts, colours and max-stat captions. SetValue also moves an optional shadow sprite to the fill
 * edge at the end of the frame. Init runs in Awake and may be called again by other components
 * before values are set.
 */
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;
using UnityEngine;

public class StatisticBar : MonoBehaviour 
{
	//public fields
	public BaseAttribsHandlerData _attribute;

	private float _maxValue = 1000f;
	/// <summary>
	/// Max values below this are shown in red by SetValueMaxStat.
	/// </summary>
	private int _defaultMaxStatValue = 2000;
	private UILabel _valueLabel;
	private UILabel _statisticNameLabel;
	private UILabel _maxStatisticLabel;
    private UISprite _shadowSprite;
	public UIProgressBar _progressBar;
	public UIProgressBar _trainProgressBar;
	private UILabel _statBarValue_left;
	private UILabel _statBarValue_right;
	private float _value;

	void Awake () 
	{
	    Init();
	}

	public void Init()
	{
		// Child sprites are bound only when the progress bar had to be added here; with an
		// existing UIProgressBar, its widgets and the shadow sprite are left as they were.
		_progressBar = GetComponent<UIProgressBar>();
		if(_progressBar == null)
		{
			_progressBar = gameObject.AddComponent<UIProgressBar>();
		    UISprite[] sprites = GetComponentsInChildren<UISprite>(true);

		    foreach(UISprite sprite in sprites)
		    {
			    switch (sprite.name)
			    {
				    case "statBarFill":
					    _progressBar.foregroundWidget = sprite;
				    	break;
			    	case "statBarBackground":
				    	_progressBar.backgroundWidget = sprite;
				    	break;
				    case "attackIcon":
				    	sprite.UpdateAnchors();
				    	break;
				    case "statBarFill_shadow":
				    	_shadowSprite = sprite;
				    	break;
				    case "defenceIcon":
				    	sprite.UpdateAnchors();
				    	break;
			    }
		    }
		}

		 // Labels are rebound on every Init, including inactive children. A missing child leaves
		 // its field null, and most setters skip null labels.
		 UILabel[] labels = GetComponentsInChildren<UILabel>(true);

		 foreach(UILabel label in labels)
         {
			switch (label.name)
			{
                case "statBarName":
                    _statisticNameLabel = label;
                    break;
                case "statBarValue":
                    _valueLabel = label;
                    _valueLabel.UpdateAnchors();
                    break;
				case "statBarValue_left":
                    _statBarValue_left = label;
                    break;
				case "statBarValue_right":
                    _statBarValue_right = label;
                    break;
                case "statBarMax":
			        _maxStatisticLabel = label;
			        break;
            }
        }
	}

	public void SetValue(float value, float maxValue = 1000)
	{
		_value = value;
		_maxValue = maxValue;
		// A max of 0 leaves the fill and label unchanged. Example: 500 of 1000 sets the fill to
		// 0.5 and the label to 500.
		if(_maxValue!=0)
		{
			_progressBar.value = _value / _maxValue; 
			if(_valueLabel != null)
			{
				_valueLabel.text = ((int)_value).ToString();
			}
		}

        // Coroutines cannot start on an inactive object, so the shadow only moves while the bar is
        // active in the hierarchy.
        if (_shadowSprite != null && gameObject.activeInHierarchy && _maxValue != 0)
        {
            StartCoroutine(LateMoveShadow(_value / _maxValue));
        }
	}
    
    private IEnumerator LateMoveShadow(float offset)
    {
        yield return new WaitForEndOfFrame();
        // This puts the shadow's left edge at the fill fraction of its anchor target, one pixel to
        // the left.
        _shadowSprite.leftAnchor.Set(offset, -1);
    }

	public void SetTrainValue(float value, float maxValue = 1000)
	{	
		_value = value;
		_maxValue = maxValue;
		if(_maxValue!=0)
		{
			// _trainProgressBar is not set by Init, so it must be assigned from outside before
			// this is called.
			_trainProgressBar.value = _value / _maxValue; 
			if(_valueLabel != null)
			{
				_valueLabel.text = ((int)_value).ToString();
			}
		}
	}

	public BaseAttribsHandlerData GetAttribute()
	{
		return _attribute;
	}

	public void SetValueText(string text)
	{
		if(_valueLabel != null)
		{
			_valueLabel.text = text;
			_valueLabel.UpdateAnchors();
		}
	}

	public void SetInfinityMaxStat() 
	{
		if(_maxStatisticLabel != null)
		{
			_maxStatisticLabel.text = "MAX  ∞";
		}
	}

	public void SetValueMaxStat(int value) 
	{
		if(_maxStatisticLabel != null)
		{
			// The caption uses integer division: 1850 shows MAX 18 in red, and 2000 shows MAX 20
			// in white.
			_maxStatisticLabel.text = "MAX " + value / 100;

			if(value < _defaultMaxStatValue)
			{
				_maxStatisticLabel.color = Color.red;
			}
			else
			{
				_maxStatisticLabel.color = Color.white;
			}
		}
	}

	public void SetTextColor(Color color)
	{
		if(_valueLabel != null)
		{
			_valueLabel.color = color;	
		}
	}

	public void SetStatisticName(string text)
	{
		_statisticNameLabel.text = text;
	}

	public void SetCornerValuesNumeric(int left, int right)
	{
		// Both corner labels must exist; otherwise neither is changed.
		if(_statBarValue_left != null && _statBarValue_right != null)
		{
            _statBarValue_left.text = string.Empty + left;
            _statBarValue_right.text = string.Empty + right;
            _statBarValue_left.UpdateAnchors();
            _statBarValue_right.UpdateAnchors();
		}
	}

	public void SetCornerValuesText(string left, string right)
	{
		if(_statBarValue_left != null && _statBarValue_right != null)
		{
            _statBarValue_left.text = string.Empty + left;
            _statBarValue_right.text = string.Empty + right;
            _statBarValue_left.UpdateAnchors();
            _statBarValue_right.UpdateAnchors();
		}
	}
}
