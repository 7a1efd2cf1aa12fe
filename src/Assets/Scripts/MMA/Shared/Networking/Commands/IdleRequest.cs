/*
 * Sends a player id and reads the reply as an IdleResponse, which holds idle data when the reply
 * is OK.
 */
using System;
using Sfs2X.Entities.Data;

public class IdleRequest : PlayerActionRequest
{
    private static String PLAYER_ID_PARAM = "playerId";

    public IdleRequest(int playerId) : base(typeof (IdleRequest))
    {
        _sendObject.PutInt(PLAYER_ID_PARAM, playerId);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new IdleResponse(response);
    }
}
