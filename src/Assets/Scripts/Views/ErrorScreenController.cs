/*
 * Controls a modal error screen. The message and a bit mask of buttons go to ErrorScreenView. Each
 * button handler runs its optional callback and then closes the screen.
 */
using UnityEngine;

public class ErrorScreenController : Controller {

    #region Enums + Delegates
    /// <summary>
    /// Powers of two so they can be ORed into the button mask; OK plus Cancel is 1 | 4 = 5.
    /// </summary>
    public const int BUTTON_OK = 1;
    public const int BUTTON_RETRY = 2;
    public const int BUTTON_CANCEL = 4;


    /// <summary>
    /// Callbacks are optional; a null callback is skipped and the screen still closes.
    /// </summary>
    public delegate void OnButtonClick();
    public OnButtonClick onOK;
    public OnButtonClick onCancel;
    public OnButtonClick onRetry;

    #endregion

    #region Getters & Setters

    public enum EButtonState {
        BUTTON_OK = 1,
        BUTTON_RETRY = 2,
        BUTTON_CANCEL = 4,
    }
    private ErrorScreenView _view;

    /// <summary>
    /// Applies the inherited _active flag to the view when the component wakes.
    /// </summary>
    private void Awake() {

        _view = GetComponent<ErrorScreenView>();
        _view.SetActive(_active);
    }

    public void SetMessage(string message, int buttonmask) {
        _view.SetMessage(message, buttonmask);
    }

    #endregion

    #region Functions

    public override View GetView() {
        return _view;
    }

    public void GetData() {
    }

    public void OkClick() {
        if (onOK != null) {
            onOK();
        }
        Close();
    }

    public void RetryClick() {
        if (onRetry != null) {
            onRetry();
        }
        Close();
    }

    public void CancelClick() {
        if (onCancel != null) {
            onCancel();
        }
        Close();
    }

    /// <summary>
    /// Hides the screen and locks the view's input.
    /// </summary>
    public void Close() {
        gameObject.SetActive(false);
        _view.LockInput(true);
    }

    public void Init(ApplicationController app) {
        base.Init(app);
        _view = GetComponent<ErrorScreenView>();
    }
    #endregion
}
