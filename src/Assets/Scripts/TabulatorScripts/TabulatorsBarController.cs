/*
 * Marks the selected tab on a tab bar by setting the fill amounts of two sprites and switching the
 * divider sprites around the active tab. It also shows or hides lock icons. The bar is split into
 * one more step than there are tab lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabulatorsBarController : MonoBehaviour
{

    public int numberOfTabs;
    public float divideStep;

    [SerializeField]
    private UISprite TabulatorsBar_Pressed;

    [SerializeField]
    private UISprite TabulatorsBar_UpLayer;

    [SerializeField]
    private List< UISprite > TabLines;

    [SerializeField]
    private List<UISprite> TabLockedIcons; // we assume that we lock tabs from the right
    private static string middleTabNotActiveLineName = "border_middle";
    private static string leftTabActiveLineName = "border_left";
    private static string rightTabActiveLineName = "border_right";

    void Awake()
    {
        numberOfTabs = TabLines.Count;
        // With 3 tab lines, 1 / (3 + 1) = 0.25.
        divideStep = 1.0f / (numberOfTabs + 1);
    }

    public void SetActiveTab(int tabNumber)
    {
        // A zero step means Awake has not run yet, so the step is computed here.
        if (divideStep == 0)
        {
            Awake();
        }

        // Tab 2 with a step of 0.25 fills Pressed to 0.5 and UpLayer to 0.25.
        TabulatorsBar_Pressed.fillAmount = tabNumber * divideStep;
        TabulatorsBar_UpLayer.fillAmount = (tabNumber - 1) * divideStep;

        SetupTabLines(tabNumber);
    }

    // if used from the right, taking tabIndex as input
    public void LockTab(int tabIndex)
    {
        // An index beyond the icon list is ignored.
        if (TabLockedIcons.Count != 0 && tabIndex < TabLockedIcons.Count)
        {
            NGUITools.SetActive(TabLockedIcons[tabIndex].gameObject, true);
        }
    }

    public void ResetLockTab()
    {
        if (TabLockedIcons.Count != 0 )
        {
            foreach (UISprite icon in TabLockedIcons)
            {
                NGUITools.SetActive(icon.gameObject, false);
            }
        }
    }

    private void SetupTabLines( int tabNumber )
    {
        int activeRightId = tabNumber - 1 < 0 ? 0 : tabNumber - 1;
        int activeLeftId = tabNumber;

        // The 1-based loop index matches tab numbers; TabLines is read at i - 1.
        for (int i = 1; i <= TabLines.Count; ++i)
        {
            if ( i == activeRightId)
            {
                TabLines[i - 1].spriteName = rightTabActiveLineName;
            }
            else if ( i == activeLeftId)
            {
                TabLines[i - 1].spriteName = leftTabActiveLineName;
            }
            else
            {
                TabLines[i - 1].spriteName = middleTabNotActiveLineName;
            }
        }
    }
}
