/*
 * Sends base and premium cash amounts as integers under fixed keys; the reply gets the default
 * RequestResponse handling.
 */
using System;
using Sfs2X.Entities.Data;

public class AddCashRequest : PlayerActionRequest
{
    private static String BASE_CASH_PARAM = "baseCash";
    private static String PREMIUM_CASH_PARAM = "premiumCash";

    public AddCashRequest(int baseCash, int premiumCash) : base(typeof (AddCashRequest))
    {
        _sendObject.PutInt(BASE_CASH_PARAM, baseCash);
        _sendObject.PutInt(PREMIUM_CASH_PARAM, premiumCash);
    }
}
