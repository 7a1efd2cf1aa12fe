/*
 * Ties an ActionRequest to the callback that receives its result, plus a random magic number and a
 * send time that tell pending requests apart. The constructor writes the magic number into the
 * request's parameters under "magicNumber". The handler reads the same key from the response and
 * finds the pending pair through match on magic number and command.
 */
using System;
using UnityEngine;
using Sfs2X.Entities.Data;


namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class RequestPair : IEquatable<RequestPair>
    {
        private ActionRequest _request;
        private ActionRequest.OnFinish _callback;
        private int _magicNumber;
        private DateTime timestamp;

        public RequestPair(ActionRequest req, ActionRequest.OnFinish callback)
        {
            _request = req;
            _callback = callback;
            // With a null request no magicNumber key is written, so such a pair can only be
            // matched by command.
            _magicNumber = UnityEngine.Random.Range(int.MinValue, int.MaxValue); 

            if (_request != null)
            {
                _request.Params.PutInt("magicNumber", _magicNumber);
            }
        }

        public ActionRequest Request
        {
            get
            {
                return _request;
            }
        }

        public ActionRequest.OnFinish Callback
        {
            get
            {
                return _callback;
            }
        }

        public virtual ISFSObject Params
        {
            get
            {
                return _request != null ? _request.Params : null;
            }
        }

        /// <summary>
        /// Group and Cmd joined by a colon; for example, group "game" and cmd "move" give
        /// "game:move". The handlers both send and match on this string.
        /// </summary>
        public virtual string CMD
        {
            get
            {
                if (_request != null)
                {
                    return _request.Group + ":" + _request.Cmd;
                }
                else
                {
                    Debug.LogError("request cannot be null!");
                    return string.Empty;
                }
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return this.timestamp;
            }
            set
            {
                this.timestamp = value;
            }
        }

        public bool match (int magicNumber)
        {
            return _magicNumber == magicNumber;
        }

        public bool match (int magicNumber, string command)
        {
            return match(magicNumber) && CMD.Equals(command);
        }

        public bool match(string command)
        {
            return CMD.Equals(command);
        }

        public bool match (int magicNumber, string command, DateTime dateTime)
        {
            return match(magicNumber, command) && timestamp.Equals(dateTime);
        }

        /// <summary>
        /// Two pairs are equal when magic number, command and timestamp all agree.
        /// </summary>
        public bool Equals(RequestPair other) {
            if (other == null) {
                return false;
            }

            return match(other._magicNumber, other.CMD, other.timestamp);
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            RequestPair otherRequestPairObj = obj as RequestPair;
            if (otherRequestPairObj == null) {
                return false;
            }


            return Equals(otherRequestPairObj);
        }

        /// <summary>
        /// Hashing on the magic number alone stays consistent with Equals, since equal pairs always
        /// share it.
        /// </summary>
        public override int GetHashCode() {
            return _magicNumber;
        }
    }
}
