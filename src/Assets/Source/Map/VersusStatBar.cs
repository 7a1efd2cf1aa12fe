/*
 * Shows a player's and an opponent's value side by side under one localized stat name, reusing the
 * inherited labels.
 */
using UnityEngine;

public class VersusStatBar : SimpleStatBar
{
    [SerializeField]
    private UILabel OpponentStatLabel;

    public void SetStats(int PlayerStat, int OpponentStat, string statName)
    {
        PlayerStatLabel.text = PlayerStat.ToString();
        StatNameLabel.text = Localization.Get(statName);
        OpponentStatLabel.text = OpponentStat.ToString();
    }
}
