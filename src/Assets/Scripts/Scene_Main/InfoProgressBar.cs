/*
 * Shows a value as a filled bar plus a "value/max" label, with the value capped at the maximum
 * (100 by default). Awake finds a UIProgressBar on this object or its children, or adds one driven
 * by _foreground.
 */
using UnityEngine;

public class InfoProgressBar : MonoBehaviour
{

    public UIProgressBar _progressBar;
    public UILabel _label;
    public UISprite _foreground;

    protected float _value;
    protected float _maxProgressBarValue = 100f;
    // Use this for initialization
    private void Awake()
    {
        _progressBar = GetComponentInChildren<UIProgressBar>();
        if (_progressBar == null)
        {
            _progressBar = this.gameObject.AddComponent<UIProgressBar>();
            _progressBar.foregroundWidget = _foreground;
        }

        if (_progressBar.foregroundWidget == null)
        {
            _progressBar.foregroundWidget = _foreground;
        }

    }

    private void Update()
    {
    }

    public void SetValue(float value)
    {
        _value = value;

        // A zero maximum skips the update. Otherwise a value of 130 against 100 is capped to 100
        // (bar 1), and 42.7 displays as 42/100 because the label truncates.
        if (_maxProgressBarValue != 0)
        {
            if (_value > _maxProgressBarValue)
            {
                _value = _maxProgressBarValue;
            }
            _progressBar.value = _value / _maxProgressBarValue;
            _label.text = (int)_value + "/" + _maxProgressBarValue;
        }
    }



    public void SetMaxValue(float value)
    {
        _maxProgressBarValue = value;
        if(_maxProgressBarValue < _value)
        {
            _value = _maxProgressBarValue;
        }

        _label.text = (int)_value + "/" + _maxProgressBarValue;
        _progressBar.value = _value / _maxProgressBarValue;
    }

}
