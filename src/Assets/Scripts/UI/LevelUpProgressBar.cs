/*
 * Shows a level progress bar along with the current and next level numbers. Start looks up a
 * UIProgressBar on the same object if none was assigned.
 */
using UnityEngine;

public class LevelUpProgressBar :MonoBehaviour
{
    [SerializeField]
    private UIProgressBar _progressBar;
    
    [SerializeField]
    private UILabel _acutalLevelLabel;

    [SerializeField]
    private UILabel _nextLevelLabel;

    void Start()
    {
        if(_progressBar == null) _progressBar = GetComponent<UIProgressBar>();
    }

    public void SetValue(float value)
    {
        _progressBar.value = value;
    }

    public void SetLevel(int level)
    {
        _acutalLevelLabel.text = level.ToString();
        // Level 4 shows "4" and "5".
        _nextLevelLabel.text = (level + 1).ToString();
    }
}
