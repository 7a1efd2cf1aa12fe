/*
 * Fills a training description panel from a TrainingData. The name and description labels are
 * looked up in Localization by keys built from the training name. The icon sprite is set and sized
 * only when the atlas holds a sprite for the training id.
 */
using UnityEngine;
using System.Collections.Generic;

using Lockit;
using com.gardedex.mma.shared.data;

public class TrainingBarDescription : MonoBehaviour
{
	private const string statIconSuffix = "_StatIcon_";	
	private const string trainingIconLockitPrefix = "Training_";
	private const string trainingDescriptionLockitPrefix = "TRA_DESCRIPTION_";	
	private const string trainingNameLockitPrefix = "TRA_NAME_";
	
	//Toggle icon - 'Training_1', 'Training_2'
	public UISprite _trainingIcon;
	
	public UILabel _trainingNameLabel;
	public UILabel _trainingDescriptionLabel;
	
	public List<UISprite> statChangeSprites;

	// Use this for initialization
	void Awake ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetData(TrainingData td)
	{
		// Each key is the prefix plus the name with spaces turned into underscores, all
		// upper-cased; for example, a name "Heavy Bag" gives TRA_NAME_HEAVY_BAG.
		_trainingNameLabel.text = Localization.Get((trainingNameLockitPrefix+td.Name.Replace(" ","_")).ToUpper());
		_trainingDescriptionLabel.text = Localization.Get((trainingDescriptionLockitPrefix+td.Name.Replace(" ","_")).ToUpper());
		
		
		// string containing lockit-key for texture
		string spriteIconKey = trainingIconLockitPrefix + td.TrainingId;
		// check if texture exists
		if (_trainingIcon.atlas.GetListOfSprites(spriteIconKey).size > 0)
		{
			// When no sprite matches the training id, the icon keeps whatever sprite it showed
			// before.
			SetTrainingIconSize(spriteIconKey);
		}
		
		SetChangedStatisticIcons(td);
	}
	
	public void SetTrainingIconSize(string spriteName = LocalizationManager.trainingIconNamePrefix + "1")
	{
		// When the object is not active in the hierarchy, its children are switched on before the
		// sprite is set.
		if (gameObject.activeInHierarchy == false)
			NGUITools.SetActiveChildren(gameObject, true);
		
		_trainingIcon.spriteName = spriteName;
		
		// divided by four for a better look!
		int iconWidth = _trainingIcon.GetAtlasSprite().width / 4;
		// Margins shrink as the sprite grows: a 200 px wide sprite gives iconWidth 50, so the left
		// offset is 150 - 50 = 100 and the right offset is -250 + 50 = -200.
		int iconHeight = _trainingIcon.GetAtlasSprite().height/ 4;
		
		// Apply anchors to sprite
        _trainingIcon.leftAnchor.absolute = 150 - iconWidth;
        _trainingIcon.rightAnchor.absolute = -250 + iconWidth;
		_trainingIcon.bottomAnchor.absolute = 190 - iconHeight;
        _trainingIcon.topAnchor.absolute = -190 + iconHeight;

        
        // Resetting and then updating the anchors applies the new offsets at once.
        _trainingIcon.ResetAnchors();
        _trainingIcon.UpdateAnchors();
	}
	
	
	private void SetChangedStatisticIcons(TrainingData td)
	{
	}
}
