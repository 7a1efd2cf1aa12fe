/*
 * A RequestPair that carries a raw command and parameter object instead of an ActionRequest. The
 * null base request means no magic number is written, so handlers send and match it through these
 * overrides.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace Dravetro.Unity.Network.Client.SmartFoxWrapper
{
    public class SignUpRequestPair : RequestPair
    {
        private string command;
        private ISFSObject sfsObject;

        public SignUpRequestPair(string command, ISFSObject sfsObject, ActionRequest.OnFinish callback) : base(null, callback)
        {
            this.command = command;
            this.sfsObject = sfsObject;
        }

        public override string CMD
        {
            get
            {
                return command;
            }
        }

        public override ISFSObject Params
        {
            get
            {
                return sfsObject;
            }
        }
    }
}
