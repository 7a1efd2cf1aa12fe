using UnityEngine;
using System;
using com.gardedex.mma.shared.data;

/// <summary>
/// <para>Class that details the behaviour of a generic Info Popup</para>
/// </summary>
public class InfoPopupView: View {
    [SerializeField, ContextMenuItem("TestButtons", "MMADebugActivateButtons")]
    UIButton _buttonOK,_buttonGoTo,_buttonCancel;
    [SerializeField] UILabel _infoMessage,_infoTitle,_buttonGoToLabel;

    Gina _gina;
    InfoPopupController _controller;
    /// <summary>
    /// This text stays until a SetMessage call replaces it.
    /// </summary>
    string _message="error";

    int _buttonsCount=0;

    void Awake() {
        _controller = this.gameObject.GetComponent<InfoPopupController>();
        _gina=Gina.Instance;

        // ActivateButtons only ever turns buttons on, so this all-false mask activates nothing;
        // OnDisable is what turns them off.
        ActivateButtons(new InfoPopupController.InfoButtonMask(false, false, false));
    }
    /// <summary>
    /// <para>On disabling this object, made sure that all extra buttons (Go To and Cancel), if actives, are disabled</para>
    /// </summary>
    void OnDisable() {
        // Disabling resets the popup: buttons hidden, the "GO TO" label restored, and GoTo
        // listeners cleared, because other calls append GoTo listeners. OK and Cancel listeners
        // stay, since they are only added when their lists are empty.
        if (_buttonGoTo.gameObject.activeSelf) { NGUITools.SetActiveSelf(_buttonGoTo.gameObject, false); }
        if (_buttonCancel.gameObject.activeSelf) { NGUITools.SetActiveSelf(_buttonCancel.gameObject, false); }
        if (_buttonOK.gameObject.activeSelf) { NGUITools.SetActiveSelf(_buttonOK.gameObject, false); }
        if(_buttonGoToLabel.text!="GO TO") { _buttonGoToLabel.text="GO TO"; }
        if(_buttonGoTo.onClick.Count!=0) _buttonGoTo.onClick.Clear();

    }

    #region Interface
    /// <summary>
    /// <para>Sets the details of the object passed as parameter</para>
    /// </summary>
    /// <param name="title">Text mesh title displayed on popup</param>
    /// <param name="msg">Text mesh message displayed on popup</param>
    /// <param name="localization">If true, activates the localization feature on target string by naming localizing the object</param>
    public void SetMessage(string title,string msg, bool localization = false) {
        SetTitle(title);

        // A null message becomes empty. The title is never localized in this overload.
        _message=msg!=null ? msg : string.Empty;
        if(!localization) {
            _infoMessage.text=_message;
        } else {
            _infoMessage.text=Localization.Get(_message);
        }
        NGUITools.SetActive(this.gameObject,true);
    }

    /// <summary>
    /// <para>Sets the details of the object passed as parameter</para>
    /// </summary>
    /// <param name="title">Text mesh title displayed on popup</param>
    /// <param name="msg">Text mesh message displayed on popup</param>
    /// <param name="buttonmask">Mask of buttons actually shown by popup</param>
    /// <param name="localization">If true, activates the localization feature on target string by naming localizing the object</param>
    public void SetMessage(string title, string msg, InfoPopupController.InfoButtonMask buttonmask, bool localization = false, InfoPopupController.Scenes gotoDestination = InfoPopupController.Scenes._homeScreen) {
        // In this overload the localization flag applies to title and message alike.
        if(!localization) {
            SetTitle(title);
        } else {
            SetTitle(Localization.Get(title));
        }
        ActivateButtons(buttonmask, gotoDestination);
        _message=msg;
        if(!localization) {
            _infoMessage.text=_message;
        } else {
            _infoMessage.text=Localization.Get(_message);
        }
        NGUITools.SetActive(this.gameObject,true);
    }

    /// <summary>
    /// <para>Sets the message to display and check the "Go To" button to display the Item w need</para>
    /// </summary>
    /// <param name="msg">Message object to display</param>
    /// <param name="needItem">Enum to make a switch statement</param>
    public void SetMessage(string msg, InfoPopupController.ItemNeeded needItem) {
        // This overload configures text and GoTo listeners only; it neither shows the popup nor
        // activates the GoTo object. The message is always localized.
        _message=msg!=null ? msg : string.Empty;
        _infoMessage.text=Localization.Get(_message);
        _buttonsCount=0;
        // Clearing first leaves exactly one GoTo action, because needItem matches at most one
        // branch.
        _buttonGoTo.onClick.Clear();

        if(needItem==InfoPopupController.ItemNeeded.HP_ITEM) {
            _buttonGoTo.isEnabled=true;
            _buttonGoToLabel.text="Inventory";
            EventDelegate del = new EventDelegate(Gina.Instance.mainScene.OpenInventory);
            _buttonGoTo.onClick.Add(del);
            _buttonsCount++;
        }
        if(needItem==InfoPopupController.ItemNeeded.BASE_MONEY) {
            _buttonGoTo.isEnabled=true;
            _buttonGoToLabel.text="Bank";
            // NGUI resolves the method by its name string, so renaming OpenMoneyPackShop breaks
            // this listener without a compile error.
            EventDelegate del = new EventDelegate(Gina.Instance.mainScene,"OpenMoneyPackShop");
            EventDelegate.Parameter param = new EventDelegate.Parameter(0);
            del.parameters[0]=param;
            _buttonGoTo.onClick.Add(del);
            _buttonsCount++;
        }
        if(needItem==InfoPopupController.ItemNeeded.PREMIUM_MONEY) {
            _buttonGoTo.isEnabled=true;
            _buttonGoToLabel.text="Bank";
            EventDelegate del = new EventDelegate(Gina.Instance.mainScene,"OpenMoneyPackShop");
            EventDelegate.Parameter param = new EventDelegate.Parameter();
            del.parameters[0]=param;
            _buttonGoTo.onClick.Add(del);
            _buttonsCount++;
        }
    }

    public void SetMessageWithNeed(string message, string title, InfoPopupController.ItemNeeded _itemNeeded, InfoPopupController.InfoButtonMask buttonmask) {
        // The GoTo destination is derived from the needed item before the buttons are wired.
        InfoPopupController.Scenes sceneEnum = InfoPopupController.RecognizeGoToScene(_itemNeeded);
        _infoMessage.text=Localization.Get(message);
        ActivateButtons(buttonmask, sceneEnum);
        SetNeedIcon(_itemNeeded);
        SetTitle(Localization.Get(title));
        NGUITools.SetActive(this.gameObject,true);
    }

    /// <summary>
    /// <para>Sets the details of quitting message</para>
    /// </summary>
    /// <param name="title">Text mesh title displayed on popup</param>
    /// <param name="message">Text mesh message displayed on popup</param>
    /// <param name="localization">If true, activates the localization feature on target string by naming localizing the object</param>
    public void SetQuitMessage(string title, string message, bool localization = false) {
        SetStatIcon("NONE");
        if(!localization) {
            SetTitle(title);
        } else {
            SetTitle(Localization.Get(title));
        }
        // GoTo becomes "Quit" and calls Application.Quit. OnDisable restores the label and clears
        // that listener.
        ActivateQuitButtons();
        _message=message;
        if(!localization) {
            _infoMessage.text=_message;
        } else {
            _infoMessage.text=Localization.Get(_message);
        }
        NGUITools.SetActive(this.gameObject,true);
    }

    public override void UpdateView() {
        SetTeacherTexture();
    }

    public override void LockInput(bool lockInput) {
        // Locking disables all three buttons; unlocking also enables GoTo even if it was disabled
        // before.
        _buttonCancel.isEnabled=!lockInput;
        _buttonOK.isEnabled=!lockInput;
        _buttonGoTo.isEnabled=!lockInput;
    }

    /// <summary>
    /// <para>Sets the message to be displayed on 'GoTo' button, considering it's always enabled</para>
    /// </summary>
    /// <param name="msg">Localized string to display on button</param>
    public void SetGoToButtonLabel(string msg) { _buttonGoTo.isEnabled=true; _buttonGoToLabel.text=msg; }
    /// <summary>
    /// <para>Sets the message to be displayed on 'GoTo' button - no need to think about if the button is enabled</para>
    /// </summary>
    /// <param name="text">String to display on button</param>
    /// <param name="localize">If true, text string will be localized, otherwise not</param>
    public void SetGoToButtonText(string text, bool localize = false) {
        if(localize) {
            _buttonGoToLabel.text=Localization.Get(text);
        } else {
            // A null text falls back to "GO TO", the same default OnDisable restores.
            _buttonGoToLabel.text=text!=null ? text : "GO TO";
        }
    }

    public void SetActiveIcon(bool active) { }

    public void SetStatIcon(FighterData.Attribute attribute) {
    }

    public void SetStatIcon(string iconName) {
    }

    public void SetNeedIcon(InfoPopupController.ItemNeeded itemNeeded) {
    }

    public void DeactivateStatIcon() {
    }

    public void SetTeacherTexture() {
    }

    #region Textures test
    [ContextMenu("SetNoneTexture")]
    void SetNoneTexture() { }
    [ContextMenu("SetTutorialTrainerTexture")]
    void SetTutorialTrainerTexture() { }

    [ContextMenu("SetCoachTexture")]
    void SetCoachTexture() { }
    #endregion
    #endregion

    void SetTitle(string title) {
        _infoTitle.text=title;
    }
    void ActivateQuitButtons() {
        NGUITools.SetActiveSelf(_buttonOK.gameObject,true);
        if(_buttonOK.onClick.Capacity==0) _buttonOK.onClick.Add(new EventDelegate(Close));
        NGUITools.SetActiveSelf(_buttonGoTo.gameObject,true);
        _buttonGoTo.onClick.Add(new EventDelegate(QuitApplication));
        _buttonGoToLabel.text="Quit";
    }
    void ActivateButtons(InfoPopupController.InfoButtonMask buttonmask, InfoPopupController.Scenes sceneEnum = InfoPopupController.Scenes._homeScreen) {
        // ActivateButtons can run before Awake, so controller and Gina are fetched here if still
        // unset.
        CheckController();
        if(buttonmask.Ok) {
            NGUITools.SetActiveSelf(_buttonOK.gameObject,true);
            if(_buttonOK.onClick.Count==0) {
                _buttonOK.onClick.Add(new EventDelegate(Close));
            }
        }
        if(buttonmask.GoTo) {
            NGUITools.SetActiveSelf(_buttonGoTo.gameObject,true);
            // The destination scene goes to the first parameter of a method named by string.
            EventDelegate del = new EventDelegate(_gina.mainScene,"ShowTransitionPanelAfterPopup");
            del.parameters[0].value=_controller.RecognizeDestinationScene(sceneEnum);
            _buttonGoTo.onClick.Add(del);
            // Close is appended only when the transition just added is the sole listener, so it
            // runs after the transition.
            if(_buttonGoTo.onClick.Count<=1)
                _buttonGoTo.onClick.Add(new EventDelegate(Close));
        }
        if(buttonmask.Cancel) {
            NGUITools.SetActiveSelf(_buttonCancel.gameObject,true);
            if(_buttonCancel.onClick.Count==0) {
                _buttonCancel.onClick.Add(new EventDelegate(Close));
            }
        }

    }

    void CheckController() {
        if(_controller==null) {
            _controller=this.gameObject.GetComponent<InfoPopupController>();
        }
        if(_gina==null) {
            _gina=Gina.Instance;
        }

    }
    [ContextMenu("Close")]
    void Close() { gameObject.SetActive(false); }
    void QuitApplication() { Application.Quit(); }
    void CheckGina() { if(_gina==null) { _controller=this.gameObject.GetComponent<InfoPopupController>(); _gina=Gina.Instance; } }

    #region Development only
    [ContextMenu("MMADebug Message")]
    public void SetMMADebugMessage() {
        _infoMessage.text="XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX\nXXXXXXXXXXXXXX\n";
    }
    #endregion
}
