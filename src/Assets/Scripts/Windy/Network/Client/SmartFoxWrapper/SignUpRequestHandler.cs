/*
 * Holds the parsed result type shared by the request handlers, plus a handler for sign-up style
 * extension requests. RequestResponse reduces a server reply to an ok flag and a message.
 * SignUpRequestHandler queues each sent pair as RequestHandler does, but it matches a response by
 * command alone and takes the oldest pending pair with that command. It reports the outcome
 * through onSignUpEvent from the reply's "result" flag; queued callbacks run only when the Update
 * sweep expires an entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class RequestResponse
{
    private const string RES_PARAM = "result";
    private const string MSG_PARAM = "msg";

    private bool _isOk;
    private string _msg;

    /// <summary>
    /// Reads the "result" flag and the "msg" text from a server reply; a null message becomes an
    /// empty string, so Msg is never null.
    /// </summary>
    public RequestResponse(Sfs2X.Entities.Data.ISFSObject response)
    {
        _isOk = response.GetBool(RES_PARAM); 
        _msg = response.GetUtfString(MSG_PARAM);
        _msg = _msg != null ? _msg : string.Empty;
    }

    /// <summary>
    /// Used for locally built failures such as timeouts; a null msg is also stored as empty.
    /// </summary>
    public RequestResponse (bool result, string msg)
    {
        _isOk = result;
        _msg = msg != null ? msg : string.Empty;
    }

    public string Msg
    {
        get
        {
            return _msg;
        }
    }

    public bool IsOK
    {
        get
        {
            return _isOk;
        }
    }

    public bool IsError
    {
        get
        {
            return !_isOk;
        }
    }
}

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public enum SignUpEventState
    {
        Success,
        Failed
    }

    public class SignUpEventArgs : EventArgs
    {
        public SignUpEventState signUpEventState;

        public SignUpEventArgs(SignUpEventState eventState)
        {
            signUpEventState = eventState;
        }
    }

    public class SignUpRequestHandler : SmartFoxService, IRequestHandler<RequestPair>, IUpdateable
    {
        public event EventHandler<RequestEventArgs> onRequestEvent;

        public event EventHandler<SignUpEventArgs> onSignUpEvent = (sender, args) => { };

        private LinkedList<RequestPair> requestQueue = new LinkedList<RequestPair>();
        private TimeSpan requestExpirationTime;
        private TimeSpan timeAcu = new TimeSpan();

        public SignUpRequestHandler (TimeSpan requestExpirationTime)
        {
            this.requestExpirationTime = requestExpirationTime;
        }

        protected override void Init ()
        {
            RegisterEvent(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnResponse);
        }

        private void OnResponse (Sfs2X.Core.BaseEvent evt)
        {
            string command = evt.Parameter<string>("cmd");

            Sfs2X.Entities.Data.SFSObject response = evt.Parameter<Sfs2X.Entities.Data.SFSObject>("params");

            int responseMagicNumber = response.GetInt("magicNumber");

            // Matching is by command only: the first queued pair with that command is taken, so
            // two pending sign-ups with the same command are answered in send order.
            LinkedListNode<RequestPair> foundnode = Find(command, requestQueue.First);

            if (foundnode != null)
            {
                requestQueue.Remove(foundnode);

                // The pair's callback is not called on a response; the outcome goes only to
                // onSignUpEvent, as Success when the reply's result flag is true.
                onSignUpEvent(this, new SignUpEventArgs(response.GetBool("result") ? SignUpEventState.Success : SignUpEventState.Failed));
            }
            else
            {
                // Any extension response whose command matches no pending pair, including one for
                // a pair that has already expired, raises Failed.
                onSignUpEvent(this, new SignUpEventArgs(SignUpEventState.Failed));
            }
        }

        public void SendRequest (RequestPair requestData)
        {
            requestData.TimeStamp = DateTime.UtcNow;

            requestQueue.AddLast(requestData);

            if (requestData.Request != null)
            {
                SmartFox.Send(new Sfs2X.Requests.ExtensionRequest(requestData.CMD, requestData.Request.Params));
            }
            else
            {
                SmartFox.Send(new Sfs2X.Requests.ExtensionRequest(requestData.CMD, requestData.Params));
            }
        }


        private List<LinkedListNode<RequestPair>> FindAll (Predicate<RequestPair> predicate, LinkedListNode<RequestPair> currentNode)
        {
            List<LinkedListNode<RequestPair>> nodes = new List<LinkedListNode<RequestPair>>();

            while (currentNode != null)
            {
                if (predicate.Invoke(currentNode.Value))
                {
                    nodes.Add(currentNode);
                }

                currentNode = currentNode.Next;
            }
            return nodes;
        }

        private LinkedListNode<RequestPair> Find (string command, LinkedListNode<RequestPair> currentNode)
        {
            while (currentNode != null)
            {
                RequestPair data = currentNode.Value;

                if (data.match(command))
                {
                    return currentNode;
                }

                currentNode = currentNode.Next;
            }
            return null;
        }

        public void Update ()
        {
            timeAcu += TimeSpan.FromSeconds(Time.deltaTime);

            // As in RequestHandler, sweeps run only once more than requestExpirationTime has built
            // up from frame deltas, so an entry may wait nearly twice that long before its
            // callback gets a failed RequestResponse.
            if (timeAcu > requestExpirationTime)
            {
                timeAcu = TimeSpan.Zero;

                // Expired nodes are gathered before any is removed, because a removed LinkedList
                // node loses its Next link.
                List<LinkedListNode<RequestPair>> nodes = FindAll((RequestPair data) => {

                    return DateTime.UtcNow - data.TimeStamp > requestExpirationTime;

                }, requestQueue.First);

                foreach (LinkedListNode<RequestPair> node in nodes)
                {
                    requestQueue.Remove(node);

                    RequestPair requestPair = node.Value;

                    string msg = string.Format("[{0}] {1}  - Timed out after: {2}", requestPair.TimeStamp.ToLongTimeString(),
                        requestPair.CMD, requestExpirationTime.ToString());

                    requestPair.Callback(requestPair.Request, new RequestResponse(false, msg));
                }
            }
        }
    }
}
