/*
 * Opens the shared info popup when the sibling UIButton is clicked, using the title, message,
 * teacher, icon and button options set in the inspector. Awake fetches the popup controller from
 * the main scene and registers CallInfoPopup on the button. CallInfoPopup sets the icon and
 * teacher right away but defers the message by two end-of-frame waits.
 */
using System.Collections;
using UnityEngine;
using com.gardedex.mma.shared.data;

[RequireComponent(typeof(UIButton))]
public class InfoPopupCaller : MonoBehaviour
{
    protected UIButton _button;
    protected InfoPopupController _controller;

    [SerializeField]
    private bool _okButton;

    [SerializeField]
    protected InfoPopupController.InfoTeacher _teacher;

    [SerializeField]
    private bool _goToButton;

    [SerializeField]
    private InfoPopupController.Scenes _goToLocation;

    [SerializeField]
    protected string _titleText;

    [SerializeField]
    protected string _textMessage;

    [SerializeField]
    public string _iconName;

    [SerializeField]
    public FighterData.Attribute _icon;

    [SerializeField]
    private bool _LocalizeText = true;

    // Use this for initialization
    private void Awake()
    {
        _button = gameObject.GetComponent<UIButton>();
        _controller = Gina.GetInstance().mainScene.GetInfoPopUpController();
        _button.onClick.Add(new EventDelegate(CallInfoPopup));
    }

    public virtual void CallInfoPopup()
    {

        // A non-empty _iconName is used as the title icon; otherwise the attribute icon _icon is
        // shown.
        if (_iconName != string.Empty)
        {
            _controller.SetTitleIcon(_iconName);
        }
        else if (_iconName == string.Empty)
        {
            _controller.SetStatIcon(_icon);
        }
        _controller.SetInfoTeacher(_teacher);
        StartCoroutine(LateActivatePopup());
    }

    protected IEnumerator LateActivatePopup()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // The mask passes the OK flag and the go-to flag, with the third flag always false here.
        _controller.SetMessage(_titleText, _textMessage, new InfoPopupController.InfoButtonMask(_okButton, _goToButton, false), _LocalizeText, _goToLocation);
    }
}
