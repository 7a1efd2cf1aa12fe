/*
 * Drives the main scene's fighter carousel. UpdateView caps the slot count, then SetAvatars lays
 * out the scroll view's children as fighters, empty unlocked slots, one padlocked slot and hidden
 * leftovers. It then hooks onChange so every recentering runs OnFighterChange. OnFighterChange
 * reads the centered child's name, which SetAvatars wrote as either a fighter id or a slot label,
 * and switches between the fighter info, the create button and the buy-slot panel. Buying a slot
 * goes through OnBuyNewFighterSlotButtonClick and the server callback, and both read the
 * _fighterSlot that OnFighterChange stores when the locked slot is centered.
 */
using System.Collections;
using System.Linq;
using com.gardedex.mma.request;
using com.gardedex.mma.shared.data;
using UnityEngine;

public class GroupPanel : MonoBehaviour
{
    private Gina _gina;
    private ConnectionManager _cm;

    [SerializeField] private MainScene _ms;
    [SerializeField] private ScrollViewScaleCenteredChild _scaleScroll;
    [SerializeField] private MainStatPanel _mainStatPanel;
    [SerializeField] private int _slotCount;
    [SerializeField] private FighterInfo _fighterInfo;
    [SerializeField] private GameObject _createNewFighterButton;
    [SerializeField] private GameObject _buyNewSlotObject;
    [SerializeField] private UILabel _newSlotDescriptionLabel;
    [SerializeField] private FighterStatisticScreenView _fighterStatView;
    [SerializeField] private TopBarController _topBarController;
    [SerializeField] private TweenPosition _tweenLeagueLogoWidget;

    [SerializeField] private UILabel _cashReqLabel;
    [SerializeField] private UILabel _levelReqLabel;

    /// <summary>
    /// Slot offered for purchase. OnFighterChange clears it on every change and fills it only when
    /// the locked slot is centered; the buy click and the buy handler read it.
    /// </summary>
    private FighterSlotData _fighterSlot;
    public enum FighterSlot { Fighter, Empty, Locked };
    private FighterData _fighter;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void UpdateView()
    {
        if (_gina == null)
        {
            _gina = Gina.Instance;
        }

        if (_cm == null)
        {
            _cm = ConnectionManager.GetInstance();
        }
        // _slotCount is capped at MaxFighterSlots. For example, 7 unlocked slots with a maximum of
        // 5 gives 5.
        _slotCount = _gina.loggedPlayer.UnlockedFighterSlots;
        if (_slotCount > _gina.GameData.MaxFighterSlots)
        {
            _slotCount = _gina.GameData.MaxFighterSlots;
        }
        _scaleScroll.UpdateChildList();
        SetAvatars();
        // Removing before adding keeps a single subscription when UpdateView runs repeatedly, so
        // OnFighterChange fires once per change.
        _scaleScroll.onChange -= OnFighterChange;
        _scaleScroll.onChange += OnFighterChange;

        // Runs once directly so the panels match the current center without waiting for a scroll.
        OnFighterChange();
    }

    private void OnFighterChange()
    {
        string centeredObjectName = _scaleScroll.GetCenteredObjectName();
        _fighterSlot = null;
        int fighterId;
        // SetAvatars names fighter children with their numeric FighterId, so a successful parse
        // means a fighter is centered; slot labels fail to parse.
        if (int.TryParse(centeredObjectName, out fighterId))
        {
            FighterData fighter = _gina.loggedPlayer.GetFighterFromDictionary(fighterId);
            _fighterInfo.SetData(fighter);
            // The selection is stored on Gina before the top bar, training collection and stat
            // panels are refreshed.
            _gina.selectedFighter = fighter;
            _topBarController.SetData(_gina.loggedPlayer, _gina.selectedFighter);
            _gina.UpdateTrainingCollection(false);
            _mainStatPanel.UpdateValues(fighter);
            _fighterStatView.UpdateMainStatValues();

            NGUITools.SetActive(_createNewFighterButton, false);
            NGUITools.SetActive(_buyNewSlotObject, false);
            NGUITools.SetActive(_fighterInfo.cachedGameObject, true);

            _tweenLeagueLogoWidget.PlayForward();

        }
        else
        {
            // Contains is case-sensitive, so "Unlocked Slot: n" never matches the "Locked" test
            // below.
            if (centeredObjectName.Contains("Unlocked"))
            {
                NGUITools.SetActive(_createNewFighterButton, true);
                NGUITools.SetActive(_buyNewSlotObject, false);
                NGUITools.SetActive(_fighterInfo.cachedGameObject, false);

                _tweenLeagueLogoWidget.PlayReverse();
            }
            else if (centeredObjectName.Contains("Locked"))
            {
                // Names look like "Locked Slot: 3", which splits at ':' into " 3" and is trimmed
                // and parsed to 3, the index passed to GetFighterSlotByIdx. A failed parse sets id
                // to 0, because TryParse overwrites the -1.
                string idx = centeredObjectName.Split(':')[1].Trim();
                int id = -1;
                int.TryParse(idx, out id);
                _fighterSlot = _gina.loggedPlayer.GetFighterSlotByIdx(id);

                _newSlotDescriptionLabel.text = _fighterSlot.Name + "\n" +
                    "Requirements:" +
                    "\nLevel: " + _fighterSlot.Level + "\n" +
                    "Premium Cash: " + _fighterSlot.PremiumPrice;


                _cashReqLabel.text = _fighterSlot.PremiumPrice.ToString();
                _levelReqLabel.text = "Level: " + _fighterSlot.Level;



                NGUITools.SetActive(_createNewFighterButton, false);
                NGUITools.SetActive(_buyNewSlotObject, true);
                NGUITools.SetActive(_fighterInfo.cachedGameObject, false);

                _tweenLeagueLogoWidget.PlayReverse();
            }

        }


    }

    /// <summary>
    /// Needs a scroll-view child for every index up to _slotCount, plus one more for the padlock
    /// when below the maximum, and each child's first child must carry the UITexture.
    /// </summary>
    private void SetAvatars(bool withCenterOnChild = true)
    {
        if (_gina == null)
        {
            _gina = Gina.Instance;
        }
        int fighterCount = _gina.loggedPlayer.FightersCount;
        Transform selectedFighterSlot = null;
        for (int i = 0; i < fighterCount; i++)
        {
            Transform t = _scaleScroll.transform.GetChild(i);
            UITexture tex = t.GetChild(0).GetComponent<UITexture>();
            FighterData fighter = _gina.loggedPlayer.GetFighterByIdx(i);
            // This is a reference comparison. The matching child is kept so the carousel can be
            // centered on the current selection afterwards.
            if (fighter == _gina.selectedFighter)
            {

                selectedFighterSlot = t;
            }
            // The child is named with the fighter id that OnFighterChange parses back.
            t.name = fighter.FighterId.ToString();
            tex.name = fighter.Name;

            tex.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(t.gameObject, true);
            // Anchors the avatar to its slot, vertically between 22.5% and 77.5% of the slot
            // height and horizontally inset 93 units on each side.
            tex.SetAnchor(t);
            tex.bottomAnchor.Set(0.225f, 0);

            tex.topAnchor.Set(0.775f, 0);

            tex.leftAnchor.Set(0f, 93);

            tex.rightAnchor.Set(1f, -93);
            tex.ResetAndUpdateAnchors();

            _gina.SetAvatar(tex, fighter);
            // The ratio is taken from the texture just assigned by SetAvatar, so a 256x512 image
            // gives 0.5 and the anchored widget keeps the image's proportions.
            float aspRatio = (float)tex.mainTexture.width / (float)tex.mainTexture.height;
            tex.aspectRatio = aspRatio;
            tex.color = Color.white;

        }

        // Indices from fighterCount to _slotCount - 1 are unlocked but empty. With 2 fighters and
        // 4 slots, children 2 and 3 get the plain gloves image.
        for (int i = fighterCount; i < _slotCount; i++)
        {
            Transform t = _scaleScroll.transform.GetChild(i);
            UITexture tex = t.GetChild(0).GetComponent<UITexture>();

            string glovesName = "GlovesClean";

            _gina.SetTexture(tex, LocalizationManager.otherResourcesPath + glovesName);
            _gina.ResizeAspectRatio(tex);
            tex.height = 120;
            t.name = "Unlocked Slot: " + i.ToString();
            tex.name = "texture: " + i.ToString();
            // Anchors are cleared so the fixed 120-unit height applies instead of slot-relative
            // sizing.
            tex.SetAnchor(null);
            tex.height = 120;
            NGUITools.SetActive(t.gameObject, true);
            tex.color = Color.white;

        }

        // At most one locked slot is shown, right after the last unlocked one, and only while the
        // maximum has not been reached.
        int nextSlotIdx = _slotCount;
        if (_slotCount < _gina.GameData.MaxFighterSlots)
        {
            Transform t = _scaleScroll.transform.GetChild(nextSlotIdx);
            UITexture tex = t.GetChild(0).GetComponent<UITexture>();
            t.name = "Locked Slot: " + nextSlotIdx.ToString();
            tex.name = "Texture: " + nextSlotIdx.ToString();
            tex.SetAnchor(null);

            string glovesName = "GlovesPadlock";

            _gina.SetTexture(tex, LocalizationManager.otherResourcesPath + glovesName);
            _gina.ResizeAspectRatio(tex);

            tex.height = 120;
            tex.color = Color.white;
            NGUITools.SetActive(t.gameObject, true);

            // OnFighterChange overwrites this value, and UpdateView calls it right after
            // SetAvatars.
            _fighterSlot = _gina.loggedPlayer.GetFighterSlotByIdx(_slotCount);
            nextSlotIdx++;

        }
        else
        {
            _fighterSlot = null;
        }



        // The remaining children are hidden. With 2 fighters, 4 unlocked slots and a maximum of 6,
        // children 0-1 show fighters, 2-3 show empty gloves, 4 shows the padlock, and 5 onward are
        // deactivated.
        for (int i = nextSlotIdx; i < _scaleScroll.transform.childCount; i++)
        {
            NGUITools.SetActive(_scaleScroll.transform.GetChild(i).gameObject, false);
        }

        // Unity runs coroutines only on active objects, hence the activeSelf check. No centering
        // happens when the selected fighter is not among the player's fighters.
        if (withCenterOnChild && selectedFighterSlot != null && gameObject.activeSelf)
        {
            StartCoroutine(LateCenterOnChild(selectedFighterSlot));
        }
    }

    private IEnumerator LateCenterOnChild(Transform childToCenter)
    {
        // Waiting until the end of the frame lets the children activated and resized above settle
        // before centering.
        yield return new WaitForEndOfFrame();
        _scaleScroll.CenterOnChild(childToCenter);
    }

    private string GetFighterTemplateByIdxString(FighterData fighter)
    {
        return _gina.GameData.GetFighterTemplateFromDictionary(fighter.TemplateId).Name.Substring(0, 4).ToLower();
    }

    public void OnBuyNewFighterSlotButtonClick()
    {
        // Premium cash is checked locally against the slot chosen in OnFighterChange; the server's
        // answer arrives in OnBuyItemHandler.
        if (_gina.loggedPlayer.PremiumCash >= _fighterSlot.PremiumPrice)
        {
            BuyItemRequest request = new BuyItemRequest(_fighterSlot.ItemId);
            _cm.RequestAction(request, OnBuyItemHandler);
            // Input stays locked until OnBuyItemHandler responds.
            _fighterStatView.LockInput(true);
        }
        else
        {
            InfoPopupController infc = _gina.mainScene.GetInfoPopUpController();
            infc.SetInfoTeacher(InfoPopupController.InfoTeacher.TUTORIALTEACHER);
            infc.SetMessageWithNeed(InfoPopupController.ItemNeeded.PREMIUM_MONEY, new InfoPopupController.InfoButtonMask(true, true, false), InfoPopupController.Scenes._groupScreen);
        }
    }

    private void OnBuyItemHandler(ActionRequest action, RequestResponse response)
    {

        if (response.IsOK)
        {
            if (_fighterSlot != null)
            {
                // The local player mirrors the purchase: both prices are subtracted and the slot
                // item's count is raised before the slot array is rebuilt.
                _gina.loggedPlayer.BaseCash -= _fighterSlot.Price;
                _gina.loggedPlayer.PremiumCash -= _fighterSlot.PremiumPrice;
                _gina.loggedPlayer.Inventory.GetItemFromDict(_fighterSlot.ItemId).Count++;
                GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "PP", _fighterSlot.PremiumPrice, "Slots", _fighterSlot.Name);

                _gina.loggedPlayer.SetFighterSlotsArray();
                _fighterStatView.LockInput(false);
                _fighterStatView.UpdateGroupPanel();
                _gina.soundManager.Play(SoundsList.Sounds.UNLOCK_SLOT);
            }
        }
        else
        {
            _fighterStatView.LockInput(false);
            _ms.ShowErrorMessage("Cannot buy item:\n" + response.Msg, ErrorScreenController.BUTTON_OK);
        }

        // Runs after both success and failure, refreshing the panels for whatever is centered.
        OnFighterChange();

    }

    public void OnDisable()
    {
        // Clears each slot texture reference so UnloadUnusedAssets below can release images
        // nothing else holds; children without a UITexture are skipped.
        for (int i = 0; i < _scaleScroll.transform.childCount; i++)
        {
            Transform t = _scaleScroll.transform.GetChild(i);
            UITexture texture = t.GetChild(0).GetComponent<UITexture>();
            if (texture != null)
            {
                texture.mainTexture = null;
            }
        }
        Resources.UnloadUnusedAssets();
    }

    private void OnEnable()
    {

    }

}
