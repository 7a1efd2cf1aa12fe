/*
 * Builds one line of fight log text for a hit from localized strings. It joins the 1-based attack
 * number, the damage with the attacker's colour tag, a word for each special flag set on the hit,
 * and whether the fighters are on the ground or standing.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class ShortFightLogTextGenerator{

	public ShortFightLogTextGenerator(){

	}

	public string GetHitLogText(int attackNumber, HitData hitData, bool onTheGround, bool myAttack, string hitColor, string nick)
	{
		string hitInfoLog = string.Empty;

		// attackNumber is zero-based, so the first attack is shown as 1.
		hitInfoLog += Localization.Get("MET_TEXT_ATTACK") +" " + (attackNumber+1).ToString() + ": ";

		if(myAttack)
		{
			// "[FFFFFF]" is an NGUI colour tag that switches the text back to white after the
			// coloured part. hitColor is expected to be such a tag.
			hitInfoLog += hitColor + nick + " " + Localization.Get("New_Fight_Text_dmg_dealt") + " #" + hitData.Damage + "[FFFFFF]\n";
		} else {
			hitInfoLog += hitColor + nick + " " + Localization.Get("New_Fight_Text_dmg_dealt") + " #" + hitData.Damage  +"[FFFFFF]\n";
		}

		// Specials is a flag set. Each flag checked below adds its word in a fixed order, so
		// several can appear together.
		if(hitData.Specials != 0)
		{
			hitInfoLog += hitColor + Localization.Get("MET_TEXT_SPECIAL_HIT") + ": [FFFFFF]"+ hitColor;

			if(hitData.Check(HitData.HIT_KO))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_ko") +" ";
			}
			if(hitData.Check(HitData.HIT_STUN))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_stun") + " ";
			}
			if(hitData.Check(HitData.HIT_CRITICAL))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_critical") + " ";
			}
			if(hitData.Check(HitData.HIT_BOUNCE))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_bounce") +" ";
			}
			if(hitData.Check(HitData.HIT_COUNTER))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_counter") +" ";
			}
			if(hitData.Check(HitData.HIT_DODGE))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_dodge") +" ";
			}
			if(hitData.Check(HitData.HIT_GRAPPLE))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_takedown") + " ";
			}
			if(hitData.Check(HitData.HIT_WEAKEN))
			{
				hitInfoLog += Localization.Get("New_Fight_Text_weaken") + " ";
			}
		}
		
		hitInfoLog += "[FFFFFF]";
		
		// Exactly one of the ground and stance texts is added.
		if(onTheGround)
		{
            hitInfoLog += Localization.Get("New_Fight_Text_ground");
		}
		if(!onTheGround)
		{
            hitInfoLog += Localization.Get("New_Fight_Text_stance");
		}

		return hitInfoLog;
	}
}
