/*
 * Fills a coach and style panel for one fighter. SetData looks up the fighter's coach and martial
 * art style in Gina's game data, then writes the coach name, the localized style description, the
 * bonus tags and the style name into their labels, and always resets the scroll view. When the
 * coach's name is "None", the style is not looked up and the labels keep their previous text.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class CoachDescription : MonoBehaviour {
    private CoachData _coach;
    private string _fighterStyleId;
    private MartialArtStyleData _style;
    private Gina _gina;

    [SerializeField]
    private UILabel _coachNameLabel;
    [SerializeField]
    private UILabel _styleNameLabel;
    [SerializeField]
    private UILabel _styleDescriptionLabel;
    [SerializeField]
    private UILabel _styleBonusLabel;
    [SerializeField]
    private UIScrollView _scrollView;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetData(FighterData fighter)
    {
        _gina = Gina.Instance;
        _coach = _gina.GameData.GetCoachFromDictionary(fighter.CoachId);
        if (_coach.Name != "None") {
            _style = _gina.GameData.GetMartialArtStyleFromDictionary(fighter.StyleId);
            _coachNameLabel.text = _coach.Name;
            _styleDescriptionLabel.text = GetStyleDescription();
            _styleBonusLabel.text = GetStyleBonus();
            _styleNameLabel.text = _style.Name;
        }
        _scrollView.ResetPosition();
    }
    private string GetStyleDescription()
    {
        GameData gd = Gina.Instance.GameData;
        string groupName = gd.GetMartialArtGroupFromDictionary(_coach.MartialArtGroupId).Name;
        // The key is the prefix, the coach's group name, "_" and the style name, upper-cased, with
        // spaces and hyphens turned into underscores; for example, group "Thai Box" and style
        // "Low-Kick" give the prefix followed by "THAI_BOX_LOW_KICK".
        string key = (LocalizationManager.styleDescriptionLockitPrefix + groupName + "_" + _style.Name).ToUpper().Replace(" ", "_").Replace("-","_");
        return Localization.Get(key);
    }
    /// <summary>
    /// Appends one localized tag for each positive stat, in the order attack, defence, grappling,
    /// and returns an empty string when none is positive; only the first two tags get a trailing
    /// space.
    /// </summary>
    public string GetStyleBonus()
    {
        string ret = string.Empty;
        if (_style.Attack > 0)
        {
            ret += Localization.Get("MET_TEXT_OFF") + " ";
        }
        if (_style.Defence > 0)
        {
            ret += Localization.Get("MET_TEXT_DEF") + " ";
        }
        if (_style.Grappling > 0)
        {
            ret += Localization.Get("MET_TEXT_GRAPPLING");
        }
        return ret;
    }
}
