/*
 * Reads the base and premium ad prices from the server reply only when the base RequestResponse
 * reports it OK. For a failed reply both prices stay at their default of zero.
 */
using System;
using com.gardedex.mma.shared.data;
using Sfs2X.Entities.Data;

public class AddFightAdResponse : RequestResponse
{
    private static String BASE_AD_PRICE_PARAM = "baseAdPrice";
    private static String PREMIUM_AD_PRICE_PARAM = "premiumAdPrice";
    private int _baseAdPrice;
    private int _premiumAdPrice;

    public AddFightAdResponse(ISFSObject data) : base(data)
    {
        if (IsOK)
        {
            _baseAdPrice = data.GetInt(BASE_AD_PRICE_PARAM);
            _premiumAdPrice = data.GetInt(PREMIUM_AD_PRICE_PARAM);
        }
    }

    public int BaseAdPrice { get { return _baseAdPrice; } }
    public int PremiumAdPrice { get { return _premiumAdPrice; } }
}
