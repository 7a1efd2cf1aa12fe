/*
 * Collects the active StatisticBar and DoubleStatisticBar components below this object in Awake.
 * In UpdateValues it walks two fixed-size attribute arrays, pairing each entry with bars whose
 * GetAttribute result has the same ToString text.
 */
using com.gardedex.mma.shared.data;
using UnityEngine;

public class StatsScrollView : MonoBehaviour 
{
    private DoubleStatisticBar _standupBar;
    private DoubleStatisticBar _onTheGroundBar;
    private BaseAttribsHandlerData[] _attributesToChange;
    private BaseAttribsHandlerData[] _doubleAttributesToChange;
    private StatisticBar[] _statBars;
    private DoubleStatisticBar[] _doubleStatBars;
    
	void Awake () 
    {
        // The array sizes are fixed at five single and four double attribute slots.
        _attributesToChange = new BaseAttribsHandlerData[5];
        _doubleAttributesToChange = new BaseAttribsHandlerData[4];
        // Without the includeInactive argument, bars on inactive children are not collected.
        _statBars = GetComponentsInChildren<StatisticBar>();
        _doubleStatBars = GetComponentsInChildren<DoubleStatisticBar>();
    }

    void Update()
    {
    }

    public void UpdateValues(TrainingData td, float EnergySliderValue, float timeSliderValue)
    {
        foreach (BaseAttribsHandlerData attr in _attributesToChange)
        {
            foreach (StatisticBar bar in _statBars)
            {
                if (bar.GetAttribute().ToString() == attr.ToString())
                {
                }
            }
        }

        foreach (BaseAttribsHandlerData attr in _doubleAttributesToChange)
        {
            foreach (DoubleStatisticBar bar in _doubleStatBars)
            {
                // A double bar exposes several attributes, and each is compared separately.
                foreach (BaseAttribsHandlerData key in bar.GetAttribute())
                {
                    if (key.ToString() == attr.ToString())
                    {
                      
                    }
                }

            }
        }
    }
}
