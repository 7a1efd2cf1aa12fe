/*
 * Sends a fighter id together with base and premium money amounts. The reply is read as an
 * AddFightAdResponse, which takes both ad prices from it only when the server reports success.
 */
using System;
using Sfs2X.Entities.Data;

public class AddFightAdRequest : PlayerActionRequest
{
    private static String FIGHTER_ID_PARAM = "fighterId";
    private static String BASE_MONEY_PARAM = "baseMoney";
    private static String PREMIUM_MONEY_PARAM = "premiumMoney";

    public AddFightAdRequest(int fighterId, int baseMoney, int premiumMoney) : base(typeof (AddFightAdRequest))
    {
        _sendObject.PutInt(FIGHTER_ID_PARAM, fighterId);
        _sendObject.PutInt(BASE_MONEY_PARAM, baseMoney);
        _sendObject.PutInt(PREMIUM_MONEY_PARAM, premiumMoney);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new AddFightAdResponse(response);
    }
}
