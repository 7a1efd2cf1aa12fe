/*
 * Sends a single tutorial integer under the key "tutorial" as a player action request and wraps
 * the reply in SetTutorialResponse; the value is not checked.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;

public class SetTutorialRequest : PlayerActionRequest
{
    private static String TUTORIAL_PARAM = "tutorial";

    public SetTutorialRequest(int tutorial) : base(typeof(SetTutorialRequest))
    {
        _sendObject.PutInt(TUTORIAL_PARAM,tutorial);
    }
    
    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new SetTutorialResponse(response);
    }
}
