/*
 * Builds the localized fight-log lines, with each fighter's name in color. The constructor sorts
 * every localization key into phrase pools by the marker text each key contains. The text methods
 * pick one random key per pool, localize it, join the pieces and replace #1 and #2 with the
 * colored attacker and defender names. GetHitLogText also reports the chosen attack and target
 * through its ref parameters, and the damage thresholds choose which effect pool a hit draws from.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;
using System.Collections.Generic;

public class FightLogTextGenerator
{
	/// <summary>
	/// Damage above 0 but below this counts as a light hit: 10.5 picks the low-damage pools, 11
	/// picks the high ones, and exactly 0 is a block.
	/// </summary>
	const int barellyHitDamage = 11;

    private List<string> standUpDoes = new List<string>();
	
    private List<string> onTheGroundDoes = new List<string>();
	
    private List<string> standUpHow = new List<string>();
	
    private List<string> punchHits = new List<string>();
	
    private List<string> kickHits = new List<string>();
	
    private List<string> onTheGroundWhat = new List<string>();
	
    private List<string> punchTargets = new List<string>();
	
    private List<string> kickTargets = new List<string>();
	
    private List<string> standUpHighDamageHitEffects = new List<string>();
	
    private List<string> standUpLowDamageHitEffects = new List<string>();
		
    private List<string> standUpNoDamageHitEffects = new List<string>();
	
    private List<string> fighterStandUpHighDamageHitEffects = new List<string>();
   	
    private List<string> fighterStandUpLowDamageHitEffects = new List<string>();
	
    private List<string> fighterStandUpFinishDamageHitEffects = new List<string>();
    
    private List<string> onTheGroundWhere = new List<string>();
    
    private List<string> fighterOnTheGroundHighDamageHitEffects = new List<string>();
    
    private List<string> fighterOnTheGroundLowDamageHitEffects = new List<string>();
	
    private List<string> fighterOnTheGroundFinishHitEffects = new List<string>();
    
    private List<string> takedownWhat = new List<string>();
    
    private List<string> takedownWhatEffect = new List<string>();
    
    private List<string> standingWhat = new List<string>();
    
    private List<string> standingWhatEffect = new List<string>();

    public FightLogTextGenerator()
    {
        // Pools hold keys, not texts, so each line is localized when it is built; a key containing
        // several markers lands in every matching pool.
        Dictionary<string, string[]> localeList = Localization.dictionary;
        List<string> localeKeys = new List<string>(localeList.Keys);

		for (int k = 0; k < localeKeys.Count; k++) 
        {
            // Markers match in any case because the key is upper-cased before the checks.
            string key = localeKeys[k].ToUpper();

            if (key.Contains("FIGHT_TEXT_SU_DOES"))
                standUpDoes.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_HOW"))
                standUpHow.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_WHAT_A"))
                punchHits.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_WHAT_B"))
                kickHits.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_WHERE_A"))
                punchTargets.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_WHERE_B"))
                kickTargets.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_EFFECT_A"))
                standUpLowDamageHitEffects.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_EFFECT_B"))
                standUpHighDamageHitEffects.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_EFFECT_C"))
                standUpNoDamageHitEffects.Add(localeKeys[k].ToUpper());
            if (key.Contains("FIGHT_TEXT_FIGHTER_EFFECT_A"))
                fighterStandUpLowDamageHitEffects.Add(localeKeys[k]);
            if (key.Contains("FIGHT_TEXT_FIGHTER_EFFECT_B"))
                fighterStandUpHighDamageHitEffects.Add(key);
            if (key.Contains("FIGHT_TEXT_FIGHTER_EFFECT_C"))
                fighterStandUpFinishDamageHitEffects.Add(key);
            if (key.Contains("FIGHT_TEXT_OTG_DOES"))
                onTheGroundDoes.Add(key);
            if (key.Contains("FIGHT_TEXT_WHAT_C"))
                onTheGroundWhat.Add(key);
            if (key.Contains("FIGHT_TEXT_WHERE_C"))
                onTheGroundWhere.Add(key);
            if (key.Contains("FIGHT_TEXT_FIGHTER_EFFECT_D"))
                fighterOnTheGroundLowDamageHitEffects.Add(key);
            if (key.Contains("FIGHT_TEXT_FIGHTER_EFFECT_E"))
                fighterOnTheGroundFinishHitEffects.Add(key);
            if (key.Contains("FIGHT_TEXT_FIGHTER_EFFECT_F"))
                fighterOnTheGroundHighDamageHitEffects.Add(key);
            if (key.Contains("FIGHT_TEXT_WHAT_D"))
                takedownWhat.Add(key);
            if (key.Contains("FIGHT_TEXT_EFFECT_E"))
                takedownWhatEffect.Add(key);
            if (key.Contains("FIGHT_TEXT_WHAT_E"))
                standingWhat.Add(key);
            if (key.Contains("FIGHT_TEXT_EFFECT_G"))
                standingWhatEffect.Add(key);
		}
    }

    /// <summary>
    /// Takedown line: the WHO_1 opener, a ground verb, a takedown move and its effect, ending in a
    /// newline. #1 and #2 become colored names, each followed by the [FFFFFF] color tag.
    /// </summary>
    public string GetTakedownText(string attacker, string defender, string attackerColorDmg, string defenderColor)
    {
        //Fight_Text_who_1 
        string text = Localization.Get("FIGHT_TEXT_WHO_1") + " ";
        text += GetLocalizedText(onTheGroundDoes);
        text += " " + GetLocalizedText(takedownWhat);
        text += " " + GetLocalizedText(takedownWhatEffect) + "\n";
       
        text = text.Replace("#1", attackerColorDmg + attacker + "[FFFFFF]");
        text = text.Replace("#2", defenderColor + defender + "[FFFFFF]");
        
        return text;
    }

    /// <summary>
    /// Same shape as GetTakedownText, drawing the move and effect from the standing-up pools
    /// instead.
    /// </summary>
    public string GetStandingUpText(string attacker, string defender, string attackerColorDmg, string defenderColor)
    {
        //Fight_Text_who_1 
        string text = Localization.Get("FIGHT_TEXT_WHO_1") + " ";
        text += GetLocalizedText(onTheGroundDoes);
        text += " " + GetLocalizedText(standingWhat);
        text += " " + GetLocalizedText(standingWhatEffect) + "\n";
       
        text = text.Replace("#1", attackerColorDmg + attacker + "[FFFFFF]");
        text = text.Replace("#2", defenderColor + defender + "[FFFFFF]");
        
        return text;
    }

    /// <summary>
    /// Builds one hit line. Standing, it is verb, manner, a coin-flip punch or kick with its
    /// target, an effect chosen by damage, the damage text and a fighter reaction. On the ground,
    /// it is verb, move, target, damage text and a reaction. what and where receive the localized
    /// move and target before #1 and #2 are filled in; on the ground where is left as passed.
    /// </summary>
    public string GetHitLogText(HitData hitData, bool onTheGround, string attacker, string defender, string attackerColorDmg, string defenderColor, bool lastRound, FightData.FightResult result, ref string what, ref string where)
    {
        //Fight_Text_who_1 
        string part1 = Localization.Get("FIGHT_TEXT_WHO_1") + " ";

        // Any set special flag adds a header and then one localized line per set flag in a fixed
        // order, e.g. a critical counter gives the critical line before the counter line.
        if(hitData.Specials != 0)
        {
            part1 += " " + Localization.Get("MET_TEXT_SPECIAL_HIT") + ": ";
            if(hitData.Check(HitData.HIT_KO)) part1 += Localization.Get("New_Fight_Text_ko") + "\n";
            if(hitData.Check(HitData.HIT_STUN)) part1 += Localization.Get("New_Fight_Text_stun") + "\n";
            if(hitData.Check(HitData.HIT_CRITICAL)) part1 += Localization.Get("New_Fight_Text_critical") + "\n";
            if(hitData.Check(HitData.HIT_BOUNCE)) part1 += Localization.Get("New_Fight_Text_bounce") + "\n";
            if(hitData.Check(HitData.HIT_COUNTER)) part1 += Localization.Get("New_Fight_Text_counter") + "\n";
            if(hitData.Check(HitData.HIT_DODGE)) part1 += Localization.Get("New_Fight_Text_dodge") + "\n";
            if(hitData.Check(HitData.HIT_GRAPPLE)) part1 += Localization.Get("New_Fight_Text_takedown") + "\n";
            if(hitData.Check(HitData.HIT_WEAKEN)) part1 += Localization.Get("New_Fight_Text_weaken") + "\n";
        }

        int whatIndex = 0;
        string part3 = string.Empty;
        string part4 = string.Empty;
        
        float damage = hitData.Damage;

        if (!onTheGround)
        {
            part1 += Localization.Get(standUpDoes[Random.Range(0, standUpDoes.Count)]);
            part1 += " " + Localization.Get(standUpHow[Random.Range(0, standUpHow.Count)]);
                        
            //get attack
            string part2 = string.Empty;
            // Random.Range with int bounds excludes the upper bound, so this is 0 or 1 with equal
            // odds.
            whatIndex = Random.Range(0, 2);
            if (whatIndex == 0)// - punch
            {
                part2 = Localization.Get(punchHits[Random.Range(0, punchHits.Count)]);
                part3 = Localization.Get(punchTargets[Random.Range(0, punchTargets.Count)]);
            }
            else// -  kick
            {
                part2 = Localization.Get(kickHits[Random.Range(0, kickHits.Count)]);
                part3 = Localization.Get(kickTargets[Random.Range(0, kickTargets.Count)]);
            }

            what = part2;
            where = part3;

            //get action description
            part1 += " " + part2;

            // A block leaves the target out of the line and reports Block as where.
            if (damage == 0)//blocked
            {
                 part4 = standUpNoDamageHitEffects[Random.Range(0, standUpNoDamageHitEffects.Count)];
                 part4 = Localization.Get(part4);
                 part3 = string.Empty;
                 part1 += " " + part4 + " " + part3;
                 where = "Block";
            }
            else if (damage < barellyHitDamage)
            {
                 string effect = standUpLowDamageHitEffects[Random.Range(0, standUpLowDamageHitEffects.Count)];
                 effect = Localization.Get(effect);
                 part1 += " " + effect + " " + part3;

                 part4 = GetLocalizedText(fighterStandUpLowDamageHitEffects);
            }
            else
            {
                 string effect = GetLocalizedText(standUpHighDamageHitEffects);
                 effect = Localization.Get(effect);
                 part1 += " " + effect + " " + part3;
                
                 part4 = GetLocalizedText(fighterStandUpHighDamageHitEffects);
            }

            // In the last round, any result but a draw or decision replaces the fighter reaction
            // with a finishing one.
            if(lastRound && result != FightData.FightResult.DRAW && result != FightData.FightResult.DECISSION)
                part4 = GetLocalizedText(fighterStandUpFinishDamageHitEffects);

            string coloredDmg = GetDamageText(damage, attackerColorDmg);
            
            part1 += '#' + coloredDmg + part4;
        }

        if (onTheGround)
        {
            part1 += " " + GetLocalizedText(onTheGroundDoes);
            string part2 = GetLocalizedText(onTheGroundWhat);
            what = part2;

            part1 += " " + part2;
            part1 += " " + GetLocalizedText(onTheGroundWhere);
            
            part1 += '#' + GetDamageText(damage, attackerColorDmg);
            
            // Normal reactions apply unless this is the last round and the result finishes the
            // fight; a 0-damage hit on the ground uses the light reaction pool.
            if(!lastRound || (lastRound && (result == FightData.FightResult.DRAW || result == FightData.FightResult.DECISSION)))
            {
                if (damage == 0)
                {
                    part3 = string.Empty;
                    part1 += GetLocalizedText(fighterOnTheGroundLowDamageHitEffects);
                }
                else if (damage < barellyHitDamage)
                {
                    part1 += GetLocalizedText(fighterOnTheGroundLowDamageHitEffects);
                }
                else
                {
                    part1 += GetLocalizedText(fighterOnTheGroundHighDamageHitEffects);
                }
            }   
            else
            {
                part1 += GetLocalizedText(fighterOnTheGroundFinishHitEffects);
            }          
        }

        part1 = part1.Replace("#1", attackerColorDmg + attacker + "[FFFFFF]");
        part1 = part1.Replace("#2", defenderColor + defender + "[FFFFFF]");

        return part1;
    }

    /// <summary>
    /// Random.Range excludes the upper bound, so every index is valid; an empty list makes the
    /// lookup throw.
    /// </summary>
    public string GetLocalizedText(List<string> list)
    {
        return Localization.Get(list[Random.Range(0, list.Count)]);
    }
    /// <summary>
    /// 0 damage gives only a newline. Otherwise, 12.5 with color tag c gives a space, the FOR word,
    /// c, 12.5, a space, the DAMAGE word, [FFFFFF] and a newline.
    /// </summary>
    public string GetDamageText(float damage, string coloredDmg)
    {
        if(damage == 0)
            return "\n";
        else
            return " " + Localization.Get("FIGHT_TEXT_FOR") + " " + coloredDmg + damage + " " + Localization.Get("FIGHT_TEXT_DAMAGE") + "[FFFFFF]\n";
    }
}
