/*
 * Sends a single level value; the reply gets the default RequestResponse handling.
 */
using System;
using Sfs2X.Entities.Data;

public class GenerateBotsRequest : PlayerActionRequest
{
    private static String LEVEL_PARAM = "level";

    public GenerateBotsRequest(int level) : base(typeof (GenerateBotsRequest))
    {
        _sendObject.PutInt(LEVEL_PARAM, level);
    }
}
