/*
 * Lays out the daily-bonus popup from one DailyStatus value. A positive value is a claimable day
 * and shows the receive buttons. A negative value is a day to restore for a cost and shows the
 * reset buttons. The absolute value picks the highlighted 1-based day.
 */
using UnityEngine;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;

public class DailyBonusScreenView : View {
    #region Members

    [SerializeField]
    private GameObject _receiveSetButtons;

    [SerializeField]
    private GameObject _resetSetButtons;

    [SerializeField]
    private UILabel _infoLabel;

    [SerializeField]
    private List<DailyBonusItem> _items;

    [SerializeField]
    private UIButton _waitButton;

    [SerializeField]
    private UILabel _costLabel;
    [SerializeField]
    private UISprite _coinSprite;

    private Gina _gina;

    public int DailyStatus;
    #endregion

    public void Awake() {
        _coinSprite.spriteName = LocalizationManager.GetPremiumCurrencyIconName();
    }

    #region Functions

    public void Init() {
        _gina = Gina.Instance;
        
    }

    /// <summary>
    /// The wait button is disabled only on status 7.
    /// </summary>
    public void ShowDailyBonusScreen(int dailyStatus) {
        DailyStatus = dailyStatus;
        PrepareData();
        ShowCorrectInfo((dailyStatus > 0));
        _waitButton.isEnabled = DailyStatus != 7;
        SelectDay(dailyStatus);
        NGUITools.SetActive(gameObject, true);
    }

    private void PrepareData() {


        List<DailyRewardData> rewards = new List<DailyRewardData>();
        foreach (DailyRewardData drd in _gina.GameData.DailyRewards) {
            rewards.Add(drd);
        }

        // Items are filled only when the reward count equals the item count; otherwise they keep
        // their previous data.
        if (rewards.Count == _items.Count) {
            for (int i = 0; i < rewards.Count; i++) {
                DailyRewardData drd = rewards[i];
                _items[i].SetData(drd.ItemId, drd.BaseCash, drd.PremiumCash, i);
            }
        }

        // The cost is read at index −DailyStatus, so status −3 shows rewards[3].Cost.
        if (DailyStatus < 0) {
            _costLabel.text = rewards[-DailyStatus].Cost.ToString();
        }
    }

    private void ShowCorrectInfo(bool receiveSet) {
        NGUITools.SetActive(_receiveSetButtons, receiveSet);
        NGUITools.SetActive(_resetSetButtons, !receiveSet);
        if (receiveSet) {
            _infoLabel.text = Localization.Get("MET_TEXT_DAILY_INFO");
        } else {
            _infoLabel.text = Localization.Get("MET_TEXT_DAILY_RESET"); ;
        }
    }

    /// <summary>
    /// Converts the status to a 1-based item index, so −3 and 3 both highlight _items[2] after
    /// every frame is cleared.
    /// </summary>
    private void SelectDay(int dailyStatus) {
        dailyStatus = (dailyStatus < 0) ? (-dailyStatus) : dailyStatus;
        foreach (DailyBonusItem item in _items) {
            item.Select(false);
        }
        _items[dailyStatus - 1].Select(true);
    }

    /// <summary>
    /// Blocks or unblocks the buttons under both button sets, whichever is visible.
    /// </summary>
    public void BlockButtons(bool blocked) {
        foreach (UIButton btn in _receiveSetButtons.GetComponentsInChildren<UIButton>()) {
            btn.isEnabled = !blocked;
        }
        foreach (UIButton btn in _resetSetButtons.GetComponentsInChildren<UIButton>()) {
            btn.isEnabled = !blocked;
        }
    }
    #endregion
}
