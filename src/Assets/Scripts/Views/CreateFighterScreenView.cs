/*
 * Runs a four-page fighter-creation screen: page 0 picks a sex, page 1 picks a body-type template
 * and an avatar through tabs and centring scroll views, page 2 picks a weight class, and page 3
 * names the fighter. The CreateFighterScreenController on the same object supplies data, and its
 * UpdateViewFinished coroutine is started after each page is shown. The getters near the end
 * expose the choices. The sex chosen on page 0 filters the avatars that SetAvatars lays out. The
 * template name and scroll view chosen on page 1 decide which stats are shown and which avatar
 * name GetAvatarId resolves. UpdatePage1 clears that selection and unhooks the OnChange handlers
 * that LateActivateTab hooks, so a pass is expected to start from page one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;
using com.gardedex.mma.shared.model;
using System;

public class CreateFighterScreenView : View
{

    /// <summary>
    /// SetAvatars maps FEMALE to avatar Sex 1 and MALE to avatar Sex 0.
    /// </summary>
    public enum SEX {FEMALE, MALE}
    
    #region Members

    private CreateFighterScreenController _controller;

    private Gina _gina;

    [Header("FighterInfo")]
    [SerializeField]
    private UIInput _fighterName;

    /// <summary>
    /// Holds FEMALE, the first enum value, until OnSexChooseClick sets it, so GetChosenSex reports
    /// true before any choice is made.
    /// </summary>
    private SEX _chosenSex;

    /// <summary>
    /// Compared with FighterTemplateData.Name in GetFighterTemplateId; UpdatePage1 sets it back to
    /// null.
    /// </summary>
    private string _selectedTemplateName;

    [SerializeField]
    [Header("Prefabs")]
    private GameObject _avatarButtonPrefab;

    

    [Header("UIElements")]
    [SerializeField]
    private GameObject _femaleDescriptionPanel;
    [SerializeField]
    private GameObject _maleDescriptionPanel;
    /// <summary>
    /// Only the first entry is read, in SetAvatars.
    /// </summary>
    [SerializeField]
    private List<GameObject> _avatarsScroll;

    /// <summary>
    /// Indexes 0, 1 and 2 are the Ektomorph, Endomorph and Mezomorph scroll views, matching the
    /// switch in OnTemplateTabClick, so at least three entries are required.
    /// </summary>
    [SerializeField]
    private List<ScrollViewScaleCenteredChild> _scaleCenteredChild;
    [SerializeField]
    private ScrollViewScaleCenteredChild _weightClassScaleCenteredChild;

    /// <summary>
    /// Each tab's panelToActivate holds the avatar buttons that SetAvatars fills slot by slot.
    /// </summary>
    [SerializeField]
    private List<Tab> _tabs;
    /// <summary>
    /// Page roots indexed 0 to 3; UpdatePage3 and UpdatePage4 read index 3, so four pages are
    /// required.
    /// </summary>
    [SerializeField]
    private GameObject[] _pages;

    [SerializeField]
    private UILabel _descriptionLabel;

    [SerializeField]
    private GameObject _transparentBackground;
    [SerializeField]
    private GameObject _femaleTransparentBackground;
    [SerializeField]
    private GameObject _maleTransparentBackground;
    [SerializeField]
    private GameObject _tapToChooseLabel;

    [SerializeField]
    private UITexture _femaleIcon;
    [SerializeField]
    private UITexture _maleIcon;

    [Header("Buttons")]
    [SerializeField]
    private UIButton _page1NextButton;
    /// <summary>
    /// Applied only when the player already owns fighters; with none, UpdatePage1 always hides the
    /// page-one back button.
    /// </summary>
    [SerializeField]
    private bool enableBackButton = false;
    [SerializeField]
    private UIButton _page1BackButton;
    [SerializeField]
    private UIButton _createFighterButton;
    [SerializeField]
    private UIButton _backButton;
    
    [SerializeField]
    [Header("Controllers")]
    private StatListController _Page2Stats;
    [SerializeField]
    private StatListController _Page3Stats;
    [SerializeField]
    private TabulatorsBarController _tabulatorsBarController;
    [SerializeField]
    private WeightClassSelectionController _weightClassSelectionController;

    /// <summary>
    /// The scroll view whose centred child names the chosen avatar; OnChange copies its centred
    /// name onto the other template scroll views.
    /// </summary>
    private ScrollViewScaleCenteredChild _selectedTemplateScrollView;
    
    [SerializeField]
    [Header("Tutorials")]
    private TutorialStep _chooseSexTutorial;
    [SerializeField]
    private TutorialStep _chooseTypeTutorial;
    [SerializeField]
    private TutorialStep _weightClassTutorial;

    #endregion

    #region Private Methods
    private void Awake() {
        Init();
    }

    /// <summary>
    /// Hides every panel and page, shows page 0, and hides Next until a sex is picked; UpdateView
    /// calls it again, so each entry starts from this state.
    /// </summary>
    private void Init() {
        _controller = GetComponent<CreateFighterScreenController>();
    
        _femaleDescriptionPanel.SetActive(false);
        _maleDescriptionPanel.SetActive(false);
        _transparentBackground.SetActive(false);
        _femaleTransparentBackground.SetActive(false);
        _maleTransparentBackground.SetActive(false);
        _page1NextButton.gameObject.SetActive(false);

        for (int i = 0; i < _pages.Length; i++) {
            _pages[i].SetActive(false);
        }
        _pages[0].SetActive(true);

        _gina = Gina.Instance;
    }

    #endregion

    #region Events
    private void OnEnable() {

    }

    /// <summary>
    /// Centres every other template scroll view on the same object name. This works because
    /// SetAvatars gives slot k the same avatar name in every tab, so switching tabs keeps the same
    /// avatar in view.
    /// </summary>
    private void OnChange() {
        for (int i = 0; i < _scaleCenteredChild.Count; i++) {
            if (_scaleCenteredChild[i] == _selectedTemplateScrollView) continue;
            _scaleCenteredChild[i].CenterOnChild(_selectedTemplateScrollView.GetCenteredObjectName());
        }
    }

    private void Update() {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Registers this view as Gina's actualView and re-fetches the controller in case Awake has not
    /// run. It then resets through Init before starting the controller coroutine and showing page
    /// one.
    /// </summary>
    public override void UpdateView() {
        _gina.actualView = this;

        if (_controller == null)
            _controller = GetComponent<CreateFighterScreenController>();
        
        Init();

        GameData data = _controller.GetData();

        for (int i = 0; i < data.FighterTemplatesCount; i++) {
        }

        StartCoroutine(_controller.UpdateViewFinished());

        UpdatePage1();
    }

    /// <summary>
    /// Reads the clicked button from NGUI's UIButton.current. Its name picks the template name, the
    /// scroll-view index and the tabulator index, which is one higher, so EktomorphTab gives index
    /// 0 and bar tab 1. An unknown name keeps the previous selection but still refreshes the stats.
    /// </summary>
    public void OnTemplateTabClick() {
        GameObject senderButton = UIButton.current.gameObject;

        ActivateTab(senderButton.GetComponent<Tab>());

        switch (UIButton.current.name) {
            case "EktomorphTab":
                _selectedTemplateName = "Ektomorfik";
                _selectedTemplateScrollView = _scaleCenteredChild[0];
                _tabulatorsBarController.SetActiveTab(1);
                break;
            case "EndomorphTab":
                _selectedTemplateName = "Endomorfik";
                _selectedTemplateScrollView = _scaleCenteredChild[1];
                _tabulatorsBarController.SetActiveTab(2);
                break;
            case "MezomorphTab":
                _selectedTemplateName = "Mezomorfik";
                _selectedTemplateScrollView = _scaleCenteredChild[2];
                _tabulatorsBarController.SetActiveTab(3);
                break;
            default:
                break;
        }

        UpdatePage2Stats();
    }

    /// <summary>
    /// Enables the avatar selectors only under the activated tab's panel and disables them under
    /// every other tab; a tab not in _tabs leaves all of them disabled.
    /// </summary>
    public void ActivateTab(Tab tabToActivate) {
        foreach (Tab tab in _tabs) {
            if (tabToActivate == tab) {
                tabToActivate.ActivateTab(true);
                foreach (AvatarSelection avatar in tab.panelToActivate.transform.GetComponentsInChildren<AvatarSelection>()) {
                    avatar.Enable(true);
                }
            } else {
                tab.ActivateTab(false);
                foreach (AvatarSelection avatar in tab.panelToActivate.transform.GetComponentsInChildren<AvatarSelection>()) {
                    avatar.Enable(false);
                }

            }
        }
    }

    /// <summary>
    /// Swaps the icon textures so the chosen sex shows its pressed image and the other shows its
    /// normal one. A name containing neither word leaves the sex and icons unchanged but still
    /// reveals Next.
    /// </summary>
    public void OnSexChooseClick() {
        if (UIButton.current.name.Contains("Female")) {
          
            _descriptionLabel.text = Localization.Get("FEMALE_DESCRIPTION");
            _gina.SetTexture(_femaleIcon, LocalizationManager.SexSelectResourcesPath + "sex_select_female_pressed");
            _gina.SetTexture(_maleIcon, LocalizationManager.SexSelectResourcesPath + "sex_select_male");

            _chosenSex = SEX.FEMALE; 
        } else if (UIButton.current.name.Contains("Male")) {
    
            _descriptionLabel.text = Localization.Get("MALE_DESCRIPTION");
            _gina.SetTexture(_maleIcon, LocalizationManager.SexSelectResourcesPath + "sex_select_male_pressed");
            _gina.SetTexture(_femaleIcon, LocalizationManager.SexSelectResourcesPath + "sex_select_female");

            _chosenSex = SEX.MALE;
        }

        _page1NextButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Restores page one's initial look, with both icons visible, the description panels and
    /// backgrounds hidden, and the tap prompt shown; UpdatePage1 uses it as a reset.
    /// </summary>
    public void OnCancelSexChooseClick() {
        _maleIcon.gameObject.SetActive(true);
        _femaleIcon.gameObject.SetActive(true);

        _femaleDescriptionPanel.SetActive(false);
        _transparentBackground.SetActive(false);
        _femaleTransparentBackground.SetActive(false);
        _maleDescriptionPanel.SetActive(false);
        _transparentBackground.SetActive(false);
        _maleTransparentBackground.SetActive(false);

        _page1NextButton.gameObject.SetActive(false);
        _tapToChooseLabel.SetActive(true);
    }

    /// <summary>
    /// Defaults to the Ektomorph template and scroll view 0 so that stats and GetAvatarId have a
    /// selection before any tab click.
    /// </summary>
    public void UpdatePage2() {
        _selectedTemplateName = "Ektomorfik";
        _selectedTemplateScrollView = _scaleCenteredChild[0];

        _pages[1].SetActive(true);
        UpdatePage2View();
        _pages[0].SetActive(false);
        _pages[2].SetActive(false);

        // SetAvatarPosition runs after a few frames and LateActivateTab after 0.4 s, so both run
        // after the synchronous centring below.
        StartCoroutine(SetAvatarPosition());

        StartCoroutine(LateActivateTab(_tabs[0]));
        
        _tabulatorsBarController.SetActiveTab(1);

        _selectedTemplateScrollView.InstantCenterOn(null);
        _selectedTemplateScrollView.CreateBalls();

        // Plays only while the player's Tutorial flags lack the CreateFighter bit;
        // OnPage3NextClick sets that bit, so the tutorials stop after one pass past page 2.
        if (_chooseTypeTutorial != null && ((Tutorial.Tutorials)_gina.loggedPlayer.Tutorial & Tutorial.Tutorials.CreateFighter) != Tutorial.Tutorials.CreateFighter)
            _chooseTypeTutorial.PlayTutorial();
    }

    public void UpdatePage3() {
        _pages[0].SetActive(false);
        _pages[1].SetActive(false);
        _pages[2].SetActive(true);
        _pages[3].SetActive(false);
        // Initialises the weight-class controller before its scroll view is centred and its balls
        // are built.
        _weightClassSelectionController.Init();

        StartCoroutine(_controller.UpdateViewFinished());

        _weightClassScaleCenteredChild.InstantCenterOn(null);
        _weightClassScaleCenteredChild.CreateBalls();

        if (_weightClassTutorial != null && ((Tutorial.Tutorials)_gina.loggedPlayer.Tutorial & Tutorial.Tutorials.CreateFighter) != Tutorial.Tutorials.CreateFighter)
            _weightClassTutorial.PlayTutorial();
    }

    public void UpdatePage4() {
        _pages[0].SetActive(false);
        _pages[1].SetActive(false);
        _pages[2].SetActive(false);
        _pages[3].SetActive(true);
        
        // Pre-fills the name field with a localized placeholder that GetFighterName returns unless
        // it is edited.
        _fighterName.value = Localization.Get("TEMP_name_01");
      
        StartCoroutine(_controller.UpdateViewFinished());
    }

    /// <summary>
    /// Waits two frames so the scroll views see the buttons toggled by SetAvatars, then rebuilds
    /// their child lists and centres each on its leftmost child before activating the first tab one
    /// frame later.
    /// </summary>
    IEnumerator SetAvatarPosition() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < _scaleCenteredChild.Count; i++) {
            _scaleCenteredChild[i].UpdateChildList();
            _scaleCenteredChild[i].CenterOnMostLeftChild();
        }

        yield return new WaitForEndOfFrame();

        ActivateTab(_tabs[0]);
    }

    /// <summary>
    /// OnChange is hooked only here, after the delay, and UpdatePage1 unhooks it, so each subscribe
    /// is paired with that reset.
    /// </summary>
    IEnumerator LateActivateTab(Tab tab) {
        yield return new WaitForSeconds(0.4f);

        _scaleCenteredChild[0].onChange += OnChange;
        _scaleCenteredChild[1].onChange += OnChange;
        _scaleCenteredChild[2].onChange += OnChange;

        ActivateTab(tab);

        StartCoroutine(_controller.UpdateViewFinished());
    }

    public void OnPage2NextClick() {
        _pages[1].SetActive(false);
        _pages[2].SetActive(true);
    }

    public void OnPage3NextClick() {
        _pages[2].SetActive(false);
        _pages[3].SetActive(true);

        // Sets the CreateFighter tutorial bit that the tutorial checks test.
        _gina.tutorial.Set(Tutorial.Tutorials.CreateFighter);
    }

    public void UpdatePage2View() {
        UpdatePage2Stats();
        SetAvatars();
    }

    /// <summary>
    /// For each avatar of the chosen sex, fills the same child slot in every tab panel. Each panel
    /// therefore needs at least as many children as there are matching avatars, because GetChild
    /// throws when the index is out of range.
    /// </summary>
    private void SetAvatars() {
        GameData data = _gina.GameData;

        int avatarsCount = 0;
        for (int i = 0; i < data.AvatarsCount; i++) {
            AvatarData avatar = data.GetAvatarByIdx(i);

            if ((_chosenSex == SEX.FEMALE && avatar.Sex == 1) || (_chosenSex == SEX.MALE && avatar.Sex == 0)) {
                for (int j = 0; j < _tabs.Count; j++) {
                    Transform button = _tabs[j].panelToActivate.transform.GetChild(avatarsCount);
                    NGUITools.SetActive(button.gameObject, true);
                    UITexture photo = button.GetChild(0).GetComponent<UITexture>();
                    button.name = avatar.Name;
                    photo.name = avatar.Name;

                    // The path is the prefix, the avatar id, an underscore and the first four
                    // lowercased letters of the tab name, so avatar 5 on tab "EktomorphTab" gives
                    // prefix + "5_ekto".
                    string photoPath = LocalizationManager.avatarIconNamePrefix + avatar.AvatarId.ToString();

                    string tabType = _tabs[j].name.Substring(0, 4).ToLower();
                    photoPath += "_" + tabType;

                    _gina.SetTexture(photo, LocalizationManager.avatarResourcesPath + photoPath);

                    // If no texture loaded, falls back to the id-1 image for female or the id-0
                    // image for male, with the same tab suffix.
                    if (photo.mainTexture == null) {
                        if (_chosenSex == SEX.FEMALE) {
                            _gina.SetTexture(photo, LocalizationManager.avatarResourcesPath + LocalizationManager.avatarIconNamePrefix + "1_" + tabType.Substring(0, 4)); 
                        } else {
                            _gina.SetTexture(photo, LocalizationManager.avatarResourcesPath + LocalizationManager.avatarIconNamePrefix + "0_" + tabType.Substring(0, 4));
                        }
                    }

                    // Matches the widget's aspect ratio to the loaded image, so a 256×512 texture
                    // gives 0.5.
                    if (photo.mainTexture != null) {
                        float aspectRatio = (float) photo.mainTexture.width / (float) photo.mainTexture.height;
                        photo.aspectRatio = aspectRatio;
                    }
                }
                avatarsCount++;
            }
        }

        // Make the extend avatars not active by default
        for (int i = 0; i < _tabs.Count; i++) {
            // Hides slots beyond the filled count so that buttons filled in an earlier pass for
            // the other sex stay hidden.
            for (int j = avatarsCount; j < _tabs[i].panelToActivate.transform.childCount; j++) {
                NGUITools.SetActive(_tabs[i].panelToActivate.transform.GetChild(j).gameObject, false);
            }
        }

        _avatarsScroll[0].GetComponent<ScrollViewScaleCenteredChild>().CreateBalls();
        _avatarsScroll[0].GetComponent<ScrollViewScaleCenteredChild>().InstantCenterOn(null);
    }

    /// <summary>
    /// Uses the template id minus one as the list index, so id 1 reads index 0; this assumes ids
    /// start at 1 in list order.
    /// </summary>
    private void UpdatePage2Stats() {
        GameData data = _gina.GameData;

        int templateIdx = GetFighterTemplateId() - 1;

        FighterTemplateData template = data.GetFighterTemplateByIdx(templateIdx);

        _Page2Stats.UpdateStatBars(template);
      
    }

    private void UpdatePage3Stats() {
    }

    /// <summary>
    /// Shows the offset from a base of 200, drawing (200 + value) × 2 out of 1000. For example, +50
    /// fills 500/1000 with green "+50", −50 fills 300 with red "-50", and 0 fills 400 with white
    /// "0".
    /// </summary>
    private void SetStatBarValue(StatisticBar statBar, int value) {
        int statBase = 200;
        string valueText = "0";

        statBar.SetTextColor(Color.white);
        if (value > 0) {
            valueText = "+" + value;
            statBar.SetTextColor(Color.green);
        } else if (value < 0) {
            valueText = value.ToString();
            statBar.SetTextColor(Color.red);
        }

        statBar.SetValue((statBase + value) * 2, 1000f);
        statBar.SetValueText(valueText);
    }

    /// <summary>
    /// Unlike SetStatBarValue, this does not double the value: attack −30 fills 170/1000 with red
    /// "-30", and defence +20 fills 220 with green "+20".
    /// </summary>
    private void SetDoubleStatBarValue(DoubleStatisticBar statBar, int attackValue, int defenseValue) {
        int statBase = 200;

        string attackValueText = "0", defenseValueText = "0";

        statBar.SetAttackTextColor(Color.white);
        statBar.SetDefenseTextColor(Color.white);

        if (attackValue > 0) {
            attackValueText = "+" + attackValue;
            statBar.SetAttackTextColor(Color.green);
        } else if (attackValue < 0) {
            attackValueText = attackValue.ToString();
            statBar.SetAttackTextColor(Color.red);
        }

        if (defenseValue > 0) {
            defenseValueText = "+" + defenseValue;
            statBar.SetDefenseTextColor(Color.green);
        } else if (defenseValue < 0) {
            defenseValueText = defenseValue.ToString();
            statBar.SetDefenseTextColor(Color.red);
        }

        statBar.SetAttackValue(statBase + attackValue, 1000f);
        statBar.SetAttackValueText(attackValueText);

        statBar.SetDefenseValue(statBase + defenseValue, 1000f);
        statBar.SetDefenseValueText(defenseValueText);
    }

    public string GetFighterName() {
        return _fighterName.value;
    }

    public int GetWeightClassId() {
        return _weightClassSelectionController.SelectedWeightClassId;
    }

    /// <summary>
    /// Linear search by name that returns the first match's TemplateId, or 0 when nothing matches
    /// or the name is null.
    /// </summary>
    public int GetFighterTemplateId() {
        GameData data = _gina.GameData;

        for(int i = 0; i < data.FighterTemplatesCount; i++) {
            if (data.GetFighterTemplateByIdx(i).Name == _selectedTemplateName)
                return data.GetFighterTemplateByIdx(i).TemplateId;
        }

        return 0;
    }

    /// <summary>
    /// Resolves the avatar by the name of the centred button, which SetAvatars set to the avatar
    /// name. The last match wins, and 0 means not found.
    /// </summary>
    public int GetAvatarId() {
        GameData data = _gina.GameData;

        string avatarToCheck = _selectedTemplateScrollView.GetCenteredObjectName(); 

        int id = 0;

        for (int i = 0; i < data.AvatarsCount; i++) {
            if (data.GetAvatarByIdx(i).Name == avatarToCheck) {
                id = data.GetAvatarByIdx(i).AvatarId;
            }
        }
        
        return id;
    }

    public void UpdatePage1() {
        OnCancelSexChooseClick();

        // A player with no fighters cannot go back from page one.
        if (_gina.loggedPlayer.FightersCount == 0) {
            NGUITools.SetActive(_page1BackButton.gameObject, false);
        } else {
            NGUITools.SetActive(_page1BackButton.gameObject, enableBackButton);
        }
        
        // Removes the OnChange subscriptions added by LateActivateTab and resets each template
        // scroll view before a new pass.
        for(int i=0;i<_scaleCenteredChild.Count;i++){
      	  _scaleCenteredChild[i].onChange -= OnChange;
      	  _scaleCenteredChild[i].Reset();
        }
        CheckTutorials();

        _selectedTemplateName = null;
        _selectedTemplateScrollView = null;

        _pages[2].SetActive(false);
        _pages[1].SetActive(false);
        _pages[0].SetActive(true);

        StartCoroutine(_controller.UpdateViewFinished());
    }
    #endregion
    
    #region InputLock

    /// <summary>
    /// Disables the page-one Next button, the backdrop button, the create and back buttons and the
    /// name input together while input is locked.
    /// </summary>
    public override void LockInput(bool lockInput) {
        _page1NextButton.isEnabled = !lockInput;
        _transparentBackground.GetComponent<UIButton>().isEnabled = !lockInput;
        _createFighterButton.isEnabled = !lockInput;
        _backButton.isEnabled = !lockInput;
        _fighterName.enabled = !lockInput;
    }
    #endregion

    #region Tutorials

    /// <summary>
    /// Plays the sex-choice tutorial under the same flag check as CheckTutorials; the display and
    /// tutorial arguments are not read.
    /// </summary>
    public override void OnTutorial(bool display, Tutorial.Tutorials tutorial) {
        if (_chooseSexTutorial != null && ((Tutorial.Tutorials)_gina.loggedPlayer.Tutorial & Tutorial.Tutorials.CreateFighter) != Tutorial.Tutorials.CreateFighter)
            _chooseSexTutorial.PlayTutorial();
    }

    public void CheckTutorials() {
        if (_chooseSexTutorial != null && ((Tutorial.Tutorials)_gina.loggedPlayer.Tutorial & Tutorial.Tutorials.CreateFighter) != Tutorial.Tutorials.CreateFighter)
            _chooseSexTutorial.PlayTutorial();
    }
    #endregion

    #region Disable
    /// <summary>
    /// Clears the photo texture in every avatar slot of every tab, then calls
    /// Resources.UnloadUnusedAssets so the textures loaded by SetAvatars can be released.
    /// </summary>
    public void OnDisable() {
        foreach (Tab tab in _tabs) {
            for (int j = 0; j < tab.panelToActivate.transform.childCount; j++) {
                Transform button = tab.panelToActivate.cachedTransform.GetChild(j);
                UITexture photo = button.GetChild(0).GetComponent<UITexture>();

                if (photo != null)
                    photo.mainTexture = null;
            }
        }
        Resources.UnloadUnusedAssets();
    }
    #endregion
    
    #region Getters

    /// <summary>
    /// True means female.
    /// </summary>
    public bool GetChosenSex()
    {
        if (_chosenSex == SEX.FEMALE)
            return true;
        else
            return false;
    }
    #endregion
}
