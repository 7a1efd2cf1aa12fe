/*
 * Reads the ad price and the premium ad price from the reply only when it is OK. For a failed
 * reply both integers stay at zero.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class CancelFightAdResponse : RequestResponse
{
    private static String AD_PRICE_PARAM = "adPrice";
    private static String PREMIUM_AD_PRICE_PARAM = "premiumAdPrice";
    private int _adPrice;
    private int _premiumAdPrice;

    public CancelFightAdResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _adPrice = data.GetInt(AD_PRICE_PARAM);
            _premiumAdPrice = data.GetInt(PREMIUM_AD_PRICE_PARAM);
        }
    }

    public int AdPrice { get { return _adPrice; } }
    public int PremiumAdPrice { get { return _premiumAdPrice; } }
}
