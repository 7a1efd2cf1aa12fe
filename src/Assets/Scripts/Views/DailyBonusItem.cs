/*
 * Shows one day of the daily-bonus strip. SetData stores the reward and shows either an item
 * sprite or a cash sprite with an amount, and Select toggles the highlight frame.
 */
using UnityEngine;

public class DailyBonusItem : MonoBehaviour {
    #region Members

    [SerializeField]
    private UILabel _dayLabel;

    [SerializeField]
    private GameObject _frame;

    [SerializeField]
    private GameObject _rewardSprite;

    [SerializeField]
    private GameObject _cashSprite;
    [SerializeField]
    private UILabel _cashLabel;

    public int ItemId;
    public int CCValue;
    public int PPValue;
    public int SlotID;

    #endregion

    #region Functions

    /// <summary>
    /// An ItemId above 0 shows the item sprite "Item_&lt;id&gt;", otherwise the cash sprite. When
    /// both cash values are positive, the premium one is applied last and wins. The day label is
    /// slotId + 1, so slot 0 reads day 1, and the frame starts hidden.
    /// </summary>
    public void SetData(int itemId, int ccValue, int ppValue, int slotId) {

        ItemId = itemId;
        CCValue = ccValue;
        PPValue = ppValue;
        SlotID = slotId;
        NGUITools.SetActive(_cashSprite, (ItemId <= 0));
        NGUITools.SetActive(_cashLabel.gameObject, (ItemId <= 0));
        NGUITools.SetActive(_rewardSprite, (ItemId > 0));

        _dayLabel.text = Localization.Get("MET_TEXT_DAY") + " " + (SlotID + 1).ToString();
        NGUITools.SetActive(_frame, false);

        if (ItemId > 0) {
            _rewardSprite.GetComponent<UISprite>().spriteName = "Item_" + ItemId;
        }
        if (CCValue > 0) {
            _cashSprite.GetComponent<UISprite>().spriteName = "standard_coin";
            _cashLabel.text = CCValue.ToString();
        }
        if (PPValue > 0) {
            _cashSprite.GetComponent<UISprite>().spriteName = LocalizationManager.GetPremiumCurrencyIconName();
            _cashLabel.text = PPValue.ToString();
        }
    }

    public void Select(bool selected) {
        NGUITools.SetActive(_frame, selected);
    }

    #endregion
}
