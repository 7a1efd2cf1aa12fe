/*
 * Asks for one fight by its id and reads the reply as a GetFightResponse, which holds that fight's
 * data when the reply is OK.
 */
using System;
using Sfs2X.Entities.Data;

public class GetFightRequest : PlayerActionRequest
{
    private static String FIGHT_ID_PARAM = "fightId";

    public GetFightRequest(int fightId) : base(typeof (GetFightRequest))
    {
        _sendObject.PutInt(FIGHT_ID_PARAM, fightId);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new GetFightResponse(response);
    }
}
