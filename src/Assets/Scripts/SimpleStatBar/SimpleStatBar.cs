/*
 * Shows one stat as a localized name, a whole-number value and a sprite. When TriggerAlsoParent is
 * set, it switches its parent object off along with itself; SetActiveParent switches the parent
 * back on.
 */
using UnityEngine;

public class SimpleStatBar : MonoBehaviour 
{
    [SerializeField] protected UILabel PlayerStatLabel;
    [SerializeField] protected UILabel StatNameLabel;
    [SerializeField] protected UISprite StatSprite;

    [SerializeField] private bool TriggerAlsoParent;

    void Start() 
    {
    }

    void Update() 
    {
    }

    void OnDisable()
    {
        if(TriggerAlsoParent)
        {
            if(transform.parent.gameObject.activeSelf)
            {
                NGUITools.SetActive(transform.parent.gameObject, false);
            }
        }
    }

    public void SetStats(int stat, string statName)
    {
        // stat / 100 is integer division, so 1550 shows as 15.
        int num = Mathf.FloorToInt(stat / 100);
        PlayerStatLabel.text = num.ToString();
        // statName is a localization key, not display text.
        StatNameLabel.text = Localization.Get(statName);
    }

    public void SetSprite(string name)
    {
        StatSprite.spriteName = name;
    }

    public void SetActiveParent()
    {
        NGUITools.SetActive(transform.parent.gameObject, true);
    }
}
