/*
 * Sends SmartFox extension requests and pairs each server response with the request that produced
 * it. SendRequest stamps a RequestPair with the send time, appends it to a pending queue and sends
 * its command and parameters. OnResponse finds the pending entry with the same magic number and
 * command, removes it and hands the parsed response to its callback. Update is not driven by
 * Unity, so the owner has to call it every frame; it periodically sweeps out entries older than
 * requestExpirationTime and calls their callbacks with a failed RequestResponse. onRequestEvent
 * reports responses, unmatched responses and timeouts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class RequestHandler : SmartFoxService, IRequestHandler<RequestPair>, IUpdateable
    {
        public event EventHandler<RequestEventArgs> onRequestEvent;

        /// <summary>
        /// Pending requests in send order; entries leave from any position when they are answered
        /// or expire.
        /// </summary>
        private LinkedList<RequestPair> requestQueue = new LinkedList<RequestPair>();
        private TimeSpan requestExpirationTime;
        /// <summary>
        /// Time gathered from frame deltas since the last expiry sweep.
        /// </summary>
        private TimeSpan timeAcu = new TimeSpan();

        public RequestHandler (TimeSpan requestExpirationTime)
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

            LinkedListNode<RequestPair> foundnode = Find(responseMagicNumber, command, requestQueue.First);

            // No match means the entry was already swept out as timed out, or the response was
            // never queued here; such responses are only reported, with DateTime.MinValue as both
            // times.
            if (foundnode != null)
            {
                OnRequestEvent(new RequestEventArgs(RequestEvent.Respone, foundnode.Value.TimeStamp, DateTime.UtcNow, null));

                // The entry leaves the queue before the callback runs, so a callback that sends a
                // new request or triggers another lookup never sees it.
                requestQueue.Remove(foundnode);

                foundnode.Value.Callback(foundnode.Value.Request, foundnode.Value.Request.HandleResponse(response));
            }
            else
            {
                OnRequestEvent(new RequestEventArgs(RequestEvent.TimedOutResponse, DateTime.MinValue, DateTime.MinValue, null));
            }
        }

        public void SendRequest (RequestPair requestData)
        {
            requestData.TimeStamp = DateTime.UtcNow;

            requestQueue.AddLast(requestData);

            // A pair built without an ActionRequest, such as SignUpRequestPair, supplies its own
            // Params through the overridable property.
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

        private LinkedListNode<RequestPair> Find (int magicNumber, string command, LinkedListNode<RequestPair> currentNode)
        {
            while (currentNode != null)
            {
                RequestPair data = currentNode.Value;

                if (data.match(magicNumber, command))
                {
                    return currentNode;
                }

                currentNode = currentNode.Next;
            }
            return null;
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

            // Sweeps run only after more than requestExpirationTime has built up, so a request can
            // wait almost twice that long. Example: with 10 s, a request sent 1 s after a sweep is
            // 9 s old at the next sweep and survives, then is 19 s old at the sweep after that and
            // expires.
            if (timeAcu > requestExpirationTime)
            {
                timeAcu = TimeSpan.Zero;

                DateTime exTime = DateTime.UtcNow;

                // Matches are collected first and removed afterwards, because removing a
                // LinkedList node clears its Next link and would end a walk in progress.
                List<LinkedListNode<RequestPair>> nodes = FindAll((RequestPair data) => {

                    return DateTime.UtcNow - data.TimeStamp > requestExpirationTime;

                }, requestQueue.First);

                foreach (LinkedListNode<RequestPair> node in nodes)
                {
                    requestQueue.Remove(node);

                    OnRequestEvent(new RequestEventArgs(RequestEvent.TimeOut, node.Value.TimeStamp, exTime, null));

                    node.Value.Callback(node.Value.Request, new RequestResponse(false, string.Format("[{0}] {1}  - Timed out after: {2}",
                        node.Value.TimeStamp.ToLongTimeString(), node.Value.CMD, requestExpirationTime.ToString())));
                }
            }
        }

        private void OnRequestEvent (RequestEventArgs args)
        {
            if (onRequestEvent != null)
            {
                onRequestEvent(this, args);
            }
        }
    }
}
