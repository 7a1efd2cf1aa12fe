/*
 * Fills a fighter card's labels and league logos from a FighterData. Every widget except the name
 * and level labels is optional and skipped when unassigned. Sprite names and localization keys are
 * built from a prefix, a literal 0 and the id.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class FighterInfo : MonoBehaviour
{
    
    [SerializeField]
    private UILabel     _weightClassLabel;

    [SerializeField]
    private UISprite    _legalLeagueLogo;

    [SerializeField]
    private UISprite    _illegalLeagueLogo;

    [SerializeField]
    private UILabel     _fighterNameLabel;

	[SerializeField]
	private UILabel     _fighterLevelInfoLabel;

    [SerializeField]
    private UILabel     _legalLeagueNameLabel;

    [SerializeField]
    private UILabel     _illegalLeagueNameLabel;

    /// <summary>
    /// Set in Awake so callers can reach the card's GameObject through this field.
    /// </summary>
    public GameObject cachedGameObject;

    void Awake()
    {
        cachedGameObject   = gameObject;
    }

    void Update()
    {
	
    }

    #region Public methods
    public void SetData(FighterData fighter)
    {
        _fighterNameLabel.text      = fighter.Name;
        _fighterLevelInfoLabel.text = "Lvl: " + fighter.Level;

        if (_legalLeagueLogo != null)
        {
            // Id 3 gives the prefix followed by 03; the child button's normal sprite is set to the
            // same name so it shows the same logo.
            _legalLeagueLogo.spriteName = LocalizationManager.legalLeagueIconNamePrefix + "0" + fighter.LegalLeagueId;

            UIButton button = _legalLeagueLogo.transform.GetComponentInChildren<UIButton>();
            if (button != null)
                button.normalSprite = _legalLeagueLogo.spriteName;
        }

        if (_illegalLeagueLogo != null)
        {
            _illegalLeagueLogo.spriteName = LocalizationManager.illegalLeagueIconNamePrefix + "0" + fighter.IllegalLeagueId;

            UIButton button = _illegalLeagueLogo.transform.GetComponentInChildren<UIButton>();
            if (button != null)
                button.normalSprite = _illegalLeagueLogo.spriteName;
        }

        Gina general = Gina.Instance;
        if(_legalLeagueNameLabel != null)
            _legalLeagueNameLabel.text  = Localization.Get(LeagueChangePopupController.GetLeagueNameById(fighter.LegalLeagueId) + "_NAME").ToUpper();
        if(_illegalLeagueNameLabel != null)
            _illegalLeagueNameLabel.text  = Localization.Get("Met_Text_Illegal_league_0" + fighter.IllegalLeagueId).ToUpper();
        if(_weightClassLabel != null)
        {
            // Weight class id 2 reads the two keys ending in 02, the weight name and the weight
            // text, joined by a space.
            string weightName = Localization.Get("MET_TEXT_WEIGHT_NAME_0" + fighter.WeightClassId) + " " + Localization.Get("MET_TEXT_WEIGHT_0" + fighter.WeightClassId);
            _weightClassLabel.text = weightName;
        }
        
               
    }

	/// <summary>
	/// Unlike SetData, this does no null check, so both labels must be assigned.
	/// </summary>
	public void SetActiveAdditionalLabels(bool active)
	{
		NGUITools.SetActive(_weightClassLabel.gameObject, active);
		NGUITools.SetActive(_fighterLevelInfoLabel.gameObject, active);
	}
    #endregion
}
