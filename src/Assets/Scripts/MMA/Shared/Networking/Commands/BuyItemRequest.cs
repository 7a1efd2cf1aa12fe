/*
 * Sends a single item id; the reply gets the default RequestResponse handling.
 */
using System;
using Sfs2X.Entities.Data;

public class BuyItemRequest : PlayerActionRequest
{
    private static String ITEM_ID_PARAM = "itemId";

    public BuyItemRequest(int itemId) : base(typeof (BuyItemRequest))
    {
        _sendObject.PutInt(ITEM_ID_PARAM, itemId);
    }
}
