/*
 * Sends a fighter id and reads the reply as a CancelFightAdResponse, which holds the ad prices
 * when the reply is OK.
 */
using System;
using Sfs2X.Entities.Data;

public class CancelFightAdRequest : PlayerActionRequest
{
    private static String FIGHTER_ID_PARAM = "fighterId";

    public CancelFightAdRequest(int fighterId) : base(typeof (CancelFightAdRequest))
    {
        _sendObject.PutInt(FIGHTER_ID_PARAM, fighterId);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new CancelFightAdResponse(response);
    }
}
