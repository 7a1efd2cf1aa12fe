/*
 * Sends a player id, then the message text and title as UTF strings; the reply gets the default
 * RequestResponse handling.
 */
using System;
using Sfs2X.Entities.Data;

public class AddTextMessageRequest : PlayerActionRequest
{
    private static String PLAYER_ID_PARAM = "playerId";
    private static String MESSAGE_PARAM = "message";
    private static String TITLE_PARAM = "title";

    public AddTextMessageRequest(int playerId, string message, string title) : base(typeof (AddTextMessageRequest))
    {
        _sendObject.PutInt(PLAYER_ID_PARAM, playerId);
        _sendObject.PutUtfString(MESSAGE_PARAM, message);
        _sendObject.PutUtfString(TITLE_PARAM, title);
    }
}
