/*
 * Shows a player value and an opponent value side by side as two progress bars with number labels.
 * Awake finds the bars and labels among its children by object name and creates bars on this
 * object when either one is missing. SetValue caps the value at the maximum, sets the bar to that
 * fraction and shows the capped number.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class CompareBar : MonoBehaviour {
    private UIProgressBar _playerProgressBar;
    private UIProgressBar _opponentProgressBar;
    
    private UILabel _playerValueLabel;
    private UILabel _opponentValueLabel;
    
    private int _maxProgressBarValue = 1000;

	void Awake () {
        UIProgressBar[] progressBars = GetComponentsInChildren<UIProgressBar>();

        foreach (UIProgressBar pb in progressBars)
        {
            // Bars are matched by the name of their foreground widget, not by the bar's own object
            // name.
            switch (pb.foregroundWidget.name)
            {
                case "OpponentStatBarFull_Sprite":
                    _opponentProgressBar = pb;
                    break;
                case "PlayerStatBarFull_Sprite":
                    _playerProgressBar = pb;
                    break;
                default:
                    break;
            }
        }
        // If either bar is missing, both are replaced by new components wired by AddProgressBars.
        if (_playerProgressBar == null || _opponentProgressBar == null)
        {
            AddProgressBars();
        }
        UILabel[] labels = GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            switch (label.name)
            {
                case "OpponentStatValue_Label":
                    _opponentValueLabel = label;
                    break;
                case "PlayerStatValue_Label":
                    _playerValueLabel = label;
                    break;
                default:
                    break;
            }
        }

	}

    void AddProgressBars()
    {
        _playerProgressBar = gameObject.AddComponent<UIProgressBar>();
        _opponentProgressBar = gameObject.AddComponent<UIProgressBar>();
        // GameObject.Find searches all active objects in the scene by name; if an object is not
        // found, the GetComponent call throws NullReferenceException.
        _playerProgressBar.backgroundWidget = GameObject.Find("PlayerStatBarEmpty_Sprite").GetComponent<UIWidget>();
        _opponentProgressBar.backgroundWidget = GameObject.Find("OpponentStatBarEmpty_Sprite").GetComponent<UIWidget>();

        _playerProgressBar.foregroundWidget = GameObject.Find("PlayerStatBarFull_Sprite").GetComponent<UIWidget>();
        _opponentProgressBar.foregroundWidget = GameObject.Find("OpponentStatBarFull_Sprite").GetComponent<UIWidget>();
    }

    public void SetValue(int value, bool opponent)
    {
        // Only the upper bound is capped; negative values pass through unchanged.
        if(value > _maxProgressBarValue)
            value = _maxProgressBarValue;
        
        UIProgressBar prog;
        UILabel label;
        if (opponent)
        {
            prog = _opponentProgressBar;
            label = _opponentValueLabel;
        }
        else
        {
            prog = _playerProgressBar;
            label = _playerValueLabel;
        }
        // Guards the division. When the maximum is zero, neither the bar nor the label is updated.
        if (_maxProgressBarValue != 0)
        {
            // For example, 250 gives a bar fraction of 0.25, and 1500 is capped to 1000 and gives
            // 1.0.
            prog.value = (float)value / (float)_maxProgressBarValue;
            // The label shows the capped value, so an input of 1500 displays "1000".
            label.text = value.ToString();
        }
    }

    public void SetPlayerValue(int value)
    {
        SetValue(value, false);
    }

    public void SetOpponentValue(int value)
    {
        SetValue(value,true);
    }

	void Update () {
	}
}
