/*
 * Sends a whole array of message ids in one request; the reply gets the default RequestResponse
 * handling.
 */
using System;
using Sfs2X.Entities.Data;

public class ReadMessagesRequest : PlayerActionRequest
{
    private static String MESSAGE_IDS_PARAM = "messageIds";

    public ReadMessagesRequest(int[] messageIds) : base(typeof (ReadMessagesRequest))
    {
        _sendObject.PutIntArray(MESSAGE_IDS_PARAM, messageIds);
    }
}
