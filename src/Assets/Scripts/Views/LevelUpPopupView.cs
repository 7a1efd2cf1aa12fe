/*
 * Renders the level-up popup from LevelUpPopupController. It shows the reached level and any
 * new-gym text and may replay the FighterEnergyInfo tutorial. Init is called both from Awake and
 * from the controller's Init, which only reassigns the same references. The Facebook checkbox is
 * hidden on each redraw and exposed through the IFacebookView methods.
 */
using UnityEngine;

public class LevelUpPopupView : View, IFacebookView
{
    private Gina _gina;
    private LevelUpPopupController _controller;
    public UILabel _levelLabel;
    public UILabel _gymLevelLabel;
    public UILabel _titleLabel;
    public TutorialStep _tutorial;

    [SerializeField]
    private UIToggle _facebookCheckbox;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        _gina = Gina.GetInstance();
        _controller = GetComponent<LevelUpPopupController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Needs _gina to be set by Init, since loggedPlayer is read for the tutorial check.
    /// </summary>
    public void UpdateView()
    {
        NGUITools.SetActive(_facebookCheckbox.gameObject, false);

        if (_controller == null)
        {
            _controller = GetComponent<LevelUpPopupController>();
        }

        // The level is appended directly after the localized text, with no separator. Level 5 adds
        // "5" right after that text.
        _levelLabel.text = Localization.Get("Met_Text_Success") + " " + Localization.Get("MET_TEXT_ADVANCED_TO_LEVEL") + _controller.GetLevel();
        _gymLevelLabel.text = _controller.GetGymText();

        // Plays the tutorial only when a TutorialStep is assigned and the FighterEnergyInfo bit is
        // not set in the player's Tutorial mask.
        if (_tutorial != null && (_gina.loggedPlayer.Tutorial & (int)Tutorial.Tutorials.FighterEnergyInfo) != (int)Tutorial.Tutorials.FighterEnergyInfo)
        {
            _tutorial.SetAlreadyPlayed(false);
            _tutorial.PlayTutorialOnce();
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

    public bool GetFBCheckboxValue()
    {
        return _facebookCheckbox.value;
    }
}
