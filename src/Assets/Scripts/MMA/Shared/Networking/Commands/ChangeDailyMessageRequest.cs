/*
 * Sends the lcd value, the message text and the title as UTF strings under fixed keys; the reply
 * gets the default RequestResponse handling.
 */
using System;
using Sfs2X.Entities.Data;

public class ChangeDailyMessageRequest : PlayerActionRequest
{
    private static String LCD_PARAM = "lcd";
    private static String MESSAGE_PARAM = "message";
    private static String TITLE_PARAM = "title";

    public ChangeDailyMessageRequest(string lcd, string message, string title) : base(typeof (ChangeDailyMessageRequest))
    {
        _sendObject.PutUtfString(LCD_PARAM, lcd);
        _sendObject.PutUtfString(MESSAGE_PARAM, message);
        _sendObject.PutUtfString(TITLE_PARAM, title);
    }
}
