/*
 * Fills a fixed, index-ordered set of StatisticBar and DoubleStatisticBar components from a
 * fighter template. UpdateStatBars shows attribute offsets plus health, energy and time, and
 * UpdateMaxStats shows per-attribute maxima. Both run Init on every bar first, so labels and
 * progress bars are wired before values are set. The four attack and defence values go either to
 * stat bars 8 to 11 or, when double bars exist, to two double bars.
 */
using com.gardedex.mma.shared.data;
using UnityEngine;

public class StatListController : MonoBehaviour 
{
    [SerializeField] private StatisticBar[] _statBars;
	[SerializeField] private DoubleStatisticBar[] _doubleStatBars;

	void Awake () 
	{
	}

    public void UpdateStatBars(FighterTemplateData template)
    {
 		foreach(StatisticBar statBar in _statBars)
		{
			statBar.Init();
		}

		foreach(DoubleStatisticBar statBar in _doubleStatBars)
		{
			statBar.Init();
		}

		// Indices are fixed: 0 strength, 1 dexterity, 2 constitution, 3 speed, 4 grappling, 5
		// health, 6 energy, 7 time. _statBars therefore needs at least eight entries in that
		// order.
		SetStatBarValue(_statBars[0], template.Attribs.Strength);
		SetStatBarValue(_statBars[1], template.Attribs.Dexterity);
		SetStatBarValue(_statBars[2], template.Attribs.Constitution);
		SetStatBarValue(_statBars[3], template.Attribs.Speed);
		SetStatBarValue(_statBars[4], template.Attribs.Grappling);
		SetStatBarValue(_statBars[5], (int)template.MaxHealth);
		SetStatBarValue(_statBars[6], (int)template.MaxEnergy);
		SetStatBarValue(_statBars[7], (int)template.MaxTime);

		// With no double bars this path needs twelve stat bars. Otherwise UpdateDoubleStatBars is
		// used, which does nothing when the double array is empty.
		if(_doubleStatBars.Length == 0 && _statBars.Length > 8)
		{
			SetStatBarValue(_statBars[8],template.Attribs.StandUpAttack);
			SetStatBarValue(_statBars[9],template.Attribs.StandUpDefence);
			SetStatBarValue(_statBars[10],template.Attribs.OnTheGroundAttack);
			SetStatBarValue(_statBars[11],template.Attribs.OnTheGroundDefence);
		}
		else
		{
			UpdateDoubleStatBars(template);
		}
    }

	public void UpdateMaxStats(BaseAttribsHandlerData template)
	{
		foreach(StatisticBar statBar in _statBars)
		{
			statBar.Init();
		}

		foreach(DoubleStatisticBar statBar in _doubleStatBars)
		{
			statBar.Init();
		}
		
		// This assumes at least twelve stat bars; health, energy and time have no cap and show
		// infinity.
		_statBars[0].SetValueMaxStat(template.Strength);
		_statBars[1].SetValueMaxStat(template.Dexterity);
		_statBars[2].SetValueMaxStat(template.Constitution);
		_statBars[3].SetValueMaxStat(template.Speed);
		_statBars[4].SetValueMaxStat(template.Grappling);
		_statBars[5].SetInfinityMaxStat();
		_statBars[6].SetInfinityMaxStat();
		_statBars[7].SetInfinityMaxStat();
		_statBars[8].SetValueMaxStat(template.StandUpAttack);
		_statBars[9].SetValueMaxStat(template.StandUpDefence);
		_statBars[10].SetValueMaxStat(template.OnTheGroundAttack);
		_statBars[11].SetValueMaxStat(template.OnTheGroundDefence);
	}

	public void UpdateDoubleStatBars(FighterTemplateData template)
	{
		if(_doubleStatBars.Length != 0)
		{
			SetDoubleStatBarValue(_doubleStatBars[0],template.Attribs.StandUpAttack, template.Attribs.StandUpDefence);
			SetDoubleStatBarValue(_doubleStatBars[1],template.Attribs.OnTheGroundAttack, template.Attribs.OnTheGroundDefence);
		}
	}

	private void SetStatBarValue(StatisticBar statBar, int value)
	{
		// The bar fills (200 + value) * 2 out of 1000: value 50 gives 500, half full, and value
		// -100 gives 200, a fifth. The text shows the signed offset in green or red, or white for
		// 0.
		int baseValue = 200 ;
		string valueText = "0";
		statBar.SetTextColor(Color.white);

		if(value > 0)
		{
			valueText = "+" + value;
			statBar.SetTextColor(Color.green);
		}
        else if(value < 0)
        {
			valueText = "" + value;
			statBar.SetTextColor(Color.red);
		}

		statBar.SetValue((baseValue + value) * 2, 1000);
		statBar.SetValueText(valueText);
	}

	private void SetDoubleStatBarValue(DoubleStatisticBar statBar, int attackValue, int defenseValue)
	{
		int baseValue = 200 ;
		string valueTextAttack = "0";
		string valueTextDefence = "0";
		statBar.SetAttackTextColor(Color.white);
		statBar.SetDefenseTextColor(Color.white);

		if(attackValue > 0)
		{
			valueTextAttack = "+" + attackValue;
			statBar.SetAttackTextColor(Color.green);
		}
        else if(attackValue < 0)
        {
			valueTextAttack = "" + attackValue;
			statBar.SetAttackTextColor(Color.red);
		}

		if(defenseValue > 0)
		{
			valueTextDefence = "+" + defenseValue;
			statBar.SetDefenseTextColor(Color.green);
		}
        else if(defenseValue < 0)
        {
			valueTextDefence = "" + defenseValue;
			statBar.SetDefenseTextColor(Color.red);
		}

		// Unlike single bars, the offset here is not doubled: attack 50 fills 250 of 1000.
		statBar.SetAttackValue(baseValue + attackValue, 1000);
		statBar.SetAttackValueText(valueTextAttack);
		statBar.SetDefenseValue(baseValue + defenseValue, 1000);
		statBar.SetDefenseValueText(valueTextDefence);
	}
}
