/*
 * Shows the stat changes a training would cause. UpdateView adds the optional combo bonus to the
 * training attributes and reads each field of BaseAttribsHandlerData by reflection. It scales
 * negative changes by the fighter's current value and shows a bar only for fields whose change is
 * non-zero. Bars are looked up in a dictionary built in Awake from the serialized list, keyed by
 * each entry's statName text. Bar values and the grid layout are applied at the end of the frame
 * through coroutines, and the training screen controller is told which attribute, if any, would
 * exceed its cap.
 */
using System.Collections.Generic;
using com.gardedex.mma.shared.data;
using UnityEngine;
using System.Collections;
using System.Reflection;

public class StatChangeScroll : MonoBehaviour 
{
    private TrainingScreenController _controller;
    [SerializeField] private List<TrainingScreenStatChange> _statChange;
    [SerializeField] private UIGrid _grid;
    [SerializeField] private UIScrollView _scroll;
    /// <summary>
    /// Keys must equal the upper-cased field names of BaseAttribsHandlerData, because UpdateView
    /// indexes the dictionary with them and a missing key throws.
    /// </summary>
    [SerializeField] private Dictionary<string,TrainingScreenStatChange> _statChangeDict = new Dictionary<string, TrainingScreenStatChange>();

	void Awake () 
	{
		if(_statChangeDict.Count==0)
		{
			foreach (TrainingScreenStatChange t in _statChange)
			{
				_statChangeDict.Add(t.statName.ToString(), t);
			}
		}

		// After the entries are copied into the dictionary the list is emptied; later code uses
		// only the dictionary.
		_statChange.Clear();
		// The search starts at the parent, so a TrainingScreenController on this object itself is
		// not used.
		_controller = gameObject.transform.parent.GetComponentInParent<TrainingScreenController>();
	}

    public void UpdateView(FighterData fighter, TrainingData training, ComboData combo, int maxValue, BaseAttribsHandlerData weightClassMaxValues)
    {  
        BaseAttribsHandlerData trainingModifier = training.Attribs;
        bool isAnyAttribMaxed = false;
        FighterData.Attribute maxedAttribute = FighterData.Attribute.GRAPPLING;

        if(combo!=null)
        {
            trainingModifier += combo.Attribs;
        }
        
        FieldInfo[] fields = typeof(BaseAttribsHandlerData).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

        // This resets the controller's maxed state before the loop; it is raised again after the
        // loop only if some field overflows.
        _controller.SetStatMaxed(isAnyAttribMaxed, maxedAttribute);

        foreach (FieldInfo field in fields)
        {
            string fieldName = field.Name;
            int maxWeightValue = GetMaxValueForStat(weightClassMaxValues, fieldName);
            // The effective cap is the smaller of the weight-class maximum and maxValue; a field
            // missing from weightClassMaxValues gets 0.
            int maxWeightForTemplate = maxWeightValue < maxValue ? maxWeightValue : maxValue;
            fieldName = fieldName.ToUpper();
            // The unboxing casts require every reflected field to be an int.
            int fieldValueModifier = (int)field.GetValue(trainingModifier);
            int fieldValue = (int)field.GetValue(fighter.Attribs);

			//NEGATIVE STATS
		    if(fieldValueModifier < 0)
		    {
			    // Below 200 a penalty is dropped. Otherwise it is scaled by 20 percent per full
			    // 100 points, capped at 100 percent. Example: value 350 and modifier -50 give 3 *
			    // 20 = 60 percent, so the change is -30; value 700 gives 140, capped to 100, so
			    // the full -50 applies.
			    if(fieldValue < 200)
			    {
					fieldValueModifier = 0;
			    }
				else
				{
                    int basePoints = fieldValue / 100;
                    basePoints *= 20;
                    if(basePoints > 100)
                        basePoints = 100;
					fieldValueModifier = (basePoints * fieldValueModifier) / 100;
				}
		    }

            if(fieldValueModifier!=0)
            {
                // When several fields overflow, the last one in reflection order is the one
                // reported to the controller.
                if (fieldValue + fieldValueModifier > maxWeightForTemplate)
                {
                    isAnyAttribMaxed = true;
                    maxedAttribute = RecognizeAttributeFromString(fieldName);
                    SetStatBar(_statChangeDict[fieldName], fieldValue, fieldValueModifier, isAnyAttribMaxed);
                }
                else
                {
                    SetStatBar(_statChangeDict[fieldName], fieldValue, fieldValueModifier);
                }
            }
            else
            {
                NGUITools.SetActive(_statChangeDict[fieldName].gameObject, false);
            }
        }

        if (isAnyAttribMaxed)
        {
            _controller.SetStatMaxed(isAnyAttribMaxed, maxedAttribute);
        }

        StartCoroutine(DelayReposition());
    }

    private int GetMaxValueForStat(BaseAttribsHandlerData attribs, string name)
    {
        FieldInfo[] fields = typeof(BaseAttribsHandlerData).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        foreach (FieldInfo field in fields)
        {
            if (name == field.Name)
            {
                return (int)field.GetValue(attribs);
            }
        }
        return 0;
    }

    private void SetStatBar(TrainingScreenStatChange statBar, int currentValue, int newValue, bool isMaxed = false)
    {
        NGUITools.SetActive(statBar.gameObject, true);
        StartCoroutine(StatBarDelay(statBar, currentValue, newValue, isMaxed));
    }

    private IEnumerator StatBarDelay(TrainingScreenStatChange statBar, int currentValue, int newValue, bool isMaxed)
    {
        // Values are written at the end of the frame, after the bar has been activated by
        // SetStatBar.
        yield return new WaitForEndOfFrame();
        statBar.SetCurrentValue(currentValue);
        statBar.SetNewValue(newValue);
        statBar.MaxedStat(isMaxed);
    }

    private IEnumerator DelayReposition()
    {
        // Repositioning waits until the end of the frame so the grid lays out after the bars have
        // been shown or hidden.
        yield return new WaitForEndOfFrame();
        _grid.Reposition();
    }

    /// <summary>
    /// Accepts all-upper-case or all-lower-case names only; anything else, including GRAPPLING
    /// itself, falls through to GRAPPLING.
    /// </summary>
    public static FighterData.Attribute RecognizeAttributeFromString(string name) 
    {
        if(name == "STRENGTH" || name == "STRENGTH".ToLower())
        {
            return FighterData.Attribute.STRENGTH;
        } 
        else if(name == "DEXTERITY" || name == "DEXTERITY".ToLower())
        {
            return FighterData.Attribute.DEXTERITY;
        } 
        else if(name == "CONSTITUTION" || name == "CONSTITUTION".ToLower())
        {
            return FighterData.Attribute.CONSTITUTION;
        } 
        else if(name == "SPEED" || name == "SPEED".ToLower())
        {
            return FighterData.Attribute.SPEED;
        } 
        else if(name == "STANDUPATTACK" || name == "STANDUPATTACK".ToLower())
        {
            return FighterData.Attribute.STANDUPATTACK;
        } 
        else if(name == "STANDUPDEFENCE" || name == "STANDUPDEFENCE".ToLower())
        {
            return FighterData.Attribute.STANDUPDEFENCE;
        } 
        else if(name == "ONTHEGROUNDATTACK" || name == "ONTHEGROUNDATTACK".ToLower())
        {
            return FighterData.Attribute.ONTHEGROUNDATTACK;
        } 
        else if(name == "ONTHEGROUNDDEFENCE" || name == "ONTHEGROUNDDEFENCE".ToLower())
        {
            return FighterData.Attribute.ONTHEGROUNDDEFENCE;
        }
        return FighterData.Attribute.GRAPPLING;
    }
}
