/*
 * Shows a fighter's health, energy and time as three progress bars found among the panel's
 * children by object name. Values can be set all at once from FighterData, or one at a time by a
 * string key or a MainStat. The MainStat overload also marks negative values in red with colour
 * tags around the label text.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class MainStatPanel : MonoBehaviour
{
    public enum MainStat{HP, ENERGY, TIME}

    public InfoProgressBar hpBar;
    public InfoProgressBar energyBar;
    public InfoProgressBar timeBar;

    [SerializeField]
    private ShowHidePanel showHidePanel;

    /// <summary>
    /// Bars are matched by the exact child names HPBar, TimeBar and EnergyBar. A field with no
    /// child of the matching name keeps whatever the inspector assigned.
    /// </summary>
    void Awake()
    {
        InfoProgressBar[] ipb = GetComponentsInChildren<InfoProgressBar>();
        foreach (InfoProgressBar barItem in ipb)
        {
            switch (barItem.name)
            {
                case "HPBar":
                    hpBar = barItem;
                    break;
                case "TimeBar":
                    timeBar = barItem;
                    break;
                case "EnergyBar":
                    energyBar = barItem;
                    break;
            }
        }
        if (showHidePanel == null)
            showHidePanel = GetComponentInChildren<ShowHidePanel>();
    }
	
	void Update () 
    {
	
	}

    /// <summary>
    /// A null fighter leaves every bar unchanged. Each bar's maximum is set before its current
    /// value.
    /// </summary>
    public void UpdateValues(FighterData fd)
    {
        if (fd != null)
        {
            hpBar.SetMaxValue(fd.MaxHealth);
            hpBar.SetValue(fd.Health);

            timeBar.SetMaxValue(fd.MaxTime);
            timeBar.SetValue(fd.Time);

            energyBar.SetMaxValue(fd.MaxEnergy);
            energyBar.SetValue(fd.Energy);
        }
    }

    /// <summary>
    /// Both Stamina and Time update the time bar. Any other key is ignored.
    /// </summary>
    public void UpdateOneValue(string barName, int value)
    {
        switch (barName)
        {
            case "HP":
                hpBar.SetValue(value);
                break;
            case "Energy":
                energyBar.SetValue(value);
                break;
            case "Stamina":
            case "Time":
                timeBar.SetValue(value);
                break;
        }
    }

    /// <summary>
    /// For HP at -5, SetValue writes the label first. The text is then wrapped in a red colour tag
    /// with a white tag after it, so only that number turns red.
    /// </summary>
    public void UpdateOneValue(MainStat stat, int value)
    {
        switch (stat)
        {
            case MainStat.HP:
                hpBar.SetValue(value);
                if(value < 0)
                    hpBar._label.text = "[FF0000]" + hpBar._label.text+"[FFFFFF]";
                break;
            case MainStat.ENERGY:
                energyBar.SetValue(value);
                if (value < 0)
                    energyBar._label.text = "[FF0000]" + energyBar._label.text + "[FFFFFF]";
                break;
            case MainStat.TIME:
                timeBar.SetValue(value);

                if (value < 0)
                    timeBar._label.text = "[FF0000]" + timeBar._label.text + "[FFFFFF]";
                break;
        }
    }

    public ShowHidePanel GetShowHidePanel()
    {
        return showHidePanel;
    }
}
