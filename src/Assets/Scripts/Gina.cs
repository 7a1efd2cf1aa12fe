/*
 * Holds the shared client session in one scene object: the logged-in player, the game data, the
 * selected fighter and the trainings available to it, along with helpers that pick avatar sprites,
 * load textures and resize NGUI widgets. Awake calls Init, which gets the ConnectionManager, wires
 * error display to the Root MainScene, prepares atlases, merchandise branding and settings, and
 * opens the start screen. While the update timer is active, Update sends an IdleRequest every
 * timerInterval seconds through UpdateFighters, and OnUpdateFighterInfoHandler copies the reply
 * into loggedPlayer and refreshes the main scene. OnApplicationPause stops that timer and game
 * time in the background, then logs in again and restarts it on resume.
 */
using AOT;
using com.gardedex.mma.shared.communication;
using com.gardedex.mma.shared.communication.action;
using com.gardedex.mma.shared.communication.data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class Gina : MonoBehaviour {
    public static string M1LogoSpriteName = "m1_logo";
    public static string MmaLogoSpriteName = "mma_logo";
    /// <summary>
    /// PlayerPrefs keys where SetLogonPlayerPrefs stores the guest credentials; GetUsableLoginData,
    /// GetUseableLogin and GetUseablePassword read them back whenever login is empty.
    /// </summary>
    public static string GuestLoginPrefsKey = "GuestLogin";
    public static string GuestPassPrefsKey = "GuestPass";
    public static string TimeoutText = "Timed out after";

    /// <summary>
    /// Filled lazily by GetInstance and reused afterwards; padlock serializes that first lookup.
    /// </summary>
    private static Gina instance = null;
    private static readonly object padlock = new object();
    /// <summary>
    /// Whether this is empty decides the credential source: the in-memory login and password, or
    /// the guest pair in PlayerPrefs.
    /// </summary>
    public string login {
        get { return _login; }
        set { _login = value; }
    }
    public static Gina Instance {
        get {
            return GetInstance();
        }
    }

    public Gina() {
    }
    /// <summary>
    /// Selects the branding in SetMerchandise: LorsaRen uses the "premium_coin" sprite and the M1
    /// logo; the other value uses "premium_coin_no_M1" and the MMA logo.
    /// </summary>
    public enum Merchandise {
        LorsaRen,
        MelreTix,
    }

    public com.gardedex.mma.shared.data.GameData.Language language;

    /// <summary>
    /// Guard that lets TestStoreManagerInit call storeManager.Init at most once.
    /// </summary>
    private bool storeExist;

    public float gameVersion;
    ConnectionManager _cm;

    public com.gardedex.mma.shared.data.PlayerData loggedPlayer = null;

    private com.gardedex.mma.shared.data.GameData _gameData = new com.gardedex.mma.shared.data.GameData();
    public com.gardedex.mma.shared.data.GameData GameData {
        get { return _gameData; }
        set { _gameData = value; }
    }

    [Header("Merchandise")]
    public Merchandise OurMerchandise = Merchandise.LorsaRen;
    [SerializeField] private UISprite MerchandiseLogo = null;
    [SerializeField] private UISprite[] CashSprites = null;

    /// <summary>
    /// Fighters keyed by id; AddFighter keeps the first entry for an id.
    /// </summary>
    Dictionary<string, com.gardedex.mma.shared.data.FighterData> _fighters = new Dictionary<string, com.gardedex.mma.shared.data.FighterData>();

    private string _login = null;
    private com.gardedex.mma.shared.data.GymData _highestLvlGym = null;
    public com.gardedex.mma.shared.data.GymData highestLvlGym {
        get { return _highestLvlGym; }
        set { _highestLvlGym = value; }
    }
    private com.gardedex.mma.shared.data.FighterData _selectedFighter = null;
    public com.gardedex.mma.shared.data.FighterData selectedFighter {
        get { return _selectedFighter; }
        set { _selectedFighter = value; }
    }
    public List<com.gardedex.mma.shared.data.TrainingData> availableTrainings = new List<com.gardedex.mma.shared.data.TrainingData>();
    /// <summary>
    /// Mirrors availableTrainings keyed by TrainingId; both are cleared and rebuilt together by
    /// GetTrainingsFromGameData and SetTrainingCollection.
    /// </summary>
    public Dictionary<int, com.gardedex.mma.shared.data.TrainingData> availableTrainingsDict = new Dictionary<int, com.gardedex.mma.shared.data.TrainingData>();
    public int selectedFighterLevel = 0;
    public int selectedFighterLeague = 0;
    public View actualView = null;
    public View lastView = null;
    public SoundManager soundManager;
    public AtlasManager atlasManager;
    public StoreManager storeManager;
    public GameObject errorPanel;
    public Tutorial tutorial;
    public MainScene mainScene;
    public bool SkipAllTutorials = false;
    public bool IsShortLog;
	public ShopItemData[] tempShopItems = null;
    public bool testNewScreen = false;
    public delegate void ShowError(string message, int buttonMask = ErrorScreenController.BUTTON_OK, ErrorScreenController.OnButtonClick onOk = null, ErrorScreenController.OnButtonClick onCancel = null, ErrorScreenController.OnButtonClick onRetry = null);
    /// <summary>
    /// Stays null until Init assigns MainScene.ShowErrorMessage; Awake uses that null to decide
    /// whether Init still has to run.
    /// </summary>
    public ShowError showError = null;
    public InternetConnectionChecker internetChecker;
    /// <summary>
    /// Seconds accumulated while isUpdateTimerActive; it holds its value while the timer is
    /// inactive.
    /// </summary>
    float timerValue = 0.0f;
    [SerializeField] private float timerInterval = 15.0f;
    public bool isUpdateTimerActive = false;
    public bool applicationInBackground = false;
    int MMADebugInt = 0;

    #region FPS DEBUG

    public float FPSupdateInterval = 0.5f;
    private float FPSaccum = 0.0f;
    private int FPSframes = 0;
    /// <summary>
    /// Seconds left in the current FPS averaging window; ShowFPS resets it to FPSupdateInterval
    /// after each readout.
    /// </summary>
    private float FPStimeleft = 0.0f;
    private bool _indicator = false;
	public SocialManager social;

    /// <summary>
    /// FPS Debug Stuff!
    /// </summary>
    [SerializeField] UILabel FPSDebugLabel = null;

    #endregion

    #region Parameters

    public float loginTime;
    public string password = string.Empty;
    public string email = string.Empty;
    #endregion

    #region Parameters

    public UILabel MMADebugLabel = null;
    public GameObject MMADebugPanel = null;

    [ContextMenu("Print tutorial status")]
    public void PrintTurorialStatus() {
    }
    /// <summary>
    /// Builds a pipe-delimited table headed by the selected fighter's name, with one row per
    /// fighter of the logged player (energy, time, health, level, name); selectedFighter and
    /// loggedPlayer must be set.
    /// </summary>
    [ContextMenu("PrintFighters")]
    public void MMADebugPrintFighters() {
        string text = String.Empty;
        text += @"|||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||" + System.Environment.NewLine;
        text += @"||||||||||||||||||||| sel fighter=>||||| " + selectedFighter.Name + @" |||||||||||||||||||||||||||" + System.Environment.NewLine;
        text += @"|||||||||||||||||||||| ENERGY || Time || Health || Level || NAME ||||||||||||||||||||||||||||||||||||||||" + System.Environment.NewLine;
        foreach (var f in loggedPlayer.GetFighters()) {
            text +=
                 @" ||||||||||||||||||" + f.Energy +
                 "|" + f.Time + "|" + f.Health + "|" + f.Level + "|" + f.Name +
                 @"||||||||||" + System.Environment.NewLine;
        }
    }

    #endregion

    /// <summary>
    /// On the first call, finds the object tagged "Gina", falls back to the object named
    /// "Gina(Singleton)", and caches its Gina component; later calls return the cache. If neither
    /// lookup finds an object, GetComponent is called on null and throws.
    /// </summary>
    public static Gina GetInstance() {
        lock (padlock) {
            if (instance == null) {
                GameObject ginaObject = GameObject.FindGameObjectWithTag("Gina");
                if (ginaObject == null) {
                    ginaObject = GameObject.Find("Gina(Singleton)");
                }
                instance = ginaObject.GetComponent<Gina>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Duplicate ids are ignored, so the first FighterData registered under an id is kept.
    /// </summary>
    public void AddFighter(string fighterId, com.gardedex.mma.shared.data.FighterData fighterData) {
        if (!_fighters.ContainsKey(fighterId)) {
            _fighters.Add(fighterId, fighterData);
        }
    }

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    public com.gardedex.mma.shared.data.FighterData GetFighter(string fighterId) {
        return _fighters[fighterId];
    }

    /// <summary>
    /// Our merchandise stuff
    /// </summary>
    #region Merchandise

    public void SetMerchandise(Merchandise merchandise) {
        // The transition view is switched first, then the currency sprites and logo; mainScene,
        // CashSprites and MerchandiseLogo must all be assigned.
        TransitionPanelScreenView transitionView = (TransitionPanelScreenView)mainScene.TransitionPanelScreenController.GetView();
        transitionView.SwitchMerchandise(merchandise);
        if (merchandise == Merchandise.LorsaRen) {
            foreach (var v in CashSprites) {
                v.spriteName = "premium_coin";
            }
            MerchandiseLogo.spriteName = M1LogoSpriteName;

        } else {
            foreach (var v in CashSprites) {
                v.spriteName = "premium_coin_no_M1";
            }
            MerchandiseLogo.spriteName = MmaLogoSpriteName;
            // Only the non-LorsaRen branch sets the pressed sprite of the logo's parent UIButton.
            MerchandiseLogo.transform.parent.gameObject.GetComponent<UIButton>().pressedSprite = MmaLogoSpriteName;
        }
    }

    #endregion

    /// <summary>
    /// Returns the 1-based position of tabClicked, or 0 when it is absent; if it appears more than
    /// once, the last match wins. Example: tabs [A, B, C] with B clicked gives 2.
    /// </summary>
    public static int GetSelectedTabNumber(Tab tabClicked, List<Tab> _tabs) {
        int numer = 1;
        int selected = 0;
        foreach (var tab in _tabs) {
            if (tab == tabClicked) {
                selected = numer;
            }
            ++numer;
        }
        return selected;
    }

    public static int GetSelectedTabNumber(Tab tabClicked, Tab[] _tabs) {
        int numer = 1;
        int selected = 0;
        foreach (var tab in _tabs) {
            if (tab == tabClicked) {
                selected = numer;
            }
            ++numer;
        }
        return selected;
    }

    /// <summary>
    /// True as soon as any fighter of the logged player has Level of at least minLevel; false when
    /// the player has no fighters. loggedPlayer must be set.
    /// </summary>
    public static bool CheckifLevelReached(int minLevel) {
        bool v = false;
        Gina gina = Gina.GetInstance();
        foreach (var fighter in gina.loggedPlayer.GetFighters()) {
            if (fighter.Level >= minLevel) {
                v = true;
            }
        }
        return v;
    }

    public void ShowConsole() {
    }

    public void MMADebugLog(string text) {
        // Prepends, so the newest line is shown at the top of the label.
        MMADebugLabel.text = text + "\n" + MMADebugLabel.text;
    }

    void Start() {

    }
    public void Init() {
        // Keeps one Gina by comparing this component with the singleton resolved through
        // GetInstance and destroying this one when they differ.
        if (this != Instance) {
            Destroy(this);
        }
        _cm = ConnectionManager.GetInstance();
        // Once this is assigned, a later Awake on this component will not call Init again.
        showError = GameObject.Find("Root").GetComponent<MainScene>().ShowErrorMessage;
        // Starts the first FPS averaging window.
        FPStimeleft = FPSupdateInterval;
        
        atlasManager.Init();
        // testNewScreen skips the merchandise branding and the stored settings.
        if (!testNewScreen) {
            SetMerchandise(OurMerchandise);
            LoadSettings();
        }
        mainScene.GoToStartScreen();

    }
    public void TestStoreManagerInit() {
        if (storeManager != null && !storeExist) {
            storeManager.Init();
            storeExist = true;
        }
    }

    void Awake() {

        // Init runs here only if nothing has already set showError.
        if (showError == null) {
            Init();
        }
    }
    public StartScreenController GetStartScreenController() {
        return mainScene.GetStartScreenController();
    }

    /// <summary>
    /// Pads every sprite in the Resources "Avatars" atlases to a 640x1400 frame anchored at the
    /// top-left, with zero left and top padding. Example: a 500x1200 sprite gets right padding 140
    /// and bottom padding 200. A sprite larger than the frame gets negative padding.
    /// </summary>
    private void SetProperAvatarPadding() {
        UnityEngine.Object[] atlasList = Resources.LoadAll("Avatars", typeof(UIAtlas));
        for (int i = 0; i < atlasList.Length; i++) {
            UIAtlas atlas = atlasList[i] as UIAtlas;
            foreach (UISpriteData spriteData in atlas.spriteList) {
                spriteData.paddingLeft = 0;
                spriteData.paddingTop = 0;
                spriteData.paddingRight = 640 - spriteData.width;
                spriteData.paddingBottom = 1400 - spriteData.height;
                // NGUI's SetPadding takes left, bottom, right, top, so this call matches the four
                // fields set above.
                spriteData.SetPadding(0, 1400 - spriteData.height, 640 - spriteData.width, 0);
            }
        }
    }

    void Update() {
        if (isUpdateTimerActive) {
            timerValue += Time.deltaTime;
        }

        // Because timerValue only grows while the timer is active, this fires at most once per
        // timerInterval of active time and then restarts the count.
        if (timerValue > timerInterval) {
            timerValue = 0;
            UpdateFighters();
            MMADebugInt++;
        }

        // The FPS readout is computed only when a label is assigned.
        if (FPSDebugLabel != null) {
            ShowFPS();
        }
    }

    bool _MMADebugTouch = false;
    private string MMADebug1;
    private string MMADebug2;
    /// <summary>
    /// Toggles the debug panel on a three-finger touch or the Space key. _MMADebugTouch latches
    /// until the input is released, so one press toggles only once. While the panel is visible, the
    /// label is overwritten each call with the connection state and system language.
    /// </summary>
    void CheckMMADebugInfo() {
        if (Input.touchCount == 3 || Input.GetKeyDown(KeyCode.Space)) {
            if (!_MMADebugTouch) {
                NGUITools.SetActive(MMADebugPanel, !MMADebugPanel.activeSelf);
                _MMADebugTouch = true;
            }
        } else {
            _MMADebugTouch = false;
        }
        if (MMADebugPanel.activeSelf) {
            MMADebugLabel.text = "Connected: " + _cm.serverConnector.isConnected + "\nConnecting: " + _cm.GetActualConnectionStatus() + "\n" + Application.systemLanguage.ToString();
        }

    }
    /// <summary>
    /// With no argument, picks the gym with the highest Level among the player's gyms whose Count
    /// is above zero. Because the comparison is strict, ties keep the gym with the lowest index,
    /// and the result stays null if no gym qualifies. A given gym is used as is.
    /// </summary>
    public void SetHighestLvlGym(com.gardedex.mma.shared.data.GymData newGym = null) {
        _highestLvlGym = null;
        if (newGym == null) {
            for (int i = 0; i < loggedPlayer.GymsCount; i++) {
                com.gardedex.mma.shared.data.GymData gym = loggedPlayer.GetGymByIdx(i);
                if (gym.Count > 0) {
                    if (_highestLvlGym == null) {
                        _highestLvlGym = gym;
                    } else {
                        if (_highestLvlGym.Level < gym.Level) {
                            _highestLvlGym = gym;
                        }
                    }
                }
            }
        } else {
            _highestLvlGym = newGym;
        }
    }

    void ShowFPS() {
        FPStimeleft -= Time.deltaTime;
        // Adds one instantaneous frame rate, scaled by timeScale, per frame; the window average is
        // the sum divided by the frame count.
        FPSaccum += Time.timeScale / Time.deltaTime;
        ++FPSframes;

        // Example: 30 frames at deltaTime 1/60 and timeScale 1 sum to 1800, giving 60.00 FPS in
        // green. Below 10 is red, below 30 is yellow.
        if (FPStimeleft <= 0.0) {
            float fps = FPSaccum / FPSframes;
            string format = System.String.Format("{0:F2} FPS", fps);
            FPSDebugLabel.text = format;

            if (fps < 10) {
                FPSDebugLabel.color = Color.red;
            } else {
                if (fps < 30) {
                    FPSDebugLabel.color = Color.yellow;
                } else {
                    FPSDebugLabel.color = Color.green;
                }
            }
            FPStimeleft = FPSupdateInterval;
            FPSaccum = 0.0f;
            FPSframes = 0;
        }
    }
    public void UpdateFighters() {
        // Sends a request only while connected with internet access and with a logged player who
        // owns at least one fighter. The reply arrives later in OnUpdateFighterInfoHandler.
        if (!_cm.connectionLost && _cm.internetAccess && loggedPlayer != null) {
            int count = loggedPlayer.FightersCount;
            if (count > 0) {
                IdleRequest request = new IdleRequest(loggedPlayer.PlayerId);
                _cm.RequestAction(request, new ActionRequest.OnFinish(OnUpdateFighterInfoHandler));
            }
        }
    }

    public void OnUpdateFighterInfoHandler(ActionRequest action, RequestResponse response) {
        string add_money = PlayerPrefs.GetString("SHOULD_ADD_MONEY");
        if (add_money != null && add_money != string.Empty) {
        }
        if (response.IsOK) {
            // The response is expected to be an IdleResponse; the "as" cast gives null otherwise.
            IdleResponse baR = response as IdleResponse;
            com.gardedex.mma.shared.data.IdleData idleData = baR.IdleData;

            // Called before the per-fighter GetIdleFighterDataFromDict lookups in the loop below.
            idleData.SetIdleFighterDictionary();
            for (int i = 0; i < loggedPlayer.FightersCount; i++) {
                var fighter = loggedPlayer.GetFighterByIdx(i);
                fighter.CopyValuesFrom(idleData.GetIdleFighterDataFromDict(fighter.FighterId));
            }
            // Cash and messages are replaced wholesale by the server values before the UI refresh
            // for the selected fighter.
            loggedPlayer.BaseCash = idleData.BaseCash;
            loggedPlayer.PremiumCash = idleData.PremiumCash;
            loggedPlayer.MessagesCollection = idleData.MessagesCollection;
            mainScene.UpdateFighterInfo(selectedFighter);
        } else {

        }
    }

    /// <summary>
    /// Builds avatarIconNamePrefix + AvatarId + "_" + the first four letters, lowercased, of the
    /// name of the fighter template whose TemplateId matches (the last match wins). Example:
    /// AvatarId 3 with template "Boxer" gives "Avatar_3_boxe". Substring throws when the name has
    /// fewer than four characters, including when no template matches and the name stays empty.
    /// </summary>
    public string GetAvatarSpriteName(com.gardedex.mma.shared.data.FighterData fd) {
        string name = LocalizationManager.avatarIconNamePrefix;
        name += fd.AvatarId;
        string fighterName = string.Empty;
        for (int j = 0; j < GameData.FighterTemplatesCount; j++) {
            if (GameData.GetFighterTemplateByIdx(j).TemplateId == fd.TemplateId) {
                fighterName = GameData.GetFighterTemplateByIdx(j).Name;
            }
        }
        fighterName = fighterName.Substring(0, 4).ToLower();
        name += "_" + fighterName;
        return name;
    }

    /// <summary>
    /// Loads every UIAtlas under Resources "Avatars" and assigns the first one for which
    /// GetListOfSprites(name) returns anything; if none does, the sprite is left unchanged.
    /// </summary>
    public void SetAvatar(UISprite avatarSprite, com.gardedex.mma.shared.data.FighterData fd) {
        string name = GetAvatarSpriteName(fd);
        bool spriteFinded = false;
        UnityEngine.Object[] atlasList = Resources.LoadAll("Avatars", typeof(UIAtlas));
        for (int i = 0; i < atlasList.Length; i++) {
            UIAtlas atlasTemp = atlasList[i] as UIAtlas;
            if (atlasTemp.GetListOfSprites(name).size > 0) {
                avatarSprite.atlas = atlasTemp;
                avatarSprite.spriteName = name;
                spriteFinded = true;
                break;
            }
        }
    }
    public void SetAvatar(UITexture avatarTexture, com.gardedex.mma.shared.data.FighterData fd, int maxHeight = 0) {
        string name = GetAvatarSpriteName(fd);
        name = LocalizationManager.avatarResourcesPath + name;
        // Resources.Load returns null for a missing asset, and the "as" cast gives null for a
        // non-texture, so in either case the widget ends up with no texture.
        UnityEngine.Object avatarObject = Resources.Load(name);
        Texture avatarTextureTemp = avatarObject as Texture;
        avatarTexture.mainTexture = avatarTextureTemp;
    }
    public void SetAvatar(UITexture avatarTexture, string avatarName) {
        // An empty name clears the texture instead of loading anything.
        if (avatarName != string.Empty) {
            avatarName = LocalizationManager.avatarResourcesPath + avatarName;
            UnityEngine.Object avatarObject = Resources.Load(avatarName);
            Texture avatarTextureTemp = avatarObject as Texture;
            avatarTexture.mainTexture = avatarTextureTemp;
        } else {
            avatarTexture.mainTexture = null;
        }
    }
    /// <summary>
    /// Takes a complete path under Resources rather than a name under avatarResourcesPath; an empty
    /// path clears the texture.
    /// </summary>
    public void SetTexture(UITexture texture, string textureFullPath) {
        if (textureFullPath != string.Empty) {
            UnityEngine.Object textureObject = Resources.Load(textureFullPath);
            Texture textureTemp = textureObject as Texture;
            texture.mainTexture = textureTemp;
        } else {
            texture.mainTexture = null;
        }
    }
    /// <summary>
    /// Sizes the widget to its atlas sprite's width and height before MakePixelPerfect.
    /// </summary>
    void SetAvatarSize(UISprite avatarSprite) {
        UISpriteData sd = avatarSprite.GetAtlasSprite();
        avatarSprite.width = sd.width;
        avatarSprite.height = sd.height;
        avatarSprite.SetDimensions(avatarSprite.width, avatarSprite.height);
        avatarSprite.MakePixelPerfect();
    }
    public void SetAvatar(UISprite avatarSprite, string avatarName) {
        bool spriteFinded = false;
        UnityEngine.Object[] atlasList = Resources.LoadAll("Avatars", typeof(UIAtlas));
        for (int i = 0; i < atlasList.Length; i++) {
            UIAtlas atlasTemp = atlasList[i] as UIAtlas;
            if (atlasTemp.GetListOfSprites(avatarName).size > 0) {
                avatarSprite.atlas = atlasTemp;
                avatarSprite.spriteName = avatarName;
                spriteFinded = true;
                break;
            }
        }
    }
    /// <summary>
    /// Rebuilds the training lists from _highestLvlGym and the selected fighter's trainings;
    /// SetHighestLvlGym must have set a gym first, because SetTrainingCollection reads its GymId.
    /// </summary>
    internal void UpdateTrainingCollection(bool gymOnly = false) {
        SetTrainingCollection(_highestLvlGym, selectedFighter.Trainings);
    }

    /// <summary>
    /// Keeps the game-data trainings whose ids appear in the selected fighter's list, in game-data
    /// order. A repeated id in the fighter's list adds the training to the list again but to the
    /// dictionary only once.
    /// </summary>
    public void GetTrainingsFromGameData() {
        availableTrainings.Clear();
        availableTrainingsDict.Clear();

        // Pick only those trainings that are included on selected fighter's list of trainings
        foreach (var rT in _gameData.Trainings.Trainings) {
            foreach (int fighterTraining in selectedFighter.Trainings) {
                if (fighterTraining == rT.TrainingId) {
                    availableTrainings.Add(rT);

                    if (!availableTrainingsDict.ContainsValue(rT)) {
                        availableTrainingsDict.Add(rT.TrainingId, rT);
                    }
                }
            }
        }
    }

    /// <summary>
    /// First collects the training ids of game-data gyms at indexes 0 through GymId - 1, capped at
    /// GymsCount; for example, GymId 3 takes gyms 0, 1 and 2. Each game-data training is then
    /// included if either the player's list or those gyms contain it. The result keeps game-data
    /// order, and the dictionary checks stop the gym pass from adding duplicates.
    /// </summary>
    public void SetTrainingCollection(com.gardedex.mma.shared.data.GymData highestGym, System.Collections.ArrayList playerTrainings) {
        System.Collections.ArrayList availableGymTrainings = new System.Collections.ArrayList();
        for (int i = 0; i < highestGym.GymId; i++) {
            if (i < GameData.GymsCount) {
                foreach (var trainingData in GameData.GetGymByIdx(i).Trainings.Trainings) {
                    availableGymTrainings.Add(trainingData.TrainingId);
                }
            }
        }

        availableTrainings.Clear();
        availableTrainingsDict.Clear();

        // Pick only thouse trainings that are included on player's list of trainings
        foreach (var rT in _gameData.Trainings.Trainings) {
            foreach (int playerTraining in playerTrainings) {
                if (playerTraining == rT.TrainingId) {
                    availableTrainings.Add(rT);

                    if (!availableTrainingsDict.ContainsValue(rT)) {
                        availableTrainingsDict.Add(rT.TrainingId, rT);
                    }
                }
            }

            // Pick only trainings that are included on both player's and selected gym's list of trainings..
            if (availableGymTrainings != null && availableGymTrainings.Count > 0) {
                // Chooses the comparison by the runtime type of the first entry: plain ids are
                // compared directly, and TrainingData entries are compared by TrainingId.
                if (availableGymTrainings[0].GetType() == typeof(int)) {
                    foreach (int gymTraining in availableGymTrainings) {
                        if (gymTraining == rT.TrainingId) {
                            if (!availableTrainingsDict.ContainsValue(rT)) {
                                availableTrainings.Add(rT);
                                availableTrainingsDict.Add(rT.TrainingId, rT);
                            }
                        }
                    }
                    // ..or pick only thouse trainings that are included on selected gym's list of trainings
                } else if (availableGymTrainings[0].GetType() == typeof(com.gardedex.mma.shared.data.TrainingData)) {
                    foreach (com.gardedex.mma.shared.data.TrainingData gymTraining in availableGymTrainings) {
                        if (gymTraining.TrainingId == rT.TrainingId) {
                            if (!availableTrainingsDict.ContainsValue(rT)) {
                                availableTrainings.Add(rT);
                                availableTrainingsDict.Add(rT.TrainingId, rT);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Must be run with StartCoroutine; it resizes only after WaitForEndOfFrame resumes.
    /// </summary>
    public IEnumerator LateResizeIcon(UISprite sprite, float sizeMultiplier) {
        yield return new WaitForEndOfFrame();
        ResizeIcon(sprite, sizeMultiplier);
    }
    public void ResizeIcon(UISprite sprite, float sizeMultiplier) {
        /* Custom zonal resize for icons.
         * 
         * Width and height are resized automatically.
         * 
         * Aspect ratio is locked in for further resizing prevention.
         */
        if (sprite.atlas.GetSprite(sprite.spriteName) != null) {
            UIWidget.AspectRatioSource tempRatioSource = sprite.keepAspectRatio;

            // Aspect locking is released so height and width can be set separately, and the
            // caller's setting is restored afterwards.
            sprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            UISpriteData spriteAtlasData = sprite.GetAtlasSprite();
            // Uses the padded size. Example: a 100x50 sprite without padding and a multiplier of
            // 1.5 becomes 150x75 with aspect ratio 2, each dimension truncated to an int.
            int spriteWidth = spriteAtlasData.width + spriteAtlasData.paddingLeft + spriteAtlasData.paddingRight;
            int spriteHeight = spriteAtlasData.height + spriteAtlasData.paddingBottom + spriteAtlasData.paddingTop;

            float newAspectRatio = (float)spriteWidth / (float)spriteHeight;
            sprite.aspectRatio = newAspectRatio;
            sprite.height = (int)(spriteHeight * sizeMultiplier);
            sprite.width = (int)(spriteWidth * sizeMultiplier);
            sprite.keepAspectRatio = tempRatioSource;
        }
    }

    /// <summary>
    /// Replaces only the first occurrence. Example: ("a-b-c", "-", "+") gives "a+b-c". An empty
    /// search string matches at 0, so replace is simply prepended. The IndexOf overload used here
    /// compares culture-sensitively.
    /// </summary>
    public string ReplaceFirst(string text, string search, string replace) {
        int pos = text.IndexOf(search);
        if (pos < 0) {
            return text;
        }
        return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
    }

    public void ResizeAspectRatio(UISprite sprite) {
        if (sprite.atlas.GetSprite(sprite.spriteName) != null) {
            UISpriteData spriteAtlasData = sprite.GetAtlasSprite();
            // Unlike ResizeIcon, this ratio ignores padding.
            float newAspectRatio = (float)spriteAtlasData.width / (float)spriteAtlasData.height;
            sprite.aspectRatio = newAspectRatio;
        }
    }

    public IEnumerator LateResizeTexture(UITexture texture, float sizeMultiplier) {
        yield return new WaitForEndOfFrame();
        ResizeTexture(texture, sizeMultiplier);
    }
    /// <summary>
    /// Scales from the native size of mainTexture, which must be non-null; the widget's aspect lock
    /// is restored afterwards.
    /// </summary>
    public void ResizeTexture(UITexture texture, float sizeMultiplier = 1.0f) {
        UIWidget.AspectRatioSource tempRatioSource = texture.keepAspectRatio;

        texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        float newAspectRatio = (float)texture.mainTexture.width / (float)texture.mainTexture.height;
        texture.aspectRatio = newAspectRatio;
        texture.height = (int)(texture.mainTexture.height * sizeMultiplier);
        texture.width = (int)(texture.mainTexture.width * sizeMultiplier);

        texture.keepAspectRatio = tempRatioSource;
    }

    /// <summary>
    /// Sets an explicit size; note the parameter order is height, then width.
    /// </summary>
    public void ResizeTexture(UITexture texture, int height = 1, int width = 1) {
        UIWidget.AspectRatioSource tempRatioSource = texture.keepAspectRatio;

        texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        float newAspectRatio = (float)texture.mainTexture.width / (float)texture.mainTexture.height;
        texture.aspectRatio = newAspectRatio;
        texture.height = height;
        texture.width = width;

        texture.keepAspectRatio = tempRatioSource;
    }

    public void ResizeAspectRatio(UITexture texture, bool ratioOnly = true) {
        float newAspectRatio = (float)texture.mainTexture.width / (float)texture.mainTexture.height;
        texture.aspectRatio = newAspectRatio;
    }

    private void LoadSettings() {
        if (PlayerPrefs.HasKey("IS_SHORT_LOG") == true) {
            // A stored value above zero turns short logging on; a missing key, zero or a negative
            // value leaves it off.
            this.IsShortLog = (PlayerPrefs.GetInt("IS_SHORT_LOG") > 0) ? true : false;
        } else {
            this.IsShortLog = false;
        }
    }

    public static void SetLogonPlayerPrefs(string login, string password) {
        PlayerPrefs.SetString(Gina.GuestLoginPrefsKey, login);
        PlayerPrefs.SetString(Gina.GuestPassPrefsKey, password);
    }

    /// <summary>
    /// Both values come from one source, chosen by whether login is empty, so the password always
    /// pairs with the login it belongs to.
    /// </summary>
    public void GetUsableLoginData(out string username, out string pass) {
        if (!string.IsNullOrEmpty(login)) {
            username = this.login;
            pass = this.password;
        } else {
            username = PlayerPrefs.GetString(Gina.GuestLoginPrefsKey);
            pass = PlayerPrefs.GetString(Gina.GuestPassPrefsKey);
        }
    }
    public string GetUseableLogin() {
        if (!string.IsNullOrEmpty(login)) {
            return this.login;
        }
        return PlayerPrefs.GetString(Gina.GuestLoginPrefsKey);
    }
    public string GetUseablePassword() {
        // Tests login rather than password, matching GetUsableLoginData.
        if (!string.IsNullOrEmpty(login)) {
            return this.password;
        }
        return PlayerPrefs.GetString(Gina.GuestPassPrefsKey);
    }

    public static string GetTrainingSpriteName(int trainingId) {
        // Icon names wrap every 95 ids: 97 gives "Training_2", and 0 to 94 map to themselves. A
        // negative id keeps its sign under C#'s remainder.
        return LocalizationManager.trainingIconNamePrefix + (trainingId % 95);
    }
    public int GetTrainerId() {
        com.gardedex.mma.shared.data.CoachData trainer = (com.gardedex.mma.shared.data.CoachData)selectedFighter.Trainers[0];
        // Uses the selected fighter's first trainer and reports CoachId 0 as 2.
        return (trainer.CoachId == 0 ? 2 : trainer.CoachId);
    }
	public void PrepareShopItemsList()
	{
		Dictionary<int, com.gardedex.mma.shared.data.MoneyItemData> shopDict = this._gameData.ShopItemsDictionary;
		int counter = 0;
		// First pass counts active items (IsActive above zero) so the array can be sized exactly.
		// The second pass fills it in the same enumeration order, so the dictionary must not
		// change between the passes.
		foreach (KeyValuePair<int, com.gardedex.mma.shared.data.MoneyItemData> temp in shopDict) {
			if (temp.Value.IsActive > 0)
					++counter;
		}
		this.tempShopItems = new ShopItemData[counter];
		counter = 0;
		foreach (KeyValuePair<int, com.gardedex.mma.shared.data.MoneyItemData> entry in shopDict) {
			if (entry.Value.IsActive > 0) {
				ShopItemData sid = new ShopItemData();
				sid.itemId = entry.Value.ItemId;
				sid.price = (float)entry.Value.Price;
				sid.category = (ShopItemCategory)entry.Value.Category;
				sid.isSpecial = entry.Value.IsSpecial > 0;
					this.tempShopItems[counter] = sid;
					++counter;
			}
		}
	}

    /// <summary>
    /// Pausing stops the idle timer and freezes game time. Resuming sets timeScale back to 1 either
    /// way, but the re-login, timer reset and background flag reset happen only while a player is
    /// logged in.
    /// </summary>
    public void OnApplicationPause(bool pause) {
        if (pause) {
            isUpdateTimerActive = false;
            applicationInBackground = true;
            Time.timeScale = 0;
        } else {
            if(loggedPlayer != null) {
                _cm.LoginUser(GetUseableLogin(), GetUseablePassword());
                timerValue = 0;
                isUpdateTimerActive = true;
                applicationInBackground = false;
            }
            Time.timeScale = 1;
        }
    }
}
