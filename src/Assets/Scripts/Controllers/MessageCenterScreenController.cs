using UnityEngine;
using com.gardedex.mma.shared.data;

/// <summary>
/// Keeps the message collection behind MessageCenterScreenView and sends read requests for single
/// or checked messages.
/// </summary>
public class MessageCenterScreenController : Controller
{
    private MessageCenterScreenView _view;
    private ConnectionManager _cm;
    private Gina _gina;
    private MainScene _ms;
    private MessagesCollection _messagesCollection;
    [SerializeField]
    private TopBarController _topBar;

    void Start()
    {

    }

    void Update()
    {

    }

    public override View GetView()
    {
        return _view;
    }

    /// <summary>
    /// A null appController skips base.Init and leaves _ms null; any other type that is not a
    /// MainScene makes the cast throw.
    /// </summary>
    public void Init(ApplicationController appController)
    {
        if (appController != null)
        {
            base.Init(appController);
        }
        _view = GetComponent<MessageCenterScreenView>();
        _view.Init();
        _cm = ConnectionManager.GetInstance();
        _gina = Gina.Instance;
        // _view must be assigned before this, since GetView returns it.
        _gina.actualView = GetView();
        _ms = (MainScene)appController;
    }

    public void SetData(MessagesCollection collection)
    {
        _messagesCollection = collection;
        _view.UpdateView();
    }

    internal MessagesCollection GetData()
    {
        return _messagesCollection;
    }

    public void OnBackClick()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void GoToFight(int fightId)
    {
        NGUITools.SetActive(gameObject, false);
        GetFightRequest action = new GetFightRequest(fightId);
        _cm.RequestAction(action, OnGoToFightHandler);
    }

    public void GoToLevelUp()
    {
        NGUITools.SetActive(gameObject, false);
        _topBar.SetData(_gina.loggedPlayer, _gina.selectedFighter);
        _ms.GoToFighterInfo(_gina.selectedFighter);
    }

    private void OnGoToFightHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            GetFightResponse gfr = response as GetFightResponse;
            _ms.GoToFightInfo(gfr.FightData);
        }
        else
        {

            _ms.ShowErrorMessage("Couldn't get fight data\n" + response.Msg, ErrorScreenController.BUTTON_OK);
        }

    }

    /// <summary>
    /// The message leaves the local collection before the server answers, and a failed request does
    /// not put it back; only the error is shown.
    /// </summary>
    public void ReadMessage(MessageData message)
    {
        int[] messagesToCollect = { message.MessageId };
        messagesToCollect[0] = message.MessageId;
        ReadMessagesRequest action = new ReadMessagesRequest(messagesToCollect);
        _messagesCollection.RemoveMessage(message);
        _view.CheckIfClearAllEnabled();
        _cm.RequestAction(action, OnReadMessageHandler);
    }

    /// <summary>
    /// Collects only bars that are active and checked, removing each from the collection as it
    /// goes; with none checked no request is sent.
    /// </summary>
    public void ReadAllMessages()
    {
        BetterList<int> messages = new BetterList<int>();
        for (int i = 0; i < _view.messageBars.Count; i++)
        {
            if (_view.messageBars[i].gameObject.activeSelf)
            {
                if (_view.messageBars[i].IsChecked)
                {
                    messages.Add(_view.messageBars[i].GetMessage().MessageId);
                    _messagesCollection.RemoveMessage(_view.messageBars[i].GetMessage());
                }
            }
        }
        if (messages.size > 0)
        {
            ReadMessagesRequest action = new ReadMessagesRequest(messages.ToArray());
            _cm.RequestAction(action, OnReadAllMessageHandler);
        }
    }

    private void OnReadAllMessageHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            // The count is taken from the collection, which already lost the removed messages.
            _topBar.SetMessagesCount(_messagesCollection.MessagesCount);
            _view.UpdateView();
        }
        else
        {
            _ms.ShowErrorMessage("Couldn't clear all messages:\n" + response.Msg, ErrorScreenController.BUTTON_OK);
        }
    }

    private void OnReadMessageHandler(ActionRequest action, RequestResponse response)
    {
        if (response.IsOK)
        {
            // A single read lowers the top bar count by one rather than recounting the collection.
            int messagesCount = _topBar.GetMessagesCount();
            messagesCount--;
            _topBar.SetMessagesCount(messagesCount);
        }
        else
        {
            _ms.ShowErrorMessage("Couldn't set message as already read", ErrorScreenController.BUTTON_OK);
        }
    }

    public void OnClearAllClick()
    {
        ReadAllMessages();
    }
}
