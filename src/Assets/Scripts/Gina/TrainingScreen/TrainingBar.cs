/*
 * A CustomBar with an info button whose inherited _tween is played forward on select, backward on
 * deselect, and rewound by ResetTween.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;
using Lockit;

public class TrainingBar : CustomBar 
{
	private const string trainingLockitPrefix = "TRA_NAME_";
	
	private UIButton _infoButton;
	
	void Awake()
	{
		// The base Awake runs before the info button lookup.
		base.Awake();
		_infoButton = GetComponentInChildren<UIButton>();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void SetInfoClick(EventDelegate ed)
	{
		EventDelegate.Add(_infoButton.onClick, ed);
	}
	
	public void OnClick()
	{
    }
	
	public void Select(bool selection)
	{
		if (selection)
		{
			_tween.PlayForward();
		}
		
		else
		{
			_tween.PlayReverse();
		}

		
	}
	
	public void ResetTween()
	{
		_tween.ResetToBeginning();
	}

}
