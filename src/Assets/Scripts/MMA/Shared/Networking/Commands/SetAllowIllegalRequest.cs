/*
 * Puts a fighter id and an allowIllegal flag into the outgoing request object under fixed keys,
 * and turns the server's reply into a SetAllowIllegalResponse.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;

public class SetAllowIllegalRequest : PlayerActionRequest
{
    /// <summary>
    /// These strings are the keys the values are stored under in _sendObject, so the receiving side
    /// must use the same names.
    /// </summary>
    private static String ALLOW_ILLEGAL_PARAM = "allowIllegal";
    private static String FIGHTER_PARAM = "fighterId";

    public SetAllowIllegalRequest(bool allowIllegal, int fighterId) : base(typeof(SetAllowIllegalRequest))
    {
        _sendObject.PutInt(FIGHTER_PARAM,fighterId);
        _sendObject.PutBool(ALLOW_ILLEGAL_PARAM,allowIllegal);
    }
    
    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new SetAllowIllegalResponse(response);
    }
}
