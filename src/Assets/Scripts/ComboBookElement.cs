/*
 * Shows one combo in the combo book. Init with a combo shows its name and resolves each slot's
 * training combo id to a training the player has available. It enables the set button only when
 * every slot resolved, then fills one training field per slot and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using com.gardedex.mma.shared.data;
public class ComboBookElement : MonoBehaviour {

    [SerializeField]
    private UIButton _infoButton;

    [SerializeField]
    private UIButton _setButton;

    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private List<UISprite> _trainingIcons;

    [SerializeField]
    private float _iconSizeMultiplier;

    [SerializeField]
    private List<ActiveTrainingField> _trainingFields;

    private ComboData _combo;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init()
    {
        foreach (var item in _grid.GetChildList())
        {
        }
    }

    public void Init(ComboData newCombo)
    {
        combo = newCombo;
        _nameLabel.text = newCombo.Name;
        int numOfSlotsInCombo = newCombo.SlotsCollection.SlotsCount;
        bool isComboActivable = true;
        for (int i = 0; i < numOfSlotsInCombo; i++)
        {
            var slot = newCombo.SlotsCollection.GetSlotByIdx(i);
            // Writes the resolved training id back into the combo's slot, using -1 when no
            // available training matches.
            slot.TrainingId = CheckIfComboIdTrainingAvaiable(slot.TrainingComboId);
            if (slot.TrainingId == -1)
            {
                isComboActivable = false;
            }
        }
        _setButton.isEnabled = isComboActivable;
        // For example, 3 slots and 5 fields show fields 0 to 2 and hide fields 3 and 4; slots
        // beyond the field count are not shown.
        for (int i = 0; i < _trainingFields.Count; i++)
        {
            if (i < numOfSlotsInCombo)
            {
                NGUITools.SetActive(_trainingFields[i].gameObject, true);
                _trainingFields[i].SetTrainingSlot(newCombo.SlotsCollection.GetSlotByIdx(i));
                _trainingFields[i].SetIconColor(Color.black);
            }
            else
            {
                NGUITools.SetActive(_trainingFields[i].gameObject, false);
            }
        }
        // The grid is repositioned after the fields are activated or deactivated, so it lays out
        // only the visible ones.
        _grid.Reposition();
    }

    /// <summary>
    /// Linear search over Gina's available trainings; the first training with a matching combo id
    /// wins, and -1 means none matches.
    /// </summary>
    private int CheckIfComboIdTrainingAvaiable(int comboId)
    {
        for (int i = 0; i < Gina.Instance.availableTrainings.Count; i++)
        {
            TrainingData training = Gina.Instance.availableTrainings[i];
            if (training.TrainingComboId == comboId)
            {
                return training.TrainingId;
            }
        }
        return -1;
    }

    public ComboData combo
    {
        get { return _combo; }
        set { _combo = value; }
    }
}
