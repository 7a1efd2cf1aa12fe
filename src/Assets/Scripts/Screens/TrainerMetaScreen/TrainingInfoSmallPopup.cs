/*
 * Shows a compact training card with the training's name and description and a fixed set of nine
 * stat icons. Every icon is first dimmed to alpha 0.2 with its label blanked, then only the
 * attributes that are non-zero are lit and labelled through SetStat. Each attribute field of
 * td.Attribs maps to one icon, for example Dexterity to AGL and Constitution to CAR. OnOKClick
 * hides the card again.
 */
using UnityEngine;

public class TrainingInfoSmallPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel _description;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private GameObject STR, AGL, CAR, SPE, GR, SDA, SDD, GGA, GGD;


    public void SetTrainingInfo(com.gardedex.mma.shared.data.TrainingData td)
    {
        NGUITools.SetActive(gameObject, true);
        _name.text = Localization.Get(LocalizationManager.trainingNameLockitPrefix + td.TrainingComboId.ToString());
        _description.text = Localization.Get(LocalizationManager.trainingDescriptionLockitPrefix + td.TrainingComboId.ToString());
        // Every icon is reset first, so values from a previously shown training do not carry over.
        STR.GetComponent<UISprite>().alpha = 0.2f;
        AGL.GetComponent<UISprite>().alpha = 0.2f;
        CAR.GetComponent<UISprite>().alpha = 0.2f;
        SPE.GetComponent<UISprite>().alpha = 0.2f;
        GR.GetComponent<UISprite>().alpha = 0.2f;
        GGD.GetComponent<UISprite>().alpha = 0.2f;
        GGA.GetComponent<UISprite>().alpha = 0.2f;
        SDA.GetComponent<UISprite>().alpha = 0.2f;
        SDD.GetComponent<UISprite>().alpha = 0.2f;
        STR.GetComponentInChildren<UILabel>().text = string.Empty;
        AGL.GetComponentInChildren<UILabel>().text = string.Empty;
        CAR.GetComponentInChildren<UILabel>().text = string.Empty;
        SPE.GetComponentInChildren<UILabel>().text = string.Empty;
        GR.GetComponentInChildren<UILabel>().text = string.Empty;
        GGD.GetComponentInChildren<UILabel>().text = string.Empty;
        GGA.GetComponentInChildren<UILabel>().text = string.Empty;
        SDA.GetComponentInChildren<UILabel>().text = string.Empty;
        SDD.GetComponentInChildren<UILabel>().text = string.Empty;
        if (td.Attribs.Strength != 0)
        {
            SetStat(STR, td.Attribs.Strength);
        }
        if (td.Attribs.Dexterity != 0)
        {
            SetStat(AGL, td.Attribs.Dexterity);
        }
        if (td.Attribs.Constitution != 0)
        {
            SetStat(CAR, td.Attribs.Constitution);
        }
        if (td.Attribs.Speed != 0)
        {
            SetStat(SPE, td.Attribs.Speed);
        }
        if (td.Attribs.Grappling != 0)
        {
            SetStat(GR, td.Attribs.Grappling);
        }
        if (td.Attribs.OnTheGroundAttack != 0)
        {
            SetStat(GGA, td.Attribs.OnTheGroundAttack);
        }
        if (td.Attribs.OnTheGroundDefence != 0)
        {
            SetStat(GGD, td.Attribs.OnTheGroundDefence);
        }
        if (td.Attribs.StandUpAttack != 0)
        {
            SetStat(SDA, td.Attribs.StandUpAttack);
        }
        if (td.Attribs.StandUpDefence != 0)
        {
            SetStat(SDD, td.Attribs.StandUpDefence);
        }
    }

    public void OnOKClick()
    {
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Lights the icon at full alpha and writes the value to the first UILabel found on it or its
    /// children.
    /// </summary>
    private void SetStat(GameObject stat, int value)
    {
        stat.GetComponent<UISprite>().alpha = 1f;
        UILabel statValueLabel = stat.GetComponentInChildren<UILabel>();
        // A gain is shown in green as the plain number, for example 4 becomes "4".
        if (value > 0)
        {
            statValueLabel.color = Color.green;
            statValueLabel.text = value.ToString();
        }
        else
        {
            // A loss is shown in red as a range from a tenth of the loss, rounded up, to the full
            // loss. For example, -25 gives max 25 and min Ceiling(2.5) = 3, shown as "3-25", while
            // -5 gives "1-5".
            int max = -value;
            int min = (int)System.Math.Ceiling(max / 10d);

            statValueLabel.color = Color.red;
            statValueLabel.text = min.ToString() + "-" + max.ToString();

        }
    }
}
