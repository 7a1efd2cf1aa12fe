/*
 * Sends an item id and a fighter id as a player action request and wraps the server's reply in
 * UseItemResponse; neither id is checked here.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;

public class UseItemRequest : PlayerActionRequest
{
    private static String ITEM_ID_PARAM = "itemId";
    private static String FIGHTER_ID_PARAM = "fighterId";

    public UseItemRequest(int itemId, int fighterId):base(typeof(UseItemRequest))
    {
        _sendObject.PutInt(ITEM_ID_PARAM, itemId);
        _sendObject.PutInt(FIGHTER_ID_PARAM, fighterId);
    }

    public override RequestResponse HandleResponse(ISFSObject response)
    {
        return new UseItemResponse(response);
    }
}
