/*
 * Backs a popup shown when the selected fighter moves up or down a league. SetData stores the new
 * league id, whether it is a promotion and whether the league is legal or illegal, then has
 * LeagueChangePopupView redraw from the getters. Init must run first, because it fetches the view
 * and the shared Gina instance that SetData and FacebookFeed use. The two static helpers turn a
 * league id into a localization key, and the view builds its label keys from them. OnOKClick only
 * hides the popup's GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueChangePopupController : Controller
{
    private LeagueChangePopupView _view;

    [SerializeField]
    private int _newLeagueId;

    /// <summary>
    /// True for a promotion, false for a drop; the view picks its title and message from this.
    /// </summary>
    private bool _advancment;

    private com.gardedex.mma.shared.data.FightData.FightLeague _leagueType;
    
    private Gina _gina;

    public override View GetView()
    {
        return _view;
    }

    public void Init(ApplicationController app)
    {
        base.Init(app);
        _view = GetComponent<LeagueChangePopupView>();
        _gina = Gina.Instance;
    }

    /// <summary>
    /// Needs Init to have run, since _view is dereferenced to redraw immediately with the new
    /// values.
    /// </summary>
    public void SetData(int newLeagueId, bool advancment, com.gardedex.mma.shared.data.FightData.FightLeague leagueType)
    {
        _newLeagueId = newLeagueId;
        _advancment = advancment;
        _leagueType = leagueType;

        _view.UpdateView();
    }

    public int GetNewLeagueId()
    {
        return _newLeagueId;
    }

    public bool GetAdvancment()
    {
        return _advancment;
    }

    public com.gardedex.mma.shared.data.FightData.FightLeague GetLeagueType()
    {
        return _leagueType;
    }

    public void OnOKClick()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Builds share parameters from localized templates. ReplaceFirst is called with the " X"
    /// pattern, first with the fighter's name and then with the league's name. If the helper
    /// replaces only the first match, the order of these calls decides which marker gets which
    /// value.
    /// </summary>
    private void FacebookFeed()
    {
        var apiParameters = new Dictionary<string, string>();
        apiParameters.Add("link", "www.gamestudio.example");
        string description = Localization.Get("FB_Share_05");
        description = _gina.ReplaceFirst(description, " X", " " + _gina.selectedFighter.Name);

        // Legal leagues get a picture whose name includes the league id, such as id 3 giving
        // "legalleague3.png"; illegal leagues share one picture.
        if (_leagueType == com.gardedex.mma.shared.data.FightData.FightLeague.LEGAL)
        {
            description = _gina.ReplaceFirst(description, " X", " " + _gina.GameData.GetLegalLeagueFromDictionary(_newLeagueId).Name);
            apiParameters.Add("picture", "http://gamestudio.example/facebookimages/legalleague" + _newLeagueId + ".png");
        }
        else
        {
            description = _gina.ReplaceFirst(description, " X", " " + _gina.GameData.GetIllegalLeagueFromDictionary(_newLeagueId).Name);
            apiParameters.Add("picture", "http://gamestudio.example/facebookimages/join.png");
        }
        apiParameters.Add("name", description);
        apiParameters.Add("description", Localization.Get("FB_Share_09"));

        // The description variable is reused here, so the caption template is filled separately
        // from the name entry above.
        description = Localization.Get("FB_Share_12");
        description = _gina.ReplaceFirst(description, " X", " " + _gina.selectedFighter.Name);
        apiParameters.Add("caption", description);
    }

    public static string GetLeagueNameById(int id)
    {
        // For the LorsaRen merchandise, only ids 1 to 3 have names; any other id falls through to
        // the "There_is_no_league_with_id" string. Every other merchandise builds the key by
        // appending the id, so id 4 gives "MET_TEXT_LEGAL_LEAGUE_04".
        if (Gina.GetInstance().OurMerchandise == Gina.Merchandise.LorsaRen)
        {
            switch (id)
            {
                case 1: return "League_Amateur";
                case 2: return "League_Pro";
                case 3: return "League_M1";
            }
        }
        else
        {
            return "MET_TEXT_LEGAL_LEAGUE_0" + id;
        }

        return "There_is_no_league_with_id" + id;
    }

    /// <summary>
    /// Mirrors GetLeagueNameById but without the "MET_TEXT_" prefix for non-LorsaRen builds.
    /// LeagueChangePopupView wraps the result into keys such as
    /// "MET_TEXT_LEGAL_LEAGUE_03_PROMOTION".
    /// </summary>
    public static string GetLeagueLockitKeyById(int id)
    {
        if (Gina.GetInstance().OurMerchandise == Gina.Merchandise.LorsaRen)
        {
            switch (id)
            {
                case 1: return "League_Amateur";
                case 2: return "League_Pro";
                case 3: return "League_M1";
            }
        }
        else
        {
            return "LEGAL_LEAGUE_0" + id;
        }

        return "There_is_no_league_with_id" + id;
    }
}
