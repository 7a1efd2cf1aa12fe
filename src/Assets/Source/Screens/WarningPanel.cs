/*
 * Drives a confirmation popup held in the first child object. Callers pass OK, Cancel and optional
 * Bank callbacks, which are appended to the buttons' click lists; the panel then sets the message
 * and shows the popup. Callbacks build up across calls until ClearButtonCallbacks runs, from
 * Awake, from resetButtons or from HideConfirmationPopup(true). The Callback overloads that take
 * resetButtons hide every button first and then show only those given a callback. Hiding the popup
 * restores the default localized title.
 */
using UnityEngine;

public class WarningPanel : MonoBehaviour
{
    #region Variables

    GameObject warningPopup;
    #region Buttons
    [Header("Buttons")]
    [SerializeField]
    private UIButton okButton;
    [SerializeField]
    private UILabel okButtonText;
    [SerializeField]
    private UIButton cancelButton;
    [SerializeField]
    private UILabel cancelButtonText;
    [SerializeField]
    private UIButton bankButton;
    [SerializeField]
    private UILabel bankButtonText;
    #endregion
    #region Labels
    [SerializeField]
    [Header("Labels")]
    private UILabel messageLabel;
    [SerializeField]
    private UILabel titleLabel;
    #endregion

    #endregion
    #region Methods

    #region MonoBehaviour
    private void Awake()
    {
        // The popup must be the first child; activating it is what shows and hides the panel.
        warningPopup = gameObject.transform.GetChild(0).gameObject;
        ClearButtonCallbacks();
        NGUITools.SetActive(warningPopup, false);
        Init();
    }
    #endregion
    #region Init
    /// <summary>
    /// Sets the default state: popup hidden, confirm title, and OK and Cancel captions.
    /// </summary>
    private void Init()
    {
        NGUITools.SetActive(warningPopup, false);
        titleLabel.text = Localization.Get("MET_TEXT_CONFIRM");
        ShowButtons("MET_TEXT_OK", "MET_TEXT_CANCEL");
    }
    #endregion

    private void ClearButtonCallbacks()
    {
        okButton.onClick.Clear();
        cancelButton.onClick.Clear();
        if (bankButton != null)
            bankButton.onClick.Clear();
    }
    #region ConfirmationPopup
    /// <summary>
    /// Adds the given delegates without clearing or hiding anything, so the buttons visible from
    /// earlier calls stay visible.
    /// </summary>
    public void ShowConfirmationPopup(bool toActivated, EventDelegate OkCallback, EventDelegate CancelCallback, string msg = "", bool isMax = false)
    {
        okButton.onClick.Add(OkCallback);
        cancelButton.onClick.Add(CancelCallback);

        // With toActivated true, an empty msg and isMax false, the default warning text is used.
        // Any other msg, or isMax true, shows msg as given. When toActivated is false, the label
        // is left unchanged.
        if (toActivated && msg == string.Empty && !isMax)
        {
            messageLabel.text = Localization.Get("WARNING_INV_USE_ITEM");
        }
        else if (toActivated && !isMax)
        {
            messageLabel.text = msg;
        }
        else if (toActivated && isMax)
        {
            messageLabel.text = msg;
        }

        NGUITools.SetActive(warningPopup, toActivated);
    }
    /// <summary>
    /// Appending at Count puts the new callback after any already registered. Since all buttons are
    /// hidden first, passing only OkCallback leaves only OK visible.
    /// </summary>
    public void ShowConfirmationPopup(bool toActivated, EventDelegate.Callback OkCallback, EventDelegate.Callback CancelCallback, string msg = "", bool isMax = false, bool resetButtons = false)
    {
        if (resetButtons)
        {
            ClearButtonCallbacks();
        }

        HideButtons();
        if (OkCallback != null)
        {
            okButton.onClick.Insert(okButton.onClick.Count, new EventDelegate(OkCallback));
            // An empty key tells ShowButtons to leave that button as it is, so Cancel stays hidden
            // unless its own callback follows.
            ShowButtons("MET_TEXT_OK", string.Empty);
        }
        if (CancelCallback != null)
        {
            cancelButton.onClick.Insert(cancelButton.onClick.Count, new EventDelegate(CancelCallback));
            ShowButtons(string.Empty, "MET_TEXT_CANCEL");
        }

        if (toActivated && msg == string.Empty && !isMax)
        {
            messageLabel.text = Localization.Get("WARNING_INV_USE_ITEM");
        }
        else if (toActivated && !isMax)
        {
            messageLabel.text = msg;
        }
        else if (toActivated && isMax)
        {
            messageLabel.text = msg;
        }

        NGUITools.SetActive(warningPopup, toActivated);
    }
    /// <summary>
    /// Same as the overload above with a third button; bankButton must be assigned whenever
    /// BankCallback is given.
    /// </summary>
    public void ShowConfirmationPopupWithBank(bool toActivated, EventDelegate.Callback OkCallback, EventDelegate.Callback CancelCallback, EventDelegate.Callback BankCallback, string msg = "", bool isMax = false, bool resetButtons = false)
    {
        if (resetButtons)
        {
            ClearButtonCallbacks();
        }

        HideButtons();
        if (OkCallback != null)
        {
            okButton.onClick.Insert(okButton.onClick.Count, new EventDelegate(OkCallback));
            ShowButtons("MET_TEXT_OK", string.Empty);
        }
        if (CancelCallback != null)
        {
            cancelButton.onClick.Insert(cancelButton.onClick.Count, new EventDelegate(CancelCallback));
            ShowButtons(string.Empty, "MET_TEXT_CANCEL");
        }
        if (BankCallback != null)
        {
            bankButton.onClick.Insert(bankButton.onClick.Count, new EventDelegate(BankCallback));
            ShowButtons(string.Empty, string.Empty, "MET_TEXT_BANK");
        }

        if (toActivated && msg == string.Empty && !isMax)
        {
            messageLabel.text = Localization.Get("WARNING_INV_USE_ITEM");
        }
        else if (toActivated && !isMax)
        {
            messageLabel.text = msg;
        }
        else if (toActivated && isMax)
        {
            messageLabel.text = msg;
        }

        NGUITools.SetActive(warningPopup, toActivated);
    }
    /// <summary>
    /// Always shows OK and Cancel and always activates the popup, adding both callbacks to whatever
    /// is already registered.
    /// </summary>
    public void ShowConfirmationPopup(EventDelegate.Callback OkCallback, EventDelegate.Callback CancelCallback,  string msg = "", bool isMax = false)
    {
        okButton.onClick.Add(new EventDelegate(OkCallback));
        cancelButton.onClick.Add(new EventDelegate(CancelCallback));
        ShowButtons();

        if (msg == string.Empty && !isMax)
        {
            SetMessageText(Localization.Get("WARNING_INV_USE_ITEM"));
        }
        else if (!isMax)
        {
            SetMessageText(msg);
        }
        else if(isMax)
        {
            SetMessageText(msg);
        }

        NGUITools.SetActive(warningPopup, true);
    }
    public void SetTitleToCaution()
    {
        titleLabel.text = Localization.Get("MET_TEXT_CAUTION");
    }
    /// <summary>
    /// Hides the popup and restores the confirm title; registered callbacks stay unless
    /// resetButtons is true.
    /// </summary>
    public void HideConfirmationPopup(bool resetButtons = false)
    {
        NGUITools.SetActive(warningPopup, false);
        titleLabel.text = Localization.Get("MET_TEXT_CONFIRM");
        if (resetButtons)
        {
            ClearButtonCallbacks();
        }
    }
    /// <summary>
    /// With islocalized true, text is treated as a key and looked up; otherwise it is shown as
    /// given.
    /// </summary>
    public void SetTitleText(string text, bool islocalized = false)
    {
        if (islocalized)
        {
            titleLabel.text = Localization.Get(text);
        }
        else
        {
            titleLabel.text = text;
        }
    }
    private void SetMessageText(string msg)
    {
        messageLabel.text = msg;
    }
    /// <summary>
    /// An empty OK or Cancel key, or a null Bank key, leaves that button untouched; any other key
    /// sets the localized caption and activates the button. The defaults show OK and Cancel only.
    /// </summary>
    private void ShowButtons(string OkText = "MET_TEXT_OK", string CancelText = "MET_TEXT_CANCEL", string BankText = null)
    {
        if (OkText != string.Empty)
        {
            okButtonText.text = Localization.Get(OkText);
            NGUITools.SetActive(okButton.gameObject, true);
        }
        if (CancelText != string.Empty)
        {
            cancelButtonText.text = Localization.Get(CancelText);
            NGUITools.SetActive(cancelButton.gameObject, true);
        }
        if (BankText != null)
        {
            bankButtonText.text = Localization.Get(BankText);
            NGUITools.SetActive(bankButton.gameObject, true);
        }
    }
    /// <summary>
    /// bankButton is optional and is skipped when not assigned.
    /// </summary>
    private void HideButtons()
    {
        NGUITools.SetActive(okButton.gameObject, false);
        NGUITools.SetActive(cancelButton.gameObject, false);
        if (bankButton != null)
        {
            NGUITools.SetActive(bankButton.gameObject, false);
        }
    }
    #endregion

    #endregion
}
