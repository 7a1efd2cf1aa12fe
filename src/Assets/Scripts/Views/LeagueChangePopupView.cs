/*
 * Renders the league change popup from the values stored in LeagueChangePopupController. It
 * chooses a league logo sprite and picks title and message keys by promotion versus drop and by
 * legal versus illegal league. The controller's SetData calls UpdateView after storing new values.
 * The Facebook checkbox is hidden on each redraw, and callers can show it again through
 * ActivateFacebook.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

public class LeagueChangePopupView : View, IFacebookView
{
    private LeagueChangePopupController _controller;
    public UILabel _leagueChangeLabel;
    public UILabel _popupTitleLabel;
    public UISprite _leagueLogoSprite;

    [SerializeField]
    private UIToggle _facebookCheckbox;

    void Awake()
    {
        _controller = GetComponent<LeagueChangePopupController>();
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The ContextMenu attribute lets the redraw be started from the Unity inspector as well as
    /// from the controller.
    /// </summary>
    [ContextMenu("ShowNewLeaguePopup")]
    public void UpdateView()
    {
        // The controller is fetched again in case UpdateView runs before Awake has cached it.
        if (_controller == null)
        {
            _controller = GetComponent<LeagueChangePopupController>();
        }

        bool advancment = _controller.GetAdvancment();
        int leagueId = _controller.GetNewLeagueId();
        FightData.FightLeague leagueType = _controller.GetLeagueType();

        if (leagueType == FightData.FightLeague.LEGAL)
        {
            // The sprite name is a prefix, a literal "0" and the id, so legal league 3 becomes the
            // legal prefix followed by "03".
            _leagueLogoSprite.spriteName = LocalizationManager.legalLeagueIconNamePrefix + "0" + leagueId;
        }
        else
        {
            _leagueLogoSprite.spriteName = LocalizationManager.illegalLeagueIconNamePrefix + "0" + leagueId;
        }


        if (advancment)
        {
            _popupTitleLabel.text = Localization.Get("MET_TEXT_PROMOTION");
            if (leagueType == FightData.FightLeague.LEGAL)
            {
                // For a legal promotion the key is built from the lockit key. For example,
                // non-LorsaRen id 3 gives "MET_TEXT_LEGAL_LEAGUE_03_PROMOTION", and LorsaRen id 2
                // gives "MET_TEXT_League_Pro_PROMOTION". Illegal leagues use one generic promotion
                // text.
                _leagueChangeLabel.text = Localization.Get("MET_TEXT_" + LeagueChangePopupController.GetLeagueLockitKeyById(leagueId) + "_PROMOTION");
            }
            else
            {
                _leagueChangeLabel.text = Localization.Get("MET_TEXT_PROMOTION_DESCRIPTION");
            }

            NGUITools.SetActive(_facebookCheckbox.gameObject, false);
        }
        else
        {
            _popupTitleLabel.text = Localization.Get("MET_TEXT_DEGRADATION");
            if (leagueType == FightData.FightLeague.LEGAL)
            {
                // A drop uses the same key scheme with a "_DROP" suffix.
                _leagueChangeLabel.text = Localization.Get("MET_TEXT_" + LeagueChangePopupController.GetLeagueLockitKeyById(leagueId) + "_DROP");
            }
            else
            {
                _leagueChangeLabel.text = Localization.Get("MET_TEXT_DEGRADATION_DESCRIPTION");
            }

            NGUITools.SetActive(_facebookCheckbox.gameObject, false);
        }
    }

    public void ActivateFacebook(bool activate)
    {
        NGUITools.SetActive(_facebookCheckbox.gameObject, activate);
    }

    public void SetFacebookCheckbox(bool check)
    {
        _facebookCheckbox.value = check;
    }

    public void UpdateViewBeforeActivation()
    {
    }

    public bool GetFBCheckboxValue()
    {
        return _facebookCheckbox.value;
    }
}
