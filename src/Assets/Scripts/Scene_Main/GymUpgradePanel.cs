/*
 * Shows the next gym the player can buy and handles its purchase. UpdateView calls SetNextGym,
 * which picks the gym after the last owned one. It then fills in the name, description, required
 * level, price and training icons, or shows the maxed panel when the last gym is owned.
 * OnUnlockButtonClick checks level and base cash, sends a buy request and disables the button.
 * OnBuyGymHandler then runs SetNewGym behind a transition panel, which applies the purchase
 * locally, refreshes trainings and redraws the panel. Training icons carry their training id in
 * their name so ShowTrainingInfo can map a clicked icon back to its data.
 */
using System.Collections.Generic;
using com.gardedex.mma.request;
using com.gardedex.mma.shared.data;
using UnityEngine;

public class GymUpgradePanel : MonoBehaviour
{

    [SerializeField] private GameObject _trainingHexPrefab;
    [SerializeField] private UITexture _gymMiniatureTexture;
    [SerializeField] private UILabel _priceLabel;
    [SerializeField] private UISprite _priceIconSprite;

    static string standard_coin = "standard_coin";
    string premium_coin;


    private GymData _gym;

    [SerializeField]
    private GameObject _trainingsParent;
    [SerializeField]
    private MainScene _mainScene;
    [SerializeField]
    private UIButton _unlockGymButton;


    [SerializeField]
    private UILabel _gymNameLabel;
    [SerializeField]
    private UILabel _gymDescriptionLabel;
    [SerializeField]
    private UILabel _gymReqLevelLabel;
    [SerializeField]
    private GameObject _gymMaxedPanelGameObject;


    [SerializeField]
    private List<GameObject> _Tranings;

    /// <summary>
    /// SetNextGym sets this flag when the last gym is owned, and UpdateView resets it first on
    /// every call.
    /// </summary>
    private bool _maxGym;

    private void Awake()
    {
        premium_coin = LocalizationManager.GetPremiumCurrencyIconName();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Setting gym panel
    /// </summary>
    public void UpdateView()
    {
        _maxGym = false;
        SetNextGym();
        // If no gym is owned, _gym is null and _maxGym is false, so neither branch runs and the
        // panel is left unchanged.
        if (_gym != null && _maxGym == false)
        {
            NGUITools.SetActive(_gymMaxedPanelGameObject, false);
            string gymUrl = LocalizationManager.gymResourcesPath + LocalizationManager.gymNamePrefix + _gym.GymId;
            Gina.Instance.SetTexture(_gymMiniatureTexture, gymUrl);
            // The base price is shown when positive; otherwise the premium price and premium icon
            // are shown.
            _priceLabel.text = _gym.Price > 0 ? _gym.Price.ToString() : _gym.PremiumPrice.ToString();
            _priceIconSprite.spriteName = _gym.Price > 0 ? standard_coin : premium_coin;

            _gymNameLabel.text = Localization.Get("Gyms_ID_0" + _gym.GymId);
            _gymReqLevelLabel.text = Localization.Get("Met_text_Req_Lvl") + " " + _gym.Level;

            string _gymDescriptionKey = "GYM_DESCRIPTION_LEVEL_";
            // Ids below 10 get a leading zero: GymId 7 gives GYM_DESCRIPTION_LEVEL_07 and GymId 12
            // gives GYM_DESCRIPTION_LEVEL_12.
            _gymDescriptionKey += (_gym.GymId > 9) ? "" + _gym.GymId.ToString() : "0" + _gym.GymId.ToString();
            _gymDescriptionLabel.text = Localization.Get(_gymDescriptionKey);
            LockInput(false);
            SetTrainings();
        }
        else if (_maxGym == true)
        {
            _priceLabel.text = "There is no more upgrades for GYM";
            NGUITools.SetActive(_gymMaxedPanelGameObject, true);
        }
    }

    private void SetTrainings()
    {
        if (_gym != null)
        {

            // The dictionary is set up before the index lookups below, and _Tranings needs at
            // least TrainingsCount entries.
            _gym.Trainings.SetDictionary();
            for (int i = 0; i < _gym.Trainings.TrainingsCount; i++)
            {
                TrainingData training = _gym.Trainings.GetTrainingByIdx(i);
                _Tranings[i].GetComponent<UISprite>().spriteName = Gina.GetTrainingSpriteName(training.TrainingId);
                // The icon name is the prefix plus the training id, which ShowTrainingInfo strips
                // off again.
                _Tranings[i].name = LocalizationManager.trainingIconNamePrefix + training.TrainingId.ToString();
            }
        }
    }

    /// <summary>
    /// Later owned gyms overwrite earlier matches, so the highest owned index decides. Counts
    /// [1,1,0] give the gym at index 2, while [1,1,1] give null with _maxGym set.
    /// </summary>
    public void SetNextGym()
    {
        Gina gina = Gina.Instance;
        GymData nextGym = null;
        for (int i = 0; i < gina.loggedPlayer.GymsCount; i++)
        {
            GymData gym = gina.loggedPlayer.GetGymByIdx(i);
            if (gym.Count > 0)
            {
                if (i < gina.loggedPlayer.GymsCount - 1)
                {
                    nextGym = gina.loggedPlayer.GetGymByIdx(i + 1);
                }
                else
                {
                    nextGym = null;
                    _maxGym = true;
                }
            }
        }
        _gym = nextGym;
    }


    public void OnUnlockButtonClick()
    {
        Gina gina = Gina.GetInstance();
        InfoPopupController infc = _mainScene.GetInfoPopUpController();

        // The requirement is compared against the player's highest-level fighter, not the selected
        // one.
        if (gina.loggedPlayer.GetFighterHighestLevel() < _gym.RequiredLevel)
        {
            infc.SetInfoTeacher(InfoPopupController.InfoTeacher.TRAINER);
            infc.SetMessage("Met_Text_Level", "Met_Text_Server_No_Level", new InfoPopupController.InfoButtonMask(true, false, false), true, InfoPopupController.Scenes._groupScreen);
        }
        else
        {

            // Only the base price is checked here. The button then stays disabled until
            // OnBuyGymHandler answers.
            if (gina.loggedPlayer.BaseCash >= _gym.Price)
            {
                BuyItemRequest request = new BuyItemRequest(_gym.ItemId);
                ConnectionManager cm = ConnectionManager.GetInstance();
                cm.RequestAction(request, OnBuyGymHandler);
                LockInput(true);
            }
            else
            {
                infc.SetInfoTeacher(InfoPopupController.InfoTeacher.TRAINER);
                infc.SetMessageWithNeed(InfoPopupController.ItemNeeded.BASE_MONEY, new InfoPopupController.InfoButtonMask(true, true, false), InfoPopupController.Scenes._gymScreen);
            }
        }
    }

    private void OnBuyGymHandler(ActionRequest action, RequestResponse response)
    {

        if (response.IsOK)
        {
            LockInput(false);
            // The purchase is applied in SetNewGym, which runs as the transition panel's callback.
            _mainScene.ShowTransitionPanel(SetNewGym);
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "CC", _gym.Price, "Gyms", _gym.Name);
            Gina.Instance.soundManager.Play(SoundsList.Sounds.UNLOCK_SLOT);
        }
        else
        {
            LockInput(false);
            _mainScene.ShowErrorMessage(Localization.Get("Met_Text_Cannot_Upgrade_Gym_Level"), ErrorScreenController.BUTTON_OK);
        }
    }

    private void LockInput(bool l)
    {
        _unlockGymButton.isEnabled = !l;
    }

    private void SetNewGym()
    {
        Gina gina = Gina.Instance;
        // The local player mirrors the purchase: the gym item's count goes up and its base and
        // premium prices are subtracted.
        InventoryItemData item = gina.loggedPlayer.Inventory.GetItemFromDict(_gym.ItemId);
        item.Count++;

        gina.loggedPlayer.BaseCash -= item.Price;
        gina.loggedPlayer.PremiumCash -= item.PremiumPrice;

        _mainScene.SetGymBackground();

        LockInput(false);

        gina.UpdateTrainingCollection(false);
        // SetTrainingCollection receives the new gym and the selected fighter's trainings, so
        // gina.selectedFighter must be set. UpdateView then moves on to the following gym.
        gina.SetTrainingCollection(_gym, gina.selectedFighter.Trainings);
        UpdateView();

        _mainScene.HideTransitionPanel();

        // Frees assets that are no longer referenced after the background and miniature were
        // swapped.
        Resources.UnloadUnusedAssets();

    }

    public void ShowTrainingInfo(GameObject icon)
    {
        string trainingName = icon.name;
        int trainingId = 0;
        // Strips the prefix from the icon name and parses the rest, so the prefix followed by 5
        // yields 5. A failed parse gives 0, and if no training matches, an empty TrainingData is
        // shown.
        int.TryParse(trainingName.Substring(LocalizationManager.trainingIconNamePrefix.Length, trainingName.Length - LocalizationManager.trainingIconNamePrefix.Length), out trainingId);
        TrainingData trainingData = new TrainingData();
        for (int i = 0; i < _gym.Trainings.TrainingsCount; i++)
        {
            TrainingData training = _gym.Trainings.GetTrainingByIdx(i);
            if (training.TrainingId == trainingId)
            {
                trainingData = training;
            }
        }

        Gina.GetInstance().mainScene.ShowTrainingInfoPanel(trainingData);
    }
}
