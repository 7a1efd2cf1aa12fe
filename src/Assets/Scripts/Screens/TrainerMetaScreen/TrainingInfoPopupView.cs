/*
 * Fills the training info popup from the controller's current training. It shows the training's
 * name, description, time and energy cost, one icon and label per non-zero attribute, and a coach
 * picture, then lays out the grid again. Attributes are found by reflection over
 * BaseAttribsHandlerData's fields, so the icon order follows the order that GetFields returns them
 * in. On enable, a second grid layout pass runs at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;
using System.Reflection;

public class TrainingInfoPopupView : View
{
    [SerializeField]
    private UILabel _trainingNameLabel;

    [SerializeField]
    private UILabel _trainingDescriptionLabel;

    [SerializeField]
    private UILabel _timeCostLabel;

    [SerializeField]
    private UILabel _energyCostLabel;

    [SerializeField]
    private List<UISprite> _statIcons;

    [SerializeField]
    private List<UILabel> _statLabels;

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private UITexture _coachTexture;

    [SerializeField]
    private FighterStatisticScreenView _fighterStatisticScreenView;

    private TrainingInfoPopupController _controller;
    private Gina _gina;
    /// <summary>
    /// Static and shared by every instance. SetStat divides it by 1.5 for the combat-skill icons.
    /// </summary>
    public static float iconSize = 0f;
    float iconSizeHelper = 0f;
    private static Dictionary<string, int> nb;

    void Awake()
    {
        Init();
    }

    void Update()
    {

    }

    public override void UpdateView()
    {
        TrainingData td = _controller.training;
        _energyCostLabel.text = td.EnergyCost.ToString();

        _timeCostLabel.text = td.TimeCost.ToString();

        _trainingNameLabel.text = Localization.Get(LocalizationManager.trainingNameLockitPrefix + td.TrainingComboId.ToString());
        _trainingDescriptionLabel.text = Localization.Get(LocalizationManager.trainingDescriptionLockitPrefix + td.TrainingComboId.ToString());

        DisplayStatChangeIcons();
        _grid.repositionNow = true;
        SetCoachTexture();

    }

    void OnEnable()
    {
        StartCoroutine(LateRepositionGird());
    }

    /// <summary>
    /// Waits until the end of the frame so the grid repositions after the newly enabled children
    /// are in place.
    /// </summary>
    IEnumerator LateRepositionGird()
    {
        yield return new WaitForEndOfFrame();
        _grid.Reposition();
    }

    void SetCoachTexture()
    {
        // For a non-negative trainer id, the result is 1 to 4. For example, id 6 gives 6 % 4 + 1 =
        // 3.
        int coachId = _gina.GetTrainerId();
        coachId = (coachId % 4) + 1;
        _coachTexture.enabled = true;
        string coachTexturePath = LocalizationManager.coachResourcesPath + LocalizationManager.coachIconNamePrefix + coachId;
        _gina.SetTexture(_coachTexture, coachTexturePath);
    }

    void DisplayStatChangeIcons()
    {
        TrainingData td = _controller.training;
        int attribId = 0;
        // Every field is read and cast to int. Only non-zero values take a slot.
        FieldInfo[] fieldInfos = typeof(BaseAttribsHandlerData).GetFields(BindingFlags.Public
                          | BindingFlags.NonPublic
                          | BindingFlags.Instance
                          | BindingFlags.Static);

        foreach (FieldInfo fi in fieldInfos)
        {
            string attribName = fi.Name;
            attribName = attribName.ToUpper();
            int attribValue = (int)fi.GetValue(td.Attribs);
            if (attribValue != 0)
            {
                // Only seven slots are filled. Later non-zero attributes still advance attribId,
                // which just skips the hiding loop when attribId reaches the icon count.
                if (attribId < 7)
                {
                    SetStatVisibility(attribId, true);
                    SetStat(attribName, attribValue, attribId);
                }
                ++attribId;
            }
        }
        // Hides each icon and label after the last filled slot.
        for (int statIconId = attribId; statIconId < _statIcons.Count; statIconId++) //we hide unused stats icons here
        {
            SetStatVisibility(statIconId, false);
        }
        attribId++;
    }

    private void SetStatVisibility(int i, bool visible)
    {
        NGUITools.SetActive(_statIcons[i].gameObject, visible);
        NGUITools.SetActive(_statLabels[i].gameObject, visible);
    }

    private void SetStat(string statName, int value, int idx)
    {
        // The name arrives upper-cased, so comparing in lower case matches the field names
        // whatever their casing. Names not in the switch, such as "strength", are used unchanged
        // as sprite names.
        string statNameLC = statName.ToLower();
        iconSizeHelper = iconSize;
        switch (statNameLC)
        {
            case "constitution":
                statNameLC = "cardio";
                break;
            case "dexterity":
                statNameLC = "agility";
                break;
            case "onthegroundattack":
                statNameLC = "gg_attack";
                iconSizeHelper = iconSize / 1.5f;
                break;
            case "onthegrounddefence":
                statNameLC = "gg_defence";
                iconSizeHelper = iconSize / 1.5f;
                break;
            case "standupattack":
                statNameLC = "su_attack";
                iconSizeHelper = iconSize / 1.5f;
                break;
            case "standupdefence":
                statNameLC = "su_defence";
                iconSizeHelper = iconSize / 1.5f;
                break;
            case "grappling":
                statNameLC = "gr";
                iconSizeHelper = iconSize / 1.5f;
                break;
            default:
                break;
        }
        // The sprite name is applied only if the atlas has a sprite matching it. Otherwise the
        // icon keeps its previous sprite.
        if (_statIcons[idx].atlas.GetListOfSprites(statNameLC).size > 0)
        {
            _statIcons[idx].enabled = true;
            _statIcons[idx].spriteName = statNameLC;
        }
        _gina.ResizeIcon(_statIcons[idx], iconSizeHelper);
        string labelValue = string.Empty;
        _statLabels[idx].color = Color.red;
        // A gain is shown in green, for example 5 becomes "+ 5". Zero or a loss is shown in red as
        // a range from 0, for example -5 becomes "0-5".
        if (value > 0)
        {
            labelValue = "+ ";
            _statLabels[idx].color = Color.green;
            labelValue += value.ToString();
        }
        else
        {
            int max = -value;
            int min = 0;
            labelValue += min.ToString() + "-" + max.ToString();

        }
        _statLabels[idx].text = labelValue;
    }

    internal void Init()
    {
        _controller = GetComponent<TrainingInfoPopupController>();
        _gina = Gina.Instance;
    }
}
