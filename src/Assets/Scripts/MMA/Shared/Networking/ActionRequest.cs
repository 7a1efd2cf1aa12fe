/*
 * Base for the server requests: each subclass fills the shared parameter object in its
 * constructor, and the command name is taken from the subclass's type name. HandleResponse wraps
 * the server reply in a plain RequestResponse unless a subclass overrides it with its own response
 * type.
 */
using System;
using Sfs2X.Entities.Data;

public abstract class ActionRequest
{
    private const string GROUP = "mma";
    private const string REQUEST_SUFFIX = "Request";

    public delegate void OnFinish(ActionRequest action, RequestResponse response);

    protected ISFSObject _sendObject;
    private string _cmd;

    protected ActionRequest(Type requestType)
    {
        _sendObject = SFSObject.NewInstance();

        // The command name is the type name with a trailing "Request" removed, so AddCashRequest
        // yields "AddCash"; any other name is used unchanged.
        _cmd = requestType.Name;
        if (_cmd.EndsWith(REQUEST_SUFFIX))
        {
            _cmd = _cmd.Substring(0, _cmd.Length - REQUEST_SUFFIX.Length);
        }
    }

    public ISFSObject Params
    {
        get { return _sendObject; }
    }

    public string Group
    {
        get { return GROUP; }
    }

    public string Cmd
    {
        get { return _cmd; }
    }

    public virtual RequestResponse HandleResponse(ISFSObject response)
    {
        return new RequestResponse(response);
    }
}
