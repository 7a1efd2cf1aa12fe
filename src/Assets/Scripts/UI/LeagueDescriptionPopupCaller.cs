/*
 * Makes its button open the info popup for the selected fighter's league. On click,
 * PrepareLeagueData picks the legal or illegal league and builds the title and description keys,
 * optionally updating the button sprite. CallInfoPopup then passes the icon and teacher to the
 * shared popup controller and starts the inherited LateActivatePopup coroutine.
 */
using UnityEngine;
using com.gardedex.mma.shared.data;

[RequireComponent(typeof(UIButton))]
public class LeagueDescriptionPopupCaller : InfoPopupCaller
{
    private Gina _gina;

    [SerializeField] private RankedFighterListDouble rankList;
    [SerializeField] private bool RefreshLeagueIcon;
    [SerializeField] private bool isLegal;
    
    private void Awake()
    {
        _gina = Gina.GetInstance();
        _button = gameObject.GetComponent<UIButton>();
        _controller = Gina.GetInstance().mainScene.GetInfoPopUpController();
        _button.onClick.Add(new EventDelegate(CallInfoPopup));
    }

    public override void CallInfoPopup()
    {
        PrepareLeagueData();
        if (_iconName != string.Empty)
        {
            // PrepareLeagueData has already set "combobook_icon", so a non-empty _iconName
            // overrides it and an empty one adds a stat icon.
            _controller.SetTitleIcon(_iconName);
        }
        else if (_iconName == string.Empty)
        {
            _controller.SetStatIcon(_icon);
        }
        _controller.SetInfoTeacher(_teacher);

        StartCoroutine(LateActivatePopup());
    }

    private void PrepareLeagueData()
    {
        _controller.SetTitleIcon("combobook_icon");

        // Parsed as (rankList present and legal) or isLegal, so the isLegal flag alone also
        // selects the legal league.
        if (rankList != null && rankList.isLegal || isLegal)
        {
            int legal_league_id = _gina.selectedFighter.LegalLeagueId;
            if (RefreshLeagueIcon)
            {
                // Builds the sprite name from the prefix and "0" plus the id, so league 2 becomes
                // prefix + "02".
                _button.normalSprite= LocalizationManager.legalLeagueIconNamePrefix + "0" + legal_league_id;
            }

            // With LorsaRen merchandise, league 2 gives the key "League_Pro_Name". Other
            // merchandise gives "MET_TEXT_LEGAL_LEAGUE_02_Name".
            _titleText = GetLegalLeagueNameById(legal_league_id) + "_Name";
            _textMessage = GetLegalLeagueNameById(legal_league_id) +"_Description";
        }
        else
        {
            int illegal_league_id = _gina.selectedFighter.IllegalLeagueId;
            if (RefreshLeagueIcon)
            {
                _button.normalSprite = LocalizationManager.illegalLeagueIconNamePrefix + "0" + illegal_league_id;
            }

            _titleText = "Met_Text_Illegal_League_0" + illegal_league_id;
            _textMessage = "Met_Text_Illegal_League_0" + illegal_league_id + "_Description";
        }
    }
    private string GetLegalLeagueNameById(int id)
    {
        if(Gina.GetInstance().OurMerchandise == Gina.Merchandise.LorsaRen){
            switch (id)
            {
                case 1:
                    return "League_Amateur";
                case 2:
                    return "League_Pro";
                case 3:
                    return "League_M1";
                default:
                    // Ids outside 1–3 produce a readable placeholder key instead of throwing.
                    return "There_is_no_league_with_id_" + id;
            }
        }else{
            return "MET_TEXT_LEGAL_LEAGUE_0" + id;
        }
    }
}
