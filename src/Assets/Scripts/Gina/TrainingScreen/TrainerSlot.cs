/*
 * Shows one coach slot: a highlight when selected, a padlock and grey tint while locked, and a
 * face texture chosen from the coach number.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class TrainerSlot : MonoBehaviour
{
	[SerializeField]
	private GameObject _padlock;
	[SerializeField]
	private GameObject _highlith;
	[SerializeField]
	private UITexture _coachTexture;
	
	public bool isSelected = false;
	public int coachId;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Select(bool selected)
	{
		isSelected = selected;
		NGUITools.SetActive(_highlith, selected);
	}
	
	public void Unlock(bool unlocked)
	{
		NGUITools.SetActive(_padlock, !unlocked);
        gameObject.GetComponent<UISprite>().color = unlocked ? Color.white : Color.grey;
	}
	
	public void SetTexture(int coach)
	{
		// if greater than -1, is unlocked
		Unlock(coach >= 0);
		coachId = coach;
		if (coachId > 0)
		{
			// Coach numbers above zero cycle onto face icons 1 to 4; for example, 5 gives (5 % 4)
			// + 1 = 2. coachId keeps this mapped value. Zero is unlocked but shows no texture.
			coachId = (coachId % 4) + 1;
			Gina.GetInstance().SetTexture(_coachTexture, LocalizationManager.coachResourcesPath + LocalizationManager.coachFaceIconNamePrefix + coachId);
		}
		else
			_coachTexture.mainTexture = null;

	}
}
