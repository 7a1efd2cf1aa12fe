/*
 * Lets the player choose a non-negative point count with increase and decrease buttons and shows
 * the count in a label.
 */
using UnityEngine;

using com.gardedex.mma.shared.data;

public class MainStatChangeControl:MonoBehaviour
{
    public UIButton _increaseButton;
    public UIButton _decreaseButton;
    public UILabel _pointsLabel;
    public BaseAttribsHandlerData _attribute;

    private int _points = 0;

    private void Start()
    {
    }

    private void Update()
    {

    }

    public void ActivateDecreaseButton(bool activate)
    {
        _decreaseButton.isEnabled = activate;
    }
    public void ActivateIncreaseButton(bool activate)
    {
        _increaseButton.isEnabled = activate;
    }
    /// <summary>
    /// Starts the count at zero and disables the decrease button, since zero is the lowest allowed
    /// value.
    /// </summary>
    public void Init()
    {
        _points = 0;
        _pointsLabel.text = _points.ToString();
        ActivateDecreaseButton(false);
    }

    /// <summary>
    /// Both buttons share this handler, and UIButton.current tells which one was pressed. The count
    /// is clamped at zero, and decrease stays enabled only while the count is above zero.
    /// </summary>
    public void OnChangePointsValueClick()
    {
        if (UIButton.current == _increaseButton)
        {
            _points++;
        }
        else if (UIButton.current == _decreaseButton)
        {
            _points--;
        }

        if (_points < 0)
            _points = 0;

         if (_points == 0)
            ActivateDecreaseButton(false);
        
         if (_points > 0)
            ActivateDecreaseButton(true);

         _pointsLabel.text = _points.ToString();
    }

    /// <summary>
    /// The setter changes the count only; it refreshes neither the label nor the button states.
    /// </summary>
    public int points
    {
        get { return _points; }
        set { _points = value; }
    }
}
